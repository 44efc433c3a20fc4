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

	protected static bool Logged(string part)
	{
		return Engine.Logs.Any(line => line.Contains(part));
	}
}
