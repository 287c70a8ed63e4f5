using System;
using System.Linq;
using CALMENO;
using UnityEngine;
using Xunit;

/// <summary>The cards of the action tree (issue 13, jobs 28-35).</summary>
public class CardTests
{
	/// <summary>
	/// A new run on level nLevel, left for the title at its start options and continued; the tree's next rows
	/// offer arrRow (a tree that seeds them there), after arrange has set what the player holds.
	/// </summary>
	static Play ToTree(int nLevel, Action arrange, params TaskKey[] arrRow)
	{
		Play play = new Play().ToTitle();
		if (nLevel > 0)
			GC.nClearDiff = nLevel;	// the levels below cleared in earlier lives
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle SelectLevel " + nLevel, "call pageTitle OnNewGame", "wait 4",
			"key Escape", "wait 1", "call PopupMenu GotoMain", "call PopupMsg OnYes", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);
		for (int y = 0; y < arrRow.Length; y++)
			for (int x = 0; x < GC.current.eTaskTree.GetLength(0); x++)
				if (GC.current.eTaskTree[x, GC.nNowTaskTreeY + 1 + y] != TaskKey.eUnDeploy)
					GC.current.eTaskTree[x, GC.nNowTaskTreeY + 1 + y] = arrRow[y];
		arrange?.Invoke();
		play.Run("call pageTitle OnContinue", "wait 4", "call ActionCard OnClick", "wait 3");
		Assert.Equal(1, GC.nDay);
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

	/// <summary>Two prisoners from earlier battles, and souls; level 11 runs start with an altar and a prison.</summary>
	static void Prisoners(long uSoul)
	{
		GC.RefreshGlobalBonus();
		GC.CreateNewPlayerPrisoner(10001);
		GC.CreateNewPlayerPrisoner(10004);
		GC.uSoul = uSoul;
	}

	[Fact]
	public void DarkDealerSacrificePastTheSoulCapAsksThenFillsTheSoul()
	{
		Play play = ToTree(11, () => Prisoners(90), TaskKey.eDarkDealer);
		Assert.Equal(UIActionType.eDarkDealer, GC.eDungeonUIType);
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eSacrifice, "OnClick");
		Tap<ScrollItemDarkStore>(play, c => true, "OnClick");
		Assert.Contains("PopupMsg", play.Run("call pageDefence OnConfirmDarkDealerItem", "show"));
		play.Run("call PopupMsg OnYes", "wait 7");
		Assert.Equal(GC.nDungeonMaxSoul, (int)GC.uSoul);
		Assert.Single(GC.current.dictPrisoner);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void DarkDealerNoAndTooFewSoulsChangeNothing()
	{
		Play play = ToTree(11, () => Prisoners(90), TaskKey.eDarkDealer);
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eSacrifice, "OnClick");
		Tap<ScrollItemDarkStore>(play, c => true, "OnClick");
		play.Run("call pageDefence OnConfirmDarkDealerItem", "call PopupMsg OnNo", "wait 1");
		Assert.Equal(90, (int)GC.uSoul);
		Assert.Equal(2, GC.current.dictPrisoner.Count);

