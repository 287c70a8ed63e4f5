/*
 * Plays action-tree cards through the Play script runner. Each test reaches the first card of a
 * TaskKey, taps UI items chosen by predicate, and sends "call Page Method" and "wait" steps. It
 * then compares GC state and the open page with values captured just before the step, so each
 * capture has to come before the action it measures. The local ToCard fixes the run's level by
 * writing GC.nClearDiff before NewRun picks that level. The arrange callback is handed to
 * Play.ToCard to seed state, such as Prisoners for the dark dealer.
 */
using System;
using System.Linq;
using CALMENO;
using Xunit;

/// <summary>The cards of the action tree.</summary>
public class CardTests
{
	/// <summary>A new run on level nLevel (the levels below cleared in earlier lives), then the first card of that kind; arrange as in Play.ToCard.</summary>
	static Play ToCard(int nLevel, TaskKey eKey, Action arrange = null)
	{
		Play play = new Play().ToTitle();
		// GC.nClearDiff is written after ToTitle and before NewRun, whose script selects the same
		// level. For example, ToCard(11, ...) runs "call pageTitle SelectLevel 11" on key 1000.
		GC.nClearDiff = nLevel;
		return play.NewRun(1000, "call pageTitle SelectLevel " + nLevel).ToCard(eKey, arrange);
	}

	/// <summary>Two prisoners from earlier battles, and souls; level 11 runs start with an altar and a prison.</summary>
	static void Prisoners(long uSoul)
	{
		// The bonus refresh comes before the two prisoners are made from ids 10001 and 10004, so
		// dictPrisoner starts with two entries, which the sacrifice test counts down from.
		GC.RefreshGlobalBonus();
		GC.CreateNewPlayerPrisoner(10001);
		GC.CreateNewPlayerPrisoner(10004);
		// Souls are set last. The tests pass 90, close to the cap, and 40, too few to buy a
		// monster.
		GC.uSoul = uSoul;
	}

	[Fact]
	public void DarkDealerSacrificePastTheSoulCapAsksThenFillsTheSoul()
	{
		Play play = ToCard(11, TaskKey.eDarkDealer, () => Prisoners(90));
		Assert.Equal(UIActionType.eDarkDealer, GC.eDungeonUIType);
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eSacrifice, "OnClick");
		play.Tap<ScrollItemDarkStore>(c => true, "OnClick");
		Assert.Contains("PopupMsg", play.Run("call pageDefence OnConfirmDarkDealerItem", "show"));
		// No on the warning popup undoes nothing, because nothing was spent yet: souls stay 90 and
		// both prisoners stay.
		play.Run("call PopupMsg OnNo", "wait 1");
		Assert.Equal(90, (int)GC.uSoul);
		Assert.Equal(2, GC.current.dictPrisoner.Count);

		// Yes goes through with the sacrifice. Souls are clamped to GC.nDungeonMaxSoul rather than
		// going past it, one prisoner is used up, and the tree comes back.
		play.Run("call pageDefence OnConfirmDarkDealerItem", "call PopupMsg OnYes", "wait 7");
		Assert.Equal(GC.nDungeonMaxSoul, (int)GC.uSoul);
		Assert.Single(GC.current.dictPrisoner);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void DarkDealerRefusesAMonsterTheSoulsCannotPay()
	{
		Play play = ToCard(11, TaskKey.eDarkDealer, () => Prisoners(40));
		play.Tap<ActionCard>(c => c.eCardCmd == CardCmd.eConsciousness, "OnClick");
		int nMonster = GC.GetPlayerMonsterList(true).Count;
		play.Tap<ScrollItemDarkStore>(c => true, "OnClick");
		// With 40 souls the select button is disabled. Calling OnConfirmDarkDealerItem directly
		// must still add no monster and take no souls.
		Assert.False(pageDefence.obj.btnDarkDealerSelect.interactable);
		play.Run("call pageDefence OnConfirmDarkDealerItem", "wait 1");
		Assert.Equal(nMonster, GC.GetPlayerMonsterList(true).Count);
		Assert.Equal(40, (int)GC.uSoul);
	}

