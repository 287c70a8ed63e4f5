using CALMENO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TapAfterTheLogoLeavesTheSplashForTheTitle()
	{
		Play play = new Play();
		Assert.Contains("scene: 0_Start", play.Run("wait 3", "show"));
		string strShow = play.Run("tap", "wait 3", "show");
		Assert.StartsWith("scene: 1_Title\npages: pageTitle\n", strShow);
		Assert.Contains("pageTitle/textMWName: ", strShow);
	}

	[Fact]
	public void CallRefusesWhatNoButtonInTheSceneCouldPress()
	{
		Play play = new Play().ToTitle();
		// Billing's grant path and the SDK's payment callback, and a method of two arguments (the challenge's locks skipped).
		foreach (string strCall in new[] { "call Purchaser RealProcess originalmawangpackage", "call GPGSMgr OnSDKCallback paySuccess:1", "call pageTitle SelectChallenge eMetronome 2" })
			Assert.StartsWith("refused:", play.session.Run(strCall));
		Assert.False(GC.CheckShopPurchase(ShopID.eOriMawangPack));
		Assert.Equal("1_Title", Engine.sceneName);

		// A card of the row after next is a preview: only the next row takes taps.
		play.ToTree();
		Assert.StartsWith("refused:", play.session.Run("call " + Play.Ref<ActionCard>(c => c.nActionCardIdxY == GC.nNowTaskTreeY + 2) + " OnClick"));
		play.Run("wait 3");
		Assert.Equal(0, GC.nDay);
	}
}
