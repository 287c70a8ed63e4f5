using System;
using System.Linq;
using CALMENO;
using UnityEngine;
using Xunit;

/// <summary>The opening, the day's card, the battle and what follows it.</summary>
public class BattleTests
{
	/// <summary>Picks a general battle from the tree; runs until the battle has been won or lost.</summary>
	static void Battle(Play play)
	{
		ToBattle(play);
		for (int i = 0; i < 60 && GC.eDungeonUIType == UIActionType.eBattle && !pageDefence.obj.MWUnit.isDead; i++)
			play.Run("wait 1");
		play.Run("wait 2");
	}

	/// <summary>A general battle picked from the tree; frames until the scene reloaded for it shows its battle panel.</summary>
	static void ToBattle(Play play)
	{
		play.Tap<ActionCard>(c => c.nActionCardIdxY == GC.nNowTaskTreeY + 1 && c.dataAction.eKey == TaskKey.eGeneralBattle, "OnClick");
		for (int i = 0; i < 150 && !(GC.eDungeonUIType == UIActionType.eBattle && pageDefence.obj.goUIBattle.activeSelf && pageDefence.obj.MWUnit != null); i++)
			play.Run("wait 0");
	}

	static ScrollItemBattleReward Reward(Func<ScrollItemBattleReward, bool> fit)
	{
		return pageDefence.obj.listBattleRewardItem[0].transform.parent.GetComponentsInChildren<ScrollItemBattleReward>().First(r => r.gameObject.activeSelf && fit(r));
	}

