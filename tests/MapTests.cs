/*
 * Tests the level map scenes from start to finish. Start loads a scene and Play runs scripted
 * steps such as wait, tap, drag, pinch, key, prefs and show, with show and prefs returning text
 * that the tests search. Progress is kept in PlayerPrefs: LevelRecords holds lines of
 * zone-level-score-award, Won plants what a finished level leaves, and SelectedZone,
 * SelectedLevel, LifeCount, LCTime and HasWon carry the rest. The tests check selection, zone
 * reveal, camera limits, characters, debug keys and the lives timer.
 */
using System;
using UnityEngine;
using Xunit;

public class MapTests : EngineTest
{
	static GameObject Level(string zoneDigits, string level)
	{
		// Level buttons live at ZoneLevels/<zone digit>/<level>; e.g. ("1", "2") is Earth1 level
		// 2.
		return GameObject.Find("ZoneLevels/" + zoneDigits + "/" + level);
	}

	static float Flat(Vector3 offset)
	{
		// Distance on the ground plane, with height ignored, so a hopping character still counts
		// as close.
		return new Vector2(offset.x, offset.z).magnitude;
	}

	/// <summary>The prefs a won level leaves for the map.</summary>
	static void Won(string zone, int level, int score, int award, string records)
	{
		PlayerPrefs.SetString("LevelRecords", records);
		PlayerPrefs.SetString("Zone", zone);
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("LevelScore", score);
		PlayerPrefs.SetInt("LevelAward", award);
		// LevelClear 1 marks a fresh win; the map consumes it and sets it back to 0.
		PlayerPrefs.SetInt("LevelClear", 1);
	}

	[Fact]
	public void FirstMapRevealsTheFirstZoneAndSelectsItsFirstLevel()
	{
		Start("MapScene");
		string shown = Play("wait 0.1", "show");
		Assert.Same(Level("1", "1"), LevelButton.selectedLevelButton);
		Assert.False(Level("1", "2").GetComponent<LevelButton>().isButtonActive);
		// With no saved progress, the map writes Earth1 level 1 with a score and award of 0.
		Assert.Equal("Earth1 1 0 0", PlayerPrefs.GetString("Zone") + " " + PlayerPrefs.GetInt("Level") + " " + PlayerPrefs.GetInt("LevelScore") + " " + PlayerPrefs.GetInt("LevelAward"));
		Assert.NotNull(GameObject.Find("Earth1/ZoneObjects"));
		Assert.Null(GameObject.Find("Moon2/ZoneObjects"));
		MoveTo move = Camera.main.GetComponent<MoveTo>();
		Assert.True(move.enabled);
		// The camera targets z = 5 − tan 30° × 20 ≈ −6.55, backed off from the level by its height
		// of 20.
		Assert.Equal(new Vector3(-10, 20, 5 - Mathf.Tan(30 * Mathf.Deg2Rad) * 20), move.targetPosition);
		Assert.NotNull(GameObject.Find("GoButton"));
		Assert.Contains("Zone Name Text: Earth\n", shown);
	}

