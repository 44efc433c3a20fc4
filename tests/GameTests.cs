/*
 * Plays the game scene through the player's commands and through direct calls on GameManager,
 * AlienSpawn and Alien. It checks the text shown, the objects present and the PlayerPrefs the
 * level writes. Begin stores the zone and level as the map does and returns the scene's
 * GameManager, whose alien counts and health can be changed before play. Most tests wait briefly
 * for the intro, tap GoButton, allow 0.6 seconds for the first alien, and then tap, press debug
 * keys or step frames.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : EngineTest
{
	static GameManager Begin(string zone, int level)
	{
		StartLevel("GameScene", zone, level);
		// This runs after the scene load, so the returned manager already holds the scene's
		// settings and can be changed before Go is tapped.
		return Object.FindObjectOfType<GameManager>();
	}

	static void OneAlienALevel(GameManager game)
	{
		// With a base of 1 and no increment, every level needs a single alien, so one tap wins it.
		game.alienCountBase = 1;
		game.alienCountIncrement = 0;
	}

	static string Tap(Vector3 world)
	{
		// Converts the world point to screen pixels, so the tap lands on what the camera shows
		// there.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return Play("tap " + p.x + " " + p.y);
	}

	[Fact]
	public void G1_IntroShowsTheLevelAndItsGoButtonStartsPlay()
	{
		Begin("Earth1", 1);
		string shown = Play("wait 0.1", "show");
		Assert.Contains("IntroTitleText: Earth - Level 1\n", shown);
		Assert.Contains("LevelObjectiveText: Tap to destroy 15 aliens!", shown);
		// GameObject.Find returns only active objects, so before Go neither the friendly spawn nor
		// any alien is active.
		Assert.False(GameObject.Find("FriendlySpawn"));
		Assert.False(GameObject.Find("Alien"));
		Play("tap GoButton", "wait 0.6");
		Assert.False(GameObject.Find("LevelIntroOverlay"));
		Assert.True(GameObject.Find("Alien"));
	}

	[Fact]
	public void MatchingOverlaySettingsSetTheObjectiveAndReplaceTheCharacter()
	{
		GameManager game = Begin("Moon2", 2);
		GameObject cow = Engine.MakePrefab(() => new GameObject("Cow"));
		cow.AddComponent<Renderer>();
		// Overlay level 7 matches Moon2 level 2 when levels are counted at five a zone across
		// zones (5 + 2), just as Space level 5 counts as level 25 further down.
		game.overlaySettings = new[] { new GameManager.IntroOverlaySettings { overlayLevel = 7, objectiveText = "Save the cows!", highlightCharacter = cow } };
		string shown = Play("wait 0.1", "show");
		Assert.Contains("IntroTitleText: Moon - Level 2\n", shown);
		Assert.Contains("LevelObjectiveText: Save the cows!", shown);
		Transform intro = GameObject.Find("LevelIntroOverlay").transform;
		Assert.True(intro.Find("DialogCharacter").renderer);
	}

	[Fact]
	public void G2_AliensComeAtTheReleaseRateUntilTheLevelsCountAndScaleIn()
	{
		GameManager game = Begin("Earth1", 1);
		game.alienCountBase = 2;
		game.alienCountIncrement = 0;
		Play("wait 0.1", "tap GoButton", "wait 0.6");
		Assert.Single(Object.FindObjectsOfType<Alien>());
		// At 0.6 seconds the first alien is still scaling in. Two seconds later both aliens are
		// out at full scale, and no third comes once the count of 2 is reached.
		Assert.InRange(GameObject.Find("Alien").transform.localScale.x, 0.01f, 0.99f);
		Play("wait 2");
		Assert.Equal(2, Object.FindObjectsOfType<Alien>().Length);
		Assert.Equal(Vector3.one, GameObject.Find("Alien").transform.localScale);
		string shown = Play("wait 2", "show");
		Assert.Equal(2, Object.FindObjectsOfType<Alien>().Length);
		Assert.Contains("ScoreText: Score : 0\nAlienCountText: Earth - Level 1\\nAliens [0/2]", shown);
	}

	[Fact]
	public void FirstEndlessLevelAlwaysFindsAShipToRelease()
	{
		Begin("Nebula5", 1);
		Play("wait 0.1", "tap GoButton", "wait 10");
		Assert.False(Logged("never found alien spawn"));
	}

	[Fact]
	public void AliensFlyAtARandomShareOfTheLevelSpeed()
	{
		Begin("Earth1", 1);
		Play("wait 0.1", "tap GoButton", "wait 0.6");
		// Level 1: 40 * (0.5 + 0.1), randomized down to three quarters of it.
		Assert.InRange(GameObject.Find("Alien").rigidbody.velocity.magnitude, 18f, 23.9f);
	}

	[Fact]
	public void SpawnTypesPlaceAliensInTheColliderOnScreenOrOnItsEdges()
	{
		Begin("Earth1", 1);
		Play("wait 0.1");
		AlienSpawn spawn = GameObject.Find("EnemySpawn").GetComponent<AlienSpawn>();
		foreach (AlienSpawn.SpawnType type in Enum.GetValues(typeof(AlienSpawn.SpawnType)))
		{
			spawn.spawnType = type;
			spawn.Reset();
			Assert.True(spawn.AttemptActivation(1, Vector3.zero));
			Vector3 world = GameObject.Find("Alien").transform.position;
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			// The checks treat (400, 300) as the centre and the rectangle from 200 to 600 by 150
			// to 450 as the spawn area. "sides" means the left or right edge and "topBottom" the
			// upper or lower edge, each within 0.1 pixel.
			bool sides = Math.Abs(Math.Abs(p.x - 400) - 200) < 0.1f, topBottom = Math.Abs(Math.Abs(p.y - 300) - 150) < 0.1f;
			Assert.Equal(150, world.z, 3);
			if (type == AlienSpawn.SpawnType.WithinCollider)
			{
				Assert.True(spawn.collider.bounds.Contains(world));
			}
			else
			{
				Assert.True(p.x > 199.9f && p.x < 600.1f && p.y > 149.9f && p.y < 450.1f);
			}
			Assert.True(type != AlienSpawn.SpawnType.ScreenEdges || sides || topBottom);
			Assert.True(type != AlienSpawn.SpawnType.ScreenEdgesLeftRight || sides);
			Assert.True(type != AlienSpawn.SpawnType.ScreenEdgesTopBottom || topBottom);
		}
	}

	[Fact]
	public void G3_TappedAlienExplodesShowsItsScoreAndGoesBackToItsPool()
	{
		Begin("Earth1", 1);
		Play("wait 0.1", "tap GoButton", "wait 0.6", "tap Alien");
		Alien alien = GameObject.Find("Alien").GetComponent<Alien>();
		Assert.True(alien.transform.Find("Explosion(Clone)").GetComponent<Detonator>().exploded);
		// The explosion plays while the body is hidden, and the ship stays active until the
		// 4.5-second wait returns it to its pool.
		Assert.False(alien.alienBody.renderer.enabled);
		string shown = Play("show");
		Assert.Contains("ScoreText: Score : 100\nAlienCountText: Earth - Level 1\\nAliens [1/15]", shown);
		Assert.Contains("TagText(Clone): 100", shown);
		Play("wait 4.5");
		Assert.False(alien.gameObject.activeSelf);
	}

	[Fact]
	public void FriendlyShipCostsItsDamageWhenTappedAndExplodesTheEnemyItHits()
	{
		Begin("Earth1", 3);
		Play("wait 0.1", "tap GoButton", "wait 0.6");
		// The child indexes pick one pooled ship from each spawn. Both are placed at the same
		// point and collide within 0.1 seconds, which hits the enemy and leaves the friend
		// untouched.
		Alien enemy = GameObject.Find("EnemySpawn").transform.GetChild(9).GetComponent<Alien>();
		Alien friend = GameObject.Find("FriendlySpawn").transform.GetChild(1).GetComponent<Alien>();
		enemy.Activate(new Vector3(0, 0, 100), Vector3.zero, 0.5f);
		friend.Activate(new Vector3(0, 0, 100), Vector3.zero, 0.5f);
		Play("wait 0.1");
		Assert.True(enemy.isHit);
		Assert.False(friend.isHit);
		Tap(friend.transform.position);
		Assert.True(friend.isHit);
		// Tapping the friend costs a tenth of the energy, leaving 0.9, and adds no score.
		Assert.Equal(0.9f, Object.FindObjectOfType<EnergyBar>().percentageToDraw);
		Assert.Equal("Friendly!\nPenalty!", friend.transform.Find("TagText(Clone)").GetComponent<TextMesh>().text);
		Assert.Contains("Score : 0", Play("show"));
	}

	[Fact]
	public void G4_MissPutsAPooledSmallExplosionFarAhead()
	{
		Begin("Earth1", 1);
		Play("wait 1.2", "tap GoButton", "wait 0.6", "tap 700 100");
		Vector3 ahead = Camera.main.ScreenToWorldPoint(new Vector3(700, 100, 240));
		ScaleIn[] explosions = Array.FindAll(Object.FindObjectsOfType<ScaleIn>(), e => e.transform.position.z > 200);
		// 60 counts every pooled ScaleIn, and the explosions from this miss are the ones placed
		// beyond depth 200.
		Assert.Equal(60, Object.FindObjectsOfType<ScaleIn>().Length);
		Assert.NotEmpty(explosions);
		Assert.All(explosions, e => Assert.Equal(Color.white, e.renderer.material.color));
		Play("wait 1");
		foreach (ScaleIn explosion in explosions)
		{
			Vector3 offset = explosion.transform.position - ahead;
			// Each explosion lies within 1.5 units per axis of the point under the tap at depth
			// 240.
			Assert.True(Math.Abs(offset.x) <= 1.5f && Math.Abs(offset.y) <= 1.5f && Math.Abs(offset.z) <= 1.5f);
			Assert.InRange(explosion.transform.localScale.x, 5f, 20f);
		}
	}

	[Fact]
	public void G5_BombAfterTwoSecondsOfPulsingCostsItsDamage()
	{
		Begin("Earth1", 1);
		foreach (Alien alien in Object.FindObjectsOfType<Alien>())
		{
			alien.movementType = Alien.MovementType.IntoCenterBomb;
		}
		Play("wait 0.1", "tap GoButton");
		Material bar = Object.FindObjectOfType<EnergyBar>().renderer.material;
		float pulseStart = -1;
		// Steps frames until the energy bar's offset leaves 0, up to 500 frames, and records
		// pulseStart at the first frame in which a bomb stands still.
		for (int i = 0; i < 500 && bar.GetTextureOffset("_MainTex").y == 0; i++)
		{
			Engine.Frame();
			Alien bomb = Object.FindObjectOfType<Alien>();
			if (pulseStart < 0 && bomb && bomb.rigidbody.velocity == Vector3.zero)
			{
				pulseStart = Time.time;
			}
		}
		Assert.InRange(Time.time - pulseStart, 2f, 2.1f);
		// The bomb's damage hides a 0.1 share of the bar, which EnergyBar turns into the texture
		// offset.
		Assert.Equal(0.1f, bar.GetTextureOffset("_MainTex").y, 3);
		Assert.InRange(GameObject.Find("DamageOverlay").renderer.material.color.a, 0.6f, 0.7f);
		Assert.NotEqual(0, Camera.main.transform.position.y);
		AudioSource sound = GameObject.Find("One shot audio").audio;
		Assert.True(sound.isPlaying && sound.clip.name == "Damage");
		Play("wait 1");
		Assert.Equal(0, Camera.main.transform.position.y, 4);
		Assert.True(GameObject.Find("DamageOverlay").renderer.material.color.a <= 0);
	}

	[Fact]
	public void G6_WinRecordsTheAwardShowsItsTrophyAndGoesBackToTheMap()
	{
		OneAlienALevel(Begin("Earth1", 1));
		Play("wait 0.1", "tap GoButton", "wait 0.6", "tap Alien", "wait 0.1");
		Assert.Contains("WinText: Level Completed!\\nNEW HIGH SCORE: 100\\nNEW AWARD! \n", Play("show"));
		Assert.True(GameObject.Find("WinTrophy3") && !GameObject.Find("WinTrophy2") && !GameObject.Find("WinTrophy1"));
		Assert.Equal(new[] { 1, 100, 3 }, new[] { PlayerPrefs.GetInt("LevelClear"), PlayerPrefs.GetInt("LevelScore"), PlayerPrefs.GetInt("LevelAward") });
		Play("wait 4");
		// Four seconds after the win the game scene is still shown, and the map loads within two
		// more seconds.
		Assert.Equal("GameScene", Application.loadedLevelName);
		Play("wait 2");
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(3, 2)]
	[InlineData(5, 1)]
	[InlineData(6, 0)]
	public void AwardFallsWithTheAliensMissedAndOnlyTheBestIsKept(int aliens, int award)
	{
		PlayerPrefs.SetInt("LevelScore", 500);
		PlayerPrefs.SetInt("LevelAward", 1);
		GameManager game = Begin("Earth1", 1);
		game.alienCountBase = aliens;
		game.alienCountIncrement = 0;
		// Key W wins at once with no alien tapped, so the whole count is missed: 3 missed give
		// award 2, 5 give 1, and 6 give 0.
		Play("wait 0.1", "key W", "wait 0.1");
		Assert.Equal(award > 1 ? "Level Completed!\nNEW AWARD! " : "Level Completed!", GameObject.Find("WinText").guiText.text);
		// The earlier best, score 500 and award 1, stays unless it is beaten. So the stored award
		// is the larger of the two, and NEW AWARD appears only for an award above 1.
		Assert.Equal(new[] { 500, Math.Max(award, 1) }, new[] { PlayerPrefs.GetInt("LevelScore"), PlayerPrefs.GetInt("LevelAward") });
		for (int i = 1; i <= 3; i++)
		{
			Assert.Equal(i == award, (bool)GameObject.Find("WinTrophy" + i));
		}
	}

	[Fact]
	public void EndlessZoneGoesOnToTheNextLevelWithTheScoreKept()
	{
		GameManager game = Begin("Space5", 4);
		OneAlienALevel(game);
		// Level 99 keeps the friendly ships out, so the single tap hits an enemy.
		GameObject.Find("FriendlySpawn").GetComponent<AlienSpawn>().levelToActivate = 99;
		Play("wait 0.1", "tap GoButton", "wait 0.6", "tap Alien", "wait 5");
		// Level 25 is the fifth of the endless zone.
		Assert.Contains("IntroTitleText: Space - Level 5\n", Play("show"));
		Play("tap GoButton", "wait 0.6", "tap Alien", "wait 0.1");
		// The 100 points from level 4 carry over and add to the 100 from this level, giving 200.
		Assert.Contains("ScoreText: Score : 200\nAlienCountText: Space - Level 25", Play("show"));
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(200, PlayerPrefs.GetInt("LevelScore"));
	}

	[Fact]
	public void G7_LoseTakesALifeShowsTheLoseOverlayAndGoesToTheMap()
	{
		GameManager game = Begin("Earth1", 1);
		game.maxHealth = 10;
		Play("wait 0.1", "tap GoButton");
		// Steps frames until the lose overlay appears, up to 600 frames.
		for (int i = 0; i < 600 && !GameObject.Find("LevelLoseOverlay"); i++)
		{
			Engine.Frame();
		}
		Assert.True(GameObject.Find("LevelLoseOverlay"));
		// A second ship passing in the same frame starts no second sequence.
		game.ApplyDamage(1);
		Assert.Equal(3, PlayerPrefs.GetInt("LifeCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelClear"));
		Play("wait 6");
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	[Fact]
	public void EndlessLoseRecordsTheScoreFirst()
	{
		Begin("Space5", 1).maxHealth = 10;
		Play("wait 0.1", "tap GoButton", "wait 0.6", "tap Alien", "wait 3");
		// In an endless zone the score is recorded before the lose overlay shows it: LevelClear 1,
		// score 100, no award.
		Assert.Equal("\nNEW HIGH SCORE: 100", GameObject.Find("LoseText").guiText.text);
		Assert.Equal(new[] { 1, 100, 0, 3 }, new[] { PlayerPrefs.GetInt("LevelClear"), PlayerPrefs.GetInt("LevelScore"), PlayerPrefs.GetInt("LevelAward"), PlayerPrefs.GetInt("LifeCount") });
	}

	[Fact]
	public void G8_DebugKeysGoToTheNextLevelAndWin()
	{
		Begin("Earth1", 1);
		string shown = Play("wait 0.1", "key A", "show");
		// Key A skips to level 2, whose count is 20 against level 1's 15, and shows that level's
		// intro.
		Assert.Contains("AlienCountText: Earth - Level 2\\nAliens [0/20]", shown);
		Assert.Contains("IntroTitleText: Earth - Level 2\n", shown);
		Play("key W", "wait 0.1");
		Assert.True(GameObject.Find("LevelWinOverlay"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelClear"));
	}

	[Fact]
	public void G9_ZoneBackgroundIsLoadedAndAMissingOneLogsAnError()
	{
		Begin("Moon2", 1);
		Play("wait 0.1");
		Assert.True(GameObject.Find("ZoneBackground2(Clone)"));
		// Zone 3 has no background prefab at that path, so the load logs an error.
		GameBackgroundLoader.LoadZoneBackground("3");
		Assert.True(Logged("Error: LoadZoneBackground could not find ZoneData/3/ZoneBackgroundPrefab"));
	}
}
