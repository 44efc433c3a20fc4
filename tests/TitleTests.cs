/*
 * These tests build scenes either by name or inline with Engine.RegisterScene. They advance time
 * with Engine.Run, Engine.Frame or Play, then inspect shared state such as
 * CameraFade.overlayColor, PlayerPrefs, Engine.LastUrl, Engine.Labels and the loaded level. Inline
 * scenes let a later scene bring a second copy of a persistent component, such as
 * SceneTransitionManager, MusicManager or MusicSingleton. The test then checks that only one copy
 * survives and what the survivor takes over from the newcomer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Program flow and title: splash, preload, scene transitions, Go, music, more games, settings, back.
/// </summary>
public class TitleTests : EngineTest
{
	[Fact]
	public void SplashFadesOutAndLoadsTheNextSceneAfterFiveSeconds()
	{
		Start("SplashScene");
		Engine.Run(1f);
		// One second in, the splash overlay's alpha is roughly halfway, between 0.4 and 0.6.
		Assert.True(CameraFade.overlayColor.a > 0.4f && CameraFade.overlayColor.a < 0.6f);
		// At 4.5 seconds the splash is still loaded with the activity indicator on; by 5.5 the
		// preload scene has loaded and the indicator is off.
		Engine.Run(3.5f);
		Assert.Equal("SplashScene", Application.loadedLevelName);
		Assert.True(Engine.ActivityIndicatorOn);
		Engine.Run(1f);
		Assert.Equal("PreloadScene", Application.loadedLevelName);
		Assert.False(Engine.ActivityIndicatorOn);
	}

	[Fact]
	public void PreloadShowsItsProgressAndKeepsOnePersistentCopyOfEachEntry()
	{
		Start("PreloadScene");
		Engine.Run(0.5f);
		// Half a second in, the item text shows the second of two entries.
		Assert.Equal("[2/2] SharedSounds", GameObject.Find("LoadingItemText").GetComponent<TextMesh>().text);
		Assert.StartsWith("Preload resource\n", GameObject.Find("LoadingDetailsText").GetComponent<TextMesh>().text);
		Engine.Run(2f);
		Play("tap GoButton", "wait 2");
		Assert.Equal("MapScene", Application.loadedLevelName);
		Assert.True(GameObject.Find("SharedEffects"));

		// A second pass through preload goes straight to the title, and the persistent entries are
		// not duplicated: one particle system and one SharedSounds audio source remain.
		Application.LoadLevel("PreloadScene");
		Engine.Run(3f);
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
		Assert.Single(Object.FindObjectsOfType<AudioSource>(), a => a.name == "SharedSounds");
	}

	[Fact]
	public void PreloadWithoutItemTextLogsAndGoesOn()
	{
		Start("PreloadScene");
		// Once the item text is inactive, the controller reports it missing and still finishes
		// loading to the title.
		GameObject.Find("LoadingItemText").SetActive(false);
		Engine.Run(3f);
		Assert.True(Logged("Error: PreloadSceneController: Missing"));
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void TransitionsKeepOneManagerIgnoreASecondLoadAndFadeInOutsideLoadScenes()
	{
		GameObject overlayPrefab = Engine.MakePrefab(() => new GameObject("LoadingOverlay"));
		Engine.RegisterScene("First", () => MainCamera());
		Engine.RegisterScene("Second", () =>
		{
			MainCamera();
			SceneTransitionManager copy = new GameObject("Copy").AddComponent<SceneTransitionManager>();
			copy.fadeInTime = 2;
		});
		Engine.RegisterScene("LoadingScene", () => MainCamera());
		Engine.LoadFirstScene("First");
		SceneTransitionManager.StartFadeToNextScreen("Second");
		// The first StartFadeToNextScreen call created the manager on an unnamed object, which is
		// why it is found as "New Game Object".
		GameObject manager = GameObject.Find("New Game Object");
		manager.GetComponent<SceneTransitionManager>().loadingOverlayObject = Object.Instantiate(overlayPrefab) as GameObject;
		// This second request arrives while the first fade is running and is ignored, so Second is
		// the scene that loads.
		SceneTransitionManager.StartFadeToNextScreen("LoadingScene");
		Engine.Run(1.06f);
		Assert.True(GameObject.Find("LoadingOverlay(Clone)"));
		Engine.Run(0.2f);
		Assert.Equal("Second", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType<SceneTransitionManager>());
		// The copy in Second is gone, and the surviving manager has taken its fadeInTime of 2.
		Assert.Equal(2, manager.GetComponent<SceneTransitionManager>().fadeInTime);
		Engine.Run(1f);
		// With a 2-second fade-in, one second in leaves the overlay about half faded.
		Assert.True(CameraFade.overlayColor.a > 0.4f && CameraFade.overlayColor.a < 0.6f);

		SceneTransitionManager.StartFadeToNextScreen("LoadingScene");
		Engine.Run(2f);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		// In LoadingScene the overlay stays fully opaque, so no fade-in runs there.
		Assert.Equal(1, CameraFade.overlayColor.a);
	}

	[Fact]
	public void GoButtonLoadsTheMap()
	{
		Start("TitleScene");
		Play("tap GoButton", "wait 2");
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	[Fact]
	public void MusicButtonTogglesTheTitleMusicAndHidesElsewhere()
	{
		Start("TitleScene");
		Engine.Frame();
		AudioSource music = GameObject.Find("MusicButton").audio;
		Assert.True(music.isPlaying);
		Play("tap MusicButton");
		// The first tap stops the music and stores 1 under IsMusicOn; the second restarts it and
		// stores 0.
		Assert.Equal(1, PlayerPrefs.GetInt("IsMusicOn"));
		Assert.False(music.isPlaying);
		Play("tap MusicButton");
		Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOn"));
		Assert.True(music.isPlaying);
		Assert.Equal(1, music.guiTexture.color.a);

		// OtherScene brings its own MusicManager and clip. Only the original manager remains, it
		// plays the new clip, and its button is hidden at alpha 0.
		AudioClip other = new AudioClip();
		Engine.RegisterScene("OtherScene", () =>
		{
			GameObject copy = new GameObject("OtherMusic");
			copy.AddComponent<GUITexture>();
			copy.AddComponent<Button>();
			copy.AddComponent<AudioSource>().clip = other;
			copy.AddComponent<MusicManager>();
		});
		Application.LoadLevel("OtherScene");
		Engine.Run(0.1f);
		Assert.Same(other, music.clip);
		Assert.Single(Object.FindObjectsOfType<MusicManager>());
		Assert.Equal(0, music.guiTexture.color.a);
	}

	[Fact]
	public void MusicSingletonHandsOverClipsUnlessSetMusicChoseOne()
	{
		AudioClip first = new AudioClip(), second = new AudioClip(), chosen = new AudioClip(), own = new AudioClip();
		// The own clip appears twice, and only the scene at index 3 sets ignoreSetMusic.
		AudioClip[] clips = { first, second, own, own };
		for (int i = 0; i < clips.Length; i++)
		{
			AudioClip clip = clips[i];
			bool ignore = i == 3;
			Engine.RegisterScene("Music" + i, () =>
			{
				GameObject go = new GameObject("Music");
				go.AddComponent<AudioSource>().clip = clip;
				go.AddComponent<MusicSingleton>().ignoreSetMusic = ignore;
			});
		}
		Engine.LoadFirstScene("Music0");
		AudioSource music = MusicSingleton.Instance.audio;
		Assert.True(music.isPlaying);
		Application.LoadLevel("Music1");
		Engine.Frame();
		Assert.Same(second, music.clip);
		Assert.Single(Object.FindObjectsOfType<MusicSingleton>());

		// SetMusic swaps the clip at once, and Music2's clip does not replace the chosen one,
		// whereas Music3, which ignores SetMusic, hands over its own clip.
		MusicSingleton.SetMusic(chosen);
		Assert.Same(chosen, music.clip);
		Application.LoadLevel("Music2");
		Engine.Frame();
		Assert.Same(chosen, music.clip);
		Application.LoadLevel("Music3");
		Engine.Frame();
		Assert.Same(own, music.clip);
	}

	[Fact]
	public void MoreGamesOpensTheChosenStorePageAndShowsTheParentsHintWhileHeld()
	{
		Start("TitleScene");
		Play("tap MoreGamesButton");
		Assert.Contains("amazon.com", Engine.LastUrl);
		MoreGamesButton button = Object.FindObjectOfType<MoreGamesButton>();
		// Setting isBN switches which store page the button opens.
		button.isBN = true;
		Play("tap MoreGamesButton");
		Assert.Contains("barnesandnoble.com", Engine.LastUrl);

		// A moved touch held over the button for one frame shows two "Parents Only:" labels, the
		// first in black, and they vanish once the touch ends.
		Engine.Touches.Add(new Touch { position = button.guiTexture.GetScreenRect().center, phase = TouchPhase.Moved });
		Engine.Frame();
		Assert.Equal(2, Engine.Labels.Count(l => l.text.StartsWith("Parents Only:")));
		Assert.Equal(Color.black, Engine.Labels[0].color);
		Engine.Touches.Clear();
		Engine.Frame();
		Assert.Empty(Engine.Labels);

		// A MoreGamesButton without a Button component logs an error on its first frame.
		new GameObject("NoButton").AddComponent<MoreGamesButton>();
		Engine.Frame();
		Assert.True(Logged("Error: ERROR: MoreGameButton game object does not have button component!"));
	}

	[Fact]
	public void SettingsButtonTogglesTheOverlay()
	{
		Start("TitleScene");
		Play("tap SettingsButton");
		GameObject overlay = GameObject.Find("SettingsOverlay(Clone)");
		Assert.True(overlay);
		Play("tap SettingsButton");
		// The second tap deactivates the same overlay rather than making another.
		Assert.False(overlay.activeSelf);
	}

	[Fact]
	public void BackGoesToThePreviousSceneAndQuitsFromTheFirst()
	{
		Engine.RegisterScene("Front", () => new GameObject("Back").AddComponent<BackButtonSingleton>());
		Engine.RegisterScene("Inside", () => MainCamera());
		Engine.LoadFirstScene("Front");
		Application.LoadLevel("Inside");
		// From Inside, Escape returns to Front, where a further Escape asks the application to
		// quit instead of going back.
		Play("wait 0.1", "key Escape", "wait 1");
		Assert.Equal("Front", Application.loadedLevelName);
		Assert.False(Engine.QuitRequested);
		Play("key Escape");
		Assert.True(Engine.QuitRequested);
	}
}