	[Fact]
	public void WonLevelIsRecordedScoredSummedAndOpensTheNextLevel()
	{
		Won("Earth1", 2, 150, 3, "Earth1-1-40-1\nEarth1-2-90-1\nMars9-1-10-1\n");
		Start("MapScene");
		string shown = Play("wait 0.1", "show");
		// Only the Earth1-2 record changes, to the new 150 and 3. The Mars9 line stays even though
		// that zone is not found.
		Assert.Equal("Earth1-1-40-1\nEarth1-2-150-3\nMars9-1-10-1\n", PlayerPrefs.GetString("LevelRecords"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelClear"));
		Assert.True(Logged("Error: SetCompletedLevel - Zone not found: Mars9"));
		Transform won = Level("1", "2").transform;
		Assert.Equal("150", won.Find("ScoreText").GetComponent<TextMesh>().text);
		GameObject award = won.Find("AwardQuad").gameObject;
		Assert.True(award.activeSelf);
		// Award 3 lights the quad with colorArray[2], one below the award count.
		Assert.Equal(award.GetComponent<ColorSwitcher>().colorArray[2], award.renderer.material.color);
		// The total 40 + 150 = 190 leaves out Mars9's 10.
		Assert.Contains("Total Score Text: Score : 190\n", shown);
		GameObject next = Level("1", "3");
		Assert.Same(next, LevelButton.selectedLevelButton);
		// Winning level 2 selects level 3, saves it as SelectedLevel, and plays the reveal
		// particles at its position.
		Assert.Equal("3", PlayerPrefs.GetString("SelectedLevel"));
		ParticleSystem particles = GameObject.Find("LevelRevealParticles").particleSystem;
		Assert.True(particles.isPlaying);
		Assert.Equal(next.transform.position, particles.transform.position);
	}

	[Fact]
	public void LastLevelOfAZoneRevealsTheNextZone()
	{
		Won("Earth1", 3, 90, 1, "Earth1-1-40-1\nEarth1-2-150-3\n");
		Start("MapScene");
		GameObject overlay = GameObject.Find("ZoneUnlockOverlay");
		ParticleSystem particles = GameObject.Find("ZoneRevealParticles").particleSystem;
		Play("wait 0.1");
		Assert.NotNull(GameObject.Find("Moon2/ZoneObjects"));
		Assert.Same(Level("2", "1"), LevelButton.selectedLevelButton);
		// Revealing Moon2 widens the camera's slide limit to x = 70.
		Assert.Equal(70, Camera.main.GetComponent<TouchSlide>().max.x);
		Assert.True(overlay.activeSelf);
		Assert.Equal(Vector3.zero, overlay.GetComponent<MoveTo>().targetPosition);
		// The zone reveal runs in steps: the overlay moves in first, the particles start within
		// the next second, and after 2 more seconds the overlay moves to y = 18.
		Assert.False(particles.isPlaying);
		Play("wait 1");
		Assert.True(particles.isPlaying);
		Play("wait 2");
		Assert.Equal(18, overlay.GetComponent<MoveTo>().targetPosition.y);
	}

	[Fact]
	public void ClearingEveryLevelPlaysTheWinDialogOnce()
	{
		// Every level but Moon2-3 is recorded, so this win completes the map.
		Won("Moon2", 3, 80, 2, "Earth1-1-1-1\nEarth1-2-1-1\nEarth1-3-1-1\nMoon2-1-1-1\nMoon2-2-1-1\n");
		PlayerPrefs.SetString("SelectedZone", "Moon2");
		PlayerPrefs.SetString("SelectedLevel", "3");
		Start("TitleScene");
		Play("tap GoButton", "wait 4");
		Assert.Equal("DialogScene", Application.loadedLevelName);
		Assert.Equal("WinDialog", PlayerPrefs.GetString("DialogPath"));
		Assert.Equal(1, PlayerPrefs.GetInt("HasWon"));
		Application.LoadLevel("MapScene");
		Play("wait 3");
		Assert.Equal("MapScene", Application.loadedLevelName);
		// Once HasWon is set, Go leads to GameScene instead of repeating the win dialog.
		Play("tap GoButton", "wait 3");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Fact]
	public void TapSelectsAnActiveLevelOnlyAndTheMapSelectsItAgain()
	{
		PlayerPrefs.SetString("LevelRecords", "Earth1-1-150-3\n");
		Start("MapScene");
		Play("wait 1", "tap ZoneLevels/1/1", "wait 0.1");
		GameObject first = Level("1", "1");
		Transform second = Level("1", "2").transform;
		Assert.Same(first, LevelButton.selectedLevelButton);
		// The selected button is scaled to 1.5 and oscillates, while the others stay at scale 1
		// and still.
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), first.transform.localScale);
		Assert.True(first.GetComponent<Oscillate>().enabled);
		Assert.Equal(Vector3.one, second.localScale);
		Assert.False(second.GetComponent<Oscillate>().enabled);
		// Selecting level 1 also loads its record's score 150 and award 3 into LevelScore and
		// LevelAward.
		Assert.Equal("Earth1 1 150 3", PlayerPrefs.GetString("SelectedZone") + " " + PlayerPrefs.GetString("SelectedLevel") + " " + PlayerPrefs.GetInt("LevelScore") + " " + PlayerPrefs.GetInt("LevelAward"));
		string prefs = Play("prefs");
		// Level 3 is still locked and 50,50 hits nothing, so neither tap changes prefs or the
		// selection, and neither logs "has no receiver".
		Play("tap ZoneLevels/1/3", "wait 0.1", "tap 50 50", "wait 0.1");
		Assert.Equal(prefs, Play("prefs"));
		Assert.False(Logged("has no receiver"));
		Assert.Same(first, LevelButton.selectedLevelButton);
		Application.LoadLevel("MapScene");
		// A reload restores the selection from SelectedZone and SelectedLevel.
		Play("wait 0.1");
		Assert.Same(Level("1", "1"), LevelButton.selectedLevelButton);
	}

