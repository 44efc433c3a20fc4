using UnityEngine;
using Xunit;

public class SplashTests : EngineTest
{
	[Fact]
	public void SplashFadesOutAndLoadsTheNextSceneAfterFiveSeconds()
	{
		Engine.RegisterScene("SplashScene", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			new GameObject("Splash").AddComponent<SplashSceneController>().NextLevelName = "NextScene";
		});
		Engine.RegisterScene("NextScene", () => { });
		Engine.LoadFirstScene("SplashScene");

		Engine.Run(4.5f);
		Assert.Equal("SplashScene", Application.loadedLevelName);
		Assert.True(Engine.ActivityIndicatorOn);
		Engine.Run(1f);
		Assert.Equal("NextScene", Application.loadedLevelName);
		Assert.False(Engine.ActivityIndicatorOn);
	}
}