	[Fact]
	public void EventChoiceRunsItsCommandsAndChainsToTheNextEvent()
	{
		// Key 1032: the first event card draws the mystery egg. The lord's HP after earlier battles.
		Play play = new Play().ToTitle().ToTree(1032).ToCard(TaskKey.eEvent, () => GC.current.fMWHP = 100);
		Assert.Equal(UIActionType.eActionEvent, GC.eDungeonUIType);
		play.Tap<EventDistItem>(c => c.goItem.activeSelf, "OnSelect");
		play.Run("wait 2");
		// The first choice chains to a follow-up event, which is either the hatch or the fry; the
		// branch below checks whichever was drawn.
		EventKey eNext = GC.current.eLastActionEventKey;
		Assert.Contains(eNext, new[] { EventKey.eMysteryEggHatch, EventKey.eMysteryEggFry });
		// Monsters with sID 105 are counted before the second choice, so a hatch shows as exactly
		// one more.
		int nMonster = GC.GetPlayerMonsterList(true).Count(m => m.sID == 105);
		play.Tap<EventDistItem>(c => c.goItem.activeSelf, "OnSelect");
		play.Run("wait 2");
		// A hatch adds one 105 monster. A fry heals the lord by 20% of max HP, checked to one
		// decimal. For example, with max HP 500 the HP goes from 100 to 200.
		if (eNext == EventKey.eMysteryEggHatch)
			Assert.Equal(nMonster + 1, GC.GetPlayerMonsterList(true).Count(m => m.sID == 105));
		else
			Assert.Equal(100 + GC.statMW.fCalcHP * 0.2f, GC.current.fMWHP, 1);
		// listEvent records both events in the order they were played.
		Assert.Equal(new[] { EventKey.eMysteryEgg, eNext }, GC.current.listEvent);
	}

	[Fact]
	public void FreePickQueuesTheChosenRoom()
	{
		// Key 1039: the first event card draws nature's gift.
		Play play = new Play().ToTitle().ToTree(1039).ToCard(TaskKey.eEvent);
		// The choice is found by its description containing the localized COMMAND_eChooseFacility
		// text, which opens the free pick.
		play.Tap<EventDistItem>(c => c.goItem.activeSelf && c.txtDesc.text.Contains(BData.GetStrings("COMMAND_eChooseFacility")), "OnSelect");
		Assert.Equal(UIActionType.eFreeSelectItem, GC.eDungeonUIType);
		play.Run("call pageDefence SortFreeSelectItem");
		DicItem item = pageDefence.obj.listFreeSelectItem.First(d => d.gameObject.activeInHierarchy);
		// Play.Ref passes the chosen DicItem as the argument to OnFreeSelectItemDetail.
		// GetFreeSelectItem then appends its room to the build queue, and the following lines read
		// the queue's last entry.
		play.Run("call pageDefence OnFreeSelectItemDetail " + Play.Ref<DicItem>(d => d == item), "call pageDefence GetFreeSelectItem", "wait 1");
		Assert.Equal(item.roomData.eRoomKey, GC.listDungeonSetData.Last().eRoomID);
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
	}