	[Fact]
	public void GoButtonPlaysTheLevelDialogWhenThereIsOneElseTheGame()
	{
		Start("MapScene");
		Play("wait 0.1", "tap GoButton", "wait 2");
		Assert.Equal("DialogScene", Application.loadedLevelName);
		// The dialog path is ZoneData/<zone digit>/LevelDialog<level>; level 2 has none, so Go
		// goes straight to GameScene.
		Assert.Equal("ZoneData/1/LevelDialog1", PlayerPrefs.GetString("DialogPath"));
		PlayerPrefs.SetString("LevelRecords", "Earth1-1-150-3\n");
		Application.LoadLevel("MapScene");
		Play("wait 0.1", "tap GoButton", "wait 2");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.True(Logged("Log: No dialog found at [ZoneData/1/LevelDialog2]"));
	}

	[Fact]
	public void DragAndPinchMoveTheCameraInsideItsRangeAndStopMoveTo()
	{
		Start("MapScene");
		Play("wait 3");
		Transform camera = Camera.main.transform;
		MoveTo move = camera.GetComponent<MoveTo>();
		Vector3 before = camera.position;
		Play("drag 200 200 240 240");
		// A 40-pixel diagonal drag moves the camera 3 units down in both x and z, and any drag
		// stops MoveTo.
		Assert.True((before - new Vector3(3, 0, 3) - camera.position).magnitude < 0.01f);
		Assert.False(move.enabled);
		Play("drag 100 100 800 600");
		// A large drag is clamped at (-20, 20, -30).
		Assert.Equal(new Vector3(-20, 20, -30), camera.position);
		move.enabled = true;
		Play("pinch 100", "pinch -100");
		Assert.False(move.enabled);
		// Pinching out and back by the same 100 returns the height to 20. Pinching stays within 10
		// to 40: 400 hits the floor, and four pinches of −190 hit the ceiling.
		Assert.Equal(20, camera.position.y, 3);
		Play("pinch 400");
		Assert.Equal(10, camera.position.y);
		Play("pinch -190", "pinch -190", "pinch -190", "pinch -190");
		Assert.Equal(40, camera.position.y);
		// The visible zone follows the camera's x: −20 gives Earth and 50 gives Moon, while 25
		// lies between zones and gives an empty string.
		Assert.Equal("Earth Zone", MapManager.GetVisibleZoneName());
		camera.position = new Vector3(50, 20, -10);
		Assert.Equal("Moon Zone", MapManager.GetVisibleZoneName());
		camera.position = new Vector3(25, 20, -10);
		Assert.Equal(string.Empty, MapManager.GetVisibleZoneName());
	}

