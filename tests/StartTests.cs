using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TapAfterTheLogoLeavesTheSplashForTheTitle()
	{
		Play play = new Play();
		Assert.Contains("scene: 0_Start", play.Run("wait 3", "show"));
		play.Run("tap", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);
		Assert.NotNull(pageTitle.obj);
	}
}
