/*
 * Walks the top bar views, the in-run menu, options, the tutorial, a challenge clear and a retire
 * through the Play runner, and checks what the focused page shows. Rows counts active components
 * of a type under UIMgr.focused. The menu test pairs each entry with the page it must open and the
 * rows it must show. Option changes and the recipe grade are checked after
 * SaveManager.OptionDataLoad, so they only pass if closing the page wrote them. The last tests
 * play to game over and back to the title scene.
 */
using System;
using System.Linq;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>The active T on the top page.</summary>
	static int Rows<T>() where T : Component
	{
		// Passing false skips inactive objects, so only shown rows are counted.
		return UIMgr.focused.GetComponentsInChildren<T>(false).Length;
	}

	[Fact]
	public void TopBarViewsSwitchTheScreenAndBackRestoresTheTree()
	{
		Play play = new Play().ToTitle().ToTree();
		pageDefence pd = pageDefence.obj;

		// The dungeon view clears eDungeonUIType and hides the tree. Tapping the battle room's
		// area then shows its card on the left.
		play.Run("call pageDefence OnClickDungeonMenu");
		Assert.Equal(UIActionType.eNone, GC.eDungeonUIType);
		Assert.False(pd.actionTreeCanvas.gameObject.activeSelf);
		play.Tap<Area>(a => a.scRoom != null && a.scRoom.eRoom == RoomKey.eBattle, "OnMouseUpAsButton");
		Assert.True(pd.itemLeftCard.gameObject.activeSelf);
		Assert.Equal(BData.GetRoom(RoomKey.eBattle).strName, pd.itemLeftCard.txtName.text);
		play.Run("call pageDefence OnClickDungeonMenu");	// the open view's button closes it
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		Assert.True(pd.actionTreeCanvas.gameObject.activeSelf);

		play.Run("call pageDefence OnClickMonsterListMenu");
		Assert.Equal(UIActionType.eTopbarViewCard, GC.eDungeonUIType);
		// One active card per monster in the list.
		Assert.Equal(GC.GetPlayerMonsterList().Count, pd.listMonsterLists.Count(c => c.gameObject.activeSelf));
		play.Run("call pageDefence OnClickActionCardMenu", "call ScrollItemMiniMap OnClick");
		Assert.Equal(UIActionType.eMiniMap, GC.eDungeonUIType);
		Assert.True(GC.tooltipScroll.gameObject.activeSelf);
		// The mini map tooltip's first title must be the name of some action.
		Assert.Contains(BData.dictAction.Values, a => a.strName == GC.tooltipScroll.listItem[0].txtTitle.text);

		// OnBack returns to the tree and hides the rollback button.
		play.Run("call pageDefence OnBack");
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		Assert.True(pd.actionTreeCanvas.gameObject.activeSelf);
		Assert.False(pd.topMenuRollbackButton.activeSelf);
	}

	[Fact]
	public void InRunMenuOpensEachEntryAndEachCloses()
	{
		Play play = new Play().ToTitle().ToTree();
		GC.SetLong(ValueKey.eNormalHeroKill, 12);	// heroes killed earlier in the run
		play.Run("key Escape");
		Assert.Equal("PopupMenu", Play.Top);
		// Each entry's page, the rows it should show and the rows it shows; the option page, its switches that are on.
		var arrEntry = new (string strEntry, string strPage, int nRows, Func<int> rows)[] {
			("ShowMonsterList", "PopupCardList", GC.GetPlayerMonsterList().Count + 1, Rows<ScrollItemCard>),
			("ShowPrisonerList", "PopupCardList", GC.GetPlayerPrisonerList().Count, Rows<ScrollItemCard>),
			("ShowTortureToolList", "PopupTortureTool", BData.listBasicTortureTool.Count + GC.current.listUnlockTortureTool.Count, Rows<ScrollItemTortureTool>),
			("ShowRecipe", "PopupRecipe", BData.listSpecialModiMonster.Count, Rows<ScrollItemMonsterSpecialModi>),
			("ShowDifficult", "PopupDifficult", BData.dictDifficult.Values.Count(d => d.nLevel <= GC.nDifficult && d.eType == BData.GetDifficultData(GC.nDifficult).eType), () => ((PopupDifficult)UIMgr.focused).listDesc.Count(t => t.gameObject.activeSelf)),
			("ShowQuest", "PopupQuest", BData.dictQuest.Count, Rows<ScrollItemQuest>),
			("ShowRelic", "popupRelicInven", GC.current.dictRelic.Count, Rows<TopRelicElt>),
			("ShowBattleInfo", "PopupBattleInfo", PopupGameOver.aryPtDesc.SkipLast(1).Count(s => GC.GetPt(s) > 0), Rows<ScrollItemGameOver>),
			("ShowOption", "pageOption", Switches().Count(b => b), () => UIMgr.focused.GetComponentsInChildren<Toggle>(false).Count(t => t.transform.Find("pointer").localPosition.x == 0)),
			("ShowBook", "PopupBook", GC.current.dictBook.Count, () => ((PopupBook)UIMgr.focused).listBook.Count(b => b.gameObject.activeSelf)) };
		foreach (var entry in arrEntry)
		{
			play.Run("call PopupMenu " + entry.strEntry);
			Assert.Equal(entry.strPage, Play.Top);
			// The failure message carries the counted rows next to the entry name.
			Assert.True(entry.nRows == entry.rows(), entry.strEntry + " rows " + entry.rows());
			// Escape closes each page back to the menu.
			play.Run("key Escape");
			Assert.Equal("PopupMenu", Play.Top);
		}
		// A yes/no's No only closes it.
		foreach (string strEntry in new[] { "OnQuit", "OnRetire", "GotoMain" })
		{
			play.Run("call PopupMenu " + strEntry);
			Assert.Equal("PopupMsg", Play.Top);
			play.Run("call PopupMsg OnNo");
			Assert.Equal("PopupMenu", Play.Top);
		}
		// Answering No to retire, quit and go-to-main leaves the run active.
		Assert.True(GC.current.bActive);
		play.Run("call PopupMenu OnClose");
		Assert.Equal("pageDefence", Play.Top);

		// Going to main with Yes loads the title scene and keeps the run active, so it can be
		// continued.
		play.Run("call pageDefence OnClickOptionMenu", "call PopupMenu GotoMain", "call PopupMsg OnYes", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);
		Assert.True(GC.current.bActive);

		// Quit's Yes ends the program.
		play.Continue().Run("key Escape", "call PopupMenu OnQuit", "call PopupMsg OnYes");
		Assert.True(play.session.bQuit);
	}

	/// <summary>The options the option page draws as switches, each on or off.</summary>
	static bool[] Switches()
	{
		SaveOption o = GC.option;
		// The two volumes count as on whenever they are above 0.
		return new[] { o.fBgmVolume > 0, o.fEffectVolume > 0, o.bGentleman, o.bShowDmageText, o.bShowPowerDesc, o.bShowBuffText, o.bShowEffect, o.bAutoGold, o.bAutoSoul };
	}

	[Fact]
	public void RelicsQuestsAndRecipesShowTheirRowsAndAClaimedQuestPaysMaseog()
	{
		// Earlier in the run: two relics found; and just now 500 gold held, a quest step the top bar has not yet claimed.
		Play play = new Play().ToTitle().ToTree().ToMain();
		GC.AddRelic(RelicKey.eGrindingLamp);
		GC.AddRelic(RelicKey.eWetPurse);
		play.Continue();
		GC.SetLog(LogKey.eMaxGold, 500);

		play.Run("key Escape", "call PopupMenu ShowRelic");
		// The active relic rows show the names of dictRelic's keys, in the same order.
		Assert.Equal(GC.current.dictRelic.Keys.Select(k => BData.GetRelic(k).strName), popupRelicInven.single.listRelicItem.Where(r => r.gameObject.activeSelf).Select(r => r.txtName.text));
		play.Tap<TopRelicElt>(r => r.txtName.text == BData.GetRelic(RelicKey.eWetPurse).strName, "OnClick");
		Assert.Equal(BData.GetRelic(RelicKey.eWetPurse).strName, GC.tooltipScroll.listItem[0].txtTitle.text);
		// Only the tapped row is marked clicked.
		Assert.Single(popupRelicInven.single.listRelicItem, r => r.isClick);
		play.Run("key Escape");

		play.Run("call PopupMenu ShowQuest");
		QuestData data = BData.GetQuest(QuestType.eMaxGold);
		Assert.True(PopupQuest.single.listQuest.First(q => q.data == data).btnQuestReward.interactable);
		int nStep = GC.GetPlayerQuestCompleteStep(data.eType);
		long uMaseog = GC.uMaseog;
		play.Tap<ScrollItemQuest>(q => q.data == data, "CompleteQuest");
		Assert.Equal(nStep + 1, GC.GetPlayerQuestCompleteStep(data.eType));
		// The reward is indexed by the step before the claim. For example, at step 0 it pays
		// listReward[0].
		Assert.Equal(uMaseog + data.listReward[nStep], GC.uMaseog);
		Assert.Equal(BData.dictQuest.Count, Rows<ScrollItemQuest>());
		play.Run("key Escape");

		play.Run("call PopupMenu ShowRecipe");
		Assert.Empty(UIMgr.focused.GetComponentsInChildren<ScrollItemRoomSpecialModi>(false));	// each tab shows its own rows
		// Switching to rooms saves "Room" to PlayerPrefs at once. Grade 200 is saved into the
		// options when the page closes.
		play.Run("call PopupRecipe SelectCategoryRoom", "call PopupRecipe ChangeViewGrade 200", "wait 1");
		Assert.Equal("Room", PlayerPrefs.GetString("PopupRecipeCate"));
		Assert.Empty(UIMgr.focused.GetComponentsInChildren<ScrollItemMonsterSpecialModi>(false));
		Assert.NotEmpty(UIMgr.focused.GetComponentsInChildren<ScrollItemRoomSpecialModi>(false));
		Assert.All(UIMgr.focused.GetComponentsInChildren<ScrollItemRoomSpecialModi>(false), r => Assert.False(r.itemMain.bLock));
		play.Run("call PopupRecipe OnClose");
		SaveManager.OptionDataLoad();
		Assert.Equal(200, GC.option.nViewRecipeGradeRoom);
	}

	[Fact]
	public void OptionsEditGCOptionAndAreSavedOnClose()
	{
		Play play = new Play().ToTitle().ToTree();
		play.Run("key Escape", "call PopupMenu ShowOption");
		pageOption page = (pageOption)UIMgr.focused;
		bool bAutoGold = GC.option.bAutoGold, bGentleman = GC.option.bGentleman;
		play.Run("call pageOption toggledAutoGold", "call pageOption toggledGentlemanMode");
		// The slider's value is set directly, and ChangeEffectSoundVolume copies it into
		// GC.option.
		play.Tap<Slider>(c => c == page.sliderEffect, "set_value 0.25");
		play.Run("call pageOption ChangeEffectSoundVolume");
		Assert.Equal(0.25f, GC.option.fEffectVolume);
		// The music switch off, then on again from 0: full volume.
		play.Tap<Toggle>(c => c == page.toggleMusicSound, "set_isOn false");
		play.Run("call pageOption toggledMusicSound");
		Assert.Equal(0f, GC.option.fBgmVolume);
		Assert.Equal(0f, page.sliderMusic.value);
		// Switching music on from 0 sets full volume, 1, instead of keeping 0.
		play.Tap<Toggle>(c => c == page.toggleMusicSound, "set_isOn true");
		play.Run("call pageOption toggledMusicSound");
		Assert.Equal(1f, GC.option.fBgmVolume);
		play.Run("call pageOption ShowTutorial");
		Assert.True(page.goTutorial.activeSelf);
		play.Run("call pageOption CloseTutorial");
		Assert.False(page.goTutorial.activeSelf);

		// Escape closes the options and saves them. Reloading shows both flips and both volumes.
		play.Run("key Escape");
		Assert.Equal("PopupMenu", Play.Top);
		SaveManager.OptionDataLoad();
		Assert.Equal(!bAutoGold, GC.option.bAutoGold);
		Assert.Equal(!bGentleman, GC.option.bGentleman);
		Assert.Equal(0.25f, GC.option.fEffectVolume);
		Assert.Equal(1f, GC.option.fBgmVolume);
	}

	[Fact]
	public void TutorialShowsOnceAndPagesNextBackAndClose()
	{
		Play play = new Play().ToTitle().ToTree();
		pageDefence pd = pageDefence.obj;
		// The tree's help button: its pages.
		play.Run("call pageDefence ClickTutorialButton");
		Assert.True(pd.goTutorial.activeSelf);
		Assert.Equal(BData.GetStrings("UI0226"), pd.TextTutorial.text);
		play.Run("call pageDefence OnClickTutorialNextButton");
		Assert.Equal(BData.GetStrings("UI0227"), pd.TextTutorial.text);
		Assert.True(pd.goTutoBackButton.activeSelf);
		play.Run("call pageDefence OnClickTutorialBackButton");
		Assert.Equal(BData.GetStrings("UI0226"), pd.TextTutorial.text);
		// There are three pages. On the last page the next button is hidden, and one more Next
		// closes the tutorial.
		play.Run("call pageDefence OnClickTutorialNextButton", "call pageDefence OnClickTutorialNextButton");
		Assert.False(pd.goTutoNextButton.activeSelf);
		play.Run("call pageDefence OnClickTutorialNextButton");
		Assert.False(pd.goTutorial.activeSelf);

		// The first battle (the first row's card) shows its tutorial by itself, once.
		play.Run("call ActionCard OnClick", "wait 3");
		Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
		Assert.True(pageDefence.obj.goTutorial.activeSelf);
		Assert.Equal(BData.GetStrings("UI0246"), pageDefence.obj.TextTutorial.text);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialBattle"));
		play.Run("call pageDefence CloseTutorial");
		Assert.False(pageDefence.obj.goTutorial.activeSelf);
		play.ToMain().Continue();
		Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
		Assert.False(pageDefence.obj.goTutorial.activeSelf);
	}

	[Fact]
	public void ChallengeClearedGivesItsRewardThenGameOver()
	{
		// A first easy challenge, played until its clear day.
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnChallenge eMetronome", "call PopupChallengeBattle SelectEasy", "call PopupChallengeBattle SelectChallenge", "wait 4");
		play.ToMain();
		// DaysOn moves to the day before the clear day, so Continue plays into the clear.
		Play.DaysOn(GC.nNowTaskTreeX, GC.GetChallengeBattleClear(0) - 1);
		play.Continue();
		Assert.Equal("PopupChallengeClear", Play.Top);
		Assert.Equal(1, GC.GetChallengeBattleClearCnt(ChallengeBattleKey.eMetronome, 0));
		Assert.True(GC.CheckChallengeBattleClear(ChallengeBattleKey.eMetronome));	// its maseog counts in GC.uMaseog
		play.Run("call PopupChallengeClear GameOver");	// the reward is shown first
		// The first GameOver only shows UI0360, with [V1] replaced by the reward text. The second
		// opens game over.
		Assert.Equal(BData.GetStrings("UI0360").Replace("[V1]", GC.GetChallengeBattleRewardDesc(BData.GetChallengeBattle(ChallengeBattleKey.eMetronome), 0, true)),
			((PopupMsg)UIMgr.focused).txtMsg.text);
		play.Run("call PopupMsg OnConfirm", "call PopupChallengeClear GameOver");
		Assert.Equal("PopupGameOver", Play.Top);
		Assert.False(GC.current.bActive);
		// The score with the challenge's EXP bonus.
		Assert.Equal(((long)(GC.uGameOverPT * (double)BData.GetChallengeBattle(ChallengeBattleKey.eMetronome).fExpBonus)).ToString("N0"),
			PopupGameOver.single.txtTotalPt.text);
	}

	[Fact]
	public void RetireOpensGameOverWhoseStepsGiveRebirthExpAndReturnToTheTitle()
	{
		// Four days played.
		Play play = new Play().ToTitle().ToTree().ToMain();
		// DaysOn with 3 moves on three days, four days played in all.
		Play.DaysOn(GC.nNowTaskTreeX, 3);
		play.Continue();
		long uPt = GC.uGameOverPT, uMWExp = GC.dataRebirth.nExp, uMaseog = GC.uMaseog;
		Assert.Equal(0, GC.nUserRebirthLv);
		// The points must cover the first account rebirth level, which the retire then grants.
		Assert.True(uPt >= GC.CalcNeedExpUserRebirth(0));

		play.Run("key Escape", "call PopupMenu OnRetire", "call PopupMsg OnYes");
		Assert.Equal("PopupGameOver", Play.Top);
		Assert.False(GC.current.bActive);
		Assert.Equal(uPt.ToString("N0"), PopupGameOver.single.txtTotalPt.text);
		// The leaderboard call's log must contain the score.
		Assert.Contains(" " + uPt, Play.Logged(() => play.Run("call GPGSMgr ShowLeaderboard")));	// the score on the sign-in's boards
		// Account rebirth: a level, and the maseog it brings; the lord's own rebirth EXP.
		Assert.Equal(1, GC.nUserRebirthLv);
		// What is left over carries into the next level. For example, 5000 points against a need
		// of 3000 leaves 2000.
		Assert.Equal(uPt - GC.CalcNeedExpUserRebirth(0), GC.nUserRebirthExp);
		Assert.Equal(uMaseog + GC.nLvMaseog, GC.uMaseog);
		// The lord's rebirth EXP must rise, unless it already turned into a rebirth level.
		Assert.True(GC.dataRebirth.nExp > uMWExp || GC.dataRebirth.nRebirthLv > 0);
		Assert.True(PopupGameOver.single.goBattleInfo.activeSelf);
		// The first GoToTitle shows the lord's page and OnBack returns. Three more GoToTitle steps
		// reach the title scene.
		play.Run("call PopupGameOver GoToTitle");
		Assert.True(PopupGameOver.single.goMWInfo.activeSelf);
		play.Run("call PopupGameOver OnBack");
		Assert.True(PopupGameOver.single.goBattleInfo.activeSelf);
		play.Run("call PopupGameOver GoToTitle", "call PopupGameOver GoToTitle", "call PopupGameOver GoToTitle", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);
		// The run has ended, so the title offers no continue.
		Assert.False(pageTitle.obj.goContinue.activeSelf);
	}
}
