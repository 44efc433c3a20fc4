/*
 * These tests cover the sample level's win and lose buttons. Each test seeds PlayerPrefs where
 * needed and then checks the saved score, award, clear flag and lives, the trophy shown and the
 * return to the map. StartAfterIntro is the shared setup: the win button is absent until Go is
 * tapped, and the lose button exists 0.6 seconds later.
 */
using UnityEngine;
using Xunit;

public class SampleGameTests : EngineTest
{
	static void StartAfterIntro()
	{
		StartLevel("SampleGameScene", "Earth1", 1);
		Play("wait 0.1");
		Assert.Null(GameObject.Find("WinButton"));
		Play("tap GoButton", "wait 0.6");
		Assert.NotNull(GameObject.Find("LoseButton"));
	}

	[Fact]
	public void WinAwardsByTheScoresShareKeepsTheBestAndGoesToTheMap()
	{
		PlayerPrefs.SetInt("LevelScore", 200);
		PlayerPrefs.SetInt("LevelAward", 1);
		StartAfterIntro();
		// The seeded score is 181: 72% is silver, under the best score kept.
		Assert.Contains("WinText: NEW AWARD! ", Play("tap WinButton", "wait 1", "show"));
		// The lower new score leaves the stored 200 untouched, while the award still rises from 1
		// to 2.
		Assert.Equal(200, PlayerPrefs.GetInt("LevelScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelAward"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelClear"));
		// Only the second trophy is shown, to match the silver award.
		Assert.True(GameObject.Find("WinTrophy2") && !GameObject.Find("WinTrophy1") && !GameObject.Find("WinTrophy3"));
		Play("wait 5");
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	[Fact]
	public void LoseTakesALifeShowsTheLoseOverlayAndGoesToTheMap()
	{
		StartAfterIntro();
		Play("tap LoseButton", "wait 1");
		Assert.True(GameOverlayManager.loseOverlay.activeSelf);
		// The live count drops to 2 while the stored LifeCount reads 3, so the two values are
		// checked separately.
		Assert.Equal(2, LifeManager.LifeCount);
		Assert.Equal(3, PlayerPrefs.GetInt("LifeCount"));
		// The lose overlay hands over to the map within five seconds.
		Play("wait 5");
		Assert.Equal("MapScene", Application.loadedLevelName);
	}
}
