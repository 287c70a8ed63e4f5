/*
 * Resolves the activation of one power for the defence page and applies its effects to the master
 * unit (MWUnit), heroes and monsters. OnActivePower does nothing if the game is paused, no key is
 * given, or the master is missing or dead. Otherwise it checks mana against the power's cost and
 * shows the description alert. It then switches on the power id, scaling each effect from the
 * power's data values, the master's attack or level, and rebirth and relic flags read from GC.
 * Most cases apply per-unit work through OnActivePowerToUnit or AddBuff. After the switch it plays
 * the sound and attack motion, deducts the mana, applies cost-linked side effects and highlights
 * the matching power button. Targeted powers fall back to the unitCloseMW property when no unit is
 * passed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using CALMENO;

public partial class pageDefence : UIMgr
{
    // ==================================================
    // 啟動類杖
    // ==================================================
    public void OnActivePower(CALMENO.PowerKey eID = CALMENO.PowerKey.eNone, Unit unit = null)
    {
        // 遊戲暫停中則不作用
        if (Time.timeScale == 0) return;
        // 沒有傳入要啟動的類杖則不作用
        if (eID == CALMENO.PowerKey.eNone) return;
        // 檢查主人物件
        if (MWUnit == null) return;
        // 檢查主人是否死亡
        if (MWUnit.isDead) return;

        // The cost check and the switch both read data.eID. The highlight loop at the end matches
        // on the eID argument instead.
        var data = BData.GetPower(eID);
        // Starts as a fresh empty list for cases that AddRange into it. Several cases instead
        // point it at an existing field list (listUnitMoving, listUnitBattleHero, listAllHero), so
        // those loops walk the field list itself.
        List<Unit> listUnit = new List<Unit>();

        // 若魔力不足
        if (GC.GetPowerCost(data.eID) > GC.fMana)
        {
            // 有顯示類杖功能
            if (AlertBox != null && GC.option.bShowPowerDesc == true)
                AlertBox.InitAlert("<color='orange'>" + BData.GetStrings("UI0124") + " : " + data.strName + "</color>", GetPowerDesc(data.eID), false);
            // An unaffordable power leaves mana, sound, animation and highlight untouched. The
            // alert is shown with false here and with true on success.
            return;
        }

        // 有顯示類杖功能
        if (AlertBox != null && GC.option.bShowPowerDesc == true)
        {
            // The success alert appears before any effect runs, so it shows even when a targeted
            // case later returns early for lack of a target.
            AlertBox.InitAlert("<color='orange'>" + BData.GetStrings("UI0124") + " : " + data.strName + "</color>", GetPowerDesc(data.eID), true);
        }

        // 各自功能
        switch (data.eID)
        {
            // ==================================================
            // 精神錯亂 Spindrift
            // ==================================================
            case PowerKey.eSpindrift:
                // The repeat count is fValue01 rounded to an int plus any rebirth bonus. For
                // example, 2.6 becomes 3, and a bonus of 2 makes 5.
                int nRepeat = Mathf.RoundToInt(data.fValue01);

                // 檢查是否有改變施放次數的可提升靈魂
                if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleSpindriftRepeat) == true)
                    nRepeat += GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleSpindriftRepeat);

                // 使用計時器相加的BuffCoroutine
                crSpindrift = StartCoroutine(AddBuffByTimer(PowerKey.eSpindrift, 1f, nRepeat));
                // The coroutine handle is kept in crSpindrift, and the power's effect runs over
                // time rather than within this call.
                break;


            // ==================================================
            // 種子收穫 Harvest
            // ==================================================
            case PowerKey.eHarvest:
                // Counts living units across listAllUnit, heroes and monsters alike, to scale the
                // master's seed gain.
                int nCnt2 = 0;
                // Stays 0 without the rebirth, and 0 disables the per-unit buff below.
                int nRebirth1 = 0;

                // 檢查是否有可提升靈魂
                if (GC.CheckMWRebirth(MWRebirthKey.eFloriaSeedOnMonDead) == true)
                    nRebirth1 = GC.GetMWRebirthValueToInt(MWRebirthKey.eFloriaSeedOnMonDead);

                // Heroes receive eSacrifice while other units receive eRegenSacrifice, each with
                // nRebirth1 stacks.
                for (int i = 0; i < listAllUnit.Count; i++)
                {
                    // 不存且不存活於場上則不作用
                    if (listAllUnit[i] == null) continue;
                    if (listAllUnit[i].isDead) continue;

                    // With 6 living units and fValue01 = 2, the master gains 12 eSeed stacks on
                    // the next line.
                    nCnt2++;

                    // 檢查是否有可提升靈魂，則所有單位都獲得可使再生代替死亡buff
                    if (nRebirth1 > 0)
                        listAllUnit[i].AddBuff(listAllUnit[i].isHero ? BuffKey.eSacrifice : BuffKey.eRegenSacrifice, nRebirth1);
                }

                // 主人獲得Buff
                MWUnit.AddBuff(BuffKey.eSeed, data.fValue01 * nCnt2);

                // Read once before the loop, and 0 means no monster receives eElastic.
                int nRelicElastic2 = 0;

                // 檢查是否有收穫怪物給予彈力
                if (GC.CheckRelic(RelicKey.eHarvestAddElastic) == true)
                    nRelicElastic2 = GC.GetRelicValue01ToInt(RelicKey.eHarvestAddElastic);

                // A monster holding eRegen gains eRage equal to its current eRegen stack count,
                // which is read before any change in this loop.
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

                    // 有再生則獲得等量憤怒
                    if (listAllMonster[i].CheckBuff(BuffKey.eRegen) == true)
                        listAllMonster[i].AddBuff(BuffKey.eRage, listAllMonster[i].GetBuffStack(BuffKey.eRegen));

                    // 有彈力遺物
                    if (nRelicElastic2 > 0)
                        listAllMonster[i].AddBuff(BuffKey.eElastic, nRelicElastic2);
                }

                // 特效
                if (GC.option.bShowEffect == true) ParticleMgr.Play(data.strEffect, MWUnit.transform.position);
                // The effect plays once at the master's position and only when effects are enabled
                // in options.
                break;


            // ==================================================
            // 燃燒 Combust
            // ==================================================
            case PowerKey.eCombust:

                // 只有對英雄有用
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // 不存且不存場場且死亡則不作用
                    if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                    // Combust applies only to living heroes, and all of its work happens inside
                    // OnActivePowerToUnit.
                    OnActivePowerToUnit(listAllHero[i], PowerKey.eCombust);
                }
                // Like every case that breaks rather than returns, this reaches the shared cost
                // and highlight steps after the switch.
                break;


            // ==================================================
            // 衰亡 Decay
            // ==================================================
            case PowerKey.eDecay:

                // The base amount is fValueAtk times the master's attack. For example, 0.5 × 100
                // gives 50.
                float fVal01 = data.fValueAtk * MWUnit.fFixAtk;
                float fOutDmg = 0;
                // The rebirth flag is read once, outside the monster loop.
                bool bRebirth1 = GC.CheckMWRebirth(MWRebirthKey.eRebeccaDecayIncDmg);

                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

                    // fOutDmg is reset for each monster so one monster's multiplier never
                    // compounds onto the next. A monster at fHpRate 0.4 gets 50 × 1.6 = 80.
                    fOutDmg = fVal01;

                    // 是否有可提升靈魂的增傷
                    if (bRebirth1 == true)
                        fOutDmg *= 1f + (1f - listAllMonster[i].fHpRate);    // 根據怪物失去的血量增加

                    // Decay adds the amount as eRage stacks on each monster, then runs the
                    // per-unit effect.
                    listAllMonster[i].AddBuff(BuffKey.eRage, fOutDmg);
                    OnActivePowerToUnit(listAllMonster[i], eID);
                }
                break;


            // ==================================================
            // 激發 Encourage
            // ==================================================    
            case PowerKey.eEncourage:

                // The base is computed the same way as Decay, from fValueAtk times the master's
                // attack.
                float fVal02 = data.fValueAtk * MWUnit.fFixAtk;
                // The value is read without a CheckMWRebirth call. The fRebirth1 > 0 test below is
                // what gates the regen grant.
                float fRebirth1 = GC.GetMWRebirthValue(MWRebirthKey.eEmmaEncourageToMon);

                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場則不作用
                    if (listAllMonster[i] == null) continue;
                    // 若單位死亡則不作用
                    if (listAllMonster[i].isDead) continue;

                    listAllMonster[i].AddBuff(BuffKey.eRage, fVal02);
                    // When fRebirth1 is positive, each monster also gains eRegen equal to missing
                    // HP times fRebirth1. For example, max 200, current 120 and 0.5 give 40.
                    OnActivePowerToUnit(listAllMonster[i], eID);

                    // 有設定對怪也有回復，獲得依照己方損失生命而回復的生命Buff類
                    if (fRebirth1 > 0)
                        listAllMonster[i].AddBuff(BuffKey.eRegen, (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * fRebirth1);

                    // Effects play at every affected monster plus once at the master.
                    if (GC.option.bShowEffect == true)
                        ParticleMgr.Play(data.strEffect, listAllMonster[i].transform.position);
                }

                // 特效
                if (GC.option.bShowEffect == true)
                    ParticleMgr.Play(data.strEffect, MWUnit.transform.position);
                break;


            // ==================================================
            // 血流 Bloodflow
            // ==================================================
            case PowerKey.eBloodflow:

                // Without eVamp on the master Bloodflow does nothing, yet the mana cost after the
                // switch is still paid.
                if (MWUnit.CheckBuff(BuffKey.eVamp) == true)
                {
                    long nVampAll = MWUnit.GetBuffStack(BuffKey.eVamp);
                    // The total is the master's eVamp stacks times fValue01. For example, 15 × 0.5
                    // gives 7.5.
                    float fVampTotal = nVampAll * data.fValue01;

                    // 對英雄吸血
                    for (int i = 0; i < listAllHero.Count; i++)
                    {
                        // 不存且不存場場且死亡則不作用
                        if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                        // Each living hero receives the full total through OnActivePowerToUnit; it
                        // is not split among them.
                        OnActivePowerToUnit(listAllHero[i], PowerKey.eBloodflow, fVampTotal);
                    }

                    // Both relic values are read once. The eBloodlust grant applies only when the
                    // relic check is true.
                    bool bRelicBoost3 = GC.CheckRelic(RelicKey.eBloodflowAddBloodlust);
                    int nRelicVal3 = GC.GetRelicValue01ToInt(RelicKey.eBloodflowAddBloodlust);

                    // 對怪贈予
                    for (int i = 0; i < listAllMonster.Count; i++)
                    {
                        // 不存且不存場場且死亡則不作用
                        if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

                        // 不能是主人
                        if (listAllMonster[i] == MWUnit) continue;

                        // Each living monster other than the master gains the total rounded up, so
                        // 7.5 becomes 8 eVamp. Afterwards the master loses all eVamp unless the
                        // rebirth's random roll falls below its value.
                        listAllMonster[i].AddBuff(BuffKey.eVamp, Mathf.CeilToInt(fVampTotal));

                        // 檢查是否有嗜血遺物
                        if (bRelicBoost3 == true)
                            listAllMonster[i].AddBuff(BuffKey.eBloodlust, nRelicVal3);

                        if (GC.option.bShowEffect == true)
                            ParticleMgr.Play("BloodMoon", listAllMonster[i].transform.position, Vector3.one);
                    }

                    // 檢查是否有可保留吸血的可提升靈魂
                    if (!(GC.CheckMWRebirth(MWRebirthKey.eElizabethBloodflowNoCost) == true && UnityEngine.Random.Range(0f, 1f) < GC.GetMWRebirthValue(MWRebirthKey.eElizabethBloodflowNoCost)))
                        MWUnit.RemoveBuffByType(BuffKey.eVamp);
                }
                break;


            // ==================================================
            // 順從 Obey
            // ==================================================
            case PowerKey.eObey:

                // 對英雄使用
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // 不存且不存場場且死亡則不作用
                    if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                    OnActivePowerToUnit(listAllHero[i], PowerKey.eObey);
                }
                break;


            // ==================================================
            // 淨化 Purify
            // ==================================================
            case PowerKey.ePurify:
                long nAtkTotal2 = MWUnit.GetBuffStack(BuffKey.eSeed);
                if (nAtkTotal2 < 1) nAtkTotal2 = 1; // 以防種子數為0時敵方buff也會為0的狀況
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場場且死亡則不作用
                    if (listAllMonster[i] != null && !listAllMonster[i].isDead)
                    {
                        // Every living monster gains eHate and eRebound equal to the seed count,
                        // or 1 when there are none.
                        listAllMonster[i].AddBuff(BuffKey.eHate, nAtkTotal2);
                        listAllMonster[i].AddBuff(BuffKey.eRebound, nAtkTotal2);
                    }
                }

                // All eSeed stacks are removed, whatever their count.
                MWUnit.RemoveBuffByType(BuffKey.eSeed);
                break;


            // ==================================================
            // 自然力量 Nature
            // ==================================================
            case PowerKey.eNature:

                // The amount is truncated to an int. For example, 0.35 × 99 = 34.65 gives 34
                // eRegen per monster.
                int nATtkTotal3 = (int)(data.fValueAtk * MWUnit.fFixAtk);
                int nRebirth3 = 0;
                // Takes the smaller of the seed stack and fValue01. With 7 seeds and fValue01 = 5
                // this gives 5; with 3 seeds it gives 3; with no seeds it gives 0, which skips
                // eAbsorb, eRebound and the seed reduction.
                long nNatureReduce3 = (MWUnit.GetBuffStack(BuffKey.eSeed) > data.fValue01 ? (long)data.fValue01 : MWUnit.GetBuffStack(BuffKey.eSeed));

                // 有可提升靈魂的追加憤怒
                if (GC.CheckMWRebirth(MWRebirthKey.eFlorialPurifySeed) == true)
                    nRebirth3 = (int)((float)nATtkTotal3 * GC.GetMWRebirthValue(MWRebirthKey.eFlorialPurifySeed));

                // Each living monster receives the same eRegen, optional eRage, and seed-based
                // eAbsorb and eRebound values.
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場場且死亡則不作用
                    if (listAllMonster[i] != null && !listAllMonster[i].isDead)
                    {
                        // 賦予再生
                        listAllMonster[i].AddBuff(BuffKey.eRegen, nATtkTotal3);

                        // 檢查是否有可提升靈魂，則獲得額外憤怒
                        if (nRebirth3 > 0)
                            listAllMonster[i].AddBuff(BuffKey.eRage, nRebirth3);

                        // 檢查是否有種子
                        if (nNatureReduce3 > 0)
                        {
                            // eAbsorb and eRebound both use the capped seed count, and the master
                            // loses exactly that many seeds after the loop.
                            listAllMonster[i].AddBuff(BuffKey.eAbsorb, nNatureReduce3);
                            listAllMonster[i].AddBuff(BuffKey.eRebound, nNatureReduce3);
                        }
                    }

                }

                // 主人
                if (nNatureReduce3 > 0)
                    MWUnit.ReduceBuff(BuffKey.eSeed, nNatureReduce3);
                break;


            // ==================================================
            // 吸乾 Drain
            // ==================================================
            case PowerKey.eDrain:

                // Targeted powers fall back to unitCloseMW. A return here also skips the sound,
                // the mana deduction and the highlight, so no cost is paid.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                // The effect runs before the seed grants, so the rebirth check below can see
                // whether this hit killed the target.
                OnActivePowerToUnit(unit, data.eID);
                // fValue01 is truncated to an int for the seed grant.
                MWUnit.AddBuff(BuffKey.eSeed, (int)data.fValue01);

                // 檢查是否有可提升靈魂的附加種子
                if (GC.CheckMWRebirth(MWRebirthKey.eFlorialDrainSeed) == true && unit.isDead == true)
                    MWUnit.AddBuff(BuffKey.eSeed, GC.GetMWRebirthValueToInt(MWRebirthKey.eFlorialDrainSeed));
                break;


            // ==================================================
            // 活體炸彈 Livingbomb
            // ==================================================
            case PowerKey.eLivingbomb:

                // The burning heroes are collected before any blast, so burns added or removed by
                // the blasts do not change which heroes detonate.
                List<Unit> listBomb = new List<Unit>();

                // 取得燃燒中的英雄
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // 不存且不存場場且死亡則不作用
                    if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                    if (listAllHero[i].CheckBuff(BuffKey.eBurn) == true)
                        listBomb.Add(listAllHero[i]);
                }

                // Counts units killed by the blasts. The isDead check before each hit keeps a unit
                // that two blasts reach from being counted twice.
                int nBurstAll = 0;

                // 爆炸對燃燒的英雄
                for (int i = 0; i < listBomb.Count; i++)
                {
                    // 若該英雄不在區域內則不作用
                    if (listBomb[i].nowArea == null) continue;

                    // Blast strength is the bomb's eBurn stacks times fValue01. For example, 8 ×
                    // 2.5 gives 20, and every unit in that area receives it.
                    float fBasedDmg = listBomb[i].GetBuffStack(BuffKey.eBurn) * data.fValue01;
                    // Every unit in the bomb hero's area is hit, and the true argument is passed
                    // to GetUnitInArea as given.
                    List<Unit> listUnit3 = GetUnitInArea(listBomb[i].nowArea.uAreaUID, true);

                    for (int j = 0; j < listUnit3.Count; j++)
                    {
                        // 不存且不存場且死亡則不作用
                        if (listUnit3[j] == null || listUnit3[j].isDead) continue;

                        // A unit counts as a kill only if it is dead right after this call, having
                        // been alive before it.
                        OnActivePowerToUnit(listUnit3[j], data.eID, fBasedDmg);

                        // 擊殺紀錄
                        if (listUnit3[j].isDead == true)
                            nBurstAll++;
                    }

                    // 移除燃燒Buff
                    listBomb[i].RemoveBuffByType(BuffKey.eBurn);
                }

                // 檢查是否有可提升靈魂的專注和急速
                if (GC.CheckMWRebirth(MWRebirthKey.eTaniaHasteFocus) == true && nBurstAll > 0)
                {
                    // 強化怪物
                    for (int i = 0; i < listAllMonster.Count; i++)
                    {
                        // 不存且不存場場且死亡則不作用
                        if (listAllMonster[i] != null && !listAllMonster[i].isDead)
                        {
                            // Each living monster gains the rebirth value times the kill count in
                            // both eHaste and eFocus. For example, 2 × 3 kills gives 6 of each.
                            listAllMonster[i].AddBuff(BuffKey.eHaste, GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaHasteFocus) * nBurstAll);
                            listAllMonster[i].AddBuff(BuffKey.eFocus, GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaHasteFocus) * nBurstAll);
                        }
                    }
                }
                break;


            // ==================================================
            // 毀滅激波 Crushingwave
            // ==================================================
            case PowerKey.eCrushingwave:
                // Heroes take the power's effect. Slowed heroes are dazed for fValue01 and may
                // gain eVulnerable.
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                    OnActivePowerToUnit(listAllHero[i], eID);

                    // 有遲緩效果則賦予暈眩
                    if (listAllHero[i].CheckBuff(BuffKey.eSlow) == true)
                        listAllHero[i].AddBuff(BuffKey.eDaze, data.fValue01);

                    // 有可提升靈魂的脆弱效果
                    if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleCrushingWaveMWLV) == true)
                        listAllHero[i].AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleCrushingWaveMWLV));
                }

                // Moving units get stiff time fValue02. Slowed ones take eDaze from
                // arrBuffValue[0], not fValue01 as heroes do.
                listUnit = listUnitMoving;
                for (int i = 0; i < listUnit.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listUnit[i] == null || listUnit[i].isDead) continue;

                    listUnit[i].SetStiffTime(data.fValue02);

                    // 有遲緩效果則賦予暈眩
                    if (listUnit[i].CheckBuff(BuffKey.eSlow) == true)
                        listUnit[i].AddBuff(BuffKey.eDaze, (long)data.arrBuffValue[0]);

                    // 有可提升靈魂的脆弱效果
                    if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleCrushingWaveMWLV) == true)
                        listUnit[i].AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleCrushingWaveMWLV));
                }
                break;


            // ==================================================
            // 海嘯 Tidalwave
            // ==================================================
            case PowerKey.eTidalwave:
                // Every living monster gains fValue01, truncated, in both eEvade and eHaste.
                // Rebirths can also strip one random debuff or set HP to max.
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

                    listAllMonster[i].AddBuff(BuffKey.eEvade, (int)data.fValue01);
                    listAllMonster[i].AddBuff(BuffKey.eHaste, (int)data.fValue01);

                    // 有可提升靈魂的負面清除
                    if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleTidalWaveDbfRemove) == true)
                        listAllMonster[i].RemoveRandomDebuff();

                    // 有可提升靈魂的回復全血
                    if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleTidalWaveMonHpMax) == true)
                        listAllMonster[i].fCurrentHP = listAllMonster[i].fFixMaxHP;
                }

                // 己方
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                    // Heroes then receive the power's effect through OnActivePowerToUnit.
                    OnActivePowerToUnit(listAllHero[i], data.eID);
                }
                break;


            // ==================================================
            // 寒冰飛彈 Frostbolt
            // ==================================================
            case PowerKey.eFrostbolt:

                // The same fallback-and-return rule as Drain applies, and all effects come from
                // OnActivePowerToUnit.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                OnActivePowerToUnit(unit, data.eID);
                break;


            // ==================================================
            // 火燄轟炸 Burning
            // ==================================================
            case PowerKey.eBurning:

                // Burning hits every living monster through the per-unit effect.
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

                    OnActivePowerToUnit(listAllMonster[i], data.eID);
                }
                break;


            // ==================================================
            // 點火 Ignite
            // ==================================================
            case PowerKey.eIgnite:

                // The same fallback-and-return rule as Drain applies.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                OnActivePowerToUnit(unit, data.eID);
                break;

            // ==================================================
            // 死亡炸彈 Lifedeath
            // ==================================================
            case CALMENO.PowerKey.eLifedeath:

                // The amount is attack times fValueAtk rounded. For example, 100 × 0.75 gives 75
                // eCorpsebomb per living hero.
                int nAtk4 = Mathf.RoundToInt(MWUnit.fFixAtk * data.fValueAtk);

                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllHero[i] == null || listAllHero[i].isDead) continue;

                    listAllHero[i].AddBuff(CALMENO.BuffKey.eCorpsebomb, nAtk4);
                }

                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;
                    // Every living monster gains eUndead from the first arrBuffValue entry, cast
                    // to long.
                    listAllMonster[i].AddBuff(CALMENO.BuffKey.eUndead, (long)data.arrBuffValue[0]);
                }
                break;


            // ==================================================
            // 尖嘯 Scream
            // ==================================================
            case CALMENO.PowerKey.eScream:

                // 對我方使用
                listUnit = listUnitBattleHero;
                // listUnit points at listUnitBattleHero here, so only heroes in that list are
                // affected.
                for (int i = 0; i < listUnit.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listUnit[i] == null || listUnit[i].isDead) continue;

                    OnActivePowerToUnit(listUnit[i], data.eID);
                }
                break;


            // ==================================================
            // 黑暗飛彈 Darkbolt
            // ==================================================
            case CALMENO.PowerKey.eDarkbolt:

                // The same fallback-and-return rule as Drain applies.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;


                OnActivePowerToUnit(unit, data.eID);
                break;


            // ==================================================
            // 狂怒炸彈 Ragebomb
            // ==================================================
            case CALMENO.PowerKey.eRagebomb:
                // 對英雄有效
                listUnit.AddRange(listAllHero);

                // The amount is the master's eRage stacks times fValue01, truncated. For example,
                // 40 × 1.5 gives 60. The shown code does not consume the rage.
                long nDmgTotal = (long)(MWUnit.GetBuffStack(CALMENO.BuffKey.eRage) * data.fValue01);
                for (int i = 0; i < listUnit.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listUnit[i] == null || listUnit[i].isDead) continue;

                    // Each living hero receives the same nDmgTotal.
                    OnActivePowerToUnit(listUnit[i], data.eID, nDmgTotal);
                }

                // 檢查是否有可提升靈魂的裝甲
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaRagebombArmor) == true && nDmgTotal > 0)
                    MWUnit.AddBuff(CALMENO.BuffKey.eArmor, Mathf.RoundToInt(nDmgTotal * GC.GetMWRebirthValue(CALMENO.MWRebirthKey.eEmmaRagebombArmor)));

                // 檢查是否有可補強狂怒炸彈的遺物
                if (GC.CheckRelic(CALMENO.RelicKey.eRagebombRemainRage) == true)
                {
                    // With the relic, every entry in listAllMonster gains eUnforgiving. This loop
                    // has no null or dead filter.
                    for (int i = 0; i < listAllMonster.Count; i++)
                        listAllMonster[i].AddBuff(CALMENO.BuffKey.eUnforgiving, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eRagebombRemainRage));
                }
                break;


            // ==================================================
            // 衝鋒 Shout
            // ==================================================
            case CALMENO.PowerKey.eShout:

                // 對怪物使用
                listUnit.AddRange(listUnitBattleMonster);

                // listUnit is the fresh list from the top, filled with listUnitBattleMonster, so
                // Clear below leaves the field list intact.
                for (int i = 0; i < listUnit.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listUnit[i] == null || listUnit[i].isDead) continue;

                    OnActivePowerToUnit(listUnit[i], data.eID);
                }

                // 將清單歸零以重複使用
                listUnit.Clear();

                // 檢查是否有可提升靈魂的英雄僵直
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaSplitDmg2) == true)
                {
                    // Clearing first keeps the monsters out of the hero stiff loop.
                    int nVal2 = GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eEmmaSplitDmg2);

                    listUnit.AddRange(listUnitBattleHero);
                    for (int i = 0; i < listUnit.Count; i++)
                    {
                        // 不存且不存場且死亡則不作用
                        if (listUnit[i] == null || listUnit[i].isDead) continue;

                        // Each living battle hero gains eStiff equal to the rebirth value.
                        listUnit[i].AddBuff(CALMENO.BuffKey.eStiff, nVal2);
                    }
                }
                break;


            // ==================================================
            // 分裂 Split
            // ==================================================
            case CALMENO.PowerKey.eSplit:
                // The same fallback-and-return rule as Drain applies.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                OnActivePowerToUnit(unit, data.eID);

                // Rage is attack × fValueAtk, multiplied by each active relic bonus. For example,
                // 100 × 0.5 = 50, then × 1.2 = 60, then × 1.5 against a vulnerable target = 90.
                float fDmg5 = MWUnit.fFixAtk * data.fValueAtk;

                // 若有增幅遺物
                if (GC.CheckRelic(CALMENO.RelicKey.eSplitAddRage) == true)
                    fDmg5 *= 1 + GC.GetRelicValue01(CALMENO.RelicKey.eSplitAddRage);

                // 檢查是否目標有脆弱且有對應遺物
                if (GC.CheckRelic(CALMENO.RelicKey.eSplitVulAddRage) == true && unit.CheckBuff(CALMENO.BuffKey.eVulnerable))
                    fDmg5 *= 1 + GC.GetRelicValue01(CALMENO.RelicKey.eSplitVulAddRage);

                // The master, not the target, receives the rounded rage.
                MWUnit.AddBuff(CALMENO.BuffKey.eRage, Mathf.RoundToInt(fDmg5));

                // 檢查是否可提升靈魂的對怪物提升憤怒
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaSplitRage) == true && listAllMonster.Count > 0)
                    listAllMonster[GC.GetRandom(0, listAllMonster.Count)].AddBuff(CALMENO.BuffKey.eRage, (int)(data.fValue01 + MWUnit.nLevel * data.fValue02));
                break;


            // ==================================================
            // 咬 Bite
            // ==================================================
            case CALMENO.PowerKey.eBite:
                // The same fallback-and-return rule as Drain applies.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                OnActivePowerToUnit(unit, data.eID);

                // 檢查是否有可提升靈魂的虛弱持續贈予
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eElizabethBiteWeak) == true)
                    unit.AddBuff(CALMENO.BuffKey.eWeak, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eElizabethBiteWeak));

                // The master's eVamp gain is round(fValue01 + fValue02 × level) plus the
                // eBiteNoHeal relic value. For example, 3 + 0.5 × 4 = 5, and then the relic value
                // is added.
                MWUnit.AddBuff(CALMENO.BuffKey.eVamp, Mathf.RoundToInt(data.fValue01 + data.fValue02 * MWUnit.nLevel) + GC.GetRelicValue01ToInt(CALMENO.RelicKey.eBiteNoHeal));

                // 若有吸血效果與對應遺物則回復
                if (GC.CheckRelic(CALMENO.RelicKey.eBiteVampAffect) == true && MWUnit.GetBuffStack(BuffKey.eVamp) > 0)
                    MWUnit.SetDamage(-MWUnit.CalcTakeHeal(MWUnit.GetBuffStack(BuffKey.eVamp)), false, false);

                // 若目標死亡且有擊殺遺物
                if (unit != null && unit.isDead == true && GC.CheckRelic(CALMENO.RelicKey.eBiteKillBonus) == true)
                    MWUnit.AddBuff(CALMENO.BuffKey.eAttack, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eBiteKillBonus));

                break;


            // ==================================================
            // 鞭斃 Whip
            // ==================================================
            case CALMENO.PowerKey.eWhip:
                // The same fallback-and-return rule as Drain applies.
                if (unit == null) unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                OnActivePowerToUnit(unit, data.eID);

                // 若有鞭斃遺物且目標有順從
                if (GC.CheckRelic(CALMENO.RelicKey.eWhipKillReturnMana) == true && unit.CheckBuff(CALMENO.BuffKey.eObey) == true)
                    MWUnit.AddBuff(CALMENO.BuffKey.eHate, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eWhipKillReturnMana));

                // 檢查是否有可提升靈魂的鞭斃重複次數
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eLilithWhipTwo) == true)
                {
                    // Whip works on a copy so that removing the first target does not alter
                    // listAllHero. The second hit goes to a random other hero, only if that hero
                    // is alive.
                    listUnit = new List<Unit>();
                    listUnit.AddRange(listAllHero);

                    // 把施放對象移出
                    listUnit.Remove(unit);

                    if (listUnit.Count > 0)
                    {
                        // 隨機從剩餘的英雄中選
                        unit = listUnit[GC.GetRandom(0, listUnit.Count)];

                        // 若單位死亡則不作用
                        if (unit.isDead == false)
                            OnActivePowerToUnit(unit, data.eID);
                    }
                }

                // 檢查是否有可提升靈魂的鞭斃急速
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eLilithWhipHaste) == true && listAllMonster.Count > 0)
                {
                    // The random monster is chosen with no alive check and receives eHaste equal
                    // to the rounded rebirth value.
                    unit = listAllMonster[GC.GetRandom(0, listAllMonster.Count)];
                    unit.AddBuff(CALMENO.BuffKey.eHaste, Mathf.RoundToInt(GC.GetMWRebirthValue(CALMENO.MWRebirthKey.eLilithWhipHaste)));
                }
                break;


            // ==================================================
            // 迷惑 Charm
            // ==================================================
            case CALMENO.PowerKey.eCharm:

                // 現役英雄均有效
                listUnit = listUnitBattleHero;

                // 檢查是否有對應遺物
                bool bCost13 = GC.CheckRelic(CALMENO.RelicKey.eObeyCostReduce);

                // Charm walks listUnitBattleHero directly with no null or dead filter. With the
                // relic, each hero also gains one eCorrupt.
                for (int i = 0; i < listUnit.Count; i++)
                {
                    OnActivePowerToUnit(listUnit[i], eID);

                    if (bCost13 == true)
                        listUnit[i].AddBuff(CALMENO.BuffKey.eCorrupt, 1);
                }
                break;


            // ==================================================
            // 吸取蝙蝠 Batswarm
            // ==================================================
            case CALMENO.PowerKey.eBatswarm:

                // 現役英雄均有效
                listUnit = listUnitBattleHero;

                // The per-unit effect runs on every battle hero.
                for (int i = 0; i < listUnit.Count; i++)
                {
                    OnActivePowerToUnit(listUnit[i], data.eID);
                }

                // 依英雄數贈與主人吸血
                MWUnit.AddBuff(CALMENO.BuffKey.eVamp, (int)((data.fValue01 + data.fValue02 * MWUnit.nLevel) * listUnit.Count));
                // Vamp is (fValue01 + fValue02 × level) × hero count, truncated. For example, (2 +
                // 0.5 × 4) × 3 gives 12.
                break;


            // ==================================================
            // 愛憐 Love
            // ==================================================
            case CALMENO.PowerKey.eLove:

                // Every entry in listAllHero is passed through without a null or dead filter.
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    OnActivePowerToUnit(listAllHero[i], data.eID);
                }

                // 對怪物使用
                for (int i = 0; i < listAllMonster.Count; i++)
                {
                    // 不存且不存場且死亡則不作用
                    if (listAllMonster[i] == null || listAllMonster[i].isDead) continue;

                    listAllMonster[i].AddBuff(CALMENO.BuffKey.eMirror, data.fValue01);
                    // Heals fValue02 of each monster's missing HP. For example, max 100, current
                    // 40 and 0.5 give a heal of 30.
                    OnUnitHeal(listAllMonster[i], (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * data.fValue02);    // 回復所有人的血量差
                }
                break;


            // ==================================================
            // 血月啟示 Bloodlord
            // ==================================================
            case CALMENO.PowerKey.eBloodlord:

                // The self-cost is max HP times fValue01. For example, 500 × 0.1 gives 50, which
                // becomes the damage, 50 eArmor, 50 eRage, 25 eVamp with the rebirth, and the
                // per-hero value.
                float fReduct15 = MWUnit.fFixMaxHP * data.fValue01;

                // 扣血
                MWUnit.SetDamage(fReduct15, true, false);

                // 賦予
                MWUnit.AddBuff(CALMENO.BuffKey.eArmor, Mathf.RoundToInt(fReduct15));
                // The master takes this damage before the buffs and hero effects are applied.
                MWUnit.AddBuff(CALMENO.BuffKey.eRage, Mathf.RoundToInt(fReduct15));

                // 檢查是否有可提升靈魂的贈與吸血
                if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eElizabethBloodlordVamp) == true)
                    MWUnit.AddBuff(CALMENO.BuffKey.eVamp, Mathf.RoundToInt(fReduct15 * 0.5f));

                // 對現場英雄作用
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    // Each hero receives the same fReduct15 through OnActivePowerToUnit.
                    OnActivePowerToUnit(listAllHero[i], data.eID, fReduct15);
                }

                // 檢查是否有對應遺物則回復怪物
                if (GC.CheckRelic(CALMENO.RelicKey.eBloodMoonCostReduce) == true)
                {
                    // Only monsters with isMW set are skipped, so the master does not heal back
                    // its own cost.
                    for (int i = 0; i < listAllMonster.Count; i++)
                    {
                        // 排除主人
                        if (listAllMonster[i].isMW == true) continue;

                        OnUnitHeal(listAllMonster[i], fReduct15);
                    }
                }
                break;


            // ==================================================
            // 落雷 Thunderbolt
            // ==================================================
            case CALMENO.PowerKey.eThunderbolt:
                // Thunderbolt ignores the unit argument and always uses the hero picked by
                // unitCloseMW.
                unit = unitCloseMW;
                if (unit == null) return;
                // 若單位死亡則不作用
                if (unit.isDead) return;

                // 檢查是否有可提升靈魂的範圍打擊
                if (unit.nowArea != null && GC.CheckMWRebirth(CALMENO.MWRebirthKey.eIreaShockToNearOnDead) == true)
                {
                    // With the rebirth and a known area, every unit in that area is hit instead of
                    // the single target.
                    listUnit = GetUnitInArea(unit.nowArea.uAreaUID, true);
                    for (int i = 0; i < listUnit.Count; i++)
                    {
                        OnActivePowerToUnit(listUnit[i], eID);
                    }
                }
                else
                {
                    OnActivePowerToUnit(unit, data.eID);
                }
                break;


            // ==================================================
            // 閃燿 Blinding Flash
            // ==================================================
            case CALMENO.PowerKey.eBlindingFlash:

                // listUnit aliases listAllHero, and every entry receives the effect.
                listUnit = listAllHero;
                for (int i = 0; i < listUnit.Count; i++)
                {
                    OnActivePowerToUnit(listUnit[i], data.eID);
                }
                break;


            // ==================================================
            // 電擊 Electric Charge
            // ==================================================
            case CALMENO.PowerKey.eElectricCharge:

                // The base shock is attack × fValueAtk rounded up. For example, 100 × 0.33 = 33
                // gives 33, doubled to 66 for slowed heroes when the rebirth is active.
                int nBaseDmg14 = Mathf.CeilToInt(MWUnit.fFixAtk * data.fValueAtk);

                // 檢查有沒有可提升靈魂的加倍電擊
                bool bRebirth149 = GC.CheckMWRebirth(CALMENO.MWRebirthKey.eIreaBlindingFlashAddShock);

                for (int i = 0; i < listAllHero.Count; i++)
                {
                    listAllHero[i].AddBuff(CALMENO.BuffKey.eShock, (bRebirth149 == true && listAllHero[i].CheckBuff(CALMENO.BuffKey.eSlow) == true ? nBaseDmg14 * 2 : nBaseDmg14));

                    if (bRebirth149 == true)
                        listAllHero[i].ReduceBuff(CALMENO.BuffKey.eSlow, 1);

                    // The per-unit effect runs last, after both shock and slow have been adjusted.
                    OnActivePowerToUnit(listAllHero[i], data.eID);
                }
                break;


            // ==================================================
            // 雷印 Thunder Branding
            // ==================================================
            case CALMENO.PowerKey.eThunderBranding:

                // Every hero receives the effect with no null or dead filter.
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    OnActivePowerToUnit(listAllHero[i], data.eID);
                }
                break;
        }

        // 音效
        if (string.IsNullOrEmpty(data.strSound) == false)
            PlaySoundOneShot(data.strSound);

        // 主人物件的攻擊動畫
        MWUnit.SetAttackMotion(true);

        // 取得類杖消耗的魔力
        int nCost = GC.GetPowerCost(data.eID);

        // 扣除魔力
        GC.fMana -= nCost;

        // 檢查是否有消耗魔力增加仇恨的效果
        if (GC.bMWGainHatePerManaConsume == true)
            MWUnit.AddBuff(CALMENO.BuffKey.eHate, nCost);

        // 檢查是否有消耗魔力扣血的女神效果
        if (GC.CheckGoddess(GoddessType.eGoddessPowerCostHP))
            MWUnit.SetDamage(MWUnit.fCurrentHP * GC.GetGoddessValue01(GoddessType.eGoddessPowerCostHP) * nCost, false, false);

        // This runs only if the master is still alive after the goddess step. The HP loss is
        // fMWTakeDmgOnPower times current HP, and Mathf.Max keeps it at least 1.
        if (MWUnit.fCurrentHP > 0 && GC.GetHeroUpgradeCount(HeroUpgradeKey.eHUReduceMWHP) > 0)
            MWUnit.SetDamage(Mathf.Max(1, MWUnit.fCurrentHP * GC.fMWTakeDmgOnPower), false, false);

        // 顯示
        for (int i = 0; i < listPower.Count; i++)
        {
            // Only the first button whose id matches is highlighted, then the loop stops.
            if (listPower[i].eID == eID)
            {
                listPower[i].SetHighlight(true);
                break;
            }
        }
    }

    /// <summary>
    /// Picks a living hero by signed x offset from the master (hero x − master x). The smallest
    /// offset wins, so a hero on the lower-x side beats one on the higher-x side. The result is
    /// null when no hero qualifies.
    /// </summary>
    Unit unitCloseMW
    {
        get
        {
            Unit unit = null;
            // Starting at 9999 means a hero whose offset is 9999 or more is never chosen.
            float fDisTemp = 9999;      // 距離暫存
            float fDis = 0;             // 距離變數

            // 尋找最近的英雄
            for (int i = 0; i < listAllHero.Count; i++)
            {
                // 死亡不作用
                if (listAllHero[i].isDead == true) continue;

                // Only the x axis is compared, and the sign is kept.
                fDis = listAllHero[i].transform.position.x - MWUnit.transform.position.x;

                // A strict less-than means the earlier hero in listAllHero wins a tie.
                if (fDis < fDisTemp)
                {
                    fDisTemp = fDis;
                    unit = listAllHero[i];
                }
            }

            // Callers treat a null result as having no target and return before any cost is paid.
            return unit;
        }
    }
}
