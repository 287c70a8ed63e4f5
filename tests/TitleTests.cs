// The title's jobs: a new run (lord, skin, level), the preview's edits, continue after a restart, challenges, the popups.
using System;
using System.Collections.Generic;
using System.Linq;
using CALMENO;
using UnityEngine;
using Xunit;

public class TitleTests
{
	static List<T> Active<T>() where T : Component
	{
		return Engine.Roots().SelectMany(go => go.GetComponentsInChildren<T>(false)).ToList();
	}

	static string Top()
	{
		return UIMgr.listPage.Count > 0 ? UIMgr.listPage[UIMgr.listPage.Count - 1].GetType().Name : UIMgr.single.GetType().Name;
	}

	/// <summary>Check-ins on earlier days: 10 maseog each.</summary>
	static void CheckedIn(int nDays)
	{
		for (int i = nDays; i > 0; i--)
			GC.current.listAttend.Add(DateTime.UtcNow.AddDays(-i).ToString("yyyyMMddHHmmss"));
	}

	/// <summary>From the title: a new run with what is chosen, past its start option to the action tree.</summary>
	static void NewRunToTree(Play play)
	{
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle OnBattleConfirm", "call PopupBattleConfirm StartGame", "wait 4");
		string[] arrPlain = { "영혼", "금화", "레벨", "확장", "몬스터 2", "장비", "유물" };
		for (int n = 0; n < 4 && GC.eDungeonUIType == UIActionType.eStartOption; n++)
		{
			List<EventDistItem> list = Active<EventDistItem>();
			int i = -1;
			foreach (string s in arrPlain)
				if ((i = list.FindIndex(e => e.goItem.activeInHierarchy && e.txtDesc.text.Contains(s))) >= 0)
					break;
			play.Run("call EventDistItem#" + i + " OnSelect", "wait 3");
			if (GC.eDungeonUIType == UIActionType.eCardSelector)
				play.Run("call pageDefence SkipCardSelect", "call PopupMsg OnYes", "wait 3");
		}
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void NewRunStartsWithTheChosenLordSkinAndLevel()
	{
		Play play = new Play().ToTitle();
		CheckedIn(3);
		GC.nClearDiff = 1;
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle SelectMawang eMWTest2", "call pageTitle SelectSkin eElizabethJpn",
			"call pageTitle BuySkin", "call pageTitle SelectLevel 1");
		Assert.Equal(BData.GetMawang(MawangKey.eMWTest2).listPower, Active<ScrollItemPower>().Select(p => p.eKey));

		play.Run("call pageTitle OnBattleConfirm", "call PopupBattleConfirm StartGame", "wait 4");
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.True(GC.current.bActive);
		Assert.Equal(MawangKey.eMWTest2, GC.current.eMawang);
		Assert.Equal(1002, GC.current.dataMW.sID);
		Assert.Equal(UnitSkinKey.eElizabethJpn, GC.current.dataMW.eSkinKey);
		Assert.Equal(1, GC.nDifficult);
		Assert.Equal(0, GC.nDay);
		Assert.Equal(WorldKey.eNone, GC.current.eNowWorld);
		Assert.Equal(UIActionType.eStartOption, GC.eDungeonUIType);
	}

	[Fact]
	public void LockedLordHigherLevelAndUnpaidSkinAreRefused()
	{
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle SelectMawang eMWTest3", "call pageTitle SelectLevel 1",
			"call pageTitle SelectSkin eLilithKor", "call pageTitle BuySkin");
		Assert.DoesNotContain(UnitSkinKey.eLilithKor, GC.current.listUnlockUnitSkin);