	[Fact]
	public void TreasureGivesTheChosenRelic()
	{
		Play play = ToCard(0, TaskKey.eTreasure);
		Assert.Equal(UIActionType.eCardSelector, GC.eDungeonUIType);
		RelicKey eRelic = RelicKey.eNone;
		// The predicate writes eRelic for every card it tests. The test takes the key left there
		// to be that of the tapped relic card.
		play.Tap<ScrollItemCard>(c => { eRelic = c.eRelicKey; return c.eCardCmd == CardCmd.eRelic; }, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 4");
		Assert.True(GC.CheckRelic(eRelic));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void AstrologerChangesASkillForGold()
	{
		// The astrologer bought in an earlier life, in the second pack, which opens after three cards of the first.
		Play play = new Play().ToTitle();
		Play.Bought(ValueKey.eRebirthPack1, ValueKey.eMonsterBan, ValueKey.eRelicBan, ValueKey.eRoomBan);
		Play.Bought(ValueKey.eRebirthPack2, ValueKey.eAddFortuneteller);
		// A monster that learned two skills on level-ups.
		play.NewRun().ToCard(TaskKey.eAstrologer, () => { GC.LearnSkill(GC.GetPlayerMonsterList(true)[0]); GC.LearnSkill(GC.GetPlayerMonsterList(true)[0]); });
		// Only a monster with more than one skill is picked, so index 1 is a learned skill that
		// can be changed.
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eSpAstrologerMon && c.dataPlayerMonster.listSkill.Count > 1, "OnClick");
		play.Run("call pageDefence OnSelectCard");
		PlayerMonsterData mon = pageDefence.obj.itemSkillCngUnit.dataPlayerMonster;
		SkillKey eOld = mon.listSkill[1];
		play.Tap<ScrollItemSkill>(c => c.nIdx == 0, "OnChange");	// a skill it was born with stays
		play.Tap<ScrollItemSkill>(c => c.nIdx == 1, "OnChange");
		// The price is read for the slot at index 1 before the change, to check what was charged.
		long nGold = GC.nGold, nPrice = GC.GetChangeUnitSkillPrice(1);
		play.Run("call pageDefence OnChangeSkill", "wait 2");
		Assert.Equal(nGold - nPrice, GC.nGold);
		// The count stays at 3, one starting skill plus two learned, so the change replaces a
		// skill rather than adding one.
		Assert.Equal(3, mon.listSkill.Count);
		Assert.NotEqual(eOld, mon.listSkill[1]);
		Assert.Equal(BData.GetUnit(mon.sID).listStartSkill[0], mon.listSkill[0]);
		play.Run("call pageDefence CancelChangeUnitSkill");
		// After cancelling, the astrologer's monster cards are still shown, so the card can be
		// used again.
		Assert.Contains(pageDefence.obj.listPlayerCardItem, c => c.gameObject.activeInHierarchy && c.eCardCmd == CardCmd.eSpAstrologerMon);
	}

	[Fact]
	public void HeroUpgradeCardAddsTheChosenUpgrade()
	{
		Play play = ToCard(11, TaskKey.eHeroUpgrade);
		Assert.Equal(UIActionType.eHeroUpgrade, GC.eDungeonUIType);
		HeroUpgradeKey eKey = HeroUpgradeKey.eNone;
		play.Tap<ScrollItemHeroUpgrade>(c => { eKey = c.eKey; return true; }, "OnClick");
		play.Run("call pageDefence OnSaveHeroUpgrade", "wait 3");
		Assert.True(GC.CheckHeroUpgrade(eKey));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void EquipmentDealerEquipsSwapsAndSells()
	{
		// The equip pack puts the chosen equipment into GC.dataTempEquipment until a wearer is
		// tapped.
		Play play = ToCard(0, TaskKey.eEquipmentDealer).Buy(ActionStoreKey.eEquipPack);
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eEquipment, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		PlayerEquipmentData equip = GC.dataTempEquipment;
		// uID 0 is the lord's card, as the swap below shows, so this picks a monster.
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eMonEquipmentSet && c.dataPlayerMonster.uID != 0, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 3");
		// Single asserts that exactly one monster gained equipment.
		PlayerMonsterData mon = GC.GetPlayerMonsterList(true).Single(m => m.listNewEquipment.Count > 0);
		Assert.Equal(equip.sID, mon.listNewEquipment[0].sID);

		play.Buy(ActionStoreKey.eEquipChange);
		// Tapping the monster's item and then the lord's (uID 0) marks the two ends of the swap,
		// and ChangeUnitEquipment moves the item to the lord.
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eEquipChangeItem && c.dataPlayerMonster == mon, "OnClick");
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eEquipChangeItem && c.dataPlayerMonster.uID == 0, "OnClick");
		play.Run("call pageDefence ChangeUnitEquipment", "wait 3");
		Assert.Empty(mon.listNewEquipment);
		Assert.Equal(equip.sID, GC.current.dataMW.listNewEquipment[0].sID);

		play.Buy(ActionStoreKey.eEquipRemove);
		long nGold = GC.nGold;
		play.Tap<ScrollItemCard>(c => c.eCardCmd == CardCmd.eEquipSaleItem, "OnClick");
		Assert.Contains("PopupCardAnimation", play.Run("call pageDefence OnEquipmentSale", "show"));
		// The sale credits GetEquipmentSalePrice for the equipment and empties the lord's list.
		Assert.Equal(nGold + GC.GetEquipmentSalePrice(equip), GC.nGold);
		Assert.Empty(GC.current.dataMW.listNewEquipment);
	}

	[Fact]
	public void MonsterSoldWithItsAnimationThenOneTrainedAtTheNextDealer()
	{
		Play play = ToCard(0, TaskKey.eMonsterDealer).Buy(ActionStoreKey.eMonSale);
		Assert.Equal(UIActionType.eMonsterSale, GC.eDungeonUIType);
		int nMonster = GC.GetPlayerMonsterList(true).Count;
		long nGold = GC.nGold;
		PlayerMonsterData mon = null;
		play.Tap<ScrollItemCard>(c => { mon = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonSaleItem; }, "OnClick");
		// The price is read while the monster still exists, because the sale removes it.
		int nPrice = GC.GetMonsterSalePrice(mon);
		play.Run("call pageDefence MonsterSale");
		// Gold and the monster list change at once, while the card animation is still on top.
		Assert.Equal("PopupCardAnimation", Play.Top);
		Assert.Equal(nGold + nPrice, GC.nGold);
		Assert.Equal(nMonster - 1, GC.GetPlayerMonsterList(true).Count);
		Assert.Null(GC.GetPlayerMonster(mon.uID));
		play.Run("wait 2.5");
		PopupCardAnimation page = (PopupCardAnimation)UIMgr.focused;
		Assert.True(page.goGoods.activeSelf);
		// With N0 formatting, a price of 1500 reads "+1,500" under a culture that groups by
		// commas, followed by the UI0092 string.
		Assert.Equal("+" + nPrice.ToString("N0") + BData.GetStrings("UI0092"), page.txtGoods.text);
		play.Run("wait 2");
		Assert.Equal("pageDefence", Play.Top);

		// StoreBuyEnd leaves the dealer, so the next monster dealer card can be reached.
		play.Run("call pageDefence StoreBuyEnd", "wait 3");
		play.ToCard(TaskKey.eMonsterDealer).Buy(ActionStoreKey.eMonLvUp);
		play.Tap<ScrollItemCard>(c => { mon = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonsterLvUpItem; }, "OnClick");
		int nLevel = mon.nLevel;
		play.Run("call pageDefence OnSelectCard", "wait 2");
		Assert.True(mon.nLevel > nLevel);
	}
}
