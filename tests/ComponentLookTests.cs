/*
 * Checks components that change how objects look by reading material colours, texture offsets,
 * active flags and the camera position after the engine steps. Alpha reads a renderer's material,
 * so every object measured that way gets a Renderer, and objects that Awake must find in a
 * hierarchy are built through Scene.
 */
using UnityEngine;
using Xunit;

public class LookComponentTests : ComponentTest
{
	[Fact]
	public void ActivateFlashesTheChildrenOfAnObjectWithoutRenderer()
	{
		GameObject glow = null;
		Scene(() =>
		{
			GameObject sign = Make("Sign");
			glow = Make("Glow", sign);
			glow.AddComponent<Renderer>();
			sign.AddComponent<Activate>();
			GameObject lamp = Make("Lamp");
			lamp.AddComponent<Renderer>();
			// Bare has no renderer, but Lamp carries one itself, and the test expects neither
			// Activate to log an error.
			Make("Bare", lamp);
			lamp.AddComponent<Activate>();
		});
		Engine.Run(1.5f);
		Assert.Equal(0.48f, Alpha(glow), 2);
		Engine.Run(0.8f);
		Assert.Equal(0.32f, Alpha(glow), 2);
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void ActivateHidesAnObjectOutsideItsProximityTrigger()
	{
		GameObject alien = null, zone = null, beacon = null;
		Scene(() =>
		{
			zone = Make("Zone");
			// A 10-unit box centred at x = 20 spans x from 15 to 25, so the alien at the origin
			// starts outside it.
			zone.transform.position = new Vector3(20, 0, 0);
			zone.AddComponent<Collider>().size = new Vector3(10, 10, 10);
			alien = Make("Alien");
			alien.AddComponent<Collider>();
			alien.AddComponent<Renderer>();
			Activate activate = alien.AddComponent<Activate>();
			activate.objectContainingCollider = alien;
			activate.proximityTrigger = zone;
			beacon = Make("Beacon");
			beacon.AddComponent<Renderer>();
			Activate near = beacon.AddComponent<Activate>();
			// Beacon has no collider but has a proximity of 5. The trigger starts 20 units away
			// and later moves onto it.
			near.proximity = 5;
			near.proximityTrigger = zone;
		});
		Engine.Run(0.5f);
		Assert.Equal(0f, Alpha(alien));
		Assert.Equal(0f, Alpha(beacon));
		// Moving the trigger to the origin brings both objects inside it, and one frame later each
		// is partly visible.
		zone.transform.position = Vector3.zero;
		Engine.Frame();
		Assert.Equal(0.54f, Alpha(alien), 2);
		Assert.Equal(0.54f, Alpha(beacon), 2);
	}

	[Fact]
	public void ColorSwitcherSetsTheForcedColourAndTextureDownTheHierarchy()
	{
		GameObject ship = null;
		Texture skin = new Texture2D(4, 4);
		Scene(() =>
		{
			ship = Make("Ship");
			ship.AddComponent<Renderer>();
			Make("Label", ship).AddComponent<GUIText>();
			ColorSwitcher switcher = ship.AddComponent<ColorSwitcher>();
			switcher.colorArray = new[] { Color.white, new Color(0, 1, 0) };
			switcher.textureArray = new[] { null, skin };
			// Index 1 picks green and the skin texture, which go to the renderer, and the colour
			// also goes to the child GUIText.
			switcher.forceColorIndexAtStart = 1;
		});
		Engine.Frame();
		Assert.Equal(new Color(0, 1, 0), ship.renderer.material.color);
		Assert.Equal(skin, ship.renderer.material.mainTexture);
		Assert.Equal(new Color(0, 1, 0), GameObject.Find("Label").guiText.color);
	}

	[Fact]
	public void EnergyBarSlidesItsTextureByTheHiddenShare()
	{
		GameObject bar = Make("Bar");
		bar.AddComponent<Renderer>();
		bar.AddComponent<EnergyBar>().percentageToDraw = 0.75f;
		Engine.Frame();
		// Three quarters drawn leaves a hidden share of 1 − 0.75 = 0.25, which becomes the
		// texture's y offset.
		Assert.Equal(0.25f, bar.renderer.material.GetTextureOffset("_MainTex").y, 3);
	}

	[Fact]
	public void FadeBlendsItsColoursBetweenItsTimes()
	{
		GameObject boom = null;
		Scene(() =>
		{
			boom = Make("Boom");
			boom.AddComponent<GUITexture>();
			Make("Smoke", boom).AddComponent<Renderer>();
			Fade fade = boom.AddComponent<Fade>();
			fade.StartColor = Color.clear;
			fade.EndColor = Color.white;
			fade.StartTime = 1;
			fade.EndTime = 3;
		});
		// Before any stepped frame, the GUITexture already carries the zero alpha of the start
		// colour.
		Assert.Equal(0f, boom.guiTexture.color.a);
		Engine.Run(2.12f);
		// Midway between times 1 and 3 the blend is 0.5, both for the GUITexture and for the
		// child's renderer.
		Assert.Equal(0.5f, boom.guiTexture.color.g, 2);
		Assert.Equal(0.5f, Alpha(GameObject.Find("Smoke")), 2);
	}

	[Fact]
	public void FlashTextFadesItsTextOut()
	{
		GameObject text = Make("Tap");
		text.AddComponent<GUIText>();
		text.AddComponent<FlashText>();
		Engine.Run(1.5f);
		Assert.Equal(0.5f, text.guiText.color.a, 2);
	}

	[Fact]
	public void ScrollTextureScrollsAtItsSpeed()
	{
		GameObject sky = Make("Sky");
		sky.AddComponent<Renderer>();
		sky.AddComponent<ScrollTexture>().scrollSpeed = new Vector2(0.5f, 0);
		Engine.Run(1);
		// A speed of 0.5 a second over one second gives an offset of at most 0.5, and the range
		// also accepts a slightly smaller one.
		Assert.InRange(sky.renderer.material.GetTextureOffset("_MainTex").x, 0.47f, 0.5f);
	}

	[Fact]
	public void SpaceshipABFlashesItsDamageOverlayAndShakesTheCamera()
	{
		GameObject camera = ShakingCamera();
		GameObject overlay = Make("Damage");
		overlay.AddComponent<Renderer>();
		overlay.SetActive(false);
		SpaceshipAB ship = Make("Ship").AddComponent<SpaceshipAB>();
		ship.damageOverlay = overlay;
		Engine.Frame();
		ship.FlashDamage();
		Assert.True(overlay.activeSelf);
		Assert.Equal(0.7f, Alpha(overlay));
		// The shake moves the camera down from the height of 5 set by ShakingCamera to 4.
		Assert.Equal(4f, camera.transform.position.y);
		Engine.Run(0.2f);
		// The overlay alpha falls from 0.7 to 0.3 within 0.2 seconds.
		Assert.Equal(0.3f, Alpha(overlay), 2);
	}

	[Fact]
	public void PlayAudioOnVisiblePlaysAfterItsFrameDelay()
	{
		AudioSource source = Make("Jingle").AddComponent<AudioSource>();
		source.clip = new AudioClip();
		source.gameObject.AddComponent<PlayAudioOnVisible>();
		Engine.Run(0.04f);
		// Nothing plays within the first 0.04 seconds, and one more frame starts the clip.
		Assert.False(source.isPlaying);
		Engine.Frame();
		Assert.True(source.isPlaying);
	}
}