		play.Run("call pageTitle OnBattleConfirm", "call PopupBattleConfirm StartGame", "wait 4");
		Assert.Equal(MawangKey.eMWTest, GC.current.eMawang);
		Assert.Equal(0, GC.nDifficult);
		Assert.Equal(UnitSkinKey.eLilithDef, GC.current.dataMW.eSkinKey);
	}

	[Fact]
	public void PreviewEditsCarryAMonsterOverAndBanOne()
	{
		Play play = new Play().ToTitle();
		NewRunToTree(play);
		play.Run("key Escape", "call PopupMenu OnRetire", "call PopupMsg OnYes", "wait 2");
		for (int n = 0; n < 4 && Engine.sceneName != "1_Title"; n++)
			play.Run("call PopupGameOver GoToTitle", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);

		// Bought in the rebirth store with the check-ins' maseog, as its SaveUnlockCard does.
		CheckedIn(3);
		foreach (ValueKey eKey in new[] { ValueKey.eSuccessionMon, ValueKey.eSuccessionRoom, ValueKey.eMonsterBan })
		{
			GC.BuyRebirthStore(ValueKey.eRebirthPack1, 1);
			GC.UnlockRebirthStoreItem(ValueKey.eRebirthPack1, eKey);
		}
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle OnBattleConfirm");
		Assert.Equal(3, Active<ScrollItemBattlePreviewConfirm>().Count);

		// Carry-over: one monster within the limit of one, the second refused.
		play.Run("call ScrollItemBattlePreviewConfirm#0 OnEdit");
		Assert.Equal("pageTitle", Top());
		PlayerMonsterData dataSucc = Active<ScrollItemSuccPlayerMon>()[0].data;
		play.Run("call pageTitle SelectEdit 0", "call pageTitle SelectEdit 1");
		Assert.Equal(new[] { dataSucc }, GC.listSuccMonster);
		play.Run("call pageTitle OnCloseEdit");
		Assert.Equal("PopupBattleConfirm", Top());

		play.Run("call ScrollItemBattlePreviewConfirm#1 OnEdit", "call pageTitle SelectEdit 0", "call pageTitle OnCloseEdit");
		Assert.Single(GC.listSuccRoom);
		play.Run("call ScrollItemBattlePreviewConfirm#2 OnEdit", "call pageTitle SelectEdit 0", "call pageTitle SelectEdit 0", "call pageTitle SelectEdit 1");
		Assert.Equal(new[] { BData.listUnlockMonster[1].sID }, GC.current.listBanMonster);

		play.Run("call pageTitle OnCloseEdit", "call PopupBattleConfirm StartGame", "wait 4");
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.Equal(5, GC.current.dictMonster.Count);
		Assert.Contains(dataSucc, GC.current.dictMonster.Values);
	}

	[Fact]
	public void ContinueAfterARestartBringsBackTheDayGoldDungeonAndOptions()
	{
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnOption", "call pageOption toggledGentlemanMode", "call pageOption OnClose");
		NewRunToTree(play);
		play.Run("call ActionCard OnClick", "wait 4");
		Assert.Equal(1, GC.nDay);
		long nGold = GC.nGold;
		var listRoom = GC.current.dictAreaBlueprint.Values.Select(a => (a.nGridX, a.nGridY, a.eRoomID)).ToList();

		// The program quits; a new one starts on the same save folder.
		play.Restart().ToTitle();
		Assert.True(GC.option.bGentleman);
		Assert.True(pageTitle.obj.goContinue.activeSelf);
		Assert.Contains("D+1", pageTitle.obj.textContinue.text);

		play.Run("call pageTitle OnNewGameMenu");
		Assert.False(pageTitle.obj.goNewGameMenu.activeSelf);
		play.Run("call pageTitle OnContinue");
		play.Run("wait 4");
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.Equal(1, GC.nDay);
		Assert.Equal(nGold, GC.nGold);
		Assert.Equal(listRoom, GC.current.dictAreaBlueprint.Values.Select(a => (a.nGridX, a.nGridY, a.eRoomID)).ToList());
	}

	[Fact]
	public void ChallengeLevelsOpenOnlyAfterTheOneBelowIsCleared()
	{
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnChallenge eMetronome", "call PopupChallengeBattle SelectNormal");
		Assert.Equal("PopupMsg", Top());
		Assert.Contains(BData.GetStrings("UI0364"), play.Run("show"));
		play.Run("call PopupMsg OnConfirm", "call PopupChallengeBattle SelectChallenge");
		Assert.Equal("PopupChallengeBattle", Top());

		play.Run("call PopupChallengeBattle OnClose");
		GC.current.dictChallenge.Add(ChallengeBattleKey.eMetronome, new PlayerChallengeBattle { eKey = ChallengeBattleKey.eMetronome, nEasyClear = 1 });
		play.Run("call pageTitle OnChallenge eMetronome", "call PopupChallengeBattle SelectNormal", "call PopupChallengeBattle SelectHard");
		Assert.Equal("PopupMsg", Top());
		play.Run("call PopupMsg OnConfirm", "call PopupChallengeBattle SelectChallenge", "wait 4");
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.Equal(BattleMode.eChallenge, GC.current.eBattleMode);
		Assert.Equal(ChallengeBattleKey.eMetronome, GC.current.eChallengeBatteKey);
		Assert.Equal(1, (int)GC.current.nChallengeBattleDiff);
		Assert.Equal(BData.GetChallengeBattle(ChallengeBattleKey.eMetronome).listDifficult[1], GC.nDifficult);
	}

	[Fact]
	public void EachTitlePopupOpensAndCloses()
	{
		Play play = new Play().ToTitle();
		foreach (string s in new[] { "OnChallenge eMetronome:PopupChallengeBattle", "OnRebirthStore:PopupRebirthStore", "OnCloudData:PopupCloudData",
			"OnAttend:PopupAttend", "OnDic:PopupDic", "OnOption:pageOption" })
		{
			string[] arr = s.Split(':');
			play.Run("call pageTitle " + arr[0], "wait 1");
			// The cloud popup reports at once that there is no cloud save to load.
			if (Top() == "PopupMsg")
				play.Run("call PopupMsg OnConfirm");
			Assert.Equal(arr[1], Top());
			play.Run("call " + arr[1] + " OnClose", "wait 1");
			Assert.Equal("pageTitle", Top());
		}
	}
}
