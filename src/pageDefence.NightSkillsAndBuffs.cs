/*
 * Closes out a battle into night and resolves each unit's combat actions, buff ticks and heals on
 * the defence page. SetNight settles relic heals and mana, merges dead monsters into the unit
 * list, turns kills into experience and scores, advances relic progress counters and rebuilds
 * GC.listBattleReward before calling InitBattleResult. OnUnitAction sends a unit's turn to the
 * trap, attack, heal or buff handler. OnSkillAttack then loops over repeats, targets and hits,
 * resolves misses and passes damage through CalcSkillDamage, SetDamage, OnUnitDamaged and
 * OnKillUnit. OnBuffActive resolves one tick of a stacking buff, and OnUnitHeal applies caster and
 * receiver modifiers and lands the heal as negative damage.
 */
using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Ends the current battle and enters night; GC.listBattleReward, nBattleExp, nBattleUnitExp
    /// and nBattleGold are all set before InitBattleResult is called near the end.
    /// </summary>
    public void SetNight()
    {
        // The eEnterWorldTreeSeeding counter goes up by one only while bEnterWorldTreeSeed is
        // false, and the flag then blocks further increments; once the counter reaches 100 a
        // seedling room is upgraded further down.
        if (!bEnterWorldTreeSeed) { GC.AddInt(CALMENO.ValueKey.eEnterWorldTreeSeeding, 1); bEnterWorldTreeSeed = true; }
        GC.SetRandomSeed(CALMENO.RandomKey.eBattleReward, 0);
        // Stops a crSetNight coroutine that is still running so it does not overlap this
        // transition.
        if (crSetNight != null) StopCoroutine(crSetNight);
        AttachTxt.gameObject.SetActive(false);
        GoVictory.SetActive(false);
        // Hides every floating buff and battle text left over from the fight.
        for (int i = 0; i < listBuffText.Count; i++) listBuffText[i].gameObject.SetActive(false);
        for (int i = 0; i < listBattleText.Count; i++) listBattleText[i].gameObject.SetActive(false);

        bEnterNight = true;

        // Both relic heals run before the mana reset below, because eHealBattleEndByMana reads
        // fMana; for example fMana 7.9 floors to 7, and with relic value 0.05 the rate is 0.35.
        if (GC.CheckRelic(CALMENO.RelicKey.eFancyBed))
        {
            GC.HealMawangByRate(GC.GetRelicValue01(CALMENO.RelicKey.eFancyBed));
        }
        if (GC.CheckRelic(CALMENO.RelicKey.eHealBattleEndByMana))
        {
            GC.HealMawangByRate(Mathf.FloorToInt(GC.fMana) * GC.GetRelicValue01(CALMENO.RelicKey.eHealBattleEndByMana));
        }
        // Mana is zeroed unless eKeepMana is owned.
        if (!GC.CheckRelic(CALMENO.RelicKey.eKeepMana))
        {
            GC.fMana = 0;
        }
        // Dead monsters that are not already in listAllUnit are put back marked eDead; the
        // Contains check keeps a unit from being added twice.
        for (int i = 0; i < listDeadMonster.Count; i++)
        {
            if (!listAllUnit.Contains(listDeadMonster[i]))
            {
                listDeadMonster[i].eState = Unit.State.eDead;
                listAllUnit.Add(listDeadMonster[i]);
            }
        }
        // AddLog is called when no monster died this battle, and SetLog otherwise.
        if (listDeadMonster.Count == 0) GC.AddLog(CALMENO.LogKey.eMonNoDieAlive);
        else GC.SetLog(CALMENO.LogKey.eMonNoDieAlive);
        bool bElite = false;
        nBattleExp = 0;
        // Each kill gives 1 experience and each eHeroSpecial kill gives 2; for example 3 normal
        // and 1 special give 5, and with difficulty 13 at 0.2 and fHeroBonus 1.5 this becomes
        // round(5 × 0.8 × 1.5) = 6.
        for (int i = 0; i < listKill.Count; i++)
        {
            bElite = BData.GetUnit(listKill[i].sID).eUnitType == CALMENO.UnitType.eHeroSpecial;
            nBattleExp += bElite ? 2 : 1;
        }
        nBattleExp = Mathf.RoundToInt(nBattleExp * (1 - GC.GetDifficultValue(13)) * fHeroBonus);
        // Unit experience is battle experience times (5 + bonus), truncated; 6 with a bonus of 0.5
        // gives (int)33.0 = 33.
        nBattleUnitExp = (int)(nBattleExp * (5f + GC.fBattleUnitExpBonus));
        // Each kill score is scaled by fHeroBonus, rounded up and added only when positive.
        if (fHeroKillScore > 0)
            GC.AddLong(CALMENO.ValueKey.eNormalHeroKill, Mathf.CeilToInt(fHeroKillScore * fHeroBonus));
        if (fEliteKillScore > 0)
            GC.AddLong(CALMENO.ValueKey.eEliteHeroKill, Mathf.CeilToInt(fEliteKillScore * fHeroBonus));
        if (fBossKillScore > 0)
            GC.AddLong(CALMENO.ValueKey.eBossBattle, Mathf.CeilToInt(fBossKillScore * fHeroBonus));
        // AddLog runs when listAllUnit holds exactly one unit, and SetLog otherwise.
        if (listAllUnit.Count == 1) GC.AddLog(CALMENO.LogKey.eMonNoBatchDays);
        else GC.SetLog(CALMENO.LogKey.eMonNoBatchDays);
        // Cleared only after its units were merged into listAllUnit above.
        listDeadMonster.Clear();
        RefreshBatchMonster();
        // Keys are copied into a list first, then each area's disuse count is set to one less than
        // its stored value.
        List<long> listArea = new List<long>(dictArea.Keys);
        for (int i = 0; i < listArea.Count; i++) GC.SetAreaDisuseTimes(listArea[i], GC.GetPlayerAreaData(listArea[i]).nDisuseTimes - 1);

        // The reward list is rebuilt from empty every night.
        GC.listBattleReward.Clear();
        // eZeroBattleGold takes precedence over eDoubleBattleGold; doubling happens before the
        // book bonus, so 100 gold becomes 200 and then (int)(200 × 1.1) = 220 with a 0.1 book
        // value.
        if (GC.CheckPlayerWorld(CALMENO.WorldKey.eZeroBattleGold)) nBattleGold = 0;
        else if (GC.CheckPlayerWorld(CALMENO.WorldKey.eDoubleBattleGold)) nBattleGold *= 2;
        if (nBattleGold > 0)
        {
            nBattleGold = (int)(nBattleGold * (1 + (GC.isBookRead(CALMENO.BookKey.eDistriRevolution) ? GC.GetBookReadValue(CALMENO.BookKey.eDistriRevolution) : 0)));
            GC.listBattleReward.Add(CALMENO.ItemType.eGold);
        }

        // Souls add a reward entry and raise the running eHarvestSoul total; the dragon egg relic
        // changes once that total reaches the relic's value.
        if (uBattleSoul > 0)
        {
            GC.listBattleReward.Add(CALMENO.ItemType.eSoul);
            GC.AddLong(CALMENO.ValueKey.eHarvestSoul, uBattleSoul);
            if (GC.CheckRelic(CALMENO.RelicKey.eFallenDragonEgg) && GC.GetLong(CALMENO.ValueKey.eHarvestSoul) >= GC.GetRelicValue01ToInt(CALMENO.RelicKey.eFallenDragonEgg))
            {
                GC.OnChangeRelic(CALMENO.RelicKey.eFallenDragonEgg, CALMENO.RelicKey.eFallenDragon);
            }
        }

        // Both gene checks run in the same call, so a counter of 4000 with eIncompleteGene
        // upgrades twice in one night: 4000 − 1000 = 3000 meets the second threshold, which leaves
        // 0.
        if (GC.CheckRelic(CALMENO.RelicKey.eIncompleteGene) && GC.GetLong(CALMENO.ValueKey.eKillHeroForGene) >= 1000)
        {
            GC.OnChangeRelic(CALMENO.RelicKey.eIncompleteGene, CALMENO.RelicKey.eUpgradeGene);
            GC.SetLong(CALMENO.ValueKey.eKillHeroForGene, GC.GetLong(CALMENO.ValueKey.eKillHeroForGene) - 1000);
        }
        if (GC.CheckRelic(CALMENO.RelicKey.eUpgradeGene) && GC.GetLong(CALMENO.ValueKey.eKillHeroForGene) >= 3000)
        {
            GC.OnChangeRelic(CALMENO.RelicKey.eUpgradeGene, CALMENO.RelicKey.eCompleteGene);
            GC.SetLong(CALMENO.ValueKey.eKillHeroForGene, GC.GetLong(CALMENO.ValueKey.eKillHeroForGene) - 3000);
        }
        // Each token is granted once because the relic is checked as absent, and the checks run in
        // order within one call; a counter of 400 yields token 1 (leaving 300) and then token 2
        // (leaving 50).
        if (GC.CheckRelic(CALMENO.RelicKey.eAsceticMark) && !GC.CheckRelic(CALMENO.RelicKey.eAsceticToken1) && GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) >= 100)
        {
            GC.AddRelic(CALMENO.RelicKey.eAsceticToken1);
            GC.SetLong(CALMENO.ValueKey.eKillHeroByMW, GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) - 100);
        }
        if (GC.CheckRelic(CALMENO.RelicKey.eAsceticMark) && !GC.CheckRelic(CALMENO.RelicKey.eAsceticToken2) && GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) >= 250)
        {
            GC.AddRelic(CALMENO.RelicKey.eAsceticToken2);
            GC.SetLong(CALMENO.ValueKey.eKillHeroByMW, GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) - 250);
        }
        if (GC.CheckRelic(CALMENO.RelicKey.eAsceticMark) && !GC.CheckRelic(CALMENO.RelicKey.eAsceticToken3) && GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) >= 500)
        {
            GC.AddRelic(CALMENO.RelicKey.eAsceticToken3);
            GC.SetLong(CALMENO.ValueKey.eKillHeroByMW, GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) - 300);
        }
        // The fourth token ends the chain by removing eAsceticMark and zeroing the counter.
        if (GC.CheckRelic(CALMENO.RelicKey.eAsceticMark) && !GC.CheckRelic(CALMENO.RelicKey.eAsceticToken4) && GC.GetLong(CALMENO.ValueKey.eKillHeroByMW) >= 1000)
        {
            GC.AddRelic(CALMENO.RelicKey.eAsceticToken4);
            GC.RemoveRelic(CALMENO.RelicKey.eAsceticMark);
            GC.SetLong(CALMENO.ValueKey.eKillHeroByMW, 0);
        }
        // The shadow mark upgrades at 1000 kills, and this counter is not reduced.
        if (GC.CheckRelic(CALMENO.RelicKey.eShadowMark) && GC.GetLong(CALMENO.ValueKey.eKillStateVulnerableHero) >= 1000)
        {
            GC.OnChangeRelic(CALMENO.RelicKey.eShadowMark, CALMENO.RelicKey.eShiningShadowMark);
        }
        // Once the counter reaches 100, the first blueprint room of type eWorldSeedling becomes
        // eWorldTree; the break limits this to one room per night, and the check repeats every
        // night after that.
        if (GC.GetInt(CALMENO.ValueKey.eEnterWorldTreeSeeding) >= 100)
        {
            List<CALMENO.PlayerAreaData> listAreaData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
            for (int i = 0; i < listAreaData.Count; i++)
            {
                if (listAreaData[i].eRoomID == CALMENO.RoomKey.eWorldSeedling)
                {
                    listAreaData[i].eRoomID = CALMENO.RoomKey.eWorldTree;
                    break;
                }
            }
        }

        // eBattleReward is always added, after any gold and soul entries.
        GC.listBattleReward.Add(CALMENO.ItemType.eBattleReward);
        if (eBattleKind.Equals(CALMENO.TaskKey.eSpecialBattle))
        {
            // The relic reward is skipped only when difficulty 19 is active and the roll is at or
            // below its value; with a value of 0.3, a roll of 0.2 gives no relic.
            if (!GC.CheckDifficult(19) || GC.GetRandom(0f, 1f) > GC.GetDifficultValue(19))
            {
                GC.listBattleReward.Add(CALMENO.ItemType.eRelicOne);
                // eBlackBox can add a second relic entry by its own chance roll, and only when the
                // first was given.
                if (GC.CheckRelic(CALMENO.RelicKey.eBlackBox) && GC.GetRandom(0f, 1f) < GC.GetRelicValue01(CALMENO.RelicKey.eBlackBox))
                {
                    GC.listBattleReward.Add(CALMENO.ItemType.eRelicOne);
                }
            }
            // nSpecialBattle goes up whether or not a relic was rolled.
            GC.nSpecialBattle++;
        }
        else if (eBattleKind.Equals(CALMENO.TaskKey.eBossBattle))
        {
            GC.listBattleReward.Add(CALMENO.ItemType.eRareRelics);
        }
        else if (eBattleKind.Equals(CALMENO.TaskKey.eGeneralBattle))
        {
            GC.nGeneralBattle++;
        }

        // Keeps the eOneAtkDamage log at the highest single hit recorded, rounded to an int.
        if (GC.GetLog(CALMENO.LogKey.eOneAtkDamage) < GC.fHighestDmg)
            GC.SetLog(CALMENO.LogKey.eOneAtkDamage, Mathf.RoundToInt(GC.fHighestDmg));
        GC.CompleteQuest(CALMENO.QuestType.eMaxDebuffCount);
        GC.CompleteQuest(CALMENO.QuestType.eHighestDamage);
        // eOneMonsterAccRage is completed only while its step is still 0.
        if (GC.GetPlayerQuestCompleteStep(CALMENO.QuestType.eOneMonsterAccRage) == 0)
            GC.CompleteQuest(CALMENO.QuestType.eOneMonsterAccRage);
        InitBattleResult();
        // Unlocks the top bar buttons and hides the alert box after the result is initialised.
        btnTopBarActionCard.interactable = true;
        btnTopBarDungeon.interactable = true;
        AlertBox.gameObject.SetActive(false);
        // When the MW room was not entered, AddLog depends on PossibleQuest, but CompleteQuest for
        // ePerfectGame is called either way.
        if (!bMWRoomEnter)
        {
            if (GC.PossibleQuest(CALMENO.QuestType.ePerfectGame))
            {
                GC.AddLog(CALMENO.LogKey.eNoMWRoomEnter);
            }
            GC.CompleteQuest(CALMENO.QuestType.ePerfectGame);
        }
    }

    /// <summary>
    /// dictAreaByInout lists the areas that share a connecting position, and this returns the first
    /// one that is not uAreaIdx; for a position mapped to [4, 9] with current area 4 the result is
    /// area 9. It returns null when the position is unknown or only the current area is listed.
    /// </summary>
    public Area GetNextArea(long uAreaIdx, Vector2 vNowPosi)
    {
        Area result = null;
        if (dictAreaByInout.ContainsKey(vNowPosi))
        {
            List<long> listAreaIdx = dictAreaByInout[vNowPosi];
            for (int i = 0; i < listAreaIdx.Count; i++)
            {
                if (listAreaIdx[i] != uAreaIdx)
                {
                    result = dictArea[listAreaIdx[i]];
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Dictionary lookup by centre position; returns null when no area is stored under that centre.
    /// </summary>
    public Area GetAreaByCenter(Vector2 vCenter)
    {
        if (dictAreaByCenter.ContainsKey(vCenter)) return dictAreaByCenter[vCenter];
        return null;
    }

    /// <summary>
    /// Spawns the hero for slot nCreateHeroListIdx and advances the slot at the end, so successive
    /// calls walk the hero list in order. A hero is a boss when its slot equals nBossIndex, or at
    /// slot 1 when difficulty 15 is active. SetUnit must run before the goddess, upgrade card and
    /// dungeon visit buffs are applied to it.
    /// </summary>
    private void CreateHero(short _sHeroID)
    {
        short sHeroID = _sHeroID;
        GC.AddItemLog(CALMENO.ItemType.eHero, sHeroID);
        bool bBoss = nCreateHeroListIdx == nBossIndex;
        if (GC.CheckDifficult(15) && nCreateHeroListIdx == 1)
        {
            bBoss = true;
        }
        // The prefab is parented to HeroGrp, and its local position and scale are reset so it
        // lines up with the group.
        GameObject go = Instantiate(ResourceMgr.GetEtcPrefab(HeroPrefabName));
        go.transform.SetParent(HeroGrp);
        go.transform.localPosition = Vector2.zero;
        go.transform.localScale = Vector2.one;
        go.GetComponent<Hero>().name = HeroTag;
        if (bBoss)
        {
            BossAlertBox.InitAlert(BData.GetStrings("UI0062"), string.Empty, false);
        }
        Hero hero = go.transform.GetComponent<Hero>();
        hero.SetUnit(sHeroID, 0, BData.GetUnit(sHeroID).byGrade, null, -1, false, bBoss);
        AddGoddessToHero(hero);
        SetHeroUpgradeCard(hero);
        hero.AddBuff(dictDungeonVisitBuff);
        nCreateHeroListIdx++;
    }

    /// <summary>
    /// Delegates to CalcGiveNTakeDamage; OnSkillAttack applies its own multiplier to the result
    /// afterward.
    /// </summary>
    public float CalcSkillDamage(Unit pAtk, Unit pHit, float fDmgPlus, CALMENO.SkillKey eSkill)
    {
        return CalcGiveNTakeDamage(pAtk, pHit, eSkill);
    }
    public float CalcGiveNTakeDamage(Unit pAtk, Unit pHit, CALMENO.SkillKey eSkill)
    {
        // The attacker's outgoing damage against this target is computed first and then passed
        // through the target's incoming damage calculation.
        return pHit.CalcTakeDamage(pAtk.CalcGiveDamage(eSkill, pHit), eSkill);
    }
    /// <summary>
    /// Dead units do nothing. Effects need the unit to stand in an area that has a room, but
    /// UseSkillCharge runs for any living unit, in a room or not.
    /// </summary>
    public void OnActiveSkill(Unit unit, CALMENO.SkillKey eSkill)
    {
        if (unit.isDead) return;
        if (unit.nowArea != null && unit.nowArea.scRoom != null)
        {
            CALMENO.SkillData data = BData.GetSkill(eSkill);
            if (eSkill.Equals(CALMENO.SkillKey.eFallenThief))
            {
                // eFallenThief heals part of the missing HP before targeting; with max 200,
                // current 120 and value 0.25 that is 20, before caster and receiver modifiers.
                OnUnitHeal(unit, (unit.fFixMaxHP - unit.fCurrentHP) * unit.GetSkillValue01(CALMENO.SkillKey.eFallenThief), unit, eSkill);
            }
            List<Unit> listTarget = GetTarget(unit.nowArea.uAreaUID, unit.isHero, data.eTarget, 1, unit);
            for (int i = 0; i < listTarget.Count; i++)
            {
                if (data.fDamage > 0)
                {
                    // Flat damage plus attack factor; fDamage 10, fAtkFac 0.5 and fFixAtk 40 give
                    // 30.
                    listTarget[i].SetDamage(data.fDamage + (data.fAtkFac * unit.fFixAtk), false);
                }
                if (data.fHeal > 0)
                {
                    OnUnitHeal(listTarget[i], data.fHeal + (data.fAtkFac * unit.fFixAtk));
                }
                // Every target receives the skill's buff, whether or not it was damaged or healed.
                listTarget[i].AddBuff(data.eID, unit);
            }
        }
        unit.UseSkillCharge(eSkill);
    }
    /// <summary>
    /// A missing unit or a stack of zero returns without reducing anything. Poison and corpsebomb
    /// gain a share of the unit's burn stacks, and eDoubleVamp doubles vamp; poison 5 with burn 8
    /// and a relic value of 0.5 becomes 5 + 4 = 9.
    /// </summary>
    public void OnBuffActive(Unit unit, CALMENO.BuffKey eBuff)
    {
        if (unit == null) return;
        long lCount = unit.GetBuffStack(eBuff);
        if (lCount <= 0) return;
        if (GC.CheckRelic(RelicKey.ePoisonWithBurnDmg) && eBuff.Equals(CALMENO.BuffKey.ePoison))
        {
            lCount += Mathf.RoundToInt(GC.GetRelicValue01(CALMENO.RelicKey.ePoisonWithBurnDmg) * unit.GetBuffStack(CALMENO.BuffKey.eBurn));
        }
        if (GC.CheckRelic(RelicKey.eCorpsebombWithBurn) && eBuff.Equals(CALMENO.BuffKey.eCorpsebomb))
        {
            lCount += Mathf.RoundToInt(GC.GetRelicValue01(CALMENO.RelicKey.eCorpsebombWithBurn) * unit.GetBuffStack(CALMENO.BuffKey.eBurn));
        }
        if (GC.CheckRelic(RelicKey.eDoubleVamp) && eBuff.Equals(CALMENO.BuffKey.eVamp))
        {
            lCount *= 2;
        }
        float fBeforeHP = 0;
        float fVamp;
        switch (eBuff)
        {
            // fVamp measures the HP actually gained from before and after the heal, so armour and
            // rage scale with real healing, not with the stack; only non-hero units convert it.
            case BuffKey.eRegen:
                fBeforeHP = unit.fCurrentHP;
                OnUnitHeal(unit, lCount, unit);
                fVamp = unit.fCurrentHP - fBeforeHP;
                if (!unit.isHero)
                {
                    if (GC.CheckRelic(RelicKey.eRegenToArmor))
                    {
                        unit.AddBuff(BuffKey.eArmor, Mathf.RoundToInt(fVamp * GC.GetRelicValue01(CALMENO.RelicKey.eRegenToArmor)));

                    }
                    if (GC.CheckRelic(RelicKey.eRegenToRage))
                    {
                        unit.AddBuff(BuffKey.eRage, Mathf.RoundToInt(fVamp * GC.GetRelicValue01(CALMENO.RelicKey.eRegenToRage)));

                    }
                }
                break;
            case BuffKey.eVamp:
                fBeforeHP = unit.fCurrentHP;
                OnUnitHeal(unit, lCount, unit);
                fVamp = unit.fCurrentHP - fBeforeHP;
                // Vamp side effects need a real HP gain, and each also needs the unit to be MW.
                if (fVamp > 0)
                {
                    if (unit.isMW && GC.nMWVampAddHate > 0)
                    {
                        MWUnit.AddBuff(BuffKey.eHate, GC.nMWVampAddHate);
                    }
                    if (unit.isMW && !unit.isHero && GC.CheckMWRebirth(MWRebirthKey.eElizabethVampRage))
                    {
                        unit.AddBuff(BuffKey.eRage, (long)fVamp, true);
                    }
                    if (unit.isMW && GC.CheckMWRebirth(MWRebirthKey.eElizabethVampArmor))
                    {
                        unit.AddBuff(BuffKey.eArmor, (long)(fVamp * GC.GetMWRebirthValue(MWRebirthKey.eElizabethVampArmor)), false);
                    }
                }
                break;
            case BuffKey.ePoison:
                // Poison goes through the unit's incoming damage calculation and is then scaled by
                // the global poison multiplier.
                unit.SetDamage(unit.CalcTakeDamage(lCount) * GC.fPoisonDmgInc, false);
                break;
            case BuffKey.eCorpsebomb:
                // Returning here skips the ReduceBuff call at the end, so the stack stays when the
                // unit has no area.
                if (unit.nowArea == null)
                {
                    return;
                }
                // With the Rebecca rebirth the explosion covers the whole area; otherwise it hits
                // only the opposing side of the current room, and only when a room exists.
                if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaCorpsebombExpand))
                {
                    DealDamageToArea(unit.isHero, unit.nowArea.uAreaUID, lCount, GC.isBookRead(BookKey.eDeadManCity));
                }
                else
                {
                    if (unit.nowArea.scRoom != null)
                    {
                        unit.nowArea.scRoom.GiveDamageToSide(unit.isHero, lCount, GC.isBookRead(BookKey.eDeadManCity));
                    }
                }
                break;
        }

        // fBeforeHP stays 0 for other buffs, so this only applies to vamp; an MW unit with this
        // rebirth that was already at full HP before the heal keeps its vamp stack.
        if (eBuff == CALMENO.BuffKey.eVamp && unit.isMW && GC.CheckMWRebirth(MWRebirthKey.eElizabethPreventVampRdc) && fBeforeHP >= unit.fFixMaxHP)
        {
            return;
        }
        else
        {
            unit.ReduceBuff(eBuff);
        }
    }
    /// <summary>
    /// Stun blocks every action, and entangle blocks only a basic attack; in both cases the mana
    /// gain, end of action and deep poison below still run.
    /// </summary>
    public void OnUnitAction(Unit unit, CALMENO.SkillKey eSkill)
    {
        if (unit.isDead) return;
        CALMENO.SkillData data = BData.GetSkill(eSkill);
        CALMENO.TargetFindType t = data.eTarget;
        bool bSetAtkMotion = false;
        bool bTrap = t == TargetFindType.eNearTrap || t == TargetFindType.eDungeonTrap;
        if (unit.CheckBuff(CALMENO.BuffKey.eStun))
        {
            ShowUnitStateText(StunMsg, unit.transform.position);
        }
        else if (unit.CheckBuff(CALMENO.BuffKey.eEntangle) && eSkill == SkillKey.eAttack)
        {
            ShowUnitStateText(EntangleMsg, unit.transform.position);
        }
        else
        {
            if (eSkill != CALMENO.SkillKey.eAttack)
            {
                // Skill names are shown only for Korean with buff text enabled.
                if (GC.option.nLanguage == (int)LangKey.eKor && GC.option.bShowBuffText)
                {
                    ShowUnitActionText(BData.GetSkill(eSkill).strName, unit.transform.position);
                }
            }
            // The handler is chosen in priority order: trap targeting first, then nonzero damage,
            // then nonzero heal, and buffs otherwise; only the damage path later triggers
            // OnAttack.
            if (bTrap)
            {
                OnSkillTrap(unit, eSkill);
            }
            else if (data.fDamage != 0)
            {
                OnSkillAttack(unit, eSkill);
                bSetAtkMotion = true;
            }
            else if (data.fHeal != 0)
            {
                OnSkillHeal(unit, eSkill);
            }
            else
            {
                OnSkillBuff(unit, eSkill);
            }
            // These two skills take the unit out of battle, but only in a room whose type is not
            // eNone.
            if (eSkill.Equals(SkillKey.eInvisibility) || eSkill.Equals(SkillKey.eSurvivalInstinct))
            {
                if (unit.nowArea != null)
                {
                    if (unit.nowArea.scRoom != null && unit.nowArea.scRoom.eRoom != RoomKey.eNone)
                    {
                        OnUnitBattleLeave(unit, unit.nowArea.uAreaUID);
                    }
                }
            }

            if (!string.IsNullOrEmpty(data.strSound))
            {
                PlaySoundOneShot(data.strSound);
            }
            // The attack motion is skipped if the unit died during its own action, for example
            // from reflected damage.
            if (!unit.isDead)
            {
                unit.SetAttackMotion(true);
            }
        }
        if (unit.isMW)
        {
            // An MW unit gains 0.1 mana for each action, blocked ones included.
            GC.fMana += 0.1f;
            if (GC.CheckRelic(RelicKey.eVampLimit))
            {
                MWUnit.AddBuff(BuffKey.eVamp, GC.GetRelicValue01ToInt(RelicKey.eVampLimit), false);
            }
        }
        // lastDealTarget is cleared before OnUnitEndAction runs, and OnAttack runs after both.
        unit.lastDealTarget = null;
        unit.OnUnitEndAction();

        if (bSetAtkMotion) unit.OnAttack();
        // Deep poison takes a share of current HP from non-hero units after each action; 80 HP at
        // 0.05 loses 4.
        if (GC.CheckGoddess(GoddessType.eGoddessDeepPoison) && !unit.isHero)
        {
            unit.SetDamage(unit.fCurrentHP * GC.GetGoddessValue01(GoddessType.eGoddessDeepPoison), false);
        }
    }
    /// <summary>
    /// The same base heal goes to each unit, and each unit's own modifiers apply separately.
    /// </summary>
    public void OnUnitHeal(List<Unit> list, float fHeal, Unit caster = null, CALMENO.SkillKey eSkill = CALMENO.SkillKey.eNone)
    {
        for (int i = 0; i < list.Count; i++)
        {
            OnUnitHeal(list[i], fHeal, caster, eSkill);
        }
    }
    public void OnUnitHeal(Unit unit, float fHeal, Unit caster = null, CALMENO.SkillKey eSkill = SkillKey.eNone)
    {
        // Caster modifiers apply only when a caster is given, then receiver modifiers.
        if (caster != null)
        {
            fHeal = caster.CalcGiveHeal(fHeal, eSkill);
        }
        fHeal = unit.CalcTakeHeal(fHeal);
        switch (eSkill)
        {
            case CALMENO.SkillKey.eSaint:
                // Saint armour uses HP before this heal, since SetDamage comes last; max 100,
                // current 70 and value 0.1 give ceil(3.0) = 3 armour.
                if (unit.fCurrentHP < unit.fFixMaxHP)
                {
                    unit.AddBuff(BuffKey.eArmor, Mathf.CeilToInt((unit.fFixMaxHP - unit.fCurrentHP) * BData.GetSkill(SkillKey.eSaint).fValue01));
                }
                break;
            case CALMENO.SkillKey.eFallenSaint:
                // Fallen Saint adds rage and regen stacks equal to the final, modified heal.
                unit.AddBuff(BuffKey.eRage, fHeal);
                unit.AddBuff(BuffKey.eRegen, fHeal);
                break;
        }
        // A heal lands as negative damage.
        unit.SetDamage(-fHeal, false);
    }
    /// <summary>
    /// A unit with no area does nothing; each target room gets a buff keyed by the skill and
    /// carrying the caster's fixed attack.
    /// </summary>
    public void OnSkillTrap(Unit unit, CALMENO.SkillKey eSkill)
    {
        List<Room> listRoom = new List<Room>();
        CALMENO.SkillData data = BData.GetSkill(eSkill);
        if (unit.nowArea == null)
        {
            return;
        }
        listRoom.AddRange(GetTargetRoom(unit.nowArea.uAreaUID, data.eTarget));
        for (int i = 0; i < listRoom.Count; i++)
        {
            listRoom[i].AddBuff(eSkill, unit.fFixAtk);
        }
    }

    public void OnSkillAttack(Unit unit, CALMENO.SkillKey eSkill)
    {
        // eNone is treated as a basic attack.
        if (eSkill == CALMENO.SkillKey.eNone)
        {
            eSkill = CALMENO.SkillKey.eAttack;
        }
        CALMENO.SkillData data = BData.GetSkill(eSkill);
        CALMENO.TargetFindType t = data.eTarget;
        bool bSubMiss = false;
        bool bDie = false;

        int nAtkCount = 1;
        int nRepeat = 1;
        int nMultiHit = 1;
        float fSkillDmgPlus = data.fAtkFac;

        // A data repeat of 0 means one repeat; unit bonuses are added to repeats and target count
        // after that.
        if (data.nRepeat != 0)
        {
            nRepeat = data.nRepeat;
        }
        nRepeat += unit.nAttackRepeatBonus;
        nAtkCount += unit.nAttackTargetBonus;
        if (unit.isMW)
        {
            nAtkCount += GC.nMWAttackTargetPlus;
        }
        // A charge of 7 or more on either gunner skill multiplies the damage factor and spends the
        // charge; both can apply in the same attack, multiplying together.
        if (unit.fBonusDmgGunner > 0 && unit.GetSkillCharge(SkillKey.eGunner) >= 7)
        {
            fSkillDmgPlus *= unit.fBonusDmgGunner;
            unit.UseSkillCharge(SkillKey.eGunner);
        }
        if (unit.fBonusDmgFallenGunner > 0 && unit.GetSkillCharge(SkillKey.eFallenGunner) >= 7)
        {
            fSkillDmgPlus *= unit.fBonusDmgFallenGunner;
            unit.UseSkillCharge(SkillKey.eFallenGunner);
        }
        // Heavy gunner traits change only basic attacks: extra targets, a different target mode,
        // or 0 to 2 extra repeats from UnityEngine.Random.Range(0, 3).
        if (eSkill.Equals(CALMENO.SkillKey.eAttack))
        {
            if (unit.nTargetPlusOnAttack > 0)
            {
                nAtkCount += unit.nTargetPlusOnAttack;
            }
            if (unit.bEliteHeavyGunner)
            {
                t = TargetFindType.eNearEnemies;
            }
            if (unit.bFallenHeavyGunner)
            {
                nRepeat += UnityEngine.Random.Range(0, 3);
            }
            if (unit.bFallenEliteHeavyGunner)
            {
                t = unit.CheckBuff(BuffKey.eFocus) ? TargetFindType.eTopHpNear : TargetFindType.eTopHpEnemies;
            }

        }

        // Targets are fetched again on each repeat; nMultiHit stays 1, so the innermost loop runs
        // once per target.
        for (int j = 0; j < nRepeat; j++)
        {
            List<Unit> list = GetTarget(unit.nowArea.uAreaUID, unit.isHero, t, nAtkCount, unit);
            float fDam = 0;
            for (int i = 0; i < list.Count; i++)
            {
                Unit hit = list[i];
                // A mirror spends one stack and turns the hit back onto the attacker.
                if (hit.CheckBuff(BuffKey.eMirror))
                {
                    hit.ReduceBuff(BuffKey.eMirror);
                    hit = unit;
                }
                if (!string.IsNullOrEmpty(data.strEffect) && GC.option.bShowEffect)
                {
                    ParticleMgr.Play(data.strEffect, hit.transform.position);
                }
                for (int k = 0; k < nMultiHit; k++)
                {
                    // Dead targets are skipped without showing miss text.
                    if (hit.isDead) continue;
                    bSubMiss = false;
                    // isNoMiss bypasses every miss check. Blind misses first; evade spends a stack
                    // only if blind did not already cause the miss; then monster miss chance; then
                    // the MW evade rate against heroes.
                    if (!unit.isNoMiss)
                    {
                        if (unit.CheckBuff(BuffKey.eBlind))
                        {
                            bSubMiss = true;
                        }
                        if (!bSubMiss && hit.CheckBuff(BuffKey.eEvade))
                        {
                            bSubMiss = true;
                            hit.ReduceBuff(BuffKey.eEvade);
                        }
                        if (!bSubMiss && GC.fMonsterAttackMiss > 0 && unit.isMonster &&
                                GC.fMonsterAttackMiss > GC.GetRandom(0f, 1f))
                        {
                            bSubMiss = true;
                        }
                        if (!bSubMiss && unit.isHero && hit.isMW && GC.fMWEvadeRate > GC.GetRandom(0f, 1f))
                        {
                            bSubMiss = true;
                        }
                    }
                    if (!bSubMiss)
                    {
                        // bDie records the state before the hit, so OnKillUnit fires only on the
                        // hit that kills.
                        bDie = hit.isDead;
                        fDam = CalcSkillDamage(unit, hit, unit.GetSkillDamage(eSkill), eSkill);
                        // Calculated damage of 50 with fAtkFac 1.2 and a gunner factor of 2 gives
                        // 120.
                        fDam *= fSkillDmgPlus;
                        // Shock equals the damage before SetDamage, rounded up, and is given to
                        // the attacker of a shielded non-hero.
                        if (GC.bShieldReflectShock && hit.CheckBuff(CALMENO.BuffKey.eShield) && !hit.isHero)
                        {
                            unit.AddBuff(CALMENO.BuffKey.eShock, Mathf.CeilToInt(fDam), false);
                        }
                        // fDam is replaced by what SetDamage returns, which then drives
                        // OnUnitDamaged and the goddess reflect.
                        fDam = hit.SetDamage(fDam, unit.isTrueDamage);
                        OnUnitDamaged(unit, hit, eSkill, fDam);
                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play(strHitLine, hit.transform.position);
                        }
                        // Picks one of four hit sounds; any other value falls back to the first.
                        int hitsfxrand = GC.GetRandom(0, 4);
                        switch (hitsfxrand)
                        {
                            case 0:
                                PlaySoundOneShot(strRandHit1);
                                break;
                            case 1:
                                PlaySoundOneShot(strRandHit2);
                                break;
                            case 2:
                                PlaySoundOneShot(strRandHit3);
                                break;
                            case 3:
                                PlaySoundOneShot(strRandHit4);
                                break;
                            default:
                                PlaySoundOneShot(strRandHit1);
                                break;
                        }
                        // White Fang stuns a slowed target with one stack.
                        if (eSkill.Equals(SkillKey.eWhiteFang) && hit.CheckBuff(BuffKey.eSlow))
                        {
                            hit.AddBuff(BuffKey.eStun, 1, false);
                        }
                        if (!bDie && hit.isDead)
                        {
                            OnKillUnit(unit, hit, eSkill);
                        }
                        // The skill's buff is still applied to a target this hit killed.
                        hit.AddBuff(data.eID, unit);
                        // With the reflect goddess, a hero that took positive damage sends a share
                        // back through the attacker's own incoming damage calculation.
                        if (hit.isHero && GC.CheckGoddess(GoddessType.eGoddessReflect) && fDam > 0)
                        {
                            unit.SetDamage(unit.CalcTakeDamage(fDam * GC.GetGoddessValue01(GoddessType.eGoddessReflect)));
                        }
                    }
                    else if (bSubMiss)
                    {
                        ShowUnitStateText(MissMsg, hit.transform.position);
                    }
                }
            }
        }

    }
}
