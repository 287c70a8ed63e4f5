/*
 * Runs the combat reactions that follow a hit or a kill, and finds units for targeting.
 * OnUnitDamaged works through a long, fixed chain of on-hit effects: skill-specific effects,
 * attacker and target flags, global toggles, thorns reflection, area damage spread from burn and
 * poison, room effects, the target's own eDamaged skills and an execute roll. OnKillUnit does the
 * same for kills. OnSkillBuff and OnSkillHeal apply a skill to the units returned by GetTarget.
 * GetRandomUnit, GetAdjacentUnit and GetUnitInArea filter listAllUnit by side and area into shared
 * lists that each call clears, so a caller must finish with a result before calling again.
 * CheckBattleOver starts the victory sequence once no heroes are left or waiting to be created,
 * and calls SetNight 0.3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageDefence : UIMgr
{
	/// <summary>
	/// Called once per hit. fDmg may be zero, and effects gated on fDmg &gt; 0 then skip while the
	/// others still fire. Steps run in source order, so later checks see buffs that earlier steps
	/// added or removed: for example, eVulnerable stacks are turned into eCorrupt before that buff
	/// is removed.
	/// </summary>
	public void OnUnitDamaged(Unit atk, Unit hit, SkillKey eSkill, float fDmg)
	{
		// 誰是誰打到都可能會出現null!!!
		if (atk == null || hit == null) return;

		// Poison starts from the attacker's own stat and corpsebomb from 0; the skill switch below
		// may add to them, and both turn fDmg into stacks only when fDmg is above zero.
		float fGiveToCorpsebomb = 0f;
		float fGiveToPoison = atk.fGiveDmgToPoison;
		// Counts every hit an MW unit takes, zero-damage hits included, once both units are known
		// to be non-null.
		if (hit.isMW) uHitMW++;
		switch (eSkill)
		{
		case SkillKey.eNightmareGirl:
			// An existing eFear becomes one stun stack, and the fear itself is left in place.
			if (hit.CheckBuff(BuffKey.eFear))
			{
				hit.AddBuff(BuffKey.eStun, 1, false);
			}
			break;
		case SkillKey.eFightPower:
			// Only a strictly higher fixed attack applies weakness, so equal values give nothing.
			if (atk.fFixAtk > hit.fFixAtk)
			{
				hit.AddBuff(BuffKey.eWeak, 2, false);
			}
			break;
		case SkillKey.eFallenMaid:
			// Each debuff on the attacker is copied to the target with the same stack count, and
			// the attacker keeps its own copy.
			for (int i = 0; i < atk.listUnitBuff.Count; i ++)
			{
				if (!BData.IsDebuff(atk.listUnitBuff[i])) continue;
				hit.AddBuff(atk.listUnitBuff[i], atk.GetBuffStack(atk.listUnitBuff[i]), false);
			}
			break;
		case SkillKey.eFallenArcher:
			// The first skill value is added to both conversion rates. With value 0.5 and a base
			// poison rate of 0, a 20-damage hit later gives CeilToInt(20*0.5) = 10 poison and 10
			// corpsebomb stacks.
			fGiveToCorpsebomb += atk.GetSkillValue01(SkillKey.eFallenArcher);
			fGiveToPoison += atk.GetSkillValue01(SkillKey.eFallenArcher);
			break;
		}

		if (atk.bRemoveArmorOnDeal && hit.CheckBuff(BuffKey.eArmor))
		{
			hit.RemoveBuffByType(BuffKey.eArmor);
		}

		// Monster attackers only. This chance is rolled on a 0 to 100 scale, unlike the 0 to 1
		// rolls further down.
		if (!atk.isHero && GC.fMonsterAddHasteChanceOnAttackBurn > 0f && hit.CheckBuff(BuffKey.eBurn) && Random.Range(0f, 100f) < GC.fMonsterAddHasteChanceOnAttackBurn)
		{
			atk.AddBuff(BuffKey.eHaste, GC.nMonsterAddHasteOnAttackBurn, false);
		}

		// Reactive stun and entangle from the target land on the attacker whatever the damage was.
		if (hit.nStunToAttacker > 0) atk.AddBuff(BuffKey.eStun, hit.nStunToAttacker, false);
		if (hit.nEntagleToAttacker > 0) atk.AddBuff(BuffKey.eEntangle, hit.nEntagleToAttacker, false);
		if (atk.nGainHasteOnDealBurn > 0 && hit.CheckBuff(BuffKey.eBurn)) atk.AddBuff(BuffKey.eHaste, atk.nGainHasteOnDealBurn, false);

		// 目標中毒
		if (atk.fCurrentLifeToPoison > 0f)
		{
			// Poison equals a fraction of the target's current HP, rounded up: 250 HP at 0.1 gives
			// 25 stacks, and any positive fraction of positive HP gives at least 1.
			long nReduceHP = Mathf.CeilToInt(hit.fCurrentHP * atk.fCurrentLifeToPoison);
			hit.AddBuff(BuffKey.ePoison, nReduceHP, false);
		}

		if (atk.nTargetCurseOnDeal > 0) hit.AddBuff(BuffKey.eCurse, Mathf.CeilToInt(atk.nTargetCurseOnDeal), false);

		// 觸發裝備效果
		if (atk.fTargetConfuseChanceOnDeal > 0f && Random.Range(0f, 1f) < atk.fTargetConfuseChanceOnDeal)
		{
			hit.AddBuff(SkillKey.eEqConfuseStaff, atk);
		}
		// 自己燃燒
		if (hit.fBurnVatkToAttacker > 0f)
		{
			// Burn on the attacker scales with the hit unit's own fixed attack: fFixAtk 30 at 0.5
			// gives 15 stacks.
			atk.AddBuff(BuffKey.eBurn, Mathf.CeilToInt(hit.fFixAtk * hit.fBurnVatkToAttacker), false);
		}
		if (atk.bEqCurseStaff) { hit.AddBuff(SkillKey.eEqCurseStaff, atk); }
		if (atk.bEqFrostAxe) { hit.AddBuff(SkillKey.eEqFrostAxe, atk); }

		// 造成傷害才會觸發的效果
		if (fDmg > 0f)
		{
			// The attacker gets burn equal to the damage rounded up, so 12.3 damage gives 13.
			if (hit.bFiregolem) { atk.AddBuff(BuffKey.eBurn, Mathf.CeilToInt(fDmg), false); }
			// 造成傷害轉換為中毒
			if (fGiveToPoison > 0f) { hit.AddBuff(BuffKey.ePoison, Mathf.CeilToInt(fDmg * fGiveToPoison), false); }
			// 造成傷害轉換為爆裂術
			if (fGiveToCorpsebomb > 0f) { hit.AddBuff(BuffKey.eCorpsebomb, Mathf.CeilToInt(fDmg * fGiveToCorpsebomb), false); }
			// Shock is sized by the attacker's fixed attack, not by the damage dealt.
			if (GC.bMWGiveShockOnAttack && atk.isMW) { hit.AddBuff(BuffKey.eShock, Mathf.CeilToInt(atk.fFixAtk), false); }
		}

		// 有%機率給予對方僵直
		if (atk.fAttackStiffChance > 0f && Random.Range(0f, 1f) < atk.fAttackStiffChance)
		{
			hit.AddBuff(BuffKey.eStiff, atk.nAttackStiffAmount);
		}

		if (atk.bEqDarkSeeker && hit.CheckBuff(BuffKey.eFear))
		{
			atk.AddBuff(SkillKey.eEqDarkSeeker, atk);
		}

		if (atk.fTargetCharmChanceOnDeal > 0f && Random.Range(0f, 1f) < atk.fTargetCharmChanceOnDeal)
		{
			hit.AddBuff(SkillKey.eEqCharmHammer, atk);
		}

		// Immune and undead are reduced only when present, while blind is reduced without a
		// presence check.
		if (atk.nTargetRdcImmuneOnDeal > 0 && hit.CheckBuff(BuffKey.eImmune)) { hit.ReduceBuff(BuffKey.eImmune, atk.nTargetRdcImmuneOnDeal); }
		if (atk.nTargetRdcUndeadOnDeal > 0 && hit.CheckBuff(BuffKey.eUndead)) { hit.ReduceBuff(BuffKey.eUndead, atk.nTargetRdcUndeadOnDeal); }
		if (atk.nTargetRdcBlindOnDeal > 0) { hit.ReduceBuff(BuffKey.eBlind, atk.nTargetRdcBlindOnDeal); }

		if (GC.nMonsterUnforgivingOnDealStun > 0 && hit.CheckBuff(BuffKey.eStun)) { atk.AddBuff(BuffKey.eUnforgiving, GC.nMonsterUnforgivingOnDealStun, false); }

		if (GC.fShockStunChance > 0f && hit.isHero && hit.CheckBuff(BuffKey.eShock) && Random.Range(0f, 1f) < GC.fShockStunChance) { hit.AddBuff(BuffKey.eStun, 1, false); }
		// 英雄失明會恢復法力
		if (GC.nHeroRechargeOnDamagedBlind > 0 && hit.isHero && hit.CheckBuff(BuffKey.eBlind)) { hit.AddBuff(BuffKey.eRecharge, GC.nHeroRechargeOnDamagedBlind, false); }

		// Daze on the target is traded for a fixed amount of corruption, whatever the daze stack
		// count was.
		if (atk.nTargetCorruptOnDealDaze > 0 && hit.CheckBuff(BuffKey.eDaze))
		{
			hit.ReduceBuff(BuffKey.eDaze);
			hit.AddBuff(BuffKey.eCorrupt, atk.nTargetCorruptOnDealDaze, false);
		}

		if (atk.bFallenEliteSwordman) { hit.AddBuff(SkillKey.eFallenEliteSwordman, atk); }
		// The flag works both ways: a flagged target applies the skill to its attacker, with
		// itself as the source.
		if (hit.bFallenEliteSwordman) { atk.AddBuff(SkillKey.eFallenEliteSwordman, hit); }

		if (atk.bFallenEliteGuard)
		{
			hit.AddBuff(BuffKey.eBurn, atk.fFixAtk * atk.GetSkillValueAtk(SkillKey.eFallenEliteGuard));
			atk.AddBuff(BuffKey.eRage, atk.fFixAtk * atk.GetSkillValueAtk(SkillKey.eFallenEliteGuard));
		}

		// Block and focus are converted separately, and each is capped at
		// nTargetCorruptFromBlockAndFocus. With cap 3, block 5 and focus 1, block drops to 2,
		// focus drops by 1, and 4 corruption is added in total. nDur is reused between the two
		// branches.
		if (atk.nTargetCorruptFromBlockAndFocus > 0)
		{
			int nDur = 0;
			if (hit.CheckBuff(BuffKey.eBlock))
			{
				nDur = Mathf.Min((int)hit.GetBuffStack(BuffKey.eBlock), atk.nTargetCorruptFromBlockAndFocus);
				hit.ReduceBuff(BuffKey.eBlock, nDur);
				hit.AddBuff(BuffKey.eCorrupt, nDur, false);
			}
			if (hit.CheckBuff(BuffKey.eFocus))
			{
				nDur = Mathf.Min((int)hit.GetBuffStack(BuffKey.eFocus), atk.nTargetCorruptFromBlockAndFocus);
				hit.ReduceBuff(BuffKey.eFocus, nDur);
				hit.AddBuff(BuffKey.eCorrupt, nDur, false);
			}
		}

		if (atk.bFallenEliteVillager) { hit.AddBuff(SkillKey.eFallenEliteVillager, atk); }
		if (atk.bFallenElitePaladin && hit.CheckBuff(BuffKey.eVulnerable))
		{
			// The corruption amount is read from the vulnerable stacks before the removal on the
			// next line.
			hit.AddBuff(BuffKey.eCorrupt, hit.GetBuffStack(BuffKey.eVulnerable), false);
			hit.RemoveBuffByType(BuffKey.eVulnerable);
			hit.AddBuff(SkillKey.eFallenElitePaladin, atk);
		}

		if (atk.bFallenBlackknight && hit.CheckBuff(BuffKey.eCurse))
		{
			// All curse stacks on the target move to the attacker as hate.
			atk.AddBuff(BuffKey.eHate, hit.GetBuffStack(BuffKey.eCurse), false);
			hit.RemoveBuffByType(BuffKey.eCurse);
		}

		if (atk.bFallenBiologist && atk.CheckBuff(BuffKey.eRegen))
		{
			hit.AddBuff(BuffKey.ePoison, atk.GetBuffStack(BuffKey.eRegen), false);
		}

		if (atk.bFallenEskimo && hit.CheckBuff(BuffKey.eSlow))
		{
			atk.AddBuff(SkillKey.eFallenEskimo, atk);
		}

		if (hit.nImmuneOnDamaged > 0) { hit.AddBuff(BuffKey.eImmune, hit.nImmuneOnDamaged, false); }

		// Only hits between opposite sides build rage. The long cast truncates, so 9.9 damage at
		// rate 1.0 gives 9.
		if (atk.isHero != hit.isHero && hit.fHitDmgToRage > 0f && fDmg > 0f)
		{
			hit.AddBuff(BuffKey.eRage, (long)(fDmg * hit.fHitDmgToRage), false);
		}
		// Armor scales with the attacker's fixed attack, and fDmg only gates it. Unlike the other
		// AddBuff calls here, this one passes true.
		if (atk.fAtkDmgToArmor > 0f && fDmg > 0f) { atk.AddBuff(BuffKey.eArmor, (long)(atk.fFixAtk * atk.fAtkDmgToArmor), true); }
		if (hit.bFallenDancer) { hit.AddAttackTimer(); }

		// 英雄受創給怪物護甲
		if (GC.CheckGoddess(GoddessType.eGoddessHeroDmgToArmor) && atk.isHero && hit.isMonster)
		{
			// The goddess armor goes to the hero attacker, sized by fDmg times the goddess
			// fValue01.
			atk.AddBuff(BuffKey.eArmor, (fDmg * BData.GetGoddessData(GoddessType.eGoddessHeroDmgToArmor).fValue01));
		}
		// 怪物不再寬恕，會移除憤怒
		if (GC.CheckGoddess(GoddessType.eGoddessMonUnforgivingRage) && atk.isMonster && atk.CheckBuff(BuffKey.eUnforgiving) == false && hit.isHero)
		{
			// With this goddess, a monster that hits a hero while lacking eUnforgiving loses all
			// its rage. The next block does the same for vampirism without bloodlust.
			atk.RemoveBuffByType(BuffKey.eRage);
		}
		// 怪物吸血鬼，會移除嗜血
		if (GC.CheckGoddess(GoddessType.eGoddessMonBloodlustVamp) && atk.isMonster && atk.CheckBuff(BuffKey.eBloodlust) == false && hit.isHero)
		{
			atk.RemoveBuffByType(BuffKey.eVamp);
		}

		atk.lastDealTarget = hit;
		atk.OnDealDamage();
		// A unit that hits itself loses its eBetray buff.
		if (atk == hit) atk.RemoveBuffByType(BuffKey.eBetray);
		if (atk.bAlchemist && !hit.bAlchemist)
		{
			// Poison equals the target's missing HP, at least 1: 100 max and 70 current gives 30.
			hit.AddBuff(BuffKey.ePoison, Mathf.Max(1f, hit.fFixMaxHP - hit.fCurrentHP));
		}
		if (hit.bEliteAlchemist)
		{
			atk.AddBuff(BuffKey.ePoison, hit.fFixAtk);
		}
		if (atk.bEqDeathGrip)
		{
			// Death grip calls OnBuffActive on the target's poison and corpsebomb at once.
			OnBuffActive(hit, BuffKey.ePoison);
			OnBuffActive(hit, BuffKey.eCorpsebomb);
		}

		// 反彈傷害
		if (hit.CheckBuff(BuffKey.eThorns) && atk.isHero != hit.isHero)
		{
			// Thorns damage equals the thorns stack count, doubled for monster-side defenders when
			// the flag is set. Each recipient passes it through its own CalcTakeDamage, and
			// afterwards the thorns buff is reduced once.
			float fThornsDmg = hit.GetBuffStack(BuffKey.eThorns);
			if (GC.bThornsDoubleDmg && !hit.isHero) fThornsDmg *= 2f;

			listUnitThorns.Clear();
			// Area mode needs a monster-side defender that has an area, and then hits every enemy
			// GetTarget finds there. Otherwise only the attacker takes thorns damage.
			if (GC.bThornsTargetArea && hit.nowArea != null && !hit.isHero)
			{
				listUnitThorns.AddRange(GetTarget(hit.nowArea.uAreaUID, hit.isHero, TargetFindType.eAllEnemies, 1, hit, true));
			}
			else
			{
				listUnitThorns.Add(atk);
			}

			for (int i = 0; i < listUnitThorns.Count; i++)
			{
				listUnitThorns[i].SetDamage(listUnitThorns[i].CalcTakeDamage(fThornsDmg), false, false);
			}
			hit.ReduceBuff(BuffKey.eThorns);
		}

		// 燃燒及中毒對區域傷害
		if (fDmg > 0f && hit.nowArea != null)
		{
			// Spread damage = burn stacks × (fBurnToDmgArea, plus 1 when a living bomb is used up)
			// + poison stacks × fPoisonToDmgArea. For example, burn 10 at rate 0 with a living
			// bomb gives 10, and poison 4 at 0.5 gives 2, for a total of 12. The variable is
			// reused for the poison rate.
			float fBurnToDmg = atk.fBurnToDmgArea;
			if (hit.CheckBuff(BuffKey.eLivingBomb))
			{
				fBurnToDmg += 1;
				hit.ReduceBuff(BuffKey.eLivingBomb);
			}
			float fSpreadDmg = 0f;
			if (hit.CheckBuff(BuffKey.eBurn))
			{
				fSpreadDmg += hit.GetBuffStack(BuffKey.eBurn) * fBurnToDmg;
			}
			fBurnToDmg = atk.fPoisonToDmgArea;
			if (hit.CheckBuff(BuffKey.ePoison))
			{
				fSpreadDmg += hit.GetBuffStack(BuffKey.ePoison) * fBurnToDmg;
			}

			if (fSpreadDmg > 0f)
			{
				// The damage goes to the hit unit's side in the hit unit's area.
				DealDamageToArea(hit.isHero, hit.nowArea.uAreaUID, fSpreadDmg, false);				
			}
		}

		// Applies only to monster attackers standing in a room. In a gunpowder room the explosion
		// effect always plays when effects are on, but room damage, burn stacks × fValue1, is
		// dealt only when the target burns.
		if (atk.nowArea != null && atk.nowArea.scRoom != null && !atk.isHero)
		{
			switch (atk.nowArea.scRoom.eRoom)
			{
			case RoomKey.eGunpowder:
				if (GC.option.bShowEffect) ParticleMgr.Play("Explosion", hit.transform.position);
				if (hit.CheckBuff(BuffKey.eBurn))
				{
					atk.nowArea.scRoom.GiveDamageToSide(!atk.isHero, hit.GetBuffStack(BuffKey.eBurn) * atk.nowArea.scRoom.fValue1);
				}
				break;
			}
		}

		// 受到攻擊之後可能觸發的技能
		for (int i = 0; i < hit.listSkill.Count; i ++)
		{
			if (hit == null) break;
			SkillData skill = BData.GetSkill(hit.listSkill[i]);
			// Only eDamaged skills react. Skills that use charges just gain one instead of firing
			// now.
			if (skill.eType != CALMENO.SkillType.eDamaged) continue;
			if (skill.nCharge > 0)
			{
				hit.AddSkillCharge(skill.eID);
			}
			else
			{
				listUnitAfterDamage.Clear();
				// Any target type other than the four listed leaves the list empty, so the skill
				// does nothing.
				switch (skill.eTarget)
				{
				case TargetFindType.eSelf:
					listUnitAfterDamage.Add(hit);
					break;
				case TargetFindType.eAttacker:
					listUnitAfterDamage.Add(atk);
					break;
				case TargetFindType.eAllAllies:
				case TargetFindType.eAllEnemies:
					if (hit.nowArea != null)
					{
						listUnitAfterDamage.AddRange(GetTarget(hit.nowArea.uAreaUID, hit.isHero, skill.eTarget, 1, hit, true));
					}
					break;
				}
				for (int k = 0; k < listUnitAfterDamage.Count; k ++)
				{
					if (listUnitAfterDamage[k] == null) continue;
					// 有造成傷害
					if (skill.fDamage > 0f)
					{
						// Damage and healing both use fDamage or fHeal plus fAtkFac × the hit
						// unit's fixed attack, and healing is applied as negative damage. A skill
						// with both values does both.
						listUnitAfterDamage[k].SetDamage(skill.fDamage + skill.fAtkFac * hit.fFixAtk, false, false);
					}
					// 有恢復HP
					if (skill.fHeal > 0f)
					{
						listUnitAfterDamage[k].SetDamage(-(skill.fHeal + skill.fAtkFac * hit.fFixAtk), false, false);
					}
					listUnitAfterDamage[k].AddBuff(skill.eID, hit);
				}
			}
		}

		// 有概率瞬間殺死MW
		if (hit.isMW && atk.fExecuteChance > 0f && Random.Range(0f, 1f) < atk.fExecuteChance)
		{
			// The execute roll comes after every other effect and applies only to MW targets.
			hit.SetExecuted();
		}

	}

	/// <summary>
	/// Reads unit.nowArea without a null check, so the caster must be in an area. Each target first
	/// gets the skill's own buff, with the caster as source, and then any extra effect for that
	/// skill.
	/// </summary>
	private void OnSkillBuff(Unit unit, SkillKey eSkill)
	{
		var skill = BData.GetSkill(eSkill);
		var listFriend = GetTarget(unit.nowArea.uAreaUID, unit.isHero, skill.eTarget, 1, unit, true);
		Unit friend;
		for (int i = 0; i < listFriend.Count; i ++)
		{
			friend = listFriend[i];
			friend.AddBuff(skill.eID, unit);
			if (eSkill.Equals(SkillKey.eFallenEliteAdventurer))
			{
				friend.RemoveBuffByType(BuffKey.eTrapevade);
			}
			else if (eSkill.Equals(SkillKey.eChef))
			{
				// Regen equals missing HP × the skill value, at least 1: 200 max, 150 current and
				// value 0.4 give 20.
				friend.AddBuff(BuffKey.eRegen, Mathf.Max(1f, (friend.fFixMaxHP - friend.fCurrentHP) * unit.GetSkillValue01(eSkill)));
			}
			else if (eSkill.Equals(SkillKey.eEliteChef))
			{
				friend.AddBuff(BuffKey.eRegen, Mathf.Max(1f, (friend.fFixMaxHP - friend.fCurrentHP) * unit.GetSkillValue01(eSkill)));
			}
			else if (eSkill.Equals(SkillKey.eFallenChef))
			{
				friend.AddBuff(BuffKey.eRegen, Mathf.Max(1f, friend.fFixMaxHP - friend.fCurrentHP));
			}
			else if (eSkill.Equals(SkillKey.eFallenEliteChef))
			{
				friend.RemoveRandomDebuff();
			}
			else if (eSkill.Equals(SkillKey.eDryad))
			{
				OnUnitHeal(friend, friend.fFixMaxHP - friend.fCurrentHP, unit, eSkill);
			}
			else if (eSkill.Equals(SkillKey.eAcientDruid))
			{
				// n = ceil(max HP × value 1 + missing HP × value 2). At 100 max, 60 current, 0.1
				// and 0.5, n is 10 + 20 = 30, given as regen, rage and armor alike.
				float fGive = friend.fFixMaxHP * unit.GetSkillValue01(SkillKey.eAcientDruid);
				fGive += (friend.fFixMaxHP - friend.fCurrentHP) * unit.GetSkillValue02(SkillKey.eAcientDruid);
				int n = Mathf.CeilToInt(fGive);
				friend.AddBuff(BuffKey.eRegen, n, false);
				friend.AddBuff(BuffKey.eRage, n, false);
				friend.AddBuff(BuffKey.eArmor, n, false);
			}
			else if (eSkill.Equals(SkillKey.eHermes))
			{
				if (Random.Range(0f, 1f) < unit.GetSkillValue01(eSkill))
				{
					friend.AddBuff(BuffKey.eStun, unit.GetSkillValue02ToInt(eSkill), false);
				}
			}
			if (!string.IsNullOrEmpty(skill.strEffect) && GC.option.bShowEffect)
			{
				ParticleMgr.Play(skill.strEffect, friend.transform.position);
			}
		}
	}

	/// <summary>
	/// The heal amount is worked out once from the caster, fHeal + fFixAtk × fAtkFac, and every
	/// target gets that same amount. The caster must be in an area.
	/// </summary>
	public void OnSkillHeal(Unit unit, SkillKey eSkill)
	{
		var skill = BData.GetSkill(eSkill);
		listUnitSkillTarget.Clear();
		listUnitSkillTarget.AddRange(GetTarget(unit.nowArea.uAreaUID, unit.isHero, skill.eTarget, 1, unit, true));
		Unit item;
		float fHeal = skill.fHeal;
		fHeal += unit.fFixAtk * skill.fAtkFac;
		for (int i = 0; i < listUnitSkillTarget.Count; i ++)
		{
			item = listUnitSkillTarget[i];
			OnUnitHeal(item, fHeal, unit, eSkill);
			item.AddBuff(eSkill, unit);
			if (!string.IsNullOrEmpty(skill.strEffect) && GC.option.bShowEffect)
			{
				ParticleMgr.Play(skill.strEffect, item.transform.position);
			}
		}
	}

	public void OnTrapKillUnit(Room room, Unit unit)
	{
		for (int i = 0; i < listAllMonster.Count; i ++)
		{
		}
	}

	// 殺掉單位需要呼叫
	public void OnKillUnit(Unit killer, Unit victim, SkillKey eSkill = SkillKey.eNone)
	{
		// Killer and victim are used without null checks. On monster-side kills, some hero deaths
		// add to counters through GC.AddLong. Hero-side kills play a sound.
		if (!killer.isHero)
		{
			if (GC.CheckRelic(RelicKey.eAddUndeadOnKill))
			{
				killer.AddBuff(BuffKey.eUndead, GC.GetRelicValue01ToInt(RelicKey.eAddUndeadOnKill), false);
			}
			if (victim.isHero)
			{
				if (GC.isBookRead(BookKey.eMurderWeapon))
				{
					killer.AddBuff(BookKey.eMurderWeapon);
				}
				if (killer.CheckEquipment(56))
				{
					GC.AddLong(ValueKey.eKillHeroForGene, 1);
				}
				if (GC.CheckRelic(RelicKey.eAsceticMark) && killer.isMW)
				{
					GC.AddLong(ValueKey.eKillHeroByMW, 1);
				}
				if (GC.CheckRelic(RelicKey.eShadowMark) && victim.CheckBuff(BuffKey.eVulnerable))
				{
					GC.AddLong(ValueKey.eKillStateVulnerableHero, 1);
				}
			}
		}
		else
		{
			UIMgr.PlaySoundOneShot("MonsterShot");
			if (victim.isHero == false && GC.isBookRead(BookKey.eGuiltyFeeling))
			{
				killer.AddBuff(BookKey.eGuiltyFeeling);
			}
		}
		if (killer.CheckSkill(SkillKey.eLegendWeapon))
		{
			killer.AddBuff(SkillKey.eLegendWeapon, killer);
		}

		// 戈布林生成金幣
		if (killer.CheckSkill(SkillKey.eGoblin)
			&& Random.Range(0f, 1f) < killer.GetSkillValue01(SkillKey.eGoblin))
		{
			nBattleGold ++;
		}

		// 對同伴增加BUFF
		listToAllies.Clear();
		if (killer.CheckSkill(SkillKey.eEqSunSeeker))
		{
			listToAllies.Add(SkillKey.eEqSunSeeker);
		}

		if (killer.CheckSkill(SkillKey.eEqBoneHammer))
		{
			listToAllies.Add(SkillKey.eEqBoneHammer);
		}

		if (killer.CheckSkill(SkillKey.eFallenEliteValkyrie))
		{
			listToAllies.Add(SkillKey.eFallenEliteValkyrie);
			killer.AddBuff(SkillKey.eFallenEliteValkyrie, killer);
		}

		int nSwiftAll = 0;
		if (eSkill.Equals(SkillKey.eDeathknight))
		{
			nSwiftAll = killer.GetSkillValue02ToInt(SkillKey.eDeathknight);
		}

		int nSwiftEnemy = 0;
		if (eSkill.Equals(SkillKey.eFallenDragonSlayer))
		{
			nSwiftEnemy += killer.GetSkillValue01ToInt(SkillKey.eFallenDragonSlayer);
		}

		// The loop over the side's units runs only when there is something to give.
		if (listToAllies.Count > 0 || nSwiftEnemy > 0 || nSwiftAll > 0)
		{
			List<Unit> listTarget = null;
			if (killer.isHero)
			{
				listTarget = listAllHero;
			}
			else
			{
				listTarget = listAllMonster;
			}
			for (int i = 0; i < listTarget.Count; i ++)
			{
				for (int k = 0; k < listToAllies.Count; k ++)
				{
					listTarget[i].AddBuff(listToAllies[k], killer);
				}
				if (nSwiftEnemy > 0)
				{
					listTarget[i].AddBuff(BuffKey.eSwift, nSwiftEnemy, false);
				}
				if (nSwiftAll > 0)
				{
					listTarget[i].AddBuff(BuffKey.eSwift, nSwiftAll, false);
				}
			}
		}

		// 殺人時觸發憎恨
		if (killer.nHateOnKill > 0)
		{
			killer.AddBuff(BuffKey.eHate, killer.nHateOnKill, false);
		}

		// Everything above still applies to a killer with no area; only the reaper heal needs one.
		if (killer.nowArea == null) return;

		if (eSkill == SkillKey.eReaper)
		{
			// Heals every ally GetTarget finds in the killer's area, by the skill's attack value ×
			// the killer's fixed attack.
			OnUnitHeal(GetTarget(killer.nowArea.uAreaUID, killer.isHero, TargetFindType.eAllAllies, 1, killer, true), killer.GetSkillValueAtk(eSkill) * killer.fFixAtk, killer, eSkill);
		}
	}

	/// <summary>
	/// Stores the destroyed hero's id and level in listKill before destroying its object, then
	/// checks whether the battle is over.
	/// </summary>
	public void OnHeroDestroy(Unit unit)
	{
		KillData data = new KillData();
		data.sID = unit.sUnitID;
		data.nLv = unit.nLevel;
		listKill.Add(data);
		Destroy(unit.gameObject);
		CheckBattleOver();
	}

	/// <summary>
	/// Picks up to nNum distinct living units of one side, removing each pick from the pool so none
	/// repeats. Returns null when none are alive, and a list shorter than nNum when too few are.
	/// </summary>
	public List<Unit> GetRandomUnit(bool isHero, int nNum)
	{
		listFindTarget.Clear();
		listFindTargetResult.Clear();
		for (int i = 0; i < listAllUnit.Count; i++)
		{
			if (listAllUnit[i].isDead) continue;
			if (listAllUnit[i].isHero != isHero) continue;
			listFindTarget.Add(listAllUnit[i]);
		}
		if (listFindTarget.Count == 0) return null;
		Unit unit;
		for (int i = 0; i < nNum; i++)
		{
			if (listFindTarget.Count < 1) break;
			unit = listFindTarget[GC.GetRandom(0, listFindTarget.Count)];
			listFindTargetResult.Add(unit);
			listFindTarget.Remove(unit);
		}
		return listFindTargetResult;
	}

	public List<Unit> GetAdjacentUnit(long uID, bool isHero = true)
	{
		listAdjacentUnit.Clear();
		// 不包含在相鄰表內
		if (GC.dictAdjacentArea.ContainsKey(uID) == false) return listAdjacentUnit;
		for (int i = 0; i < listAllUnit.Count; i ++)
		{
			if (listAllUnit[i].isDead) continue;
			if (listAllUnit[i].isHero != isHero) continue;
			if (listAllUnit[i].nowArea == null) continue;
			// 不相鄰
			if (GC.dictAdjacentArea[uID].Contains(listAllUnit[i].nowArea.uAreaUID) == false && uID != listAllUnit[i].nowArea.uAreaUID) continue;
			// 成功加入列表
			listAdjacentUnit.Add(listAllUnit[i]);
		}
		return listAdjacentUnit;
	}

	public List<Unit> GetUnitInArea(long uID, bool isHero = true)
	{
		listAreaUnit.Clear();
		for (int i = 0; i < listAllUnit.Count; i ++)
		{
			if (listAllUnit[i].isDead) continue;
			if (listAllUnit[i].isHero != isHero) continue;
			if (listAllUnit[i].nowArea == null) continue;
			if (listAllUnit[i].nowArea.uAreaUID != uID) continue;
			// 成功加入列表
			listAreaUnit.Add(listAllUnit[i]);
		}
		return listAreaUnit;
	}

	// 檢查戰鬥是否結束
	public void CheckBattleOver()
	{
		// Does nothing once the heroes are already cleared, or when the MW unit has no HP left.
		if (bClearHero) return;
		if (MWUnit.fCurrentHP <= 0) return;
		// Starts true only when every queued hero has been created. Any entry in listAllHero then
		// sets it false, so living heroes block victory.
		bClearHero = nCreateHeroListIdx >= listTempCreateHero.Count;
		for (int i = 0; i < listAllHero.Count; i++)
		{
			bClearHero = false;
			break;
		}
		// bEnterNight keeps the victory sequence from starting again. The sequence stops the
		// running coroutines, resets the battle speed to 1 and keeps the night transition handle
		// in crSetNight.
		if (bClearHero && !bEnterNight)
		{
			if (crSpindrift != null) StopCoroutine(crSpindrift);

			GoVictory.SetActive(false);
			OnReadyPower(PowerKey.eNone);
			if (crRechargeMana != null) StopCoroutine(crRechargeMana);
			StartCoroutine(ShowBattlePanel(false));
			fBattleSpeed = 1.0f;
			goGameSpeed.SetActive(false);
			StopMusic();
			PlaySoundOneShot("victory2");
			crSetNight = StartCoroutine(WaitAndSetNight(0.3f));
		}
	}

	private IEnumerator WaitAndSetNight(float fWait)
	{
		yield return new WaitForSeconds(fWait);
		SetNight();
	}
}
