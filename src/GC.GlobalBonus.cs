/*
 * Recomputes, in one pass, the global multipliers, flat bonuses, counts and flags that the rest of
 * the partial class reads during play. It draws on the player's relics, world modifiers, read
 * books, difficulty options, hero upgrades, rebirth-store factors, rebirth perks, goddess choices,
 * dungeon rooms and owned monsters. Each field is first reset to a base value and then rebuilt, so
 * calling it again on unchanged state gives the same result. Most multiplicative fields start at 1
 * and are scaled by factors such as (1 + bonus) or (1 - reduction), while stacking upgrades
 * combine as 1 - (1 - value)^count. Some steps depend on earlier ones: the room loop adds to
 * attack, defence, trap and speed fields set above it, its room counts feed later relic
 * multipliers, and the monster loop adds to trap fields set earlier.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Security.Cryptography.X509Certificates;

public partial class GC 
{
    /// <summary>
    /// Takes no arguments and returns nothing; every result is written to static fields of the
    /// class. It reads current, BData and the relic, world, book and upgrade helpers, so those must
    /// already hold the state to reflect before it is called.
    /// </summary>
    public static void RefreshGlobalBonus()
    {
        // Starts from zero and sums the first values of the broken and restored grail relics.
        fSoulCollectChanceOutAlter = 0f;
        fSoulCollectChanceOutAlter += GetRelicValue01(CALMENO.RelicKey.eBrokenHolyGrail) + GetRelicValue01(CALMENO.RelicKey.eRestoreHolyGrail);
        // The start mana bonus is summed from up to three relics, and each one is added only when
        // CheckRelic passes for it.
        nStartManaInc = 0;
        if (CheckRelic(CALMENO.RelicKey.eBattleStartMana1))
        {
            nStartManaInc += GetRelicValue01ToInt(CALMENO.RelicKey.eBattleStartMana1);
        }
        if (CheckRelic(CALMENO.RelicKey.eBattleStartMana2))
        {
            nStartManaInc += GetRelicValue01ToInt(CALMENO.RelicKey.eBattleStartMana2);
        }
        if (CheckRelic(CALMENO.RelicKey.eBattleStartMana3))
        {
            nStartManaInc += GetRelicValue01ToInt(CALMENO.RelicKey.eBattleStartMana3);
        }
        // These four counters are zeroed here and only increased in the monster loop near the end,
        // so they must be reset before that loop runs on each refresh.
        nCorruptOnTrap = 0;
        nCurseWeakVulnerableOnTrap = 0;
        nHateOnSoulCollect = 0;
        nHateTrapOnSoulCollect = 0;
        // dictPlayerHeroUpgradeByCmd groups the player's upgrade keys by the eCmd their BData
        // entry carries. It is rebuilt only when the entry count of current.dictHeroUpgrade
        // differs from nPHUSaveCnt, the count saved at the last rebuild: with 3 saved and 4
        // present it rebuilds, and with 4 and 4 it is left as is.
        if(nPHUSaveCnt != current.dictHeroUpgrade.Count)
        {
            dictPlayerHeroUpgradeByCmd.Clear();
            // The values are copied into a list so they can be walked by index.
            List<CALMENO.PlayerHeroUpgradeData> listPHUData = new List<CALMENO.PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);
            for (int i = 0; i < listPHUData.Count; i++)
            {
                // Looks up the command for this upgrade in BData. Keys sharing a command end up in
                // the same list, so two upgrades whose entries carry the same eCmd map to one
                // two-key list.
                CALMENO.HeroUpgradeCmd eCmd = BData.GetHeroUpgradeData(listPHUData[i].eKey).eCmd;
                List<CALMENO.HeroUpgradeKey> listKey;
                // Reuses the list already registered for this command, or creates and registers a
                // new one, so each command has a single list.
                if (dictPlayerHeroUpgradeByCmd.ContainsKey(eCmd))
                    listKey = dictPlayerHeroUpgradeByCmd[eCmd];
                else
                {
                    listKey = new List<CALMENO.HeroUpgradeKey>();
                    dictPlayerHeroUpgradeByCmd.Add(eCmd, listKey);
                }
                listKey.Add(listPHUData[i].eKey);
                dictPlayerHeroUpgradeByCmd[eCmd] = listKey;
            }

            // Saving the count after the loop is what keeps the rebuild from running again on the
            // next call while the count stays the same.
            nPHUSaveCnt = current.dictHeroUpgrade.Count;
        }

        // The gold rate is the product of a sale reduction and a doubling bonus from world values.
        // With eSaleGold 0.2 and eDoubleGiveGold 1, it becomes 0.8 * 2 = 1.6.
        fBonusGoldRate = 1;
        fBonusGoldRate *= (1f - GetWorldValue(CALMENO.WorldKey.eSaleGold)) * (1 + GetWorldValue(CALMENO.WorldKey.eDoubleGiveGold));

        fMWEvadeRate = 0f;
        fMWEvadeRate += GetRelicValue01(CALMENO.RelicKey.eAsceticToken2);

        bMWGainHatePerManaConsume = CheckRelic(CALMENO.RelicKey.eAsceticToken3);
        // Rebirth-store factors are floats, and these counts round them with Mathf.RoundToInt,
        // which rounds halves to the nearest even number, so 2.5 gives 2 and 3.5 gives 4.
        nMWComposeBonusCount = Mathf.RoundToInt(GetRebirthStoreFactor(CALMENO.ValueKey.eMWComposePowerUp));
        nMonUpgradableCount = Mathf.RoundToInt(GetRebirthStoreFactor(CALMENO.ValueKey.eMonsterUpgradeRepeatable));
        nRoomUpgradableCount = Mathf.RoundToInt(GetRebirthStoreFactor(CALMENO.ValueKey.eFacilityUpgradeRepeatable));
        fActiveSkillChanceBonus = GetRebirthStoreFactor(CALMENO.ValueKey.eActiveSkillChance);
        // Notoriety starts at 1, then adds each of the five promotion books that has been read and
        // the cursed amber value. The elder dragon cut and the town picture boost come after and
        // multiply that sum.
        fBonusNotoriety = 1f;
        if (isBookRead(CALMENO.BookKey.eGodPromotion1))
            fBonusNotoriety += GetBookReadValue(CALMENO.BookKey.eGodPromotion1);
        if (isBookRead(CALMENO.BookKey.eGodPromotion2))
            fBonusNotoriety += GetBookReadValue(CALMENO.BookKey.eGodPromotion2);
        if (isBookRead(CALMENO.BookKey.eGodPromotion3))
            fBonusNotoriety += GetBookReadValue(CALMENO.BookKey.eGodPromotion3);
        if (isBookRead(CALMENO.BookKey.eGodPromotion4))
            fBonusNotoriety += GetBookReadValue(CALMENO.BookKey.eGodPromotion4);
        if (isBookRead(CALMENO.BookKey.eGodPromotion5))
            fBonusNotoriety += GetBookReadValue(CALMENO.BookKey.eGodPromotion5);

        if (CheckRelic(CALMENO.RelicKey.eCursedAmber))
        {
            fBonusNotoriety += GetRelicValue01(CALMENO.RelicKey.eCursedAmber);
        }

        // Order matters here. If the books add 0.5, the sum is 1.5; the elder dragon takes it to
        // 1.275, and a town picture value of 0.2 then raises it to 1.53.
        if (CheckRelic(CALMENO.RelicKey.eElderDragon))
        {
            fBonusNotoriety *= 0.85f;
        }

        if (CheckRelic(CALMENO.RelicKey.eRuinedTownPicture))
        {
            fBonusNotoriety *= 1f + GetRelicValue01(CALMENO.RelicKey.eRuinedTownPicture);
        }

        // These per-entry status counts for heroes come straight from relic values converted to
        // int; the fallen dragon uses its second value rather than its first.
        nHeroFearOnEnter = GetRelicValue02ToInt(CALMENO.RelicKey.eFallenDragon);
        nHeroWeakOnEnter = GetRelicValue01ToInt(CALMENO.RelicKey.eRustyBlade);
        nHeroDazeOnEnter = GetRelicValue01ToInt(CALMENO.RelicKey.eDazeOnStart);
        nHeroPoisonOnEnter = GetRelicValue01ToInt(CALMENO.RelicKey.eEmerald);
        // The relic value is scaled by nBatchFallenHeroCount before rounding, so a value of 0.5
        // with a count of 3 gives RoundToInt(1.5) = 2.
        nHeroCorruptOnEnter = Mathf.RoundToInt(GetRelicValue01(CALMENO.RelicKey.eCorruptOnEnter) * nBatchFallenHeroCount);
        nHeroVunerableOnEnter = GetRelicValue01ToInt(CALMENO.RelicKey.eMonocle);
        nBossBattleVictoryGold = GetRelicValue01ToInt(CALMENO.RelicKey.eElderDragon);
        nMWVampAddHate = GetRelicValue01ToInt(CALMENO.RelicKey.eMWVampGiveHate);

        nMWHateOnMonDead = GetRelicValue01ToInt(CALMENO.RelicKey.eHateOnMonsterDead);

        fMWTakeDmgOnPower = 0;
        // Stacked upgrades combine as 1 - (1 - v)^n rather than v * n, so the result stays below 1
        // while v is below 1. With v 0.1 and 2 purchases, it is 1 - 0.81 = 0.19; with no purchases
        // the guard leaves it at 0.
        if (GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUReduceMWHP) > 0)
            fMWTakeDmgOnPower = 1 - Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUReduceMWHP).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUReduceMWHP));

        // A world value used as (1 + x) leaves the multiplier at 1 when the world value is 0.
        fManaRegenBonus = 1 + GetWorldValue(CALMENO.WorldKey.eManaRegenDouble);

        // The exp bonuses are products of independent factors, so a world doubling of 1 and a book
        // value of 0.5 give 2 * 1.5 = 3.
        fMonsterExpBonus = (1 + GetWorldValue(CALMENO.WorldKey.eMonExpDouble)) * (1 + GetBookReadValue(CALMENO.BookKey.eRealization));
        fFacilityExpBonus = (1 + GetWorldValue(CALMENO.WorldKey.eFacilityExpDouble)) * (1 + GetRelicValue01(CALMENO.RelicKey.eReaperSoulPiece)) * (1 + GetBookReadValue(CALMENO.BookKey.eArchitecture));
        bTrapMaxDmg = CheckPlayerWorld(CALMENO.WorldKey.eTrapAlwaysMaxDmg);

        // Compose experience is a shared base plus a separate rebirth-store bonus, one for units
        // and one for MW.
        fUnitComposeExpBonus = GetRebirthStoreFactor(CALMENO.ValueKey.eMonComposeExpBonus);
        fUnitComposeExp = fComposeExpBase + fUnitComposeExpBonus;
        fMWComposeExpBonus = GetRebirthStoreFactor(CALMENO.ValueKey.eMWComposeExpBonus);
        fMWComposeExp = fComposeExpBase + fMWComposeExpBonus;

        // The locked and liberated anger statues both feed betrayal and hero rage; monsters also
        // get the temperate statue's value on top.
        nGainBetrayOnAttack = GetRelicValue01ToInt(CALMENO.RelicKey.eLockAngerStatue) + GetRelicValue01ToInt(CALMENO.RelicKey.eLiberatedAngerStatue);
        fHeroGainAtkRageOnAttack = GetRelicValue02(CALMENO.RelicKey.eLockAngerStatue) + GetRelicValue02(CALMENO.RelicKey.eLiberatedAngerStatue);
        fMonsterGainAtkRageOnAttack = GetRelicValue02(CALMENO.RelicKey.eLockAngerStatue) + GetRelicValue02(CALMENO.RelicKey.eLiberatedAngerStatue) + GetRelicValue01(CALMENO.RelicKey.eTemperateAngerStatue);

        // The price increase per fallen hero is 5, scaled down by the controller relic, so a value
        // of 0.4 gives 5 * 0.6 = 3.
        fDecadencePriceIncPerFallenHero = 5 *(1 - GetRelicValue01(CALMENO.RelicKey.eFallenController));

        // The black mask discount and the world black-market sale multiply, so values of 0.1 and
        // 0.2 leave 0.9 * 0.8 = 0.72 of the price.
        fDecadencePriceSale = 1 - GetRelicValue01(CALMENO.RelicKey.eBlackMask);
        if (CheckPlayerWorld(CALMENO.WorldKey.eBlackmarketSale))
            fDecadencePriceSale *= 1f - GetWorldValue(CALMENO.WorldKey.eBlackmarketSale);

        // From here, status multipliers take fixed defaults that particular relics can replace.
        // Berserk damage taken is 1.5, unless the ice fire relic is held, which sets it to 1.
        fMonsterBerserkTakeDmg = CheckRelic(CALMENO.RelicKey.eIceFire) ? 1f : 1.5f;
        fMonsterHasteTakeDmg = 1f - GetRelicValue01(CALMENO.RelicKey.eHasteRdcDmg);
        // Block and focus keep their defaults, 0.5 and 1 + 0.75 = 1.75, when their relics are
        // absent. With the relic held, its value takes the default's place instead of adding to
        // it.
        fMonsterBlockTakeDmg = CheckRelic(CALMENO.RelicKey.eUnknowRelic10) ? GetRelicValue01(CALMENO.RelicKey.eUnknowRelic10) : 0.5f;
        fMonsterFocusBonusDmg = 1f + (CheckRelic(CALMENO.RelicKey.eUnknowRelic11) ? GetRelicValue01(CALMENO.RelicKey.eUnknowRelic11) : 0.75f);

        fHeroBurnTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eBurnIncDmg);
        fHeroFearTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eFearIncDmg);
        fHeroStunTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eStunIncDmg);

        fHeroObeyTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eWhipPlus);        
        fHeroCharmTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eCharmAddDamage);

        // Both vulnerable multipliers start at 1.5. The chain below is ordered, so only the first
        // held relic in the listed order sets the hero multiplier, and only the shining shadow
        // mark also changes the monster one.
        fHeroVulnerableTakeDmg = 1.5f;
        fMonsterVulnerableTakeDmg = 1.5f;

        if (CheckRelic(CALMENO.RelicKey.eUnknowRelic7))
        {
            fHeroVulnerableTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eUnknowRelic7);
        }
        else if(CheckRelic(CALMENO.RelicKey.eShadowMark))
        {
            fHeroVulnerableTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eShadowMark);
        }
        else if (CheckRelic(CALMENO.RelicKey.eShiningShadowMark))
        {
            fHeroVulnerableTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eShiningShadowMark);
            fMonsterVulnerableTakeDmg = 1f + GetRelicValue02(CALMENO.RelicKey.eShiningShadowMark);
        }
        else if (CheckRelic(CALMENO.RelicKey.eFullMoonNecklace))
        {
            fHeroVulnerableTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eFullMoonNecklace);
        }
        else if (CheckRelic(CALMENO.RelicKey.eCrescentNecklace))
        {
            fHeroVulnerableTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eCrescentNecklace);
        }
        else if (CheckRelic(CALMENO.RelicKey.eHalfMoonNecklace))
        {
            fHeroVulnerableTakeDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eHalfMoonNecklace);
        }

        fHeroToHeroDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eTraitordagger);        
        fObeyToObeyDmg = 1f + GetRelicValue01(CALMENO.RelicKey.eObeyIncDmg);
        fMonsterFullLifeBonusDmg = GetRelicValue01(CALMENO.RelicKey.eDumbbell);
        fMonsterDeadlyBonusDmg = GetRelicValue02(CALMENO.RelicKey.eDeadlyIncAtk);

        // Weak and feeble fall back to 0.35 without their relics. Slow defaults to 0.5 for both
        // sides and is replaced only by the listed relics, with the first of the two hero relics
        // taking priority.
        fHeroWeakRdcAtk = CheckRelic(CALMENO.RelicKey.eUnknowRelic8) ? GetRelicValue01(CALMENO.RelicKey.eUnknowRelic8) : 0.35f;
        fHeroFeebleRdcDef = CheckRelic(CALMENO.RelicKey.eUnknowRelic9) ? GetRelicValue01(CALMENO.RelicKey.eUnknowRelic9) : 0.35f;
        fHeroSlowRdcAsp = 0.5f;
        fMonsterSlowRdcAsp = 0.5f;
        if (CheckRelic(CALMENO.RelicKey.eUnknowRelic13))
        {
            fHeroSlowRdcAsp = GetRelicValue01(CALMENO.RelicKey.eUnknowRelic13);
        }
        else if (CheckRelic(CALMENO.RelicKey.eStickyNet))
        {
            fHeroSlowRdcAsp = GetRelicValue01(CALMENO.RelicKey.eStickyNet);
        }
        if (CheckRelic(CALMENO.RelicKey.eLittleSwampMonster))
        {
            fMonsterSlowRdcAsp = GetRelicValue01(CALMENO.RelicKey.eLittleSwampMonster);
        }

        nHeroRechargeOnDamagedBlind = GetRelicValue01ToInt(CALMENO.RelicKey.eBlindAddRecharge);
        fTrapDoubleDmgChance = GetRelicValue01(CALMENO.RelicKey.eTrapCriticalChance);
        // The roaming rate defaults to 0.6. The second check runs after the first, so with both
        // relics held the rate ends at 0.3.
        fHeroRoamingRate = 0.6f;
        if(CheckRelic(CALMENO.RelicKey.eHeroDontRoam))
        {
            fHeroRoamingRate = 1f;
        }
        if (CheckRelic(CALMENO.RelicKey.eHeroMoreRoam))
        {
            fHeroRoamingRate = 0.3f;
        }

        // The monster haste value defaults to 0.75 and takes the value of the first held relic of
        // the three, in order. The cursed watch also sets the hero haste value from its second
        // value, whichever relic won the monster chain.
        fFixMonsterHasteValue = 0.75f;
        if (CheckRelic(CALMENO.RelicKey.eUnknowRelic12))
        {
            fFixMonsterHasteValue = GetRelicValue01(CALMENO.RelicKey.eUnknowRelic12);
        }
        else if(CheckRelic(CALMENO.RelicKey.eAccelerationWatch))
        {
            fFixMonsterHasteValue = GetRelicValue01(CALMENO.RelicKey.eAccelerationWatch);
        }
        else if(CheckRelic(CALMENO.RelicKey.eCursedWatch))
        {
            fFixMonsterHasteValue = GetRelicValue01(CALMENO.RelicKey.eCursedWatch);
        }

        fFixHeroHasteValue = 0.75f;
        if (CheckRelic(CALMENO.RelicKey.eCursedWatch))
        {
            fFixHeroHasteValue = GetRelicValue02(CALMENO.RelicKey.eCursedWatch);
        }

        // The per-stack haste speed stays 0 unless the matching rebirth perk is active.
        fMonsterHasteIncAspUpper = GetRelicValue02(CALMENO.RelicKey.eHasteIncEffectByStack);
        fMonsterHasteIncAspPerStack = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eTaniaIncSpeedByHaste))
        {
            fMonsterHasteIncAspPerStack = GetMWRebirthValue(CALMENO.MWRebirthKey.eTaniaIncSpeedByHaste);
        }

        fMonsterAddHasteChanceOnAttackBurn = GetRelicValue01(CALMENO.RelicKey.eBurnGiveHasteByAttack);
        nMonsterAddHasteOnAttackBurn = GetRelicValue02ToInt(CALMENO.RelicKey.eBurnGiveHasteByAttack);
        nMonsterUnforgivingOnDealStun = GetRelicValue01ToInt(CALMENO.RelicKey.eStunAddUnforgiving);

        // The power cost increase truncates the upgrade product with (int) before adding the
        // goddess value, so 3 purchases of value 0.5 give (int)1.5 = 1.
        nPowerCostInc = (int)(GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUPowerCostInc) * BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUPowerCostInc).fValue) + GetGoddessValue01ToInt(CALMENO.GoddessType.eGoddessPowerCostInc);
        nPowerCostRed = GetRelicValue01ToInt(CALMENO.RelicKey.eReduceAllPowerCost);

        // Unlike the guarded formula above, these run even with zero purchases. Pow(x, 0) is 1, so
        // the result is then 0.
        fHeroTrapIgnore = 1 - Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroTrapIgnore).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroTrapIgnore));
        fMonsterAttackMiss = 1 - Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUMonAttackMiss).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUMonAttackMiss));

        fTrapDmgToPoison = 0f;
        // The trap damage rate multiplies two relic factors with the stored rate. The monster loop
        // later adds alchemist skill values to this product, so those additions are not scaled by
        // it.
        fTrapBonusDmgRate = (1 + GetRelicValue02(CALMENO.RelicKey.eSpanner)) *(1 + GetRelicValue01(CALMENO.RelicKey.eRose)) * (1 + GetFloat(CALMENO.ValueKey.eTrapDamageRate));
        fTrapBonusDmg = GetFloat(CALMENO.ValueKey.eTrapDamage);
        fTrapBonusBuffRate = GetFloat(CALMENO.ValueKey.eTrapBuffRate);
        fTrapBonusBuffRate += GetRelicValue01(CALMENO.RelicKey.eDarkCube);
        // Each cube relic adds its own (1 + value) factor, so two cubes at 0.1 give 1.21, not 1.2.
        fTrapBonusDmgRateToHero = 1f;
        fTrapBonusDmgRateToHero *= (1 + GetRelicValue01(CALMENO.RelicKey.eCrudeCube)) 
                                    * (1 + GetRelicValue01(CALMENO.RelicKey.eUpgradeCube)) 
                                    * (1 + GetRelicValue01(CALMENO.RelicKey.eShiningCube)) 
                                    * (1 + GetRelicValue01(CALMENO.RelicKey.eDarkCube));

        // Unit HP and attack each have a flat bonus and a rate. The rate is a product of the
        // stored value, a gene relic and world factors, and the giant world and broken egg scale
        // it again further down.
        fUnitBonusHP = GetFloat(CALMENO.ValueKey.eMonsterHP);
        fUnitBonusHPRate = (1 + GetFloat(CALMENO.ValueKey.eMonsterHPRate)) * (1 + GetRelicValue02(CALMENO.RelicKey.eTutelarGene));
        fUnitBonusHPRate *= (1 - GetWorldValue(CALMENO.WorldKey.eReduceUnitHP)) * ( 1 + GetWorldValue(CALMENO.WorldKey.eBonusMonHP));
        
        fUnitBonusAtk = GetFloat(CALMENO.ValueKey.eMonsterATK);
        fUnitBonusAtkRate = (1 + GetFloat(CALMENO.ValueKey.eMonsterATKRate)) * (1 + GetRelicValue02(CALMENO.RelicKey.eRulerGene));
        fUnitBonusAtkRate *= (1 - GetWorldValue(CALMENO.WorldKey.eReduceUnitAtk)) * (1 + GetWorldValue(CALMENO.WorldKey.eBonusMonAtk));

        // Starts at 1 and is only scaled down afterwards, by the all-monster reduction relic and
        // the full moon necklace's second value.
        fMonsterRdcDmg = 1f;

        // HP, attack and defence for MW share the same base product of the compose bonus and the
        // ascetic relics. Attack is then raised by a rebirth perk and, after the room loop, by
        // relics tied to room counts.
        float fComposeBonusRate = GetFloat(CALMENO.ValueKey.eMWComposeBonusStat);
        fMWBonusHP = 1 * (1 + fComposeBonusRate) * (1 - GetRelicValue01(CALMENO.RelicKey.eAsceticMark)) * (1 + GetRelicValue01(CALMENO.RelicKey.eAsceticToken1));
        fMWBonusAtk = 1 * (1 + fComposeBonusRate) * (1 - GetRelicValue01(CALMENO.RelicKey.eAsceticMark)) * (1 + GetRelicValue01(CALMENO.RelicKey.eAsceticToken1));
        fMWBonusDef = 1 * (1 + fComposeBonusRate) * (1 - GetRelicValue01(CALMENO.RelicKey.eAsceticMark)) * (1 + GetRelicValue01(CALMENO.RelicKey.eAsceticToken1));

        if (CheckMWRebirth(CALMENO.MWRebirthKey.eIreaAttackAddShock))
        {
            fMWBonusAtk *= 1 + GetMWRebirthValue(CALMENO.MWRebirthKey.eIreaAttackAddShock);
        }

        fMawangRdcDmg = 1;
        fMawangRdcDmg *= (1 - GetRelicValue01(CALMENO.RelicKey.eRdcDmgToMW)) * (1 - GetRelicValue01(CALMENO.RelicKey.eAsceticToken4));
        fMonsterRdcDmg *= (1 - GetRelicValue01(CALMENO.RelicKey.eRdcDmgAllMonster)) * (1 - GetRelicValue02(CALMENO.RelicKey.eFullMoonNecklace));
                
        fUnitBonusDef = GetFloat(CALMENO.ValueKey.eMonsterDEF);
        fUnitBonusDefRate = (1 + GetFloat(CALMENO.ValueKey.eMonsterDEFRate)) * (1 + GetRelicValue02(CALMENO.RelicKey.eTutelarGene));

        // Speed starts at 1 so that tailwind rooms in the loop add to it, and the broken egg and
        // world bonus later scale the total.
        fUnitBonusSpd = 1f;

        // The battle exp bonus is the plain sum of four relic values, not a product.
        fBattleUnitExpBonus = GetRelicValue01(CALMENO.RelicKey.eCursedAmber) + GetRelicValue01(CALMENO.RelicKey.eFlawedAmber) + GetRelicValue01(CALMENO.RelicKey.ePerfectAmber) + GetRelicValue01(CALMENO.RelicKey.eFriendshipSeal);

        fShockStunChance = GetRelicValue01(CALMENO.RelicKey.eShockAddStun);

        // Hero speed multiplies difficulty option 27, the action speed upgrades taken as 2 minus
        // the product of their (1 - v)^n terms, and several reductions. With one upgrade at 0.1
        // bought twice and the other unbought, the middle factor is 2 - 0.81 = 1.19.
        fHeroBonusSpd = 1f;
        fHeroBonusSpd *= (CheckDifficult(27) ? GetDifficultValue(27) : 1)
            * (2 - (Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroActionSpdInc1).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroActionSpdInc1))
                * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroActionSpdInc2).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroActionSpdInc2))))
            * (1 - GetWorldValue(CALMENO.WorldKey.eReduceUnitSpd)) * (1 - GetWorldValue(CALMENO.WorldKey.eReduceHeroSpd))
            * (1 - GetRelicValue01(CALMENO.RelicKey.eSwampMonsterCurse)) * (1 - GetRelicValue01(CALMENO.RelicKey.eWallSwampMonster));
        // These multipliers start at 1 and are raised by books and relics after the room loop.
        fRechargeManaSpd = 1f;

        fMonGiantBonusAtk = 1f;
        fPoisonDmgInc = 1f;
        fShockBonusDmg = 1f;

        fHeroBonusAtk = 1f;
        fHeroBonusHP = 1f;

        // Penetration and defence bonuses are additive: each applicable difficulty or goddess
        // value is added to the base.
        fMonsterIncPen = 0f;
        fMonsterIncPen += (CheckDifficult(17) ? GetDifficultValue(17) : 0f);
        fMonsterIncPen += GetGoddessValue01(CALMENO.GoddessType.eGoddessPenetrate);

        fHeroIncPen = 0f;
        // Difficulty 21 adds a fixed 0.3 here; further down it also triples hero HP and doubles
        // hero attack.
        fHeroIncPen += (CheckDifficult(21) ? 0.3f : 0f);

        // Damage reduction merges three upgrade lines into one value, 1 minus the product of each
        // (1 - v)^n, so buying from several lines still stays below 1 while each value is below 1.
        fHeroReduceDmg = 0f;
        fHeroReduceDmg += 1 - (Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroDamageDown1).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroDamageDown1))
                * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroDamageDown2).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroDamageDown2))
                * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroDamageDown3).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroDamageDown3)));

        fHeroBonusDef = 1;
        fHeroBonusDef += (CheckDifficult(10) ? GetDifficultValue(10) : 0f);
        
        // Move speed uses a fixed 1.5 for difficulty 27, while action speed above uses that
        // option's stored value.
        fHeroMoveSpd = 1 * (CheckDifficult(27) ? 1.5f : 1)
            * (1 - GetRelicValue01(CALMENO.RelicKey.eWallSwampMonster));

        // Room-driven values are zeroed here so that, if no altar or prison room exists, they are
        // still 0 after the loop.
        nDungeonMaxSoul = 0;
        nDungeonPrisoner = 0;
        fSoulCollectChance = 0;
        nDungeonVisitGold = 0;
        fJailBreakChance = 0;
        
        // Rebirth perk values default to 0 and are set only when CheckMWRebirth passes for the
        // matching key.
        fMWRageBeArmor = GetRelicValue01(CALMENO.RelicKey.eRageRdcDmg);
        fMWHealOnRage = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaHealOnRage))
        {
            fMWHealOnRage = GetMWRebirthValue(CALMENO.MWRebirthKey.eEmmaHealOnRage);
        }
        fMWMoreRageOnFocus = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaMoreRageOnFocus))
        {
            fMWMoreRageOnFocus = GetMWRebirthValue(CALMENO.MWRebirthKey.eEmmaMoreRageOnFocus);
        }
        fAtkToRageOnHaste = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eTaniaRageOnHaste))
        {
            fAtkToRageOnHaste = GetMWRebirthValue(CALMENO.MWRebirthKey.eTaniaRageOnHaste);
        }
        nSeedBeShield = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eFlorialSeedShield))
        {
            nSeedBeShield = GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eFlorialSeedShield);
        }

        // Holding the boomerang gives one extra target; this count does not grow with more copies.
        nMWAttackTargetPlus = 0;
        if (CheckRelic(CALMENO.RelicKey.eSteelBoomerang))
        {
            nMWAttackTargetPlus++;
        }

        bMWDefPerDLRoomHero = CheckRelic(CALMENO.RelicKey.eDefMWRoomHero);

        fHeroDmgOnStun = GetRelicValue01(CALMENO.RelicKey.eHammer);

        bStiffOnShock = CheckMWRebirth(CALMENO.MWRebirthKey.eIreaShockAddImmobilize);
        bShieldReflectShock = CheckMWRebirth(CALMENO.MWRebirthKey.eIreaReflectShockWithShield);

        bMaxDebuffCount = PossibleQuest(CALMENO.QuestType.eMaxDebuffCount);

        nAbsorbAddFocus = GetRelicValue01ToInt(CALMENO.RelicKey.eAbsorbAddFocusOnActive);
        nCharmAddFocus = GetRelicValue01ToInt(CALMENO.RelicKey.eCharmPlusFocus);

        nCharmAddVulnerable = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eLilithCharmAddVulnerable))
        {
            nCharmAddVulnerable = GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eLilithCharmAddVulnerable);
        }

        nVampAddRage = GetRelicValue01ToInt(CALMENO.RelicKey.eVampPlusRage);
        nAbsorbAddBlock = GetRelicValue01ToInt(CALMENO.RelicKey.eAbsorbAddBlock);
        nBurnReduceDef = GetRelicValue01ToInt(CALMENO.RelicKey.eBurnAddDmgByHP);
        nSlowAddFrostbite = GetRelicValue01ToInt(CALMENO.RelicKey.eSlowIncDmgByStack);

        // The previous altar flag is kept so a change can be detected after the loop, which
        // decides whether the minimap is refreshed.
        bool bOldHaveAlter = bHaveAlter;
        bHaveAlter = false;
        bHavePrison = false;
        // arrRoomCount is replaced with a fresh four-slot array on each call. Index 0 counts fight
        // rooms, 1 function rooms, 2 trap rooms and 3 shrine rooms; other room types are not
        // counted.
        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(current.dictAreaBlueprint.Values);
        arrRoomCount = new int[4];
        for(int i = 0; i < listPAData.Count; i++)
        {
            // Lounge, operation and tailwind rooms add to totals, so two lounges stack. Each
            // frostwind room multiplies hero speed by 1 - value, floored at 0.1, so a value of
            // 0.95 still leaves a 0.1 factor. Altar and prison variants assign rather than add, so
            // with several of them the last one iterated supplies the values.
            switch (listPAData[i].eRoomID)
            {
                case CALMENO.RoomKey.eLounge:
                    fUnitBonusAtk += listPAData[i].fValue1;
                    fUnitBonusDef += listPAData[i].fValue2;
                    break;
                case CALMENO.RoomKey.eOpertaion:
                    fTrapBonusDmg += listPAData[i].fValue1;
                    break;
                case CALMENO.RoomKey.eTailwind:
                    fUnitBonusSpd += listPAData[i].fValue1;
                    break;
                case CALMENO.RoomKey.eFrostwind:
                    fHeroBonusSpd *= Mathf.Max(0.1f, 1 - listPAData[i].fValue1);
                    break;
                case CALMENO.RoomKey.eAltar:
                case CALMENO.RoomKey.eAltarUpg1:
                case CALMENO.RoomKey.eAltarUpg2:
                case CALMENO.RoomKey.eAltarUpg3:
                    fSoulCollectChance = listPAData[i].fValue1;
                    nDungeonMaxSoul = (int)listPAData[i].fValue2;
                    break;
                case CALMENO.RoomKey.ePrison:
                case CALMENO.RoomKey.ePrisonUpg1:
                case CALMENO.RoomKey.ePrisonUpg2:
                case CALMENO.RoomKey.ePrisonUpg3:
                    nDungeonPrisoner = (int)listPAData[i].fValue1;
                    fJailBreakChance = listPAData[i].fValue2;
                    break;
                case CALMENO.RoomKey.ePrisonWork1:
                case CALMENO.RoomKey.ePrisonWork2:
                    nDungeonPrisoner = (int)listPAData[i].fValue1;
                    nDungeonVisitGold = (int)listPAData[i].fValue2;
                    break;
                case CALMENO.RoomKey.ePrisonBattle1:
                case CALMENO.RoomKey.ePrisonBattle2:
                    nDungeonPrisoner = (int)listPAData[i].fValue1;
                    break;
                case CALMENO.RoomKey.ePrisonFear1:
                case CALMENO.RoomKey.ePrisonFear2:
                    nDungeonPrisoner = (int)listPAData[i].fValue1;
                    break;
            }
            // Counting and the altar and prison flags require the room to be set and present in
            // BData.dictRoomKind. The switch above still ran for rooms that fail this check.
            if (listPAData[i].eRoomID != CALMENO.RoomKey.eNone)
            {
                if (BData.dictRoomKind.ContainsKey(listPAData[i].eRoomID))
                {

                    switch(BData.GetRoom(listPAData[i].eRoomID).eRoomType)
                    {
                        case CALMENO.RoomType.eFight:
                            arrRoomCount[0]++;
                            break;
                        case CALMENO.RoomType.eFunction:
                            arrRoomCount[1]++;
                            break;
                        case CALMENO.RoomType.eTrap:
                            arrRoomCount[2]++;
                            break;
                        case CALMENO.RoomType.eShrine:
                            arrRoomCount[3]++;
                            break;
                    }

                    // Because of the else, a room flagged as both altar and prison sets only
                    // bHaveAlter.
                    if (BData.GetRoom(listPAData[i].eRoomID).bAlter)
                        bHaveAlter = true;
                    else if (BData.GetRoom(listPAData[i].eRoomID).bPrison)
                        bHavePrison = true;
                }
            }
        }

        // These relic boosts need the counts from the loop, so they must stay after it. With 2
        // function rooms, 3 trap rooms and a value of 0.05, attack is scaled by 1 + 5 * 0.05 =
        // 1.25; several of these can apply, and they multiply together.
        if(CheckRelic(CALMENO.RelicKey.eBrokenPromise)) {
            fMWBonusAtk *= 1 + (arrRoomCount[1] + arrRoomCount[2]) * GetRelicValue01(CALMENO.RelicKey.eBrokenPromise);
        }
        if(CheckRelic(CALMENO.RelicKey.eBluePrint)) {
            fMWBonusDef *= 1 + arrRoomCount[2] * GetRelicValue01(CALMENO.RelicKey.eBluePrint);
        }
        if(CheckRelic(CALMENO.RelicKey.eMawangAtkByTrapCnt)) {
            fMWBonusAtk *= 1 + arrRoomCount[2] * GetRelicValue01(CALMENO.RelicKey.eMawangAtkByTrapCnt);
        }
        if(CheckRelic(CALMENO.RelicKey.eMawangAtkByBattleCnt)) {
            fMWBonusAtk *= 1 + arrRoomCount[0] * GetRelicValue01(CALMENO.RelicKey.eMawangAtkByBattleCnt);
        }

        // The soul pot lowers the collect chance that the altar set in the loop, using its second
        // value.
        if (CheckRelic(CALMENO.RelicKey.eSoulPot))
        {
            fSoulCollectChance *= 1 - GetRelicValue02(CALMENO.RelicKey.eSoulPot);
        }

        RefreshAbsentRoom();
        // The minimap is refreshed only when the altar flag flipped and the defence page object
        // exists.
        if(bOldHaveAlter != bHaveAlter)
            if(pageDefence.obj != null)
                pageDefence.obj.SettingActionMiniMap();

        // The max soul bonus truncates the rebirth factor, then adds the relic's first value times
        // the number of copies held. A factor of 2.7 and a relic value of 2 with 3 copies give 2 +
        // 6 = 8.
        nMaxSoulBonus = (int)GetRebirthStoreFactor(CALMENO.ValueKey.eSaveSoulPro) + GetRelicValue01ToInt(CALMENO.RelicKey.eMaxSoulInc) * GetRelicCount(CALMENO.RelicKey.eMaxSoulInc);

        fMaxSoulBonusRate = GetRelicValue01ToInt(CALMENO.RelicKey.eSoulPot);

        // These adjustments apply only when a room gave a positive capacity, so without a prison
        // or an altar the values stay 0.
        if (nDungeonPrisoner > 0)
        {
            nDungeonPrisoner += (int)GetRebirthStoreFactor(CALMENO.ValueKey.eSavePrisonerPro);
        }
        if (nDungeonMaxSoul > 0)
        {
            nDungeonMaxSoul += nMaxSoulBonus;
            // A positive rate scales the capacity; otherwise the capacity is left as is. A
            // capacity of 10 plus a bonus of 5 with a rate of 2 becomes 30.
            nDungeonMaxSoul = Mathf.RoundToInt(nDungeonMaxSoul * (fMaxSoulBonusRate > 0 ? fMaxSoulBonusRate : 1f));
            uSoul = uSoul;
        }

        // Needed exp shrinks by each gene relic as its own (1 - value) factor, so two relics at
        // 0.1 give 0.81.
        fMonNeedExpBonus = (1 - GetRelicValue01(CALMENO.RelicKey.eIncompleteGene))
            * (1 - GetRelicValue01(CALMENO.RelicKey.eUpgradeGene))
            * (1 - GetRelicValue01(CALMENO.RelicKey.eCompleteGene))
            * (1 - GetRelicValue01(CALMENO.RelicKey.eRulerGene))
            * (1 - GetRelicValue01(CALMENO.RelicKey.eTutelarGene));

        // Slow trap damage, daze and the absorb limit keep defaults of 1, 2 and 0.1 unless their
        // relic or perk is present. For daze and absorb, the relic or perk value replaces the
        // default.
        fSlowTrapBonusDmg = 1f;
        if (CheckRelic(CALMENO.RelicKey.eSlowIncTrapDmg))
        {
            fSlowTrapBonusDmg += GetRelicValue01(CALMENO.RelicKey.eSlowIncTrapDmg);
        }
        fDazeEffect = CheckRelic(CALMENO.RelicKey.eDazeAddSlow) ? GetRelicValue01(CALMENO.RelicKey.eDazeAddSlow) : 2f;
        fAbsorbHPLimit = CheckMWRebirth(CALMENO.MWRebirthKey.eFloriaAbsorbAllMonster) ? GetMWRebirthValue(CALMENO.MWRebirthKey.eFloriaAbsorbAllMonster) : 0.1f;

        fWhipCharmObeyDmgIncPerBetray = 0;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eLilithArmorOnMonDead))
        {
            fWhipCharmObeyDmgIncPerBetray = GetMWRebirthValue(CALMENO.MWRebirthKey.eLilithArmorOnMonDead);
        }

        nObeyAddCharm = 0;
        if (CheckMWRebirth(CALMENO.MWRebirthKey.eLilithObeyAddCharm))
        {
            nObeyAddCharm = GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eLilithObeyAddCharm);
        }

        fReboundIncAtk = 0;
        if (CheckMWRebirth(CALMENO.MWRebirthKey.eFlorialSeedDmg))
        {
            fReboundIncAtk = GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eFlorialSeedDmg);
        }

        fMWSeedChanceOnTrapEnter = 0;

        if (CheckMWRebirth(CALMENO.MWRebirthKey.eFloriaSeedByBattleroom))
        {
            fMWSeedChanceOnTrapEnter = GetMWRebirthValue(CALMENO.MWRebirthKey.eFloriaSeedByBattleroom);
        }

        fThnboltIncDmgPerRecharge = 0;
        if (CheckMWRebirth(CALMENO.MWRebirthKey.eIreaShockTrapIncDmg))
        {
            fThnboltIncDmgPerRecharge = GetMWRebirthValue(CALMENO.MWRebirthKey.eIreaShockTrapIncDmg);
        }

        bMWGiveShockOnAttack = false;
        if(CheckMWRebirth(CALMENO.MWRebirthKey.eIreaAttackAddShock))
        {
            bMWGiveShockOnAttack = true;
        }

        // Betray chance starts at 0.1 and its relic adds to it, while confuse falls back to 0.5
        // only when its relic is absent.
        fBetrayReverseChance = 0.1f;
        if (CheckRelic(CALMENO.RelicKey.eBetrayIncChance))
        {
            fBetrayReverseChance = fBetrayReverseChance + GetRelicValue01(CALMENO.RelicKey.eBetrayIncChance);
        }

        fConfuseReverseChance = CheckRelic(CALMENO.RelicKey.eConfusePlus) ? GetRelicValue01(CALMENO.RelicKey.eConfusePlus) : 0.5f;

        bThornsDoubleDmg = CheckRelic(CALMENO.RelicKey.eSteelThorn);
        bThornsTargetArea = CheckRelic(CALMENO.RelicKey.eUnknowRelic21);

        // These book bonuses add to the 1 each field was given earlier in this method, and shock
        // damage also gets a relic value on top.
        if (isBookRead(CALMENO.BookKey.eLifeGoliath))
            fMonGiantBonusAtk += GetBookReadValue(CALMENO.BookKey.eLifeGoliath);

        if (isBookRead(CALMENO.BookKey.eMakingPoison))
            fPoisonDmgInc += GetBookReadValue(CALMENO.BookKey.eMakingPoison);

        if (isBookRead(CALMENO.BookKey.ePrincipleOfElectricity))
            fShockBonusDmg += GetBookReadValue(CALMENO.BookKey.ePrincipleOfElectricity);
        fShockBonusDmg += GetRelicValue01(CALMENO.RelicKey.eShockDmgInc);

        // Recharge speed adds each of the three read mana books to its base of 1.
        fRechargeManaSpd += (isBookRead(CALMENO.BookKey.eManaUnderstan1) ? GetBookReadValue(CALMENO.BookKey.eManaUnderstan1) : 0f)
                            + (isBookRead(CALMENO.BookKey.eManaUnderstan2) ? GetBookReadValue(CALMENO.BookKey.eManaUnderstan2) : 0f)
                            + (isBookRead(CALMENO.BookKey.eManaUnderstan3) ? GetBookReadValue(CALMENO.BookKey.eManaUnderstan3) : 0f);

        // Hero HP is a product of factors: triple for difficulty 21, and 1.1^(nDay / 100 + 1) for
        // difficulty 28, which is 1.1 when nDay is 0. It also includes the HP upgrades as 2 minus
        // the product of their (1 - v)^n terms, the read weapon books, world cuts, and for
        // difficulty 29 one step per entry in current.dictHeroUpgrade. The fallen dragon cut
        // follows.
        fHeroBonusHP *= (CheckDifficult(21) ? 3 : 1) * (CheckDifficult(28) ? Mathf.Pow(1.1f, nDay / 100 + 1) : 1)
                        * (2 - (Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroHPUp1).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroHPUp1))
                                * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroHPUp2).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroHPUp2))
                                * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroHPUp3).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroHPUp3))))
                        * (1 - (isBookRead(CALMENO.BookKey.eChemiBioWeapon1) ? GetBookReadValue(CALMENO.BookKey.eChemiBioWeapon1) : 0)) 
                        * (1 - (isBookRead(CALMENO.BookKey.eChemiBioWeapon3) ? GetBookReadValue(CALMENO.BookKey.eChemiBioWeapon3) : 0))
                        * (1 - GetWorldValue(CALMENO.WorldKey.eReduceUnitHP)) * (1 + (CheckDifficult(11) ? GetDifficultValue(11) : 0))
                        * (1 + (CheckDifficult(29) ? (current.dictHeroUpgrade.Count * GetDifficultValue(29)) : 0 )) * (1 - GetWorldValue(CALMENO.WorldKey.eReduceHeroHP));
        if (CheckRelic(CALMENO.RelicKey.eFallenDragon))
        {
            fHeroBonusHP *= 1f - GetRelicValue01(CALMENO.RelicKey.eFallenDragon);
        }

        // Hero attack follows the same pattern, with a double for difficulty 21 and its own
        // upgrade lines and books, followed by two relic cuts.
        fHeroBonusAtk *= (CheckDifficult(21) ? 2 : 1) * (CheckDifficult(28) ? Mathf.Pow(1.1f, nDay / 100 + 1) : 1)
                                * (2 - (Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroAtkUp1).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroAtkUp1))
                                        * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroAtkUp2).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroAtkUp2))
                                        * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUHeroAtkUp3).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUHeroAtkUp3))))
                                * (1 - (isBookRead(CALMENO.BookKey.eChemiBioWeapon2) ? GetBookReadValue(CALMENO.BookKey.eChemiBioWeapon2) : 0))
                                * (1 - (isBookRead(CALMENO.BookKey.eChemiBioWeapon4) ? GetBookReadValue(CALMENO.BookKey.eChemiBioWeapon4) : 0)) * (1 - GetWorldValue(CALMENO.WorldKey.eReduceUnitAtk)) * (1 - GetWorldValue(CALMENO.WorldKey.eReduceHeroAtk));
        if (CheckRelic(CALMENO.RelicKey.eRdcAtkAllHero))
        {
            fHeroBonusAtk *= 1f - GetRelicValue01(CALMENO.RelicKey.eRdcAtkAllHero);
        }
        if (CheckRelic(CALMENO.RelicKey.eFallenDragon))
        {
            fHeroBonusAtk *= 1f - GetRelicValue01(CALMENO.RelicKey.eFallenDragon);
        }

        // The giant world doubles hero and unit attack and HP after their rates were built, so it
        // scales every earlier factor; the broken egg after it then lowers the doubled rates.
        bHeroBig = CheckGoddess(CALMENO.GoddessType.eGoddessGiant);
        bAllBig = false;
        if (CheckPlayerWorld(CALMENO.WorldKey.eGiantWorld))
        {
            bAllBig = true;
            fHeroBonusAtk *= 2f;
            fHeroBonusHP *= 2f;
            fUnitBonusAtkRate *= 2f;
            fUnitBonusHPRate *= 2f;
        }

        // A single broken egg value lowers unit HP, attack, defence and speed alike.
        if (CheckRelic(CALMENO.RelicKey.eBrokenEgg))
        {
            fUnitBonusHPRate *= 1f - GetRelicValue01(CALMENO.RelicKey.eBrokenEgg);
            fUnitBonusAtkRate *= 1f - GetRelicValue01(CALMENO.RelicKey.eBrokenEgg);
            fUnitBonusDefRate *= 1f - GetRelicValue01(CALMENO.RelicKey.eBrokenEgg);
            fUnitBonusSpd *= 1f - GetRelicValue01(CALMENO.RelicKey.eBrokenEgg);
        }
        
        fUnitBonusSpd *= 1 + GetWorldValue(CALMENO.WorldKey.eBonusMonSpd);

        // The monster action speed reduction uses the same 1 - product of (1 - v)^n form, and the
        // world reduction then scales it.
        fUnitReduceSpd = 1 - (Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUMonActionSpdRed1).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUMonActionSpdRed1))
                * Mathf.Pow(1f - BData.GetHeroUpgradeData(CALMENO.HeroUpgradeKey.eHUMonActionSpdRed2).fValue, GetHeroUpgradeCount(CALMENO.HeroUpgradeKey.eHUMonActionSpdRed2)));
        fUnitReduceSpd *= (1 - GetWorldValue(CALMENO.WorldKey.eReduceUnitSpd));

        // Each buff multiplier is 1 plus a world value; monster rage multiplies the shared rage
        // doubling by its own.
        fBonusBuffRageHero = (1 + GetWorldValue(CALMENO.WorldKey.eDoubleUnitRage));
        fBonusBuffRageMonster = (1 + GetWorldValue(CALMENO.WorldKey.eDoubleUnitRage)) * (1 + GetWorldValue(CALMENO.WorldKey.eMonsterDoubleRage));
        fBonusBuffRegenMonster = 1 + GetWorldValue(CALMENO.WorldKey.eMonsterDoubleRegen);
        fBonusBuffArmorMonster = 1 + GetWorldValue(CALMENO.WorldKey.eMonsterDoubleArmor);
        fBonusBuffBurnHero = 1 + GetWorldValue(CALMENO.WorldKey.eHeroDoubleBurn);
        fBonusBuffPoisonHero = 1 + GetWorldValue(CALMENO.WorldKey.eHeroDoublePoison);
        fBonusBuffCorpseHero = 1 + GetWorldValue(CALMENO.WorldKey.eHeroDoubleCorpsebomb);
        fBonusBuffShockHero = 1 + GetWorldValue(CALMENO.WorldKey.eHeroDoubleShock);
        fMWHealBonus = 1f + GetRelicValue01(CALMENO.RelicKey.eAromaticVinegar);

        // The fallen hero totals and the five doubling flags are reset here and set only in the
        // loop that follows.
        nHaveFallenHeroCount = 0;
        nHaveFallenHeroGrades = 0;

        bHeroDoubleBurn = false;
        bHeroDoubleSlow = false;
        bHeroDoublePoison = false;
        bHeroDoubleShock = false;
        bHeroDoubleCorpsebomb = false;
        

        // Every owned monster is checked for the fallen-hero totals, but skill effects count only
        // for monsters with a nonzero uBattleArea. Counters step once per monster, so two deployed
        // monsters with the valkyrie skill give nCorruptOnTrap 2, and each flag turns true if any
        // deployed monster has its skill.
        List<CALMENO.PlayerMonsterData> listPMData = new List<CALMENO.PlayerMonsterData>(current.dictMonster.Values);
        for(int i = 0; i < listPMData.Count; i++)
        {
            if(BData.GetUnit(listPMData[i].sID).eUnitType == CALMENO.UnitType.eHeroFallen)
            {
                nHaveFallenHeroCount++;
                nHaveFallenHeroGrades += BData.GetUnit(listPMData[i].sID).byGrade;
            }

            if(listPMData[i].uBattleArea != 0)
            {
                if(listPMData[i].listSkill.Contains(CALMENO.SkillKey.eFallenAlchemist))
                {
                    // This adds to the trap damage rate product built earlier, as a flat addition
                    // rather than a factor.
                    fTrapBonusDmgRate += BData.GetSkill(CALMENO.SkillKey.eFallenAlchemist).fValue01;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eFallenEliteAlchemist))
                {
                    fTrapDmgToPoison += BData.GetSkill(CALMENO.SkillKey.eFallenEliteAlchemist).fValue01;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eFallenValkyrie))
                {
                    nCorruptOnTrap++;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eFallenEliteMiko))
                {
                    // Adds the first entry of the skill's buff value array once for each deployed
                    // monster that has the skill.
                    nCurseWeakVulnerableOnTrap += BData.GetSkill(CALMENO.SkillKey.eFallenEliteMiko).arrBuffValue[0];
                }
                if(listPMData[i].listSkill.Contains(CALMENO.SkillKey.eDeathCrow))
                {
                    nHateOnSoulCollect++;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eSoulReaper))
                {
                    nHateTrapOnSoulCollect++;
                }
                if(listPMData[i].listSkill.Contains(CALMENO.SkillKey.eFireGreatElemental))
                {
                    bHeroDoubleBurn = true;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eWaterGreatElemental))
                {
                    bHeroDoubleSlow = true;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eNatureGreatElemental))
                {
                    bHeroDoublePoison = true;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eLightGreatElemental))
                {
                    bHeroDoubleShock = true;
                }
                if (listPMData[i].listSkill.Contains(CALMENO.SkillKey.eDarkGreatElemental))
                {
                    bHeroDoubleCorpsebomb = true;
                }
            }
        }

        // Current MW HP is clamped down to statMW.fCalcHP; this step never raises it.
        if((float)current.fMWHP > statMW.fCalcHP)
        {
            current.fMWHP = statMW.fCalcHP;
        }        
    }
}
