/*
 * Runs the dialog scene through the player's commands and checks the bubbles, the text shown and
 * the scene loaded next. The DialogPath preference chooses which dialog loads; the intro test
 * leaves it unset.
 */
using UnityEngine;
using Xunit;

public class DialogTests : EngineTest
{
	static GameObject Bubble(string character)
	{
		// Finds the bubble under the character's prefab clone, which carries Unity's "(Clone)"
		// suffix.
		return GameObject.Find(character + "(Clone)").transform.Find("TalkBubble").gameObject;
	}

	[Fact]
	public void DialogPathWithNoPrefabLogsAnError()
	{
		PlayerPrefs.SetString("DialogPath", "ZoneData/9/LevelDialog9");
		Start("DialogScene");
		Play("wait 0.1");
		Assert.True(Logged("Error: Unable to load dialogPrefab ZoneData/9/LevelDialog9"));
	}

	[Fact]
	public void IntroDialogShowsEachLineOnTheSpeakersBubbleThenLoadsItsNextScene()
	{
		Start("DialogScene");
		Assert.Contains("BubbleText: Welcome, space cadet! \\n", Play("wait 1.5", "show"));
		Assert.False(Bubble("Robot").activeSelf);
		Assert.Equal(1, Bubble("Captain").transform.position.y, 3);

		string shown = Play("wait 2", "show");
		Assert.Contains("BubbleText: Aliens are coming. Tap \\nthem! \\n", shown);
		Assert.Contains("Pointer: ^", shown);
		Assert.False(Bubble("Captain").activeSelf);

		Play("wait 4");
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	[Fact]
	public void SkipButtonLoadsTheNamedDialogsNextSceneAtOnce()
	{
		PlayerPrefs.SetString("DialogPath", "ZoneData/1/LevelDialog1");
		Start("DialogScene");
		Assert.Contains("The first aliens are", Play("wait 1.1", "show"));
		// Skip loads the named dialog's next scene, here GameScene, without waiting for the
		// remaining lines.
		Play("tap SkipButton", "wait 1.1");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}
}