	[Fact]
	public void BouncyCharacterHopsToTheSelectedLevelAndTeleportsWhenFar()
	{
		Start("MapScene");
		Transform character = GameObject.Find("MapCharacter").transform;
		Vector3 target = Level("1", "1").transform.position;
		float hop = 0;
		for (int frame = 0; frame < 500; frame++)
		{
			Engine.Frame();
			// The highest upward speed over 500 frames shows the character hops, with a peak above
			// 4, while it settles within 3 units of level 1.
			hop = Math.Max(hop, character.rigidbody.velocity.y);
		}
		Assert.True(hop > 4);
		Assert.True(Flat(character.position - target) < 3);
		PlayerPrefs.SetString("LevelRecords", "Earth1-1-1-1\nEarth1-2-1-1\nEarth1-3-1-1\n");
		PlayerPrefs.SetString("SelectedZone", "Earth1");
		PlayerPrefs.SetString("SelectedLevel", "1");
		Application.LoadLevel("MapScene");
		Play("wait 0.1");
		character = GameObject.Find("MapCharacter").transform;
		Level("2", "1").GetComponent<LevelButton>().Select(true);
		Play("wait 0.02");
		// Selecting a far level is expected to place the character 19 units short horizontally at
		// height 2.5 within 0.02 s, with a particle clone played at its new spot.
		Assert.Equal(19, Flat(character.position - Level("2", "1").transform.position), 3);
		Assert.Equal(2.5f, character.position.y, 3);
		ParticleSystem particles = GameObject.Find("LevelRevealParticles(Clone)").particleSystem;
		Assert.True(particles.isPlaying);
		Assert.Equal(character.position, particles.transform.position);
	}

	[Fact]
	public void AnimalCharacterWalksThenFlagsIdleOnceNearTheLevel()
	{
		Start("MapScene");
		GameObject animal = new GameObject("Animal");
		animal.transform.position = new Vector3(-10, 0, -5);
		animal.AddComponent<CharacterController>();
		Animator animator = animal.AddComponent<Animator>();
		animal.AddComponent<MapCharacter>().type = MapCharacter.MovementType.Animal;
		Play("wait 0.1");
		Assert.True(animator.GetBool("walk"));
		// While walking the animator runs at half speed and the animal moves toward +z.
		Assert.Equal(0.5f, animator.speed);
		Assert.True(animal.transform.position.z > -4.9f);
		int frames = 0;
		// The loop is capped at 200 frames so a character that never arrives ends the test instead
		// of hanging it.
		while (!animator.GetBool("idle") && frames++ < 200)
		{
			Engine.Frame();
		}
		Assert.False(animator.GetBool("walk"));
		Assert.Equal(1f, animator.speed);
		Assert.True(Flat(animal.transform.position - Level("1", "1").transform.position) <= 4);
		Engine.Frame();
		// idle stays true for one frame only and is cleared on the next frame.
		Assert.False(animator.GetBool("idle"));
	}

	[Fact]
	public void DebugKeysRevealRecordClearLoseWipeAndWin()
	{
		PlayerPrefs.SetInt("HasWon", 1);
		Start("MapScene");
		// Z reveals Moon2, as the widened slide limit shows, and LifeCount is 3 after this
		// sequence.
		Play("wait 0.1", "key Z", "key X", "key L");
		Assert.NotNull(GameObject.Find("Moon2/ZoneObjects"));
		Assert.Equal(70, Camera.main.GetComponent<TouchSlide>().max.x);
		Assert.True(Logged("Error: ResetSelectedZone not implemented"));
		Assert.Equal(3, PlayerPrefs.GetInt("LifeCount"));
		Play("key A");
		// A records the selected level with score 100 and award 0, while Q records it with 0 and
		// 0; each then selects the next level.
		Assert.Equal("Earth1-1-100-0\n", PlayerPrefs.GetString("LevelRecords"));
		Assert.Same(Level("1", "2"), LevelButton.selectedLevelButton);
		Play("key Q");
		Assert.Equal("Earth1-1-100-0\nEarth1-2-0-0\n", PlayerPrefs.GetString("LevelRecords"));
		Assert.Same(Level("1", "3"), LevelButton.selectedLevelButton);
		Play("key C", "wait 2");
		// C wipes the records and HasWon and returns the selection to level 1; W then plays the
		// win dialog and sets HasWon again.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("LevelRecords"));
		Assert.Equal(0, PlayerPrefs.GetInt("HasWon"));
		Assert.Same(Level("1", "1"), LevelButton.selectedLevelButton);
		Play("key W", "wait 2");
		Assert.Equal("DialogScene", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("HasWon"));
	}