	static ScrollItemCard[] SelectorCards()
	{
		return pageDefence.obj.glgCardSelect.GetComponentsInChildren<ScrollItemCard>().Where(c => c.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void StartOptionGivesItsEffectThenTheSceneReloadsOnTheActionTree()
	{
		Play play = new Play().ToTitle().NewRun();
		pageDefence page = pageDefence.obj;
		long nGold = GC.nGold;
		Assert.Equal(3, page.listEventItem.Count(i => i.gameObject.activeInHierarchy));
		play.Option(EventCmd.eGainGold, "150").Run("wait 1");
		Assert.Equal(nGold + 150, GC.nGold);
		play.Run("wait 4");
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		Assert.NotSame(page, pageDefence.obj);
		Assert.Contains(pageDefence.obj.actionTreeCanvas.listActionCardD1, c => c.gameObject.activeSelf);
	}

	[Fact]
	public void BattleIsWonThenTheLordWornDownFallsInTheNextAndTheRunIsOver()
	{
		Play play = new Play().ToTitle().ToTree();
		// A piece the lord wears from an earlier dealer: his unit, set up anew from the pool at each refresh, carries it once.
		GC.current.dataMW.listNewEquipment.Add(GC.CreateNewPlayerEquipment());
		Battle(play);
		Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
		Assert.Single((System.Collections.IList)typeof(Unit).GetField("listUnitEquipment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pageDefence.obj.MWUnit));
		// At level 0 and with no powers the day-0 battle leaves the lord more than half his HP: HP does not come back
		// between days, so a first battle that takes more leaves no life to reach the day-19 boss.
		Assert.True(GC.current.fMWHP > GC.statMW.fCalcHP / 2, "the lord kept " + (float)GC.current.fMWHP);
		Assert.DoesNotContain(pageDefence.obj.listAllHero, h => !h.isDead);
		Assert.Contains(ItemType.eBattleReward, GC.listBattleReward);

		play.Run("call pageDefence NextDay", "call PopupMsg OnYes", "wait 4");
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		// Worn down: what the lord has left, a few heroes that reach him take.
		GC.current.fMWHP = 10;
		Battle(play);
		Assert.True(GC.current.fMWHP <= 0);
		Assert.IsType<PopupGameOver>(UIMgr.listPage.Last());
	}

	[Fact]
	public void PowerNeedsItsManaThenSpendsItOnTheHeroItHits()
	{
		Play play = new Play().ToTitle().ToTree();
		ToBattle(play);
		pageDefence page = pageDefence.obj;
		PowerElt power = page.listPower[0];
		int nCost = GC.GetPowerCost(power.eID);
		Assert.True(GC.fMana < nCost);
		float fMana = GC.fMana;
		power.OnClick();
		Assert.Equal(fMana, GC.fMana);

		// The power goes to the hero nearest the lord, one already in the dungeon.
		Unit hero = null;
		for (int i = 0; i < 300 && hero == null; i++)
		{
			play.Run("wait 0");
			if (GC.fMana >= nCost && page.listAllHero.Any(h => !h.isDead && h.nowArea != null))
				hero = page.listAllHero.Where(h => !h.isDead).OrderBy(h => h.transform.position.x).First();
		}
		Assert.NotNull(hero.nowArea);
		fMana = GC.fMana;
		float fHP = hero.fCurrentHP;
		play.Run("call BattleBackground OnMouseUpAsButton");	// the lord's first power, ready since the battle began, on the background
		Assert.InRange(GC.fMana, fMana - nCost, fMana - nCost + 1);	// and one frame's recharge
		Assert.True(hero.fCurrentHP < fHP);
	}

	[Fact]
	public void BattleSpeedCyclesAndIsStoredAndAutoPowerStaysOffWithoutItsUnlock()
	{
		Play play = new Play().ToTitle().ToTree();
		ToBattle(play);
		Assert.Equal(1f, Time.timeScale);
		foreach (float fSpeed in new[] { 2f, 0f, 0.5f, 1f })
		{
			play.Run("call pageDefence ChageAttach");
			Assert.Equal(fSpeed, Time.timeScale);
			Assert.Equal(fSpeed, PlayerPrefs.GetFloat("BattleSpeed"));
		}

		play.Run("call pageDefence toggledAutoAtk");
		Assert.False(GC.option.isAutoMWAtk);
		Assert.False(pageDefence.obj.bMWAutoAtk);
		Assert.False(pageDefence.obj.goAutoAtkElt.activeSelf);
	}

	[Fact]
	public void GoldRewardIsCollectedAndNextDayAsksBeforeGivingUpTheRest()
	{
		Play play = new Play().ToTitle().ToTree();
		Battle(play);
		ScrollItemBattleReward gold = Reward(r => r.txtReward.gameObject.activeSelf);
		long nGold = GC.nGold;
		gold.OnSelect();
		Assert.Equal(nGold + int.Parse(new string(gold.txtReward.text.TakeWhile(char.IsDigit).ToArray())), GC.nGold);
		Assert.Equal(new[] { ItemType.eBattleReward }, GC.listBattleReward);

		play.Run("call pageDefence NextDay");
		Assert.IsType<PopupMsg>(UIMgr.listPage.Last());
		play.Run("call PopupMsg OnNo");
		Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
		Assert.Single(GC.listBattleReward);

		play.Run("call pageDefence NextDay", "call PopupMsg OnYes", "wait 4");
		Assert.Empty(GC.listBattleReward);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void BattleRewardSelectorEggHatchesTheChosenMonster()
	{
		// Key 1001: the first battle's reward offers an egg.
		Play play = new Play().ToTitle().ToTree(1001);
		Battle(play);
		Reward(r => !r.txtReward.gameObject.activeSelf).OnSelect();
		play.Run("wait 1");
		Assert.Equal(UIActionType.eCardSelector, GC.eDungeonUIType);
		Assert.Equal(3, SelectorCards().Length);

		SelectorCards().First(c => c.eCardCmd == CardCmd.eEgg).OnClick();
		play.Run("call pageDefence OnSelectCard", "wait 1");
		ScrollItemCard card = SelectorCards().First();
		Assert.Equal(CardCmd.eCulture, card.eCardCmd);
		int nMonster = GC.GetPlayerMonsterList().Count;
		card.OnClick();
		play.Run("call pageDefence OnSelectCard", "wait 1");
		Assert.Equal(nMonster + 1, GC.GetPlayerMonsterList().Count);
		Assert.Contains(GC.GetPlayerMonsterList(), m => m.uID == card.dataPlayerMonster.uID);
	}
}
