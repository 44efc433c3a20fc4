/*
 * Checks the on-screen GUI components by building their objects, stepping the engine and reading
 * what it recorded: drawn labels and their rects, log lines and object state. Tests that need
 * Awake to see a parent or a sibling build inside Scene, so every object exists first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuiComponentTests : ComponentTest
{
	[Fact]
	public void FpsCounterShowsTheFramesOfTheLastSecondUntilF1()
	{
		Make("Fps").AddComponent<FpsCounter>();
		Engine.Run(1.1f);
		Assert.Equal("FPS : 52.00", Engine.Labels.Single().text);
		// F1 turns the counter off, so the next frame draws no label at all.
		Engine.KeysDown.Add(KeyCode.F1);
		Engine.Frame();
		Assert.Empty(Engine.Labels);
	}

	[Fact]
	public void GuiLinearIndicatorDrawsItsShareInEachDirection()
	{
		Engine.ScreenWidth = 640;
		Engine.ScreenHeight = 400;
		Texture bar = new Texture2D(512, 256);
		// The loop index is cast to each direction in turn, so the four indicators, and the rects
		// expected below, follow the enum order.
		for (int i = 0; i < 4; i++)
		{
			GuiLinearIndicator indicator = Make("Bar").AddComponent<GuiLinearIndicator>();
			indicator.direction = (GuiLinearIndicator.IndicatorDirection)i;
			indicator.indicatorTexture = bar;
			indicator.offsetX = 100;
			indicator.offsetY = 40;
			indicator.percentageToDraw = 0.25f;
		}
		Engine.Frame();
		// Each rect is a quarter of a 64 by 32 box at (50, 20) in one dimension. The second is
		// right-aligned, 98 = 50 + 64 − 16, and the fourth is bottom-aligned, 44 = 20 + 32 − 8.
		Rect[] expected = { new Rect(50, 20, 16, 32), new Rect(98, 20, 16, 32), new Rect(50, 20, 64, 8), new Rect(50, 44, 64, 8) };
		Assert.Equal(expected, Engine.Labels.Select(item => item.rect));
	}

	[Fact]
	public void ScrollingTextPlacesItsLabelsOnTheScreen()
	{
		Engine.ScreenWidth = 640;
		Engine.ScreenHeight = 360;
		ScrollingText credits = Make("Credits").AddComponent<ScrollingText>();
		credits.textArray = new[] { "Hi", "Yo" };
		credits.location = 0.5f;
		credits.startingOffset = 1438;
		Engine.Frame();
		// Labels come out in reverse array order: "Hi" sits at the screen centre (320, 180) and
		// "Yo" 400 pixels to its right.
		Assert.Equal(new[] { "Yo", "Hi" }, Engine.Labels.Select(item => item.text));
		Near(new Vector3(720, 180), Engine.Labels[0].rect.center);
		Near(new Vector3(320, 180), Engine.Labels[1].rect.center);
	}

	[Fact]
	public void ShadowTextCopiesItsParentsTextOrLogsAndDeactivates()
	{
		GameObject score = null, shadow = null, lost = null;
		Scene(() =>
		{
			score = Make("Score");
			score.AddComponent<GUIText>().text = "Score : 5";
			shadow = Make("Shadow", score);
			shadow.AddComponent<GUIText>();
			shadow.AddComponent<ShadowText>();
			lost = Make("Lost");
			lost.AddComponent<ShadowText>();
		});
		// The copy is already there once Scene returns, before any stepped frame, and later frames
		// keep following the parent's text.
		Assert.Equal("Score : 5", shadow.guiText.text);
		score.guiText.text = "Score : 9";
		Engine.Frame();
		Assert.Equal("Score : 9", shadow.guiText.text);
		// Lost has no parent to copy from, so it logs an error and turns itself off.
		Assert.True(Logged("Error: ShadowText for object Lost did not find"));
		Assert.False(lost.activeSelf);
	}

	[Fact]
	public void TalkBubbleWrapsAndCyclesItsTexts()
	{
		TextMesh text = null;
		Scene(() =>
		{
			GameObject bubble = Make("Bubble");
			text = Make("BubbleText", bubble).AddComponent<TextMesh>();
			TalkBubble talk = bubble.AddComponent<TalkBubble>();
			talk.textArray = new[] { "big red fox jumps", "hi" };
			talk.textWrapLimit = 10;
			talk.textDisplayDuration = 1;
		});
		Engine.Frame();
		// With a limit of 10, "big red " is 8 characters and adding "fox " would make 12, so the
		// line breaks there. Every word keeps its trailing space, and every line ends with a
		// newline.
		Assert.Equal("big red |fox jumps |", text.text.Replace(System.Environment.NewLine, "|"));
		Assert.Equal(Color.black, text.color);
		Engine.Run(1.1f);
		Assert.Equal("hi |", text.text.Replace(System.Environment.NewLine, "|"));
	}

	[Fact]
	public void FallingGuiTextureLandsOnAnAttachTextureAndBecomesOne()
	{
		GameObject drop = null;
		Scene(() =>
		{
			GameObject pad = Make("Pad");
			pad.tag = "Attach";
			pad.transform.position = new Vector3(0.5f, 0.1f, 0);
			pad.AddComponent<GUITexture>().pixelInset = new Rect(-50, -20, 100, 40);
			drop = Make("Drop");
			drop.transform.position = new Vector3(0.5f, 0.5f, 0);
			drop.AddComponent<GUITexture>().pixelInset = new Rect(-10, -10, 20, 20);
			drop.AddComponent<Button>().isDragable = true;
			drop.AddComponent<FallingGuiTexture>();
		});
		Engine.Run(0.5f);
		Assert.InRange(drop.transform.position.y, 0.3f, 0.4f);
		Engine.Run(1);
		float landed = drop.transform.position.y;
		Assert.InRange(landed * 600, 40f, 80f);
		Assert.Equal("Attach", drop.tag);
		// Landing gives the drop the Attach tag and stops it from being dragged, so the next half
		// second leaves its height unchanged.
		Assert.False(drop.GetComponent<Button>().isDragable);
		Engine.Run(0.5f);
		Assert.Equal(landed, drop.transform.position.y);
	}

	[Fact]
	public void ExitLevelButtonShowsOnlyOnIPhone()
	{
		GameObject hidden = Make("Exit");
		hidden.AddComponent<ExitLevelButton>();
		Engine.Frame();
		// The platform changes only after the first frame, so the first button has already hidden
		// itself on the default platform.
		Engine.Platform = RuntimePlatform.IPhonePlayer;
		GameObject shown = Make("Exit");
		shown.AddComponent<ExitLevelButton>();
		Engine.Frame();
		Assert.False(hidden.activeSelf);
		Assert.True(shown.activeSelf);
	}
}
