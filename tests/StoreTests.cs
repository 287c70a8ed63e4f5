/*
 * Drives the title's side features through typed commands on a fresh save each time, checking both
 * saved values (check-in stamps, maseog, rebirth store buy counts, shop purchases) and what the UI
 * shows. Where a fresh save cannot reach a state, the test edits the save in memory or calls a
 * popup method directly, as with an old check-in stamp or a claimed quest step. Play.Logged
 * captures Console.Error so that purchase, achievement and leaderboard calls can be checked by
 * what they log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALMENO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The title's own jobs: rebirth store, in-app packs, attendance, cloud, sign-in, encyclopedia.</summary>
public class StoreTests
{
	[Fact]
	public void AttendanceChecksInOnceEvery22HoursFor10MaseogEach()
	{
		Play play = new Play().ToTitle();
		Assert.True(pageTitle.obj.imgAttendBell.gameObject.activeSelf);

		play.Run("call pageTitle OnAttend", "wait 1", "call PopupAttend OnClose");
		Assert.Equal("pageTitle", Play.Top);
		Assert.Single(GC.current.listAttend);
		Assert.Equal(10, GC.uMaseog);
		Assert.Equal("10", pageTitle.obj.textMaseog.text);
		Assert.False(pageTitle.obj.imgAttendBell.gameObject.activeSelf);

		// Within 22 hours a second check-in is refused.
		play.Run("call pageTitle OnAttend", "wait 2", "call PopupAttend OnClose");
		Assert.Single(GC.current.listAttend);

		// The stamp as yesterday's check-in would have left it.
		GC.current.listAttend[0] = DateTime.UtcNow.AddHours(-23).ToString("yyyyMMddHHmmss");
		// 23 hours back is past the 22-hour gap, so this check-in counts: 10 + 10 gives 20 maseog
		// and two stamps.
		play.Run("call pageTitle OnAttend", "wait 2", "call PopupAttend OnClose");
		Assert.Equal(2, GC.current.listAttend.Count);
		Assert.Equal(20, GC.uMaseog);
	}

	[Fact]
	public void MaseogPackUnlocksThePickedCardAndItsCostIsChecked()
	{
		Play play = new Play().ToTitle();
		// One check-in gives 10 maseog; the balance of 0 asserted after the purchase means the
		// first pack is expected to cost exactly that.
		play.Run("call pageTitle OnAttend", "wait 1", "call PopupAttend OnClose", "call pageTitle OnRebirthStore");

		// The pack's detail button shows what it may hold.
		PopupRebirthStore.single.ShowPackDetail(PopupRebirthStore.single.listItem[0]);
		Assert.Contains(PopupRebirthStore.single.listDetailCards, c => c.gameObject.activeSelf);
		play.Run("call PopupRebirthStore OnDetailClose");
		Assert.False(PopupRebirthStore.single.goPackDetail.activeSelf);

		// Buying opens the card picker and grants nothing yet; the card at index 0 is granted only
		// on SaveUnlockCard, so its key is read first to check its buy count afterwards.
		play.Run("call ScrollItemMaseogStore#0 OnClick", "call PopupRebirthStore ItemBuy");
		Assert.True(PopupRebirthStore.single.goUnlockCardSelect.activeSelf);
		ScrollItemRebirthStore card = PopupRebirthStore.single.listSelectCard[0];
		ValueKey eCard = card.data.eKey;
		play.Run("call ScrollItemRebirthStore#0 OnClick", "call PopupRebirthStore SaveUnlockCard");

		Assert.Equal(1, GC.GetRebirthStoreTotalBuyCnt(eCard));
		Assert.Equal(0, GC.uMaseog);
		// The confirmation must be the focused page, or this cast throws.
		Assert.Contains(GC.GetRebirthStoreName(eCard), ((PopupMsg)UIMgr.focused).txtMsg.text);

		// With the maseog spent the same pack can't be bought again.
		play.Run("call PopupMsg OnConfirm", "call ScrollItemMaseogStore#0 OnClick");
		// With 0 maseog the buy button is off, and calling ItemBuy anyway must neither open the
		// picker nor raise the card's count.
		Assert.False(PopupRebirthStore.single.btnBuy.interactable);
		play.Run("call PopupRebirthStore ItemBuy");
		Assert.False(PopupRebirthStore.single.goUnlockCardSelect.activeSelf);
		Assert.Equal(1, GC.GetRebirthStoreTotalBuyCnt(eCard));

		// Closing after a purchase uploads the save.
		play.Run("call PopupRebirthStore OnClose");
		Assert.Equal("pageTitle", Play.Top);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "cloud", "DungeonMakerCloud")));
	}

	[Fact]
	public void ForbiddenPackPurchaseEndsUnpaidAndGrantsNothing()
	{
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnRebirthStore");
		PopupRebirthStore.single.SelectCategoryForbidden(PopupRebirthStore.single.listCategoryImg[1]);
		play.Run("call PopupMsg OnConfirm", "call ScrollItemMaseogStore#0 OnClick", "call PopupRebirthStore ItemBuy");
		Assert.True(PopupRebirthStore.single.goBuyConfirmPanel.activeSelf);

		// Unpaid, RealBuy must log OnPurchaseFailed and grant nothing.
		string strLog = Play.Logged(() => play.Run("call PopupRebirthStore RealBuy", "wait 1"));
		Assert.Contains("OnPurchaseFailed", strLog);
		NothingGranted();

		// Even a paid purchase reaches only the receipt check, which refuses it.
		UnityPurchasing.MarkPaidForTest("originalmawangpackage");
		strLog = Play.Logged(() => play.Run("call PopupRebirthStore ItemBuy", "call PopupRebirthStore RealBuy", "wait 1"));
		Assert.Contains("Invalid receipt", strLog);
		NothingGranted();
	}

	/// <summary>
	/// The pack's shop flag is unset, no card in its detail list has a buy count, and the store
	/// popup still has focus.
	/// </summary>
	static void NothingGranted()
	{
		Assert.False(GC.CheckShopPurchase(ShopID.eOriMawangPack));
		Assert.All(BData.GetRebirthStorePackData(ValueKey.eOriMawangPack).listDetail, e => Assert.Equal(0, GC.GetRebirthStoreTotalBuyCnt(e)));
		Assert.IsType<PopupRebirthStore>(UIMgr.focused);
	}

	[Fact]
	public void CloudSaveThenCloudLoadBringsTheRunBack()
	{
		Play play = new Play().ToTitle();
		play.NewRun();
		long nGold = GC.nGold;
		play.ToMain();
		Assert.True(GC.current.bActive);

		// Nothing in the cloud yet: the load fails and only saving is offered.
		play.Run("call pageTitle OnCloudData", "wait 1", "call PopupMsg OnConfirm");
		Assert.Equal(PopupCloudData.State.eCloudLoadFailed, PopupCloudData.obj.eState);
		play.Run("call PopupCloudData CloudSave", "wait 1", "call PopupMsg OnConfirm", "call PopupCloudData OnClose");
		Assert.Equal("pageTitle", Play.Top);

		// A new device: the local save is gone, the cloud is kept.
		foreach (string strFile in Directory.GetFiles(Application.persistentDataPath))
			File.Delete(strFile);
		// Only top-level files were deleted, so the cloud subfolder survives while the restarted
		// program finds no local run.
		play.Restart().ToTitle();
		Assert.False(GC.current.bActive);

		play.Run("call pageTitle OnCloudData", "wait 1", "call PopupCloudData CloudLoad", "wait 4");
		Assert.Equal("1_Title", Engine.sceneName);
		Assert.True(GC.current.bActive);
		Assert.Equal(nGold, GC.nGold);
		Assert.True(pageTitle.obj.goContinue.activeSelf);
	}

	[Fact]
	public void SignInReportsQuestAchievementsAndOpensTheBoards()
	{
		Play play = new Play().ToTitle();
		Assert.True(GPGSMgr.isLogin);
		Assert.Equal(GPGSMgr.strUserID, (string)GC.current.strAccountID);

		play.Run("call GPGSMgr LogoutGPGS");
		Assert.False(GPGSMgr.isLogin);
		Assert.Contains("not logged in", Play.Logged(() => play.Run("call GPGSMgr ShowAchievement")));

		// A quest step an earlier life claimed is reported once signed in again: the achievements show it.
		GC.current.dictQuest[QuestType.eSurvivalDays] = 1;
		play.Run("call GPGSMgr LoginGPGS", "wait 1");
		Assert.True(GPGSMgr.isLogin);
		// The logged achievement list must include the id of the achievement that quest step
		// reports.
		Assert.Contains("CgkI_Pfo_4IYEAIQCg", Play.Logged(() => play.Run("call GPGSMgr ShowAchievement")));
		Assert.StartsWith("Leaderboards:", Play.Logged(() => play.Run("call GPGSMgr ShowLeaderboard")));
	}

	[Fact]
	public void EncyclopediaShowsMetEntriesAndKeepsOthersShut()
	{
		Play play = new Play().ToTitle();
		// A run meets its first monsters.
		play.NewRun().ToMain().Run("call pageTitle OnDic", "wait 1");

		List<DicItem> listRow = PopupDic.obj.listItem.Where(i => i.gameObject.activeSelf).ToList();
		Assert.All(listRow, i => Assert.True(i.unitData.isMonster));
		DicItem met = listRow.First(i => i.isUnock && i.isShown);
		Assert.Contains(met.unitData.sID, GC.current.listLogUnit);
		// First throws if no row fits, so the test needs a locked row and a hidden row; both must
		// ignore clicks, while the met row, whose id is in listLogUnit, opens the detail with its
		// name.
		foreach (DicItem shut in new[] { listRow.First(i => !i.isUnock), listRow.First(i => !i.isShown) })
		{
			shut.OnClick();
			Assert.False(PopupDic.obj.goDetail.activeSelf);
		}
		met.OnClick();
		Assert.True(PopupDic.obj.goDetail.activeSelf);
		Assert.Equal(met.unitData.strName, PopupDic.obj.itemDetail.txtName.text);

		// Each kind is passed as its integer value; switching must close the detail and show at
		// least one row of that kind.
		foreach (DicKinds eKind in new[] { DicKinds.eHero, DicKinds.eRelic, DicKinds.eRoom, DicKinds.eEquipment })
		{
			play.Run("call PopupDic SelectKind " + (int)eKind);
			Assert.False(PopupDic.obj.goDetail.activeSelf);
			Assert.Contains(PopupDic.obj.listItem, i => i.gameObject.activeSelf && i.DicKind == eKind);
		}
		play.Run("call PopupDic OnClose");
		Assert.IsType<pageTitle>(UIMgr.focused);
	}

}
