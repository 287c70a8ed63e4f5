/*
 * Exercises building, placing, fusing, modifying and torturing through the Play script runner.
 * Tests reach a card, buy dealer items with Play.Buy, tap areas and card items, call pageDefence
 * handlers by name, and check GC data and GC.eDungeonUIType after each step. AreaOf finds an area
 * by the room it holds, EmptyArea finds a shown tile with no room, and TapArea taps the Area
 * component with a given id. BuildPack buys the build pack and queues one chosen room in
 * GC.listDungeonSetData. Tests that cross days move time with Play.DaysOn, then go back in with
 * Continue.
 */
using System;
using System.Linq;
using CALMENO;
using Xunit;

/// <summary>The dungeon: rooms, monsters, the dungeon card, dealers, fusion, modification and torture.</summary>
public class DungeonTests
{
	/// <summary>A new run past its start options, then the first card of that kind; arrange as in Play.ToCard.</summary>
	static Play ToCard(TaskKey eKey, Action arrange = null)
	{
		// Unlike CardTests.ToCard, there is no level choice: ToTree starts a run past its start
		// options.
		return new Play().ToTitle().ToTree().ToCard(eKey, arrange);
	}

	static void TapArea(Play play, long uAreaID)
	{
		// Area components are matched by uAreaUID and sent a mouse-up-as-button, as a click on the
		// tile.
		play.Tap<Area>(a => a.uAreaUID == uAreaID, "OnMouseUpAsButton");
	}

	static long AreaOf(RoomKey eKey)
	{
		// First throws if no blueprint area holds the room. The tests call it for the battle room
		// the run starts with, or for rooms their arrange step created.
		return GC.current.dictAreaBlueprint.Values.First(a => a.eRoomID == eKey).uID;
	}

	static long EmptyArea()
	{
		// Candidates come from the tiles pageDefence shows, checked against GC area data; the
		// first one whose room is eNone is returned.
		return pageDefence.obj.dictArea.Keys.First(uID => GC.GetPlayerAreaData(uID).eRoomID == RoomKey.eNone);
	}

