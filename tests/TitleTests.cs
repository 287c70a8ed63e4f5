// The title's jobs: a new run (lord, bought skin, level), the preview's edits and the carry-over, continue after a restart, challenges.
using System.Linq;
using CALMENO;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void NewRunStartsWithTheChosenLordSkinAndLevel()
	{
		Play play = new Play().ToTitle();
		// Three check-ins before any the save holds give the 30 maseog the skin costs; nClearDiff
		// of 1 lets level 1 be chosen, which the next test, without it, finds ignored.
		Play.CheckedIn(3);
		GC.nClearDiff = 1;
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle SelectMawang eMWTest2", "call pageTitle SelectSkin eElizabethJpn");
		// Locked skins are counted before buying so the purchase can be checked as removing
		// exactly one lock.
		int nLocked = pageTitle.obj.listSkin.Count(s => s.gameObject.activeSelf && s.imgLock.gameObject.activeSelf);
		// The skin costs the three check-ins' 30 maseog.
		play.Run("call pageTitle BuySkin", "call pageTitle SelectLevel 1");
		Assert.Contains(UnitSkinKey.eElizabethJpn, GC.current.listUnlockUnitSkin);
		Assert.Equal(0, GC.uMaseog);
		Assert.Equal("0", pageTitle.obj.textMaseog.text);
		Assert.Equal(nLocked - 1, pageTitle.obj.listSkin.Count(s => s.gameObject.activeSelf && s.imgLock.gameObject.activeSelf));
		Assert.False(pageTitle.obj.btnSkinBuy.interactable);
		Assert.Equal(BData.GetMawang(MawangKey.eMWTest2).listPower, Play.Active<ScrollItemPower>().Select(p => p.eKey));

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
		// These calls pass the command layer, as Run would fail otherwise; the game must ignore
		// each, so the run starts with eMWTest at level 0 and the default skin.
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle SelectMawang eMWTest3", "call pageTitle SelectLevel 1",
			"call pageTitle SelectSkin eLilithKor", "call pageTitle BuySkin");
		Assert.DoesNotContain(UnitSkinKey.eLilithKor, GC.current.listUnlockUnitSkin);

		play.Run("call pageTitle OnBattleConfirm", "call PopupBattleConfirm StartGame", "wait 4");
		Assert.Equal(MawangKey.eMWTest, GC.current.eMawang);
		Assert.Equal(0, GC.nDifficult);
		Assert.Equal(UnitSkinKey.eLilithDef, GC.current.dataMW.eSkinKey);
	}

	[Fact]
	public void PreviewEditsCarryAMonsterOverThatIsPlacedOnceAndBanOne()
	{
		Play play = new Play().ToTitle().ToTree();
		// After retiring, GoToTitle is called up to four times, stopping once the title is
		// reached; the assertion below fails otherwise.
		play.Run("key Escape", "call PopupMenu OnRetire", "call PopupMsg OnYes", "wait 2");
		for (int n = 0; n < 4 && Engine.sceneName != "1_Title"; n++)
			play.Run("call PopupGameOver GoToTitle", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);

		// Bought checks in enough days to pay for the three cards, rounding up to whole days of 10
		// maseog: with 0 maseog and a pack cost of 20, (60 + 9) / 10 gives 6 days.
		Play.Bought(ValueKey.eRebirthPack1, ValueKey.eSuccessionMon, ValueKey.eSuccessionRoom, ValueKey.eMonsterBan);
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle OnBattleConfirm");
		// One preview entry each for eSuccessionMon, eSuccessionRoom and eMonsterBan, edited below
		// by index 0, 1 and 2.
		Assert.Equal(3, Play.Active<ScrollItemBattlePreviewConfirm>().Count);

		// Carry-over: one monster within the limit of one, the second refused.
		play.Run("call ScrollItemBattlePreviewConfirm#0 OnEdit");
		Assert.Equal("pageTitle", Play.Top);
		PlayerMonsterData dataSucc = Play.Active<ScrollItemSuccPlayerMon>()[0].data;
		play.Run("call pageTitle SelectEdit 0", "call pageTitle SelectEdit 1");
		Assert.Equal(new[] { dataSucc }, GC.listSuccMonster);
		play.Run("call pageTitle OnCloseEdit");
		Assert.Equal("PopupBattleConfirm", Play.Top);

		play.Run("call ScrollItemBattlePreviewConfirm#1 OnEdit", "call pageTitle SelectEdit 0", "call pageTitle OnCloseEdit");
		Assert.Single(GC.listSuccRoom);
		// Entry 0 is selected twice and entry 1 once; the ban list must end with only the second
		// unlocked monster, so the second selection must not leave entry 0 banned.
		play.Run("call ScrollItemBattlePreviewConfirm#2 OnEdit", "call pageTitle SelectEdit 0", "call pageTitle SelectEdit 0", "call pageTitle SelectEdit 1");
		Assert.Equal(new[] { BData.listUnlockMonster[1].sID }, GC.current.listBanMonster);

		play.Run("call pageTitle OnCloseEdit", "call PopupBattleConfirm StartGame", "wait 4");
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.Equal(5, GC.current.dictMonster.Count);
		Assert.Contains(dataSucc, GC.current.dictMonster.Values);

		// Continued from the title, the run places the carried room, then offers the monster's placement, once.
		Assert.Contains("PopupSuccessionMsg", play.ToMain().Continue().Run("show"));
		play.Run("call PopupSuccessionMsg OnClick", "wait 1");
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
		RoomKey eRoom = GC.listSuccRoom[0].eRoomID;
		// The carried room goes into the first area without a room, and placing it moves the run
		// on to monster placement.
		long uArea = pageDefence.obj.dictArea.Keys.First(uID => GC.GetPlayerAreaData(uID).eRoomID == RoomKey.eNone);
		play.Tap<Area>(a => a.uAreaUID == uArea, "OnMouseUpAsButton");
		play.Run("call pageDefence OnDungeonRoomSet", "wait 1");
		Assert.Equal(eRoom, GC.GetPlayerAreaData(uArea).eRoomID);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		// Saving the placed monsters empties both carry-over lists, so the message must not come
		// back on the next continue.
		play.Run("call pageDefence AutoMonsterBatch", "call pageDefence SaveMonsterBatch", "wait 3");
		Assert.Empty(GC.listSuccMonster);
		Assert.Empty(GC.listSuccRoom);
		Assert.DoesNotContain("PopupSuccessionMsg", play.ToMain().Continue().Run("show"));
	}

	[Fact]
	public void ContinueAfterARestartBringsBackTheDayGoldDungeonAndOptions()
	{
		Play play = new Play().ToTitle();
		// The gentleman-mode toggle is flipped here so the restart can check that options are kept
		// too.
		play.Run("call pageTitle OnOption", "call pageOption toggledGentlemanMode", "call pageOption OnClose");
		Assert.Equal("pageTitle", Play.Top);
		play.ToTree();
		Assert.Equal(0, GC.nDay);
		play.Run("call ActionCard OnClick", "wait 4");
		Assert.Equal(1, GC.nDay);
		Assert.Equal("D+1", pageDefence.obj.textDay.text);
		long nGold = GC.nGold;
		var listRoom = GC.current.dictAreaBlueprint.Values.Select(a => (a.nGridX, a.nGridY, a.eRoomID)).ToList();

		// The program quits; a new one starts on the same save folder.
		play.Restart().ToTitle();
		// Play.Restart resets the game's statics and reruns their initialisers, so this and what
		// follows must come from the saved files.
		Assert.True(GC.option.bGentleman);
		Assert.True(pageTitle.obj.goContinue.activeSelf);
		Assert.Contains("D+1", pageTitle.obj.textContinue.text);

		play.Run("call pageTitle OnNewGameMenu");
		// With a run saved, the new-game menu must not open; Continue then resumes with the same
		// day, gold and rooms in the same order.
		Assert.False(pageTitle.obj.goNewGameMenu.activeSelf);
		play.Continue();
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.Equal(1, GC.nDay);
		Assert.Equal(nGold, GC.nGold);
		Assert.Equal(listRoom, GC.current.dictAreaBlueprint.Values.Select(a => (a.nGridX, a.nGridY, a.eRoomID)).ToList());
	}

	[Fact]
	public void ChallengeLevelsOpenOnlyAfterTheOneBelowIsCleared()
	{
		Play play = new Play().ToTitle();
		// With nothing cleared the normal level raises the UI0364 message and starting does not
		// leave the popup; closing returns to the title.
		play.Run("call pageTitle OnChallenge eMetronome", "call PopupChallengeBattle SelectNormal");
		Assert.Equal("PopupMsg", Play.Top);
		Assert.Contains(BData.GetStrings("UI0364"), play.Run("show"));
		play.Run("call PopupMsg OnConfirm", "call PopupChallengeBattle SelectChallenge");
		Assert.Equal("PopupChallengeBattle", Play.Top);
		play.Run("call PopupChallengeBattle OnClose");
		Assert.Equal("pageTitle", Play.Top);

		// The easy level cleared in an earlier life.
		GC.current.dictChallenge.Add(ChallengeBattleKey.eMetronome, new PlayerChallengeBattle { eKey = ChallengeBattleKey.eMetronome, nEasyClear = 1 });
		// An easy clear added in memory opens the normal level but still refuses hard, so the run
		// starts at difficulty index 1 with that level's nDifficult.
		play.Run("call pageTitle OnChallenge eMetronome", "call PopupChallengeBattle SelectNormal", "call PopupChallengeBattle SelectHard");
		Assert.Equal("PopupMsg", Play.Top);
		play.Run("call PopupMsg OnConfirm", "call PopupChallengeBattle SelectChallenge", "wait 4");
		Assert.Equal("2_Defence", Engine.sceneName);
		Assert.Equal(BattleMode.eChallenge, GC.current.eBattleMode);
		Assert.Equal(ChallengeBattleKey.eMetronome, GC.current.eChallengeBatteKey);
		Assert.Equal(1, (int)GC.current.nChallengeBattleDiff);
		Assert.Equal(BData.GetChallengeBattle(ChallengeBattleKey.eMetronome).listDifficult[1], GC.nDifficult);
	}

	[Fact]
	public void RunKeyDrawnAfterTheFirstSaveSurvivesARestart()
	{
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle OnBattleConfirm", "call PopupBattleConfirm StartGame", "wait 2");
		// The key is read after StartGame's first save; the restart must load that same nonzero
		// key, not draw another.
		int nKey = GC.GetInt(ValueKey.eRandomKey);
		Assert.NotEqual(0, nKey);
		play.Restart().ToTitle();
		Assert.Equal(nKey, GC.GetInt(ValueKey.eRandomKey));
	}
}
