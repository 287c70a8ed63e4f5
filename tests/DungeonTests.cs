using System;
using System.Linq;
using CALMENO;
using UnityEngine;
using Xunit;

/// <summary>The dungeon: rooms, monsters, the dungeon card, dealers, fusion, modification and torture (issue 13, jobs 20-27).</summary>
public class DungeonTests
{
	/// <summary>
	/// A new run at its start options, on the random key nSeed (the one a player could have drawn); arrange sets
	/// what the player holds from earlier days before the scene is built.
	/// </summary>
	static Play NewRun(int nSeed, Action arrange = null)
	{
		Play play = new Play().ToTitle();
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle OnNewGame");
		GC.SetInt(ValueKey.eRandomKey, nSeed);
		GC.SetRandomSeed();
		arrange?.Invoke();
		play.Run("wait 4");
		return play;
	}

	/// <summary>Picks the start option whose text offers that command.</summary>
	static void Option(Play play, EventCmd eCmd, string strValue)
	{
		string strText = GC.ConvertEventMsgAndColor(eCmd, strValue);
		Tap<EventDistItem>(play, e => e.txtDesc.text.Contains(strText), "OnSelect");
	}

	/// <summary>
	/// A save some days on, as a player could have played it: the tree point stands just before a card of that kind.
	/// Set while the start options close, so the tree the scene builds next offers that card.
	/// </summary>
	static void Before(TaskKey eKey)
	{
		TaskKey[,] arrTree = GC.current.eTaskTree;
		for (int y = 1; y < arrTree.GetLength(1); y++)
			for (int x = 0; x < arrTree.GetLength(0); x++)
				if (arrTree[x, y] == eKey && arrTree[x, y - 1] != TaskKey.eUnDeploy)
				{
					GC.SetTaskTreePoint(x, y - 1);
					GC.nDay = y;
					return;
				}
		Assert.Fail("no " + eKey + " in the tree");
	}

