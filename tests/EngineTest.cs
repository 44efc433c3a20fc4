using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the stand-in's reset, as at a fresh launch of the game.
/// </summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset(typeof(GameManager).Assembly);
		Engine.LogWriter = null;
	}

	/// <summary>The camera that Camera.main finds: tagged MainCamera.</summary>
	protected static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>Builds objects as a scene does: their Awake runs once all of them are made.</summary>
	protected static void Scene(System.Action build)
	{
		Engine.RegisterScene("TestScene", build);
		Engine.LoadFirstScene("TestScene");
	}

	/// <summary>Starts the player's scene of that name as the first scene.</summary>
	protected static void Start(string scene)
	{
		Scenes.Register();
		Engine.LoadFirstScene(scene);
	}

	/// <summary>Starts a game scene on the zone and level that the map saves for it.</summary>
	protected static void StartLevel(string scene, string zone, int level)
	{
		PlayerPrefs.SetString("Zone", zone);
		PlayerPrefs.SetInt("Level", level);
		Start(scene);
	}

	/// <summary>Runs the player's commands and returns what they print.</summary>
	protected static string Play(params string[] commands)
	{
		return string.Concat(commands.Select(Player.Execute));
	}

	protected static bool Logged(string part)
	{
		return Engine.Logs.Any(line => line.Contains(part));
	}
}