	/// <summary>The build pack bought and one of its rooms chosen: the room is queued.</summary>
	static PlayerAreaData BuildPack(Play play, Func<PlayerAreaData, bool> fit)
	{
		play.Buy(ActionStoreKey.eBuildPack);
		PlayerAreaData data = null;
		// Because of the &&, data is assigned only for room cards. After the tap it holds the room
		// card last tested, which is what BuildPack returns as the queued room.
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eRoom && fit(data = c.dataPlayerArea), "OnClick");
		// OnSelectCard queues the room, and the caller then decides where it goes.
		play.Run("call pageDefence OnSelectCard", "wait 1");
		return data;
	}

	[Fact]
	public void BuildPackRoomIsSetUpgradesOrReplacesATappedRoomAndSkipAsksFirst()
	{
		Play play = ToCard(TaskKey.eRoomDealer);
		long uBattle = AreaOf(RoomKey.eBattle);
		// The battle room's level is captured before the upgrade step, which must raise it.
		int nLevel = GC.GetPlayerAreaData(uBattle).nLevel;

		// Set: the queued room takes the tapped empty tile.
		PlayerAreaData dataNew = BuildPack(play, d => true);
		long uArea = EmptyArea();
		TapArea(play, uArea);
		play.Run("call pageDefence OnDungeonRoomSet", "wait 3");
		Assert.Equal(dataNew.eRoomID, GC.GetPlayerAreaData(uArea).eRoomID);
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);

		// Upgrade: the queued room's EXP goes into the tapped room.
		BuildPack(play, d => true);
		TapArea(play, uBattle);
		play.Run("call pageDefence OnDungeonRoomUpg", "wait 3");
		Assert.Equal(RoomKey.eBattle, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.True(GC.GetPlayerAreaData(uBattle).nLevel > nLevel);

		// Replace: the queued room takes the tile; the fight room's monsters wait to be placed again.
		dataNew = BuildPack(play, d => BData.GetRoom(d.eRoomID).eRoomType != RoomType.eFight);
		TapArea(play, uBattle);
		play.Run("call pageDefence OnDungeonRoomChn", "wait 1");
		Assert.Equal(dataNew.eRoomID, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		play.Run("call pageDefence SaveMonsterBatch", "wait 3");
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);

		// Skip: No keeps the queued room, Yes drops it.
		BuildPack(play, d => true);
		// Skipping with a room queued asks first. No leaves one entry queued, and Yes empties the
		// queue.
		Assert.Contains("PopupMsg", play.Run("call pageDefence SkipBuild", "show"));
		play.Run("call PopupMsg OnNo");
		Assert.Single(GC.listDungeonSetData);
		play.Run("call pageDefence SkipBuild", "call PopupMsg OnYes", "wait 3");
		Assert.Empty(GC.listDungeonSetData);
	}

	[Fact]
	public void HatchedMonsterIsPlacedInTheTappedRoomAndRebatchAndUnfilledSaveAskFirst()
	{
		Play play = ToCard(TaskKey.eMonsterDealer).Buy(ActionStoreKey.eEgg);
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eCulture, "OnClick");
		// Hatching the egg card opens placement straight away.
		play.Run("call pageDefence OnSelectCard", "wait 3");
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		long uBattle = AreaOf(RoomKey.eBattle);
		// The battle room's placed count before the rebatch, to check that No moves nobody.
		int nPlaced = GC.GetBatchMonsterByArea(uBattle).Count;

		// The fight room is full: taking everyone out asks first, and No changes nothing.
		Assert.Contains("PopupMsg", play.Run("call pageDefence PlayerMonsterReBatch", "show"));
		play.Run("call PopupMsg OnNo");
		Assert.Equal(nPlaced, GC.GetBatchMonsterByArea(uBattle).Count);

		// Yes takes everyone out, then the chosen card goes to the tapped room.
		play.Run("call pageDefence PlayerMonsterReBatch", "call PopupMsg OnYes", "wait 1");
		// After Yes, every monster's uBattleArea is 0, meaning none is placed.
		Assert.All(GC.GetPlayerMonsterList(), m => Assert.Equal(0L, m.uBattleArea));
		PlayerMonsterData mon = null;
		// The card at position 2 is put into placement mode and captured. Tapping the battle room
		// then places it there.
		play.Tap<ScrollItemPlayerMonster>(c => { mon = c.data; return c.pos == 2; }, "SetBattleDisposition true");
		TapArea(play, uBattle);
		Assert.Equal(uBattle, mon.uBattleArea);

		// Room not full and monsters left over: saving asks, and No stays on the placement (Yes moves on, as in the fusion).
		Assert.Contains("PopupMsg", play.Run("call pageDefence SaveMonsterBatch", "show"));
		play.Run("call PopupMsg OnNo", "wait 1");
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		// AutoMonsterBatch fills the room up to the room's nBatchMonster, so the save no longer
		// asks.
		play.Run("call pageDefence AutoMonsterBatch", "call pageDefence SaveMonsterBatch", "wait 3");
		Assert.Equal(BData.GetRoom(RoomKey.eBattle).nBatchMonster, GC.GetBatchMonsterByArea(uBattle).Count);
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
	}

	[Fact]
	public void DungeonCardRestHealsThirtyPercentAndNoDoesNothing()
	{
		// Hurt in earlier battles.
		Play play = ToCard(TaskKey.eDungeon, () => GC.HealMawangByNumber(-150f));
		// Without the bought perk, the dungeon card offers no room exchange.
		Assert.DoesNotContain(Play.Active<ActionCard>(), c => c.eCardCmd == CardCmd.eRoomExchange);
		float fHP = GC.current.fMWHP;
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eRest, "OnClick");
		play.Run("call PopupMsg OnNo");
		Assert.Equal(fHP, (float)GC.current.fMWHP);
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eRest, "OnClick");
		play.Run("call PopupMsg OnYes", "wait 4");
		// Rest adds 30% of max HP, checked to 3 decimals. For example, with max HP 600 the HP
		// rises by 180.
		Assert.Equal(fHP + GC.statMW.fCalcHP * 0.3f, (float)GC.current.fMWHP, 3);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void DungeonCardUpgradesARoomOrAMonsterOrReadsABook()
	{
		// Each of the three options gets a fresh run, because using one ends the card.
		Play play = ToCard(TaskKey.eDungeon);
		long uBattle = AreaOf(RoomKey.eBattle);
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eRoomUpgrade, "OnClick");
		TapArea(play, uBattle);
		play.Run("call pageDefence StartRoomUpgrade", "wait 4");
		Assert.True(GC.GetPlayerAreaData(uBattle).bRoomUpgrade);

		play = ToCard(TaskKey.eDungeon);
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eMonUpgrade, "OnClick");
		PlayerMonsterData mon = null;
		play.Tap<ScrollItemCard>(c => { mon = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonUpgradeItem; }, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 4");
		Assert.True(GC.GetPlayerMonster(mon.uID).bUpgrade);

		play = ToCard(TaskKey.eDungeon);
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eReadBook, "OnClick");
		int nRead = GC.current.dictBook.Values.Sum(b => b.nTotalReadCnt);
		// Any book row other than the detail view's own item is tapped, and reading it raises the
		// summed read count by one.
		play.Tap<ScrollItemBook>(b => b != PopupBook.single.itemDetail, "OnClick");
		play.Run("call PopupBook OnRead", "wait 4");
		Assert.Equal(nRead + 1, GC.current.dictBook.Values.Sum(b => b.nTotalReadCnt));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void BoughtRoomExchangeSwapsTwoRooms()
	{
		Play play = new Play().ToTitle();
		// The room exchange perk is marked bought, so the dungeon card offers the exchange.
		Play.Bought(ValueKey.eRebirthPack1, ValueKey.eRoomExchange);
		// A trap from the start options (key 1000 offers one), set on the tapped empty tile.
		play.NewRun(1000).Option(EventCmd.eGainTrap, "1");
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
		// The trap's room key is read from the queue before it is placed.
		RoomKey eTrap = GC.listDungeonSetData[0].eRoomID;
		long uTrap = EmptyArea(), uBattle = AreaOf(RoomKey.eBattle);
		TapArea(play, uTrap);
		play.Run("call pageDefence OnDungeonRoomSet", "wait 8");
		Assert.Equal(eTrap, GC.GetPlayerAreaData(uTrap).eRoomID);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);

		play.ToCard(TaskKey.eDungeon);
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eRoomExchange, "OnClick");
		// Each tapped area is stored by SaveExchangeRoom: the battle room first, then the trap.
		// StartExchangeRoom then swaps the rooms of the two tiles.
		TapArea(play, uBattle);
		play.Run("call pageDefence SaveExchangeRoom");
		TapArea(play, uTrap);
		play.Run("call pageDefence SaveExchangeRoom", "call pageDefence StartExchangeRoom", "wait 3");
		Assert.Equal(eTrap, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.Equal(RoomKey.eBattle, GC.GetPlayerAreaData(uTrap).eRoomID);
		// The battle room moved, so its monsters go back to placement.
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}

	[Fact]
	public void DealerChargesItsPriceRefusesWhatTheGoldCannotPayAndLeavingKeepsTheDay()
	{
		// Two monsters from the start options rather than gold (key 1001 offers them).
		Play play = new Play().ToTitle().NewRun(1001).Option(EventCmd.eRandomGainMonster, "2");
		play.Run("wait 5");
		play.ToCard(TaskKey.eRoomDealer);
		int nDay = GC.nDay;
		// The price is re-read before each check. For example, gold 250 and price 100 give two
		// buys and leave 50, and the loop stops.
		for (long nGold = GC.nGold, nPrice; nGold >= (nPrice = GC.GetStorePrice(ActionStoreKey.eBuildPack)); nGold = GC.nGold)
		{
			BuildPack(play, d => true);
			Assert.Equal(nGold - nPrice, GC.nGold);
			// Each queued room is dropped so that the next buy starts from an empty queue.
			play.Run("call pageDefence SkipBuild", "call PopupMsg OnYes", "wait 3");
		}
		long nLeft = GC.nGold;
		// A buy the gold cannot pay changes neither gold nor screen.
		play.Buy(ActionStoreKey.eBuildPack);
		Assert.Equal(nLeft, GC.nGold);
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);

		play.Run("call pageDefence StoreBuyEnd", "wait 3");
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		// Leaving the dealer returns to the tree on the same day.
		Assert.Equal(nDay, GC.nDay);
	}

	[Fact]
	public void DealerFusesTwoMonstersAndFeedsOneToTheLord()
	{
		Play play = ToCard(TaskKey.eMonsterDealer);
		// The ids before fusion identify the new monster afterwards.
		long[] arrBefore = GC.GetPlayerMonsterList().Select(m => m.uID).ToArray();
		int nMonster = arrBefore.Length;
		play.Buy(ActionStoreKey.eMonCompose);
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonComposeItem, "OnClick");
		// The second pick skips the monster already in listComposeMon, so two different monsters
		// are fused.
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonComposeItem && !pageDefence.obj.listComposeMon.Contains(c.dataPlayerMonster), "OnClick");
		play.Run("call pageDefence OnClickMonCompose", "wait 5");
		// Two monsters go in and one comes out, so the count drops by one.
		Assert.Equal(nMonster - 1, GC.GetPlayerMonsterList().Count);
		// The fused monster is a new one, of a species drawn by its grade.
		Assert.Contains(GC.GetPlayerMonsterList(), m => !arrBefore.Contains(m.uID) && m.nLevel > 0);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);

		// Monsters are left unplaced, so the save asks and Yes moves on.
		play.Run("call pageDefence SaveMonsterBatch", "call PopupMsg OnYes", "wait 3");
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
		int nLevel = GC.current.dataMW.nLevel;
		// Feeding a monster to the lord takes one more monster, 2 below the start, and raises the
		// lord's level.
		play.Buy(ActionStoreKey.eMWCompose);
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMWComposeItem, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 5");
		Assert.Equal(nMonster - 2, GC.GetPlayerMonsterList().Count);
		Assert.True(GC.current.dataMW.nLevel > nLevel);
	}

	[Fact]
	public void BattleRewardFusionInChoiceModeKeepsTheChosenBase()
	{
		// Choice mode bought in an earlier life, in the third pack, which opens after eight cards of the first.
		Play play = new Play().ToTitle();
		Play.Bought(ValueKey.eRebirthPack1, ValueKey.eSuccessionMon, ValueKey.eSuccessionRoom, ValueKey.eMonsterContainer, ValueKey.eRoomContainer,
			ValueKey.eMonsterBan, ValueKey.eRelicBan, ValueKey.eRoomBan, ValueKey.eRoomExchange);
		Play.Bought(ValueKey.eRebirthPack3, ValueKey.eChoiceComposeMode);
		// The day's battle won (key 1001 offers the expansion, and the reward a fusion).
		play.NewRun(1001).Option(EventCmd.eDungeonExpand, "").Run("wait 9");
		// The card on the row after GC.nNowTaskTreeY is the day's battle, and wait 45 lets it play
		// out.
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eAction && c.nActionCardIdxY == GC.nNowTaskTreeY + 1, "OnClick");
		play.Run("wait 45");
		play.Tap<ScrollItemBattleReward>(r => r.txtReward.text == BData.GetStrings("UI0093"), "OnSelect");
		play.Run("wait 2");
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonCompose, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonComposeItem, "OnClick");
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonComposeItem && !pageDefence.obj.listComposeMon.Contains(c.dataPlayerMonster), "OnClick");
		// The two materials are copied before OnSelectCard, which moves on to the choice.
		PlayerMonsterData[] arrMaterial = pageDefence.obj.listComposeMon.ToArray();
		play.Run("call pageDefence OnSelectCard", "wait 1");
		PlayerMonsterData chosen = null;
		// The second material is chosen as base. chosen records each tested card's monster, and
		// the null check skips cards without one.
		play.Tap<ScrollItemCard>(c => { chosen = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonComposeChoice && chosen != null && chosen.uID == arrMaterial[1].uID; }, "OnClick");
		play.Run("call pageDefence OnChoiceMonCompose", "wait 5");
		Assert.All(arrMaterial, m => Assert.Null(GC.GetPlayerMonster(m.uID)));
		// Both materials are gone, and a monster of the chosen species with a level above the
		// base's exists.
		Assert.Contains(GC.GetPlayerMonsterList(), m => m.sID == chosen.sID && m.nLevel > chosen.nLevel);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}

	[Fact]
	public void MonsterRecipeTurnsItsMaterialsIntoTheSpecialMonsterForGold()
	{
		Play play = ToCard(TaskKey.eMonsterDealer);
		// This is the first special recipe whose every material species the player holds. First
		// throws if none is held.
		UnitData recipe = BData.listSpecialModiMonster.First(u => u.listRecipe.All(s => GC.GetPlayerMonsterList().Any(m => m.sID == s)));
		// The price is read before buying, to check what was charged.
		long nGold = GC.nGold, nPrice = GC.GetStorePrice(ActionStoreKey.eMonModi);
		play.Buy(ActionStoreKey.eMonModi);
		// The parent check limits the tap to rows in the dealer's recipe list.
		play.Tap<ScrollItemMonsterSpecialModi>(r => r.itemMain.sUnitID == recipe.sID && r.transform.parent == pageDefence.obj.goUIMonsterSpecialModiList.transform, "OnClick");
		play.Run("call pageDefence InitSpecialModiMonsterMake");
		// One material card is tapped per recipe entry, matched by species.
		foreach (short sMaterial in recipe.listRecipe)
			play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonModiMaterial && c.dataPlayerMonster.sID == sMaterial, "OnClick");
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
		play.Buy(ActionStoreKey.eRoomModi);
		// The frenzy recipe is tapped within the dealer's room recipe list, and its tiles are the
		// battle room and the fury room.
		play.Tap<ScrollItemRoomSpecialModi>(r => r.itemMain.eRoomKey == RoomKey.eFrenzy && r.transform.parent == pageDefence.obj.goUIRoomSpecialModiList.transform, "OnClick");
		play.Run("call pageDefence InitSpecialModiRoomMake");
		TapArea(play, uBattle);
		TapArea(play, uFury);
		play.Run("call pageDefence StartSpecialModi", "wait 4");
		Assert.Equal(RoomKey.eNone, GC.GetPlayerAreaData(uBattle).eRoomID);
		Assert.Equal(RoomKey.eNone, GC.GetPlayerAreaData(uFury).eRoomID);
		// Both source tiles are cleared, and the frenzy room waits first in the build queue to be
		// set on a tapped tile.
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
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eTorture, "OnClick");
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMaterialPrisoner, "OnClick");
		// Each NextTorture moves the selection on: prisoner, then tool, then the monster that
		// tortures.
		play.Run("call pageDefence NextTorture");
		// The tickle tool is matched by its display name.
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMaterialTortureTool && c.txtName.text == BData.GetTortureToolData(TortureToolKey.eTickle).strName, "OnClick");
		play.Run("call pageDefence NextTorture");
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMaterialTortureMonster, "OnClick");
		Assert.Contains("PopupTorture", play.Run("call pageDefence StartTorture", "show"));
		// The mental bar starts at the prisoner's mental, not at a value left from before.
		Assert.Equal(GC.GetPlayerPrisoner(GC.current.dictPrisoner.Keys.Single()).fMentalPer, Play.Active<PopupTorture>().Single().imgPrisonerMental.fillAmount);
		play.Run("call PopupTorture Confirm", "wait 4");
		// Single asserts that exactly one torture is running, and both its prisoner and its
		// monster are marked busy.
		PlayerTortureData torture = GC.current.dictTorture.Values.Single();
		PlayerPrisonerData prisoner = GC.GetPlayerPrisoner(torture.uPrisonerID);
		Assert.True(prisoner.isTorture);
		Assert.True(GC.GetPlayerMonster(torture.uTortureMonsterID).isTorture);

		// Days on, to the end day: the tree opens the torture's end.
		play.ToMain();
		// DaysOn moves to the day before nEndDay. Continue then plays into the end day, where the
		// result popup opens.
		Play.DaysOn(GC.nNowTaskTreeX, torture.nEndDay - 1);
		Assert.Contains("PopupTorture", play.Continue().Run("show"));
		play.Run("call PopupTorture Confirm", "wait 1");
		prisoner = GC.GetPlayerPrisoner(torture.uPrisonerID);
		Assert.Empty(GC.current.dictTorture);
		Assert.False(prisoner.isTorture);
		// The mental damage equals GetTortureDmgValue for tickle at the prisoner's effect, and it
		// is above 0.
		Assert.Equal(GC.GetTortureDmgValue(TortureToolKey.eTickle, BData.GetTortureEffect(prisoner.sID, TortureToolKey.eTickle)), prisoner.nDmgMental);
		Assert.True(prisoner.nDmgMental > 0);
	}

	[Fact]
	public void EachHpLevelUpAMonsterHoldsAddsItsValueToItsHp()
	{
		new Play().ToTitle().ToTree();
		// The first monster that is not the lord.
		PlayerMonsterData data = GC.current.dictMonster.Values.First(m => m != GC.current.dataMW);
		foreach (LevelUpKey eKey in new[] { LevelUpKey.eLVHP1, LevelUpKey.eLVHP2, LevelUpKey.eLVHP3, LevelUpKey.eLVHP4 })
		{
			// Each key is set on top of the ones before. Each HP reading is therefore compared
			// with the previous keys already applied.
			float fHP = GC.GetBaseStat(data).fCalcHP;
			data.dictLevelUp[eKey] = 1;
			Assert.True(GC.GetBaseStat(data).fCalcHP > fHP, eKey + " adds no HP");
		}
	}
}
