using System;
using UnityEngine;

/// <summary>
/// The engine's host part for the scenes: one builder per scene, making only the objects the
/// scripts look up, and the prefabs they load from Resources. Art is a plain object with a Renderer.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("SplashScene", BuildSplash);
		Engine.RegisterScene("PreloadScene", BuildPreload);
		Engine.RegisterScene("TitleScene", BuildTitle);
		Engine.RegisterScene("MapScene", BuildMap);
		Engine.RegisterScene("DialogScene", BuildDialog);
		Engine.RegisterScene("GameScene", BuildGame);
		Engine.RegisterScene("SampleGameScene", BuildSampleGame);

		Engine.RegisterResource("SharedEffects", () => new GameObject("SharedEffects").AddComponent<ParticleSystem>().gameObject);
		Engine.RegisterResource("SharedSounds", () => new GameObject("SharedSounds").AddComponent<AudioSource>().gameObject);
		Engine.RegisterResource("SettingsOverlay", () =>
		{
			GUIText settings = GuiText("SettingsOverlay", null);
			settings.text = "Settings";
			return settings.gameObject;
		});
		Engine.RegisterResource("TagText", BuildTagText);
		Engine.RegisterResource("ExitConfirmationOverlay", BuildExitConfirmationOverlay);
		Engine.RegisterResource("IntroDialog", () => BuildDialogPrefab("IntroDialog", "MapScene", "Welcome, space cadet!", "Aliens are coming. Tap them!"));
		Engine.RegisterResource("WinDialog", () => BuildDialogPrefab("WinDialog", "MapScene", "You saved every zone!", "Thank you, hero!"));
		Engine.RegisterResource("ZoneData/1/LevelDialog1", () => BuildDialogPrefab("LevelDialog1", "GameScene", "The first aliens are here.", "Tap them before they pass!"));
		foreach (string zone in new[] { "1", "2", "5" })
		{
			Engine.RegisterResource("ZoneData/" + zone + "/ZoneBackgroundPrefab", () => Art("ZoneBackground" + zone, null, new Vector3(0, 0, 300)));
		}
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static GameObject Art(string name, Transform parent, Vector3 position)
	{
		GameObject go = Child(name, parent);
		go.transform.position = position;
		go.AddComponent<Renderer>();
		return go;
	}

	static Camera MainCamera(Vector3 position, Vector3 angles)
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = position;
		go.transform.eulerAngles = angles;
		return go.AddComponent<Camera>();
	}

	/// <summary>A GUITexture button at a viewport position, 128 by 64 pixels around it.</summary>
	static Button GuiButton(string name, Transform parent, float x, float y)
	{
		GameObject go = Child(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		GUITexture texture = go.AddComponent<GUITexture>();
		texture.pixelInset = new Rect(-64, -32, 128, 64);
		texture.texture = new Texture2D(128, 64);
		texture.texture.name = name;
		return go.AddComponent<Button>();
	}

	static TextMesh Text(string name, Transform parent, Vector3 position)
	{
		GameObject go = Child(name, parent);
		go.transform.position = position;
		return go.AddComponent<TextMesh>();
	}

	static GUIText GuiText(string name, Transform parent)
	{
		return Child(name, parent).AddComponent<GUIText>();
	}

	/// <summary>An overlay that MoveTo slides in (y 0) and out (y 18); it starts out of view.</summary>
	static GameObject Overlay(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(0, 18, 0);
		MoveTo move = go.AddComponent<MoveTo>();
		move.targetPosition = go.transform.position;
		move.rate = 5;
		return go;
	}

	static Collider Box(GameObject go, Vector3 size)
	{
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		return box;
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static GameObject LivesDisplay()
	{
		GameObject lives = new GameObject("LifeManager");
		lives.AddComponent<LifeManager>();
		Text("Lives Text", lives.transform, Vector3.zero);
		return lives;
	}

	static void GameOverlays()
	{
		GameObject intro = Overlay("LevelIntroOverlay");
		GuiButton("GoButton", intro.transform, 0.5f, 0.3f);
		GuiText("IntroTitleText", intro.transform);
		GuiText("LevelObjectiveText", intro.transform);
		Art("HighlightQuad", intro.transform, Vector3.zero);
		Child("DialogCharacter", intro.transform);

		GameObject win = Overlay("LevelWinOverlay");
		GuiText("WinText", win.transform);
		for (int i = 1; i <= 3; i++)
		{
			Art("WinTrophy" + i, win.transform, Vector3.zero);
		}

		GameObject lose = Overlay("LevelLoseOverlay");
		GuiText("LoseText", lose.transform);
	}

	static void BuildSplash()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		new GameObject("SplashController").AddComponent<SplashSceneController>().NextLevelName = "PreloadScene";
	}

	static void BuildPreload()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		GameObject preload = new GameObject("Preloader");
		preload.AddComponent<PreloadSceneController>().nextLevelName = "TitleScene";
		SceneLoader loader = preload.AddComponent<SceneLoader>();
		loader.loadType = SceneLoader.LoadType.OnDemand;
		loader.prefabList = new[] { new ScenePrefab { resourceName = "SharedEffects" }, new ScenePrefab { resourceName = "SharedSounds" } };
		Text("LoadingDetailsText", null, new Vector3(0, -1, 10));
		Text("LoadingItemText", null, new Vector3(0, 1, 10));
	}

	static void BuildTitle()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		GuiButton("GoButton", null, 0.5f, 0.3f).gameObject.AddComponent<GoButton>().nextSceneName = "MapScene";

		Button music = GuiButton("MusicButton", null, 0.1f, 0.9f);
		AudioSource source = music.gameObject.AddComponent<AudioSource>();
		source.clip = Clip("TitleMusic");
		music.gameObject.AddComponent<MusicManager>().titleMusic = source.clip;

		GuiButton("MoreGamesButton", null, 0.9f, 0.9f).gameObject.AddComponent<MoreGamesButton>();
		GuiButton("SettingsButton", null, 0.9f, 0.1f).gameObject.AddComponent<SettingsButton>();
	}

	static readonly string[] ZoneNames = { "Earth1", "Moon2" };

	static void BuildMap()
	{
		Camera camera = MainCamera(new Vector3(0, 20, -20), new Vector3(60, 0, 0));
		camera.gameObject.AddComponent<MoveTo>().rate = 2;
		camera.gameObject.AddComponent<TouchSlide>();
		PinchZoom zoom = camera.gameObject.AddComponent<PinchZoom>();
		zoom.min = 10;
		zoom.max = 40;
		camera.gameObject.AddComponent<TouchToMouse>();

		GameObject manager = new GameObject("MapManager");
		manager.AddComponent<MapManager>().debugKeysEnabled = true;
		manager.AddComponent<ExitConfirmationManager>();

		GameObject levels = new GameObject("ZoneLevels");
		for (int z = 0; z < ZoneNames.Length; z++)
		{
			Vector3 center = new Vector3(z * 50, 0, 0);
			GameObject zone = new GameObject(ZoneNames[z]);
			zone.transform.position = center;
			zone.AddComponent<Zone>();
			Box(zone, new Vector3(40, 1, 40)).enabled = false;
			Art("ZoneObjects", zone.transform, center);

			GameObject zoneLevels = Child(Zone.ExtractNumberString(ZoneNames[z]), levels.transform);
			for (int l = 1; l <= 3; l++)
			{
				LevelButtonObject(l.ToString(), zoneLevels.transform, center + new Vector3(l * 10 - 20, 4, (l % 2) * 10 - 5));
			}
		}

		GuiButton("GoButton", null, 0.85f, 0.1f).gameObject.AddComponent<MapGoButton>();
		Child("LevelRevealParticles", null).AddComponent<ParticleSystem>();
		Child("ZoneRevealParticles", null).AddComponent<ParticleSystem>();
		Overlay("ZoneUnlockOverlay");
		Text("Zone Name Text", null, new Vector3(0, 10, 0));
		Text("Total Score Text", null, new Vector3(0, 10, 0));

		GameObject lives = LivesDisplay();
		GuiText("Delay Text", lives.transform);
		GameObject gameOver = Overlay("GameOverOverlay");
		GuiText("ConnectText", gameOver.transform);
		GuiButton("ExtraLivesButton", gameOver.transform, 0.3f, 0.5f);
		GuiButton("InfiniteLivesButton", gameOver.transform, 0.7f, 0.5f);

		GameObject terrain = new GameObject("Terrain");
		terrain.transform.position = new Vector3(25, -0.5f, 0);
		terrain.AddComponent<Terrain>();
		Box(terrain, new Vector3(200, 1, 200));

		GameObject character = Art("MapCharacter", null, new Vector3(-10, 1, -10));
		character.AddComponent<Rigidbody>();
		Box(character, Vector3.one);
		character.AddComponent<MapCharacter>().type = MapCharacter.MovementType.Bouncy;
	}

	static void LevelButtonObject(string name, Transform parent, Vector3 position)
	{
		GameObject button = Child(name, parent);
		button.transform.position = position;
		Box(button, new Vector3(4, 1, 4));
		// Off until the button is selected (LevelButton.Select turns it on).
		Oscillate oscillate = button.AddComponent<Oscillate>();
		oscillate.oscillationAmount = new Vector3(0, 10, 0);
		oscillate.oscillationRate = new Vector3(0, 3, 0);
		oscillate.enabled = false;
		Text("ScoreText", button.transform, position);
		Text("Text", button.transform, position).gameObject.AddComponent<Renderer>();
		GameObject award = Art("AwardQuad", button.transform, position);
		award.AddComponent<ColorSwitcher>().colorArray = new[] { new Color(0.8f, 0.5f, 0.2f), new Color(0.75f, 0.75f, 0.75f), new Color(1, 0.84f, 0) };
		Art("Image", button.transform, position);
		button.AddComponent<LevelButton>();
	}

	static void BuildDialog()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		new GameObject("DialogManager").AddComponent<DialogSceneManager>();
		GuiButton("SkipButton", null, 0.9f, 0.1f);
	}

	static GameObject BuildDialogPrefab(string name, string nextScene, string firstLine, string secondLine)
	{
		GameObject bubble = new GameObject("TalkBubblePrefab");
		Text("BubbleText", bubble.transform, Vector3.zero);
		TalkBubble talkBubble = bubble.AddComponent<TalkBubble>();

		GameObject dialog = new GameObject(name);
		DialogController controller = dialog.AddComponent<DialogController>();
		controller.talkBubble = talkBubble;
		controller.nextSceneToLoad = nextScene;
		controller.startDelay = 1;
		controller.textDisplayDuration = 2;
		controller.characters = new DialogController.Character[2];
		string[] characterNames = { "Captain", "Robot" };
		for (int i = 0; i < 2; i++)
		{
			GameObject model = Art(characterNames[i], null, Vector3.zero);
			Box(model, new Vector3(1, 2, 1));
			controller.characters[i] = new DialogController.Character { characterPrefab = model, position = new Vector3(i * 4 - 2, 0, 10) };
		}
		TextMesh pointer = Text("Pointer", dialog.transform, new Vector3(2, -2, 10));
		pointer.text = "^";
		pointer.gameObject.SetActive(false);
		controller.dialogArray = new[] { new DialogController.Dialog { characterIndex = 0, text = firstLine }, new DialogController.Dialog { characterIndex = 1, text = secondLine, objectToActivate = pointer.gameObject } };
		return dialog;
	}

	static GameObject BuildTagText()
	{
		GameObject tag = new GameObject("TagText");
		tag.AddComponent<TextMesh>();
		Fade fade = tag.AddComponent<Fade>();
		fade.StartColor = Color.white;
		fade.EndColor = Color.clear;
		fade.StartTime = 1;
		fade.EndTime = 2;
		return tag;
	}

	static GameObject BuildExitConfirmationOverlay()
	{
		GameObject overlay = new GameObject("ExitConfirmationOverlay");
		overlay.AddComponent<ExitConfirmationOverlay>();
		GuiButton("ExitButton", overlay.transform, 0.35f, 0.5f);
		GuiButton("ContinueButton", overlay.transform, 0.65f, 0.5f);
		return overlay;
	}

	static void BuildGame()
	{
		MainCamera(Vector3.zero, Vector3.zero).gameObject.AddComponent<ShakeCamera>();

		GameObject manager = new GameObject("GameManager");
		GameManager game = manager.AddComponent<GameManager>();
		game.smallExplosionPrefab = Engine.MakePrefab(() =>
		{
			GameObject explosion = Art("SmallExplosion", null, Vector3.zero);
			Fade fade = explosion.AddComponent<Fade>();
			fade.StartColor = Color.white;
			fade.EndColor = Color.clear;
			fade.EndTime = 1;
			explosion.AddComponent<ScaleIn>();
			return explosion;
		});
		game.damageSound = Clip("Damage");
		game.enableDebugControls = true;
		manager.AddComponent<ExitConfirmationManager>();
		manager.AddComponent<GameOverlayManager>();
		manager.AddComponent<GameBackgroundLoader>();
		Texture2D pauseIcon = new Texture2D(256, 256);
		pauseIcon.name = "PauseIcon";
		manager.AddComponent<PauseManager>().pauseButtonTexture = pauseIcon;

		Spawn("EnemySpawn", 1, 100, new Vector3(-10, 0, 150));
		Spawn("FriendlySpawn", 3, -50, new Vector3(10, 0, 150));

		GameObject ship = new GameObject("Spaceship");
		ship.transform.position = new Vector3(0, -3, 5);
		ship.AddComponent<SpaceshipAB>().damageOverlay = Art("DamageOverlay", ship.transform, new Vector3(0, 0, 1));
		Art("EnergyBar", null, new Vector3(-5, -3, 6)).AddComponent<EnergyBar>();
		Text("ScoreText", null, new Vector3(-5, 4, 10));
		Text("AlienCountText", null, new Vector3(5, 4, 10));

		GameOverlays();
		GuiButton("PauseButton", null, 0.95f, 0.95f);
		GuiButton("ExitLevelButton", null, 0.05f, 0.95f).gameObject.AddComponent<ExitLevelButton>();
		LivesDisplay();
	}

	/// <summary>A spawn with one alien child that its Container copies; its collider marks the
	/// area and takes no hits.</summary>
	static void Spawn(string name, int levelToActivate, int scoreValue, Vector3 position)
	{
		GameObject spawn = new GameObject(name);
		spawn.transform.position = position;
		Box(spawn, new Vector3(40, 30, 10)).enabled = false;
		AlienSpawn alienSpawn = spawn.AddComponent<AlienSpawn>();
		alienSpawn.levelToActivate = levelToActivate;
		alienSpawn.instanceCount = scoreValue < 0 ? 1 : 39;

		GameObject alien = Child("Alien", spawn.transform);
		alien.transform.position = position;
		alien.AddComponent<Rigidbody>().useGravity = false;
		Box(alien, new Vector3(4, 4, 4));
		Alien script = alien.AddComponent<Alien>();
		script.scoreValue = scoreValue;
		script.alienBody = Art("Body", alien.transform, position);
		script.engineTrailPrefab = Engine.MakePrefab(() => Child("EngineTrail", null).AddComponent<ParticleSystem>().gameObject);
		script.explosionPrefab = Engine.MakePrefab(() => Child("Explosion", null).AddComponent<Detonator>().gameObject);
		script.bombExplosionPrefab = script.explosionPrefab;
	}

	static void BuildSampleGame()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		new GameObject("SampleGameManager").AddComponent<SampleGameManager>();
		foreach (string name in new[] { "WinButton", "LoseButton" })
		{
			GameObject button = Art(name, null, new Vector3(name == "WinButton" ? -3 : 3, 0, 10));
			Box(button, new Vector3(2, 2, 1));
			button.AddComponent<ButtonIn3D>();
		}
		new GameObject("OverlayManager").AddComponent<GameOverlayManager>();
		GameOverlays();
		LivesDisplay();
	}
}
