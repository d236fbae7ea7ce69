using UnityEngine;
using Xunit;

public class SplashTests : Play
{
	[Fact]
	public void SplashLoadsTheMenuAfterThreeSeconds()
	{
		EngineHost.LoadScene(0);
		EngineHost.Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		EngineHost.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