	/// <summary>A new run on seed 1000, gold +150 from the start (else two monsters), then the card of that kind from the tree.</summary>
	static Play ToCard(TaskKey eKey, Action arrange = null, bool bGold = true)
	{
		Play play = NewRun(1000, arrange);
		if (bGold)
			Option(play, EventCmd.eGainGold, "150");
		else
			Option(play, EventCmd.eRandomGainMonster, "2");
		Before(eKey);
		play.Run("wait 6");
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eAction && c.nActionCardIdxY == GC.nNowTaskTreeY + 1 && c.dataAction.eKey == eKey, "OnClick");
		play.Run("wait 3");
		return play;
	}

	/// <summary>"T#N", as a typed command names the first active T that fits.</summary>
	static string Ref<T>(Func<T, bool> fit) where T : Component
	{
		int n = Engine.Roots().SelectMany(go => go.GetComponentsInChildren<T>(true)).Where(c => c.gameObject.activeInHierarchy).ToList().FindIndex(c => fit(c));
		Assert.True(n >= 0, "no " + typeof(T).Name + " fits");
		return typeof(T).Name + "#" + n;
	}

	static string Tap<T>(Play play, Func<T, bool> fit, string strMethod) where T : Component
	{
		return play.Run("call " + Ref(fit) + " " + strMethod);
	}

	static void TapArea(Play play, long uAreaID)
	{
		Tap<Area>(play, a => a.uAreaUID == uAreaID, "OnMouseUpAsButton");
	}

	static void Buy(Play play, ActionStoreKey eKey)
	{
		Tap<ScrollItemActionStore>(play, c => c.data != null && c.data.eKey == eKey, "OnClick");
		play.Run("call pageDefence BuyStoreItem", "wait 2");
	}

	static long AreaOf(RoomKey eKey)
	{
		return GC.current.dictAreaBlueprint.Values.First(a => a.eRoomID == eKey).uID;
	}

	static long EmptyArea()
	{
		return pageDefence.obj.dictArea.Keys.First(uID => GC.GetPlayerAreaData(uID).eRoomID == RoomKey.eNone);
	}

	[Fact]
	public void StartTrapIsBuiltOnTheTappedEmptyTile()
	{
		Play play = NewRun(1001);
		Option(play, EventCmd.eGainTrap, "1");
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
		RoomKey eTrap = GC.listDungeonSetData[0].eRoomID;
		long uArea = EmptyArea();
		TapArea(play, uArea);
		play.Run("call pageDefence OnDungeonRoomSet", "wait 8");
		Assert.Equal(eTrap, GC.GetPlayerAreaData(uArea).eRoomID);
		Assert.Empty(GC.listDungeonSetData);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void BuildPacksUpgradeOrReplaceATappedRoomAndSkipAsksFirst()
	{
		Play play = ToCard(TaskKey.eRoomDealer);
		long uBattle = AreaOf(RoomKey.eBattle);
		int nLevel = GC.GetPlayerAreaData(uBattle).nLevel;

		// Upgrade: the queued room's EXP goes into the tapped room.
		Buy(play, ActionStoreKey.eBuildPack);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eRoom, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		TapArea(play, uBattle);
		play.Run("call pageDefence OnDungeonRoomUpg", "wait 3");
		Assert.Equal(RoomKey.eBattle, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.True(GC.GetPlayerAreaData(uBattle).nLevel > nLevel);
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);

		// Replace: the queued room takes the tile; the fight room's monsters wait to be placed again.
		Buy(play, ActionStoreKey.eBuildPack);
		PlayerAreaData dataNew = null;
		Tap<ScrollItemCard>(play, c => { dataNew = c.dataPlayerArea; return c.eCardCmd == CardCmd.eRoom && BData.GetRoom(dataNew.eRoomID).eRoomType != RoomType.eFight; }, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		TapArea(play, uBattle);
		play.Run("call pageDefence OnDungeonRoomChn", "wait 1");
		Assert.Equal(dataNew.eRoomID, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		play.Run("call pageDefence SaveMonsterBatch", "wait 3");
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);

		// Skip: No keeps the queued room, Yes drops it.
		Buy(play, ActionStoreKey.eBuildPack);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eRoom, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		Assert.Contains("PopupMsg", play.Run("call pageDefence SkipBuild", "show"));
		play.Run("call PopupMsg OnNo");
		Assert.Single(GC.listDungeonSetData);
		play.Run("call pageDefence SkipBuild", "call PopupMsg OnYes", "wait 3");
		Assert.Empty(GC.listDungeonSetData);
	}

	[Fact]
	public void HatchedMonsterIsPlacedInTheTappedRoom()
	{
		Play play = ToCard(TaskKey.eMonsterDealer);
		Buy(play, ActionStoreKey.eEgg);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eCulture, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 3");
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		long uBattle = AreaOf(RoomKey.eBattle);

		// The fight room is full: everyone is taken out first, then the chosen card goes to the tapped room.
		play.Run("call pageDefence PlayerMonsterReBatch", "call PopupMsg OnYes", "wait 1");
		Assert.All(GC.GetPlayerMonsterList(), m => Assert.Equal(0L, m.uBattleArea));
		PlayerMonsterData mon = null;
		Tap<ScrollItemPlayerMonster>(play, c => { mon = c.data; return c.pos == 2; }, "SetBattleDisposition true");
		TapArea(play, uBattle);
		Assert.Equal(uBattle, mon.uBattleArea);
		play.Run("call pageDefence AutoMonsterBatch", "call pageDefence SaveMonsterBatch", "wait 3");
		Assert.Equal(BData.GetRoom(RoomKey.eBattle).nBatchMonster, GC.GetBatchMonsterByArea(uBattle).Count);
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
	}

	[Fact]
	public void RebatchAndUnfilledSaveAskFirstAndNoChangesNothing()
	{
		Play play = ToCard(TaskKey.eMonsterDealer);
		Buy(play, ActionStoreKey.eEgg);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eCulture, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 3");
		long uBattle = AreaOf(RoomKey.eBattle);
		int nPlaced = GC.GetBatchMonsterByArea(uBattle).Count;

		Assert.Contains("PopupMsg", play.Run("call pageDefence PlayerMonsterReBatch", "show"));
		play.Run("call PopupMsg OnNo");
		Assert.Equal(nPlaced, GC.GetBatchMonsterByArea(uBattle).Count);

		// Room not full and monsters left over: saving asks; No stays on the placement, Yes moves on.
		play.Run("call pageDefence PlayerMonsterReBatch", "call PopupMsg OnYes", "wait 1");
		TapArea(play, uBattle);
		Assert.Contains("PopupMsg", play.Run("call pageDefence SaveMonsterBatch", "show"));
		play.Run("call PopupMsg OnNo", "wait 1");
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		play.Run("call pageDefence SaveMonsterBatch", "call PopupMsg OnYes", "wait 3");
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
		Assert.Single(GC.GetBatchMonsterByArea(uBattle));
	}

	[Fact]
	public void DungeonCardRestHealsThirtyPercentAndNoDoesNothing()
	{
		// Hurt in earlier battles.
		Play play = ToCard(TaskKey.eDungeon, () => GC.HealMawangByNumber(-150f));
		Assert.DoesNotContain(Engine.Roots().SelectMany(g => g.GetComponentsInChildren<ActionCard>()), c => c.eCardCmd == CardCmd.eRoomExchange);
		float fHP = GC.current.fMWHP;
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eRest, "OnClick");
		play.Run("call PopupMsg OnNo");
		Assert.Equal(fHP, (float)GC.current.fMWHP);
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eRest, "OnClick");
		play.Run("call PopupMsg OnYes", "wait 4");
		Assert.Equal(fHP + GC.statMW.fCalcHP * 0.3f, (float)GC.current.fMWHP, 3);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void DungeonCardUpgradesARoomOrAMonsterOrReadsABook()
	{
		Play play = ToCard(TaskKey.eDungeon);
		long uBattle = AreaOf(RoomKey.eBattle);
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eRoomUpgrade, "OnClick");
		TapArea(play, uBattle);
		play.Run("call pageDefence StartRoomUpgrade", "wait 4");
		Assert.True(GC.GetPlayerAreaData(uBattle).bRoomUpgrade);

		play = ToCard(TaskKey.eDungeon);
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eMonUpgrade, "OnClick");
		PlayerMonsterData mon = null;
		Tap<ScrollItemCard>(play, c => { mon = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonUpgradeItem; }, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 4");
		Assert.True(GC.GetPlayerMonster(mon.uID).bUpgrade);

		play = ToCard(TaskKey.eDungeon);
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eReadBook, "OnClick");
		int nRead = GC.current.dictBook.Values.Sum(b => b.nTotalReadCnt);
		Tap<ScrollItemBook>(play, b => b != PopupBook.single.itemDetail, "OnClick");
		play.Run("call PopupBook OnRead", "wait 4");
		Assert.Equal(nRead + 1, GC.current.dictBook.Values.Sum(b => b.nTotalReadCnt));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void BoughtRoomExchangeSwapsTwoRooms()
	{
		// The swap was bought with maseog in the rebirth store: the pack, then its card.
		Play play = NewRun(1001, () =>
		{
			GC.BuyRebirthStore(ValueKey.eRebirthPack1, 1);
			GC.UnlockRebirthStoreItem(ValueKey.eRebirthPack1, ValueKey.eRoomExchange);
		});
		Option(play, EventCmd.eGainTrap, "1");
		RoomKey eTrap = GC.listDungeonSetData[0].eRoomID;
		long uTrap = EmptyArea(), uBattle = AreaOf(RoomKey.eBattle);
		TapArea(play, uTrap);
		play.Run("call pageDefence OnDungeonRoomSet");
		Before(TaskKey.eDungeon);
		play.Run("wait 9");
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eAction && c.dataAction.eKey == TaskKey.eDungeon, "OnClick");
		play.Run("wait 3");
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eRoomExchange, "OnClick");
		TapArea(play, uBattle);
		play.Run("call pageDefence SaveExchangeRoom");
		TapArea(play, uTrap);
		play.Run("call pageDefence SaveExchangeRoom", "call pageDefence StartExchangeRoom", "wait 3");
		Assert.Equal(eTrap, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.Equal(RoomKey.eBattle, GC.GetPlayerAreaData(uTrap).eRoomID);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}

	[Fact]
	public void RoomDealerSellsABuildPackForItsPriceAndEndsTheDay()
	{
		Play play = ToCard(TaskKey.eRoomDealer);
		long nGold = GC.nGold, nPrice = GC.GetStorePrice(ActionStoreKey.eBuildPack);
		int nDay = GC.nDay;
		Buy(play, ActionStoreKey.eBuildPack);
		Assert.Equal(nGold - nPrice, GC.nGold);
		Assert.Equal(UIActionType.eCardSelector, GC.eDungeonUIType);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eRoom, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		long uArea = EmptyArea();
		TapArea(play, uArea);
		play.Run("call pageDefence OnDungeonRoomSet", "wait 3");
		Assert.NotEqual(RoomKey.eNone, GC.GetPlayerAreaData(uArea).eRoomID);
		play.Run("call pageDefence StoreBuyEnd", "wait 3");
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		Assert.Equal(nDay, GC.nDay);
	}

	[Fact]
	public void DealerRefusesWhatTheGoldCannotPay()
	{
		Play play = ToCard(TaskKey.eRoomDealer, null, false);
		while (GC.nGold >= GC.GetStorePrice(ActionStoreKey.eBuildPack))
		{
			Buy(play, ActionStoreKey.eBuildPack);
			Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eRoom, "OnClick");
			play.Run("call pageDefence OnSelectCard", "wait 1", "call pageDefence SkipBuild", "call PopupMsg OnYes", "wait 3");
		}
		long nGold = GC.nGold;
		Buy(play, ActionStoreKey.eBuildPack);
		Assert.Equal(nGold, GC.nGold);
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
	}

	[Fact]
	public void DealerFusesTwoMonstersAndFeedsOneToTheLord()
	{
		Play play = ToCard(TaskKey.eMonsterDealer);
		int nMonster = GC.GetPlayerMonsterList().Count;
		Buy(play, ActionStoreKey.eMonCompose);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonComposeItem, "OnClick");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonComposeItem && !pageDefence.obj.listComposeMon.Contains(c.dataPlayerMonster), "OnClick");
		short sID = pageDefence.obj.listComposeMon[0].sID;
		play.Run("call pageDefence OnClickMonCompose", "wait 5");
		Assert.Equal(nMonster - 1, GC.GetPlayerMonsterList().Count);
		Assert.Contains(GC.GetPlayerMonsterList(), m => m.sID == sID && m.nLevel > 0);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);

		play.Run("call pageDefence SaveMonsterBatch", "call PopupMsg OnYes", "wait 3");
		int nLevel = GC.current.dataMW.nLevel;
		Buy(play, ActionStoreKey.eMWCompose);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMWComposeItem, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 5");
		Assert.Equal(nMonster - 2, GC.GetPlayerMonsterList().Count);
		Assert.True(GC.current.dataMW.nLevel > nLevel);
	}

	[Fact]
	public void BattleRewardFusionInChoiceModeKeepsTheChosenBase()
	{
		// Choice mode bought with maseog in the rebirth store; the day's battle won.
		Play play = NewRun(1006, () =>
		{
			GC.BuyRebirthStore(ValueKey.eRebirthPack3, 1);
			GC.UnlockRebirthStoreItem(ValueKey.eRebirthPack3, ValueKey.eChoiceComposeMode);
		});
		Option(play, EventCmd.eDungeonExpand, "");
		play.Run("wait 9");
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eAction && c.nActionCardIdxY == GC.nNowTaskTreeY + 1, "OnClick");
		play.Run("wait 45");
		Tap<ScrollItemBattleReward>(play, r => r.txtReward.text == BData.GetStrings("UI0093"), "OnSelect");
		play.Run("wait 2");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonCompose, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonComposeItem, "OnClick");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonComposeItem && !pageDefence.obj.listComposeMon.Contains(c.dataPlayerMonster), "OnClick");
		PlayerMonsterData[] arrMaterial = pageDefence.obj.listComposeMon.ToArray();
		play.Run("call pageDefence OnSelectCard", "wait 1");
		PlayerMonsterData chosen = null;
		Tap<ScrollItemCard>(play, c => { chosen = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonComposeChoice && chosen != null && chosen.uID == arrMaterial[1].uID; }, "OnClick");
		play.Run("call pageDefence OnChoiceMonCompose", "wait 5");
		Assert.All(arrMaterial, m => Assert.Null(GC.GetPlayerMonster(m.uID)));
		Assert.Contains(GC.GetPlayerMonsterList(), m => m.sID == chosen.sID && m.nLevel > chosen.nLevel);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}

	[Fact]
	public void MonsterRecipeTurnsItsMaterialsIntoTheSpecialMonsterForGold()
	{
		Play play = ToCard(TaskKey.eMonsterDealer);
		UnitData recipe = BData.listSpecialModiMonster.First(u => u.listRecipe.All(s => GC.GetPlayerMonsterList().Any(m => m.sID == s)));
		long nGold = GC.nGold, nPrice = GC.GetStorePrice(ActionStoreKey.eMonModi);
		Buy(play, ActionStoreKey.eMonModi);
		Tap<ScrollItemMonsterSpecialModi>(play, r => r.itemMain.sUnitID == recipe.sID && r.transform.parent == pageDefence.obj.goUIMonsterSpecialModiList.transform, "OnClick");
		play.Run("call pageDefence InitSpecialModiMonsterMake");
		foreach (short sMaterial in recipe.listRecipe)
			Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonModiMaterial && c.dataPlayerMonster.sID == sMaterial, "OnClick");
		play.Run("call pageDefence StartSpecialMonsterModi", "wait 4");
		Assert.Contains(GC.GetPlayerMonsterList(), m => m.sID == recipe.sID);
		Assert.Equal(nGold - nPrice, GC.nGold);
	}

	[Fact]
	public void RoomRecipeTakesItsTappedRoomsAndQueuesTheSpecialRoom()
	{
		// A fury room built on an earlier day beside the first battle room.
		Play play = ToCard(TaskKey.eRoomDealer, () => GC.CreateNewPlayerRoom(2, GC.GetNewPlayerRoom(RoomKey.eFury)));
		long uBattle = AreaOf(RoomKey.eBattle), uFury = AreaOf(RoomKey.eFury);
		Buy(play, ActionStoreKey.eRoomModi);
		Tap<ScrollItemRoomSpecialModi>(play, r => r.itemMain.eRoomKey == RoomKey.eFrenzy && r.transform.parent == pageDefence.obj.goUIRoomSpecialModiList.transform, "OnClick");
		play.Run("call pageDefence InitSpecialModiRoomMake");
		TapArea(play, uBattle);
		TapArea(play, uFury);
		play.Run("call pageDefence StartSpecialModi", "wait 4");
		Assert.Equal(RoomKey.eNone, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.Equal(RoomKey.eNone, GC.GetPlayerAreaData(uFury).eRoomID);
		Assert.Equal(RoomKey.eFrenzy, GC.listDungeonSetData[0].eRoomID);
		TapArea(play, uBattle);
		play.Run("call pageDefence OnDungeonRoomSet", "wait 1");
		Assert.Equal(RoomKey.eFrenzy, GC.GetPlayerAreaData(uBattle).eRoomID);
	}

	[Fact]
	public void TorturedPrisonerLosesMentalOnTheEndDay()
	{
		// A prison and a prisoner from earlier battles.
		Play play = ToCard(TaskKey.eDungeon, () =>
		{
			GC.CreateNewPlayerRoom(2, GC.GetNewPlayerRoom(RoomKey.ePrison));
			GC.CreateNewPlayerPrisoner(10001);
		});
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eTorture, "OnClick");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMaterialPrisoner, "OnClick");
		play.Run("call pageDefence NextTorture");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMaterialTortureTool && c.txtName.text == BData.GetTortureToolData(TortureToolKey.eTickle).strName, "OnClick");
		play.Run("call pageDefence NextTorture");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMaterialTortureMonster, "OnClick");
		Assert.Contains("PopupTorture", play.Run("call pageDefence StartTorture", "show"));
		play.Run("call PopupTorture Confirm");
		PlayerTortureData torture = GC.current.dictTorture.Values.Single();
		PlayerPrisonerData prisoner = GC.GetPlayerPrisoner(torture.uPrisonerID);
		Assert.True(prisoner.isTorture);
		Assert.True(GC.GetPlayerMonster(torture.uTortureMonsterID).isTorture);

		// A save days later, on the end day: the tree opens the torture's end.
		GC.nDay = torture.nEndDay;
		Assert.Contains("PopupTorture", play.Run("wait 4", "show"));
		play.Run("call PopupTorture Confirm", "wait 1");
		Assert.Empty(GC.current.dictTorture);
		Assert.False(prisoner.isTorture);
		Assert.Equal(GC.GetTortureDmgValue(TortureToolKey.eTickle, BData.GetTortureEffect(prisoner.sID, TortureToolKey.eTickle)), prisoner.nDmgMental);
		Assert.True(prisoner.nDmgMental > 0);
	}
}