		// A monster costs more souls than are held: it is refused and stays.
		play.Run("call pageDefence ReturnToDungeonCardSelector");
		Tap<ActionCard>(play, c => c.eCardCmd == CardCmd.eConsciousness, "OnClick");
		int nMonster = GC.GetPlayerMonsterList(true).Count;
		GC.uSoul = 40;
		Tap<ScrollItemDarkStore>(play, c => true, "OnClick");
		Assert.False(pageDefence.obj.btnDarkDealerSelect.interactable);
		play.Run("call pageDefence OnConfirmDarkDealerItem", "wait 1");
		Assert.Equal(nMonster, GC.GetPlayerMonsterList(true).Count);
		Assert.Equal(40, (int)GC.uSoul);
	}

	[Fact]
	public void EventChoiceRunsItsCommandsAndChainsToTheNextEvent()
	{
		// The event the card drew, and the lord's HP after earlier battles.
		Play play = ToTree(0, () => { GC.current.eLastActionEventKey = EventKey.eMysteryEgg; GC.current.fMWHP = 100; }, TaskKey.eEvent);
		Assert.Equal(UIActionType.eActionEvent, GC.eDungeonUIType);
		Tap<EventDistItem>(play, c => c.goItem.activeSelf, "OnSelect");
		play.Run("wait 2");
		EventKey eNext = GC.current.eLastActionEventKey;
		Assert.Contains(eNext, new[] { EventKey.eMysteryEggHatch, EventKey.eMysteryEggFry });
		int nMonster = GC.GetPlayerMonsterList(true).Count(m => m.sID == 105);
		Tap<EventDistItem>(play, c => c.goItem.activeSelf, "OnSelect");
		play.Run("wait 2");
		if (eNext == EventKey.eMysteryEggHatch)
			Assert.Equal(nMonster + 1, GC.GetPlayerMonsterList(true).Count(m => m.sID == 105));
		else
			Assert.Equal(100 + GC.statMW.fCalcHP * 0.2f, GC.current.fMWHP, 1);
		Assert.Equal(new[] { EventKey.eMysteryEgg, eNext }, GC.current.listEvent);
	}

	[Fact]
	public void FreePickQueuesTheChosenRoom()
	{
		Play play = ToTree(0, () => GC.current.eLastActionEventKey = EventKey.eNatureGift, TaskKey.eEvent);
		Tap<EventDistItem>(play, c => c.goItem.activeSelf && c.txtDesc.text.Contains(BData.GetStrings("COMMAND_eChooseFacility")), "OnSelect");
		Assert.Equal(UIActionType.eFreeSelectItem, GC.eDungeonUIType);
		play.Run("call pageDefence SortFreeSelectItem");
		DicItem item = pageDefence.obj.listFreeSelectItem.First(d => d.gameObject.activeInHierarchy);
		play.Run("call pageDefence OnFreeSelectItemDetail " + Ref<DicItem>(d => d == item), "call pageDefence GetFreeSelectItem", "wait 1");
		Assert.Equal(item.roomData.eRoomKey, GC.listDungeonSetData.Last().eRoomID);
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
	}

	[Fact]
	public void TreasureGivesTheChosenRelic()
	{
		Play play = ToTree(0, null, TaskKey.eTreasure);
		Assert.Equal(UIActionType.eCardSelector, GC.eDungeonUIType);
		RelicKey eRelic = RelicKey.eNone;
		Tap<ScrollItemCard>(play, c => { eRelic = c.eRelicKey; return c.eCardCmd == CardCmd.eRelic; }, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 4");
		Assert.True(GC.CheckRelic(eRelic));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void AstrologerChangesASkillForGold()
	{
		// A monster that learned two skills on level-ups.
		Play play = ToTree(0, () => { GC.LearnSkill(GC.GetPlayerMonsterList(true)[0]); GC.LearnSkill(GC.GetPlayerMonsterList(true)[0]); }, TaskKey.eAstrologer);
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eSpAstrologerMon && c.dataPlayerMonster.listSkill.Count > 1, "OnClick");
		play.Run("call pageDefence OnSelectCard");
		PlayerMonsterData mon = pageDefence.obj.itemSkillCngUnit.dataPlayerMonster;
		SkillKey eOld = mon.listSkill[1];
		Tap<ScrollItemSkill>(play, c => c.nIdx == 0, "OnChange");	// a skill it was born with stays
		Tap<ScrollItemSkill>(play, c => c.nIdx == 1, "OnChange");
		long nGold = GC.nGold, nPrice = GC.GetChangeUnitSkillPrice(1);
		play.Run("call pageDefence OnChangeSkill", "wait 2");
		Assert.Equal(nGold - nPrice, GC.nGold);
		Assert.Equal(3, mon.listSkill.Count);
		Assert.NotEqual(eOld, mon.listSkill[1]);
		Assert.Equal(BData.GetUnit(mon.sID).listStartSkill[0], mon.listSkill[0]);
		play.Run("call pageDefence CancelChangeUnitSkill");
		Assert.Contains(pageDefence.obj.listPlayerCardItem, c => c.gameObject.activeInHierarchy && c.eCardCmd == CardCmd.eSpAstrologerMon);
	}

	[Fact]
	public void HeroUpgradeCardAddsTheChosenUpgrade()
	{
		Play play = ToTree(11, null, TaskKey.eHeroUpgrade);
		Assert.Equal(UIActionType.eHeroUpgrade, GC.eDungeonUIType);
		HeroUpgradeKey eKey = HeroUpgradeKey.eNone;
		Tap<ScrollItemHeroUpgrade>(play, c => { eKey = c.eKey; return true; }, "OnClick");
		play.Run("call pageDefence OnSaveHeroUpgrade", "wait 3");
		Assert.True(GC.CheckHeroUpgrade(eKey));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void EquipmentDealerEquipsSwapsAndSells()
	{
		Play play = ToTree(0, null, TaskKey.eEquipmentDealer);
		Tap<ScrollItemActionStore>(play, c => c.data.eKey == ActionStoreKey.eEquipPack, "OnClick");
		play.Run("call pageDefence BuyStoreItem", "wait 2");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eEquipment, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 1");
		PlayerEquipmentData equip = GC.dataTempEquipment;
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eMonEquipmentSet && c.dataPlayerMonster.uID != 0, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 3");
		PlayerMonsterData mon = GC.GetPlayerMonsterList(true).Single(m => m.listNewEquipment.Count > 0);
		Assert.Equal(equip.sID, mon.listNewEquipment[0].sID);

		Tap<ScrollItemActionStore>(play, c => c.data.eKey == ActionStoreKey.eEquipChange, "OnClick");
		play.Run("call pageDefence BuyStoreItem", "wait 2");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eEquipChangeItem && c.dataPlayerMonster == mon, "OnClick");
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eEquipChangeItem && c.dataPlayerMonster.uID == 0, "OnClick");
		play.Run("call pageDefence ChangeUnitEquipment", "wait 3");
		Assert.Empty(mon.listNewEquipment);
		Assert.Equal(equip.sID, GC.current.dataMW.listNewEquipment[0].sID);

		Tap<ScrollItemActionStore>(play, c => c.data.eKey == ActionStoreKey.eEquipRemove, "OnClick");
		play.Run("call pageDefence BuyStoreItem", "wait 2");
		long nGold = GC.nGold;
		Tap<ScrollItemCard>(play, c => c.eCardCmd == CardCmd.eEquipSaleItem, "OnClick");
		Assert.Contains("PopupCardAnimation", play.Run("call pageDefence OnEquipmentSale", "show"));
		Assert.Equal(nGold + GC.GetEquipmentSalePrice(equip), GC.nGold);
		Assert.Empty(GC.current.dataMW.listNewEquipment);
	}

	[Fact]
	public void MonsterDealerSellsThenTrainsTheNextDay()
	{
		Play play = ToTree(0, null, TaskKey.eMonsterDealer, TaskKey.eMonsterDealer);
		Tap<ScrollItemActionStore>(play, c => c.data != null && c.data.eKey == ActionStoreKey.eMonSale, "OnClick");
		play.Run("call pageDefence BuyStoreItem", "wait 2");
		int nMonster = GC.GetPlayerMonsterList(true).Count;
		long nGold = GC.nGold;
		PlayerMonsterData mon = null;
		Tap<ScrollItemCard>(play, c => { mon = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonSaleItem; }, "OnClick");
		Assert.Contains("PopupCardAnimation", play.Run("call pageDefence MonsterSale", "show"));
		Assert.Equal(nGold + GC.GetMonsterSalePrice(mon), GC.nGold);
		Assert.Equal(nMonster - 1, GC.GetPlayerMonsterList(true).Count);

		play.Run("wait 4", "call pageDefence StoreBuyEnd", "wait 3", "call ActionCard OnClick", "wait 3");
		Assert.Equal(2, GC.nDay);
		Tap<ScrollItemActionStore>(play, c => c.data != null && c.data.eKey == ActionStoreKey.eMonLvUp, "OnClick");
		play.Run("call pageDefence BuyStoreItem", "wait 2");
		Tap<ScrollItemCard>(play, c => { mon = c.dataPlayerMonster; return c.eCardCmd == CardCmd.eMonsterLvUpItem; }, "OnClick");
		play.Run("call pageDefence OnSelectCard", "wait 2");
		Assert.Equal(1, (int)mon.nLevel);
	}

	[Fact]
	public void CarriedMonsterIsPlacedOnceAndNotOfferedAgain()
	{
		Play play = new Play().ToTitle();
		// Marked on the title's edit panel to carry over from the last life.
		GC.current.dictSaveMonster[GC.GetNewPlayerMonsterData(105)] = 1;
		play.Run("call pageTitle OnNewGameMenu", "call pageTitle OnNewGame", "wait 4",
			"key Escape", "wait 1", "call PopupMenu GotoMain", "call PopupMsg OnYes", "wait 3");
		Assert.Contains(GC.current.dictMonster.Values, m => m.sID == 105);
		Assert.Contains("PopupSuccessionMsg", play.Run("call pageTitle OnContinue", "wait 4", "show"));
		play.Run("call PopupSuccessionMsg OnClick", "wait 1");
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		play.Run("call pageDefence AutoMonsterBatch", "call pageDefence SaveMonsterBatch", "wait 3",
			"key Escape", "wait 1", "call PopupMenu GotoMain", "call PopupMsg OnYes", "wait 3");
		Assert.Empty(GC.listSuccMonster);
		Assert.DoesNotContain("PopupSuccessionMsg", play.Run("call pageTitle OnContinue", "wait 4", "show"));
	}
}