	[Fact]
	public void ZoneVisibilityManagerHidesUnlistedZonesAndPlacesTheCamera()
	{
		Start("MapScene");
		GameObject view = new GameObject("ZoneView");
		view.transform.position = new Vector3(5, 30, -25);
		view.transform.eulerAngles = new Vector3(45, 10, 0);
		// Only zone 1 is listed, so Moon2 is removed from the scene and the camera takes the view
		// object's position and rotation.
		view.AddComponent<ZoneVisibilityManager>().activeZoneNumbers = new[] { 1 };
		Play("wait 0.02");
		Assert.NotNull(GameObject.Find("Earth1"));
		Assert.Null(GameObject.Find("Moon2"));
		Assert.Equal(view.transform.position, Camera.main.transform.position);
		Assert.Equal(view.transform.rotation, Camera.main.transform.rotation);
	}

	[Fact]
	public void LockedEditionLosesLivesToTheTimerAndAddsLives()
	{
		Start("MapScene");
		GameObject overlay = GameObject.Find("GameOverOverlay");
		// The lives text is shown only while the edition is locked.
		Assert.DoesNotContain("Lives Text", Play("wait 0.1", "show"));
		EditionManagerInterface.SetUnlocked(false);
		Assert.Contains("Lives Text: Lives : 3\n", Play("wait 0.02", "show"));
		for (int i = 0; i < 3; i++)
		{
			LifeManager.DecrementLives();
		}
		Assert.Equal(1, PlayerPrefs.GetInt("LifeCount"));
		// Three decrements stamp LCTime with the current time, which starts the refill timer.
		Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("LCTime"))).TotalSeconds < 2);
		string shown = Play("wait 0.1", "show");
		Assert.Contains("Lives Text: Lives : 0\n", shown);
		// Right after the stamp, the timer reads 14:5x of its 15 minutes. The overlay moves in and
		// Go is removed, and with no purchases available it shows the connect text in place of the
		// extra-lives button.
		Assert.Contains("Delay Text: More lives timer: 14:5", shown);
		Assert.True(overlay.activeSelf);
		Assert.Equal(Vector3.zero, overlay.GetComponent<MoveTo>().targetPosition);
		Assert.True(overlay.transform.Find("ConnectText").gameObject.activeSelf);
		Assert.False(overlay.transform.Find("ExtraLivesButton").gameObject.activeSelf);
		Assert.Null(GameObject.Find("GoButton"));
		// Adding lives hides the timer, sends the overlay back to y = 18 and brings back the Go
		// button.
		LifeManager.AddLives(2);
		shown = Play("wait 0.1", "show");
		Assert.Contains("Lives Text: Lives : 2\n", shown);
		Assert.DoesNotContain("More lives timer", shown);
		Assert.Equal(3, PlayerPrefs.GetInt("LifeCount"));
		Assert.Equal(18, overlay.GetComponent<MoveTo>().targetPosition.y);
		Assert.NotNull(GameObject.Find("GoButton"));
	}

	[Fact]
	public void SavedZeroLivesOfferPurchasesThenRefillAfterFifteenMinutes()
	{
		EditionManagerInterface.SetUnlocked(false);
		EditionManagerInterface.SetIapAvailable(true);
		PlayerPrefs.SetInt("LifeCount", 1);
		// A stamp 5 minutes old leaves 09:5x on the timer. With purchases available, both purchase
		// buttons show and the connect text hides.
		PlayerPrefs.SetString("LCTime", DateTime.Now.AddMinutes(-5).ToString());
		Start("MapScene");
		GameObject overlay = GameObject.Find("GameOverOverlay");
		Assert.Contains("Delay Text: More lives timer: 09:5", Play("wait 0.1", "show"));
		Assert.False(overlay.transform.Find("ConnectText").gameObject.activeSelf);
		Assert.True(overlay.transform.Find("ExtraLivesButton").gameObject.activeSelf);
		Assert.True(overlay.transform.Find("InfiniteLivesButton").gameObject.activeSelf);
		// A stamp 16 minutes old is past the 15-minute wait, so the map refills the lives to 3
		// when it loads.
		PlayerPrefs.SetString("LCTime", DateTime.Now.AddMinutes(-16).ToString());
		Application.LoadLevel("MapScene");
		string shown = Play("wait 0.1", "show");
		Assert.Contains("Lives Text: Lives : 3\n", shown);
		Assert.DoesNotContain("More lives timer", shown);
		Assert.NotNull(GameObject.Find("GoButton"));
	}
}
