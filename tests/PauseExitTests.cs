/*
 * These tests drive pause and exit through the EngineTest harness. StartLevel or Start opens a
 * scene, and Play runs scripted steps such as wait, tap, key, focus and show, returning the
 * printed state when show is given. The assertions then read Time.timeScale, Engine.Labels and the
 * loaded level name. Each check comes after the waits that let overlays and scene changes finish.
 */
using UnityEngine;
using Xunit;

public class PauseExitTests : EngineTest
{
	[Fact]
	public void FocusPausesAndTheMiddleButtonRestoresTheSpeedFromBefore()
	{
		StartLevel("GameScene", "Earth1", 1);
		Play("wait 0.5");
		// The speed is set to 0.5 before focus so the test can tell that resuming restores this
		// value rather than 1.
		Time.timeScale = 0.5f;
		Assert.Contains("label: tap to continue\ntimeScale: 0\n", Play("focus", "wait 0.25", "show"));
		// The label's centre is (272 + 128, 172 + 128) = (400, 300), which is the point the later
		// tap hits.
		Assert.Equal(new Rect(272, 172, 256, 256), Assert.Single(Engine.Labels).rect);
		// Half a second later the text label has been replaced by the pause icon.
		Assert.Contains("label: [PauseIcon]\n", Play("wait 0.5", "show"));
		Play("tap 400 300");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Empty(Engine.Labels);
	}

	[Fact]
	public void PauseButtonPausesAndLeavingThePausedSceneRestoresTheSpeed()
	{
		StartLevel("GameScene", "Earth1", 1);
		Play("wait 0.1");
		// The pause button does not exist until isPauseButtonEnabled is set.
		Assert.Null(GameObject.Find("PauseButton"));
		PauseManager.isPauseButtonEnabled = true;
		Play("wait 0.1", "tap PauseButton");
		Assert.True(PauseManager.IsPaused);
		Assert.Equal(0, Time.timeScale);
		// Loading another scene while paused must bring timeScale back to 1.
		Application.LoadLevel("MapScene");
		Play("wait 0.1");
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapeAsksToExitAndExitGoesToTheMapThenTheTitle()
	{
		Start("TitleScene");
		// Go, Go and Skip, with 3-second waits, walk from the title through to the game scene.
		Play("tap GoButton", "wait 3", "tap GoButton", "wait 3", "tap SkipButton", "wait 3");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Play("key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("ExitConfirmationOverlay(Clone)"));
		// Continue closes the confirmation and resumes, and the wait shows that the scene stays
		// the same.
		Play("tap ContinueButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("ExitConfirmationOverlay(Clone)"));
		Play("wait 1");
		Assert.Equal("GameScene", Application.loadedLevelName);

		// A second Escape confirms the exit, and 1.1 seconds is enough for the change to the map
		// to finish.
		Play("key Escape", "key Escape", "wait 1.1");
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Play("key Escape", "tap ExitButton", "wait 1.1");
		Assert.Equal("TitleScene", Application.loadedLevelName);
		// No message reporting a missing receiver may have been logged during the whole run.
		Assert.False(Logged("has no receiver"));
	}
}
