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

	/// <summary>Builds objects as a scene does: their Awake runs once all of them are made.</summary>
	protected static void Scene(System.Action build)
	{
		Engine.RegisterScene("TestScene", build);
		Engine.LoadFirstScene("TestScene");
	}

	protected static bool Logged(string part)
	{
		return Engine.Logs.Any(line => line.Contains(part));
	}
}
