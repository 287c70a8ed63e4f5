/*
 * Applies active powers to units in a defence battle, animates the battle panels, runs the special
 * room-modification flow and pages through tutorial popups. OnActivePowerToUnit is the core: it
 * looks up the power's data, works out the damage and status effects for each power, and then
 * handles kills. The filtered unit lists reuse shared scratch lists that are cleared on every
 * read. The room-modification steps run in order: InitSpecialModiRoomMake, then
 * SelectSpecialModiMaterial (which calls RefreshSpecialModiMaterial), then StartSpecialModi, all
 * sharing itemSpecialModi's material slots. The tutorial methods share tutorialTextList,
 * tutorialImageList and tutorialTextListPos, which ShowTutorial resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CALMENO;
using UnityEngine.EventSystems;

public partial class pageDefence : UIMgr
{
	/// <summary>
	/// Living heroes that are in battle. This getter and listUnitBattleMonster both clear and
	/// refill the same listUnitBattleTemp, so reading one replaces a list already returned by the
	/// other; copy the result if both are needed at once.
	/// </summary>
	List<Unit> listUnitBattleHero
	{
		get
		{
			listUnitBattleTemp.Clear();
			for (int i = 0; i < listAllHero.Count; i++)
			{
				if (listAllHero[i].isDead)
				{
					continue;
				}

				if (!listAllHero[i].isBattle)
				{
					continue;
				}

				listUnitBattleTemp.Add(listAllHero[i]);
			}

			return listUnitBattleTemp;
		}
	}

	/// <summary>
	/// Living monsters that are in battle, built in the same shared listUnitBattleTemp as
	/// listUnitBattleHero.
	/// </summary>
	List<Unit> listUnitBattleMonster
	{
		get
		{
			listUnitBattleTemp.Clear();
			for (int i = 0; i < listAllMonster.Count; i++)
			{
				if (listAllMonster[i].isDead)
				{
					continue;
				}

				if (!listAllMonster[i].isBattle)
				{
					continue;
				}

				listUnitBattleTemp.Add(listAllMonster[i]);
			}

			return listUnitBattleTemp;
		}
	}

	/// <summary>
	/// Living heroes flagged as moving, collected in listUnitMovingTemp, which is cleared on each
	/// read.
	/// </summary>
	List<Unit> listUnitMoving
	{
		get
		{
			listUnitMovingTemp.Clear();
			for (int i = 0; i < listAllHero.Count; i++)
			{
				if (listAllHero[i].isDead)
				{
					continue;
				}

				if (!listAllHero[i].isMoving)
				{
					continue;
				}

				listUnitMovingTemp.Add(listAllHero[i]);
			}

			return listUnitMovingTemp;
		}
	}

	/// <summary>
	/// Resolves one power hit on a unit. It plays the effect, starts from GC.GetPowerDmg, and lets
	/// the switch change the damage and add buffs for each power. A nonzero fFixDmg then replaces
	/// the damage, and damage is applied only if it is positive. After that the power's own buff is
	/// added, and kill handling runs.
	/// </summary>
	public void OnActivePowerToUnit(Unit unit, PowerKey eID, float fFixDmg = 0.0f)
	{
		if (unit == null)
		{
			return;
		}

		// The effect is skipped when the power has no effect name or when effects are turned off
		// in the options.
		if (!string.IsNullOrEmpty(BData.GetPower(eID).strEffect) && GC.option.bShowEffect)
		{
			ParticleMgr.Play(BData.GetPower(eID).strEffect, unit.transform.position, Vector3.one * 1.5f);
		}

		PowerData data = BData.GetPower(eID);

		// Powers whose effect name contains the substring play one of four hit sounds at random.
		// The default case covers any other value the random call returns.
		if (data.strEffect.Contains("HitLine"))
		{
			switch (GC.GetRandom(0, 4))
			{
				case 0:		PlaySoundOneShot("010_01");		break;					
				case 1:		PlaySoundOneShot("010_02");		break;					
				case 2:		PlaySoundOneShot("011_01");		break;					
				case 3:		PlaySoundOneShot("011_02");		break;

				default:	PlaySoundOneShot("010_01");		break;				
			}
		}

		// nValue is set only in the eThunderbolt case. For every other power it stays 0.
		float fDmg = GC.GetPowerDmg(eID, MWUnit.fFixAtk);
		int nValue = 0;
		switch (eID)
		{
			case PowerKey.eObey:

				// Each Betray stack adds 2%. For example, 5 stacks multiply the damage by 1.10.
				// The whip-charm bonus below stacks on top of this by multiplication.
				fDmg *= (1.0f + (unit.GetBuffStack(BuffKey.eBetray) * 0.02f));

				if (GC.fWhipCharmObeyDmgIncPerBetray > 0.0f)
				{
					fDmg *= (1.0f + (unit.GetBuffStack(BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray));
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eLilithObeyAddCharm))
				{
					unit.AddBuff(BuffKey.eCharm, GC.GetMWRebirthValueToInt(MWRebirthKey.eLilithObeyAddCharm));
				}

				break;

			case PowerKey.eCharm:

				if (GC.fWhipCharmObeyDmgIncPerBetray > 0.0f)
				{
					fDmg *= (1.0f + (unit.GetBuffStack(BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray));
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eLilithCharmHeal) && UnityEngine.Random.Range(0.0f, 1.0f) < GC.GetMWRebirthValue(MWRebirthKey.eLilithCharmHeal))
				{
					unit.AddBuff(BuffKey.eObey, 1L);
				}

				break;

			case PowerKey.eCombust:

				// The burn amount is attack times the power's attack ratio, rounded up. For
				// example, 10 × 1.25 = 12.5 adds 13 Burn. The rebirth bonus is applied first, and
				// only if the target is Vulnerable.
				float fCombust = MWUnit.fFixAtk * data.fValueAtk;

				if (GC.CheckMWRebirth(MWRebirthKey.eTaniaCombustMoreBurn) && unit.CheckBuff(BuffKey.eVulnerable))
				{
					fCombust *= (1.0f + GC.GetMWRebirthValue(MWRebirthKey.eTaniaCombustMoreBurn));
				}

				unit.AddBuff(BuffKey.eBurn, Mathf.CeilToInt(fCombust));

				break;

			case PowerKey.eSplit:
				
				if (GC.CheckMWRebirth(MWRebirthKey.eEmmaSplitVulnerable))
				{
					unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaSplitVulnerable));
					unit.AddBuff(BuffKey.eCorrupt, GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaSplitVulnerable));
				}

				break;

			case PowerKey.eTidalwave:

				// Tidalwave deals no damage of its own, but a nonzero fFixDmg still overrides
				// this.
				fDmg = 0.0f;
				unit.AddBuff(BuffKey.eSlow, (long)(int)data.fValue02);		// 슬로우
				unit.AddBuff(BuffKey.eDaze, (long)(int)data.fValue02);		// 둔화
				break;

			case PowerKey.eFrostbolt:

				if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostboltIncDmgBySlow))
				{
					// Each Slow stack on the target raises the damage by the rebirth value. The
					// stacks are counted before this bolt adds its own Slow.
					fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eSlow) * GC.GetMWRebirthValue(MWRebirthKey.eMaryelleFrostboltIncDmgBySlow);
				}

				unit.AddBuff(BuffKey.eSlow, data.arrBuffValue[0]);	// 슬로우

				if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostBoltHaste) && unit.CheckBuff(BuffKey.eHaste))
				{
					unit.ReduceBuff(BuffKey.eHaste, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleFrostBoltHaste));
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostboltStun) && UnityEngine.Random.Range(0.0f, 1.0f) < GC.GetMWRebirthValue(MWRebirthKey.eMaryelleFrostboltStun))
				{
					unit.AddBuff(BuffKey.eStun, 1L);
				}

				if (GC.CheckRelic(RelicKey.eFrostboltAddFrostbite))
				{
					unit.AddBuff(BuffKey.eFrostbite, GC.GetRelicValue01ToInt(RelicKey.eFrostboltAddFrostbite));
				}

				break;

			case PowerKey.eIgnite:

				// Unlike the other powers, this adds the attack ratio to attack instead of
				// multiplying them. For example, 3 + 10 gives 13 Burn, or 26 when the rebirth
				// spends one of the caster's Haste stacks.
				int nIg = (int)(data.fValueAtk + MWUnit.fFixAtk);
				if (GC.CheckMWRebirth(MWRebirthKey.eTaniaHasteDmg2) && MWUnit.CheckBuff(BuffKey.eHaste))
				{
					nIg *= 2;
					MWUnit.ReduceBuff(BuffKey.eHaste, 1L);
				}

				unit.AddBuff(BuffKey.eBurn, nIg);	// 점화

				break;

			case PowerKey.eLifedeath:

				// Lifedeath deals no direct damage. It adds Corpsebomb that scales with the
				// caster's level: fValue01 + fValue02 × level, truncated.
				fDmg = 0.0f;
				unit.AddBuff(BuffKey.eCorpsebomb, (int)(data.fValue01 + (data.fValue02 * MWUnit.nLevel)));

				break;

			case PowerKey.eScream:

				unit.AddBuff(BuffKey.eFear, data.arrBuffValue[0]);

				if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaScrVulnerable))
				{
					unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eRebeccaScrVulnerable));
				}

				break;

			case PowerKey.eDarkbolt:

				// Corpsebomb is attack × ratio, truncated to int, and doubled if the target
				// already has Fear.
				int nCorpsebomb = (int)(MWUnit.fFixAtk * data.fValueAtk);

				if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaFearCorpsebomb) && unit.CheckBuff(BuffKey.eFear))
				{
					nCorpsebomb *= 2;
				}

				unit.AddBuff(BuffKey.eCorpsebomb, nCorpsebomb); 

				// Vulnerable is added only to a target that does not already have it, so this
				// rebirth never stacks it further.
				if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaDkbtVulnerable) && !unit.CheckBuff(BuffKey.eVulnerable))
				{
					unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eRebeccaDkbtVulnerable));
				}


				if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaDarboltDmgByUndead))
				{
					fDmg *= 1.0f + MWUnit.GetBuffStack(BuffKey.eUndead) * GC.GetMWRebirthValue(MWRebirthKey.eRebeccaDarboltDmgByUndead);
				}

				break;

			case PowerKey.eShout:

				unit.AddBuff(BuffKey.eRage, (int)(MWUnit.fFixAtk * data.fValueAtk));

				if (GC.CheckRelic(RelicKey.eShoutHealMW))
				{
					OnUnitHeal(unit, GC.GetRelicValue01(RelicKey.eShoutHealMW));
				}

				break;

			case PowerKey.eWhip:

				if (GC.fWhipCharmObeyDmgIncPerBetray > 0.0f)
				{
					fDmg *= (1.0f + (unit.GetBuffStack(BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray));
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eLilithWhipCharm) && UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f)
				{
					unit.AddBuff(BuffKey.eCharm, data.fValue01);
				}

				break;

			case PowerKey.eBite:

				if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBiteVampDmg))
				{
					// Adds the caster's Vamp stack count straight to the damage as a flat amount.
					fDmg += MWUnit.GetBuffStack(BuffKey.eVamp);
				}

				break;

			case PowerKey.eBatswarm:

				if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBatswarmDmgByVamp))
				{
					fDmg += MWUnit.GetBuffStack(BuffKey.eVamp) * GC.GetMWRebirthValue(MWRebirthKey.eElizabethBatswarmDmgByVamp);
				}

				break;

			case PowerKey.eThunderbolt:

				// Each Recharge stack on the target scales the damage. Shock is then added at
				// attack × ratio, truncated.
				if (GC.fThnboltIncDmgPerRecharge > 0.0f)
				{
					fDmg *= (1.0f + (unit.GetBuffStack(BuffKey.eRecharge) * GC.fThnboltIncDmgPerRecharge));
				}

				nValue = (int)(data.fValueAtk * MWUnit.fFixAtk);
				unit.AddBuff(BuffKey.eShock, nValue);

				if (GC.CheckMWRebirth(MWRebirthKey.eIreaThunderboltAddStun) && UnityEngine.Random.Range(0.0f, 1.0f) < GC.GetMWRebirthValue(MWRebirthKey.eIreaThunderboltAddStun))
				{
					unit.AddBuff(BuffKey.eStun, 1L);
				}

				break;

			case PowerKey.eBlindingFlash:

				if (nValue > 0)
				{
					unit.AddBuff(BuffKey.eShock, nValue);
				}

				break;

			case PowerKey.eThunderBranding:

				if (GC.CheckMWRebirth(MWRebirthKey.eIreaThunderBrandingAddStun))
				{
					unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eIreaThunderBrandingAddStun));
				}

				break;
		}

		// A nonzero fixed damage replaces everything the switch worked out, including the zero set
		// for Tidalwave and Lifedeath.
		if (fFixDmg != 0.0f)
		{
			fDmg = fFixDmg;
		}

		// Only positive damage is applied, and it goes through the target's own CalcTakeDamage.
		if (fDmg > 0.0f)
		{
			unit.SetDamage(unit.CalcTakeDamage(fDmg));
		}

		if (eID.Equals(PowerKey.eBatswarm) && GC.CheckRelic(RelicKey.eBatSwarmPlusVamp))
		{
			unit.AddBuff(BuffKey.eWeak, GC.GetRelicValue01ToInt(RelicKey.eBatSwarmPlusVamp)); 
		}

		// The power's own buff is always added, after the damage, whether or not the hit killed
		// the unit.
		unit.AddBuff(eID);

		if (unit.isDead)
		{
			OnKillUnit(MWUnit, unit);

			// isDead is checked again after OnKillUnit runs. If the target is still dead, Ignite's
			// rebirth deals damage equal to its Burn stack count to every other living hero in the
			// same area.
			if (unit.isDead && eID.Equals(PowerKey.eIgnite) && GC.CheckMWRebirth(MWRebirthKey.eTaniaIgniteBurn))
			{
				List<Unit> listHero = listAllHero;
				long lValue = unit.GetBuffStack(BuffKey.eBurn);

				for (int i = 0; i < listHero.Count; i++)
				{
					if (listHero[i] == null || listHero[i].isDead || listHero[i].nowArea != unit.nowArea || unit == listHero[i])
					{
						continue;
					}

					listHero[i].SetDamage(listHero[i].CalcTakeDamage(lValue));
				}
			}
		}

		// A hero hit by any power gets the RageKing buff once that book has been read.
		if (unit.isHero && GC.isBookRead(BookKey.eRageKing))
		{
			unit.AddBuff(BookKey.eRageKing);
		}
	}

	/// <summary>
	/// Coroutine that adds the power's buff to every living hero nCycle times, waiting fInterval
	/// scaled seconds after each pass. The hero list is read again on each cycle, so heroes that
	/// spawn later are included.
	/// </summary>
	IEnumerator AddBuffByTimer(PowerKey eID, float fInterval, int nCycle)
	{
		PowerData data = BData.GetPower(eID);

		for (int i = 0; i < nCycle; i++)
		{
			List<Unit> listUnit = listAllHero;
			for (int j = 0; j < listUnit.Count; j++)
			{
				if (listUnit[j] == null || listUnit[j].isDead)
				{
					continue;
				}

				listUnit[j].AddBuff(eID);

				if (GC.option.bShowEffect)
				{
					ParticleMgr.Play(data.strEffect, listUnit[j].transform.position);
				}
			}

			yield return new WaitForSeconds(fInterval);
		}
	}

	/// <summary>
	/// Clicks only fire the selected power, and only while the battle UI is showing and the clicked
	/// unit is a hero.
	/// </summary>
	public void OnUnitClick(Unit _unit)
	{
		if (GC.eDungeonUIType.Equals(UIActionType.eBattle))
		{
			if (_unit.isHero)
			{
				OnActivePower(eSelectedPower, _unit);
			}
		}
	}

	/// <summary>
	/// Slides the power and mana panels in or out with exponential easing over about one second of
	/// unscaled time, so the slide still plays while time is paused. Showing starts them hidden at
	/// -200/-60 and waits 0.25 s before moving them up by 240/100, which lands both at 40. Hiding
	/// runs the same steps in reverse.
	/// </summary>
	IEnumerator ShowBattlePanel(bool bEnable)
	{
		if (bEnable)
		{
			rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, -200);
			rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, -60);

			yield return new WaitForSecondsRealtime(0.25f);
		}
		else
		{
			rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, 40);
			rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, 40);
		}

		Vector2 vPowerStart = rtPowerPanel.anchoredPosition;
		Vector2 vManaStart = rtManaPanel.anchoredPosition;
		Vector2 vPowerMove = new Vector2(0, bEnable ? 240 : -240 );
		Vector2 vManaMove = new Vector2(0, bEnable ? 100 : -100);
		

		float fTime = 0.0f;
		while (true)
		{
			fTime += Time.unscaledDeltaTime;


			rtManaPanel.anchoredPosition = vManaStart + (vManaMove * Easing.Exponential.Out(fTime));
			rtPowerPanel.anchoredPosition = vPowerStart + (vPowerMove * Easing.Exponential.Out(fTime));

			if (fTime > 1.0f)
			{
				break;
			}

			yield return null;
		}

		// Snaps each panel to its exact end position, whatever value the eased last frame
		// produced.
		if (!bEnable)
		{
			rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, -200);
			rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, -60);
		}
		else
		{
			rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, 40);
			rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, 40);
		}
	}

	public void BackBattleReward()
	{
		PlaySoundOneShot("Pickup&Clicks114_btClick");
		SettingUI(UIActionType.eBattleResult, true);
	}

	/// <summary>
	/// Pooled list item. The first inactive entry is reused. If all are active, entry 0 is cloned
	/// under the same parent, so the list must hold at least one template. The returned item has
	/// its material slots hidden and is made active.
	/// </summary>
	public ScrollItemRoomSpecialModi nextSpecialModiListItem
	{
		get
		{
			ScrollItemRoomSpecialModi si = null;
			for (int i = 0; i < listSpecialModiList.Count; i++)
			{
				if (!listSpecialModiList[i].gameObject.activeSelf)
				{
					si = listSpecialModiList[i];
					break;
				}
			}

			if (si == null)
			{
				GameObject goSi = Instantiate(listSpecialModiList[0].gameObject) as GameObject;
				RectTransform rtsi = goSi.transform as RectTransform;
				rtsi.SetParent(listSpecialModiList[0].transform.parent, false);
				rtsi.localPosition = Vector3.zero;
				rtsi.localScale = Vector3.one;
				si = goSi.GetComponent<ScrollItemRoomSpecialModi>();
				listSpecialModiList.Add(si);
			}
			for (int i = 0; i < si.listMaterialItem.Count; ++i)
			{
				si.listMaterialItem[i].gameObject.SetActive(false);
			}
			si.gameObject.SetActive(true);

			return si;
		}
	}
	/// <summary>
	/// Same pooling as nextSpecialModiListItem, for the monster modification list.
	/// </summary>
	public ScrollItemMonsterSpecialModi nextSpecialMonsterModiListItem
	{
		get
		{
			ScrollItemMonsterSpecialModi si = null;
			for (int i = 0; i < listSpecialMonsterModiList.Count; i++)
			{
				if (!listSpecialMonsterModiList[i].gameObject.activeSelf)
				{
					si = listSpecialMonsterModiList[i];
					break;
				}
			}

			if (si == null)
			{
				GameObject goSi = Instantiate(listSpecialMonsterModiList[0].gameObject) as GameObject;
				RectTransform rtsi = goSi.transform as RectTransform;
				rtsi.SetParent(listSpecialMonsterModiList[0].transform.parent, false);
				rtsi.localPosition = Vector3.zero;
				rtsi.localScale = Vector3.one;
				si = goSi.GetComponent<ScrollItemMonsterSpecialModi>();
				listSpecialMonsterModiList.Add(si);
			}
			for (int i = 0; i < si.listMaterialItem.Count; ++i)
			{
				si.listMaterialItem[i].gameObject.SetActive(false);
			}
			si.gameObject.SetActive(true);

			return si;
		}
	}

	/// <summary>
	/// Opens the special modification screen for the selected area. It returns with no message if
	/// nothing is selected, and shows a message if gold is below the store price. objSeleItem must
	/// be a PlayerAreaData for the cast to succeed.
	/// </summary>
	public void InitSpecialModiRoomMake()
	{
		if( objSeleItem == null)
		{
			return;
		}

		if( GC.nRefGold < GC.GetStorePrice( ActionStoreKey.eRoomModi ) )
		{
			SetMsg(BData.GetStrings("UI0028"), true, false, string.Empty);
			return;
		}
		
		txtSpecialModiStart.text = BData.GetStrings("UI0190");
		textSpecialModiBack.text = BData.GetStrings("UI0203");

		PlayerAreaData data = (PlayerAreaData)objSeleItem;

		eSpecialModiMain = data.eRoomID;
		RoomData room = BData.GetRoom(eSpecialModiMain);
		for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
		{
			itemSpecialModi.listMaterialItem[i].gameObject.SetActive(false);
		}
		itemSpecialModi.InitItem(room, rtTopBoard);

		SettingUI(UIActionType.eRoomSpecialModi, true);

		// Clears every area's build marker before RefreshSpecialModiMaterial shows only the
		// candidates.
		List<Area> listArea = new List<Area>(dictArea.Values);
		for (int i = 0; i < listArea.Count; i++)
		{
			listArea[i].goBuildChk.SetActive(false);
		}

		RefreshSpecialModiMaterial();
	}

	/// <summary>
	/// Groups the placed rooms by key, keeping only keys in the main room's recipe. It then marks
	/// each room that matches a material slot's key, using one colour for rooms whose area UID is
	/// already chosen in a slot and another for rooms not yet chosen. A slot uSelectID of 0 means
	/// the slot is empty.
	/// </summary>
	public void RefreshSpecialModiMaterial()
	{
		List<RoomKey> listRecipe = BData.GetRoom(itemSpecialModi.itemMain.eRoomKey).listRecipe;
		List<Room> listRoom = new List<Room>(dictRoom.Values);
		Dictionary<RoomKey, List<Room>> dictRooms = new Dictionary<RoomKey, List<Room>>();
		for (int i = 0; i < listRoom.Count; i++)
		{
			listRoom[i].scArea.goBuildChk.SetActive(false);

			if (!listRecipe.Contains(listRoom[i].eRoom))
			{
				continue;
			}

			List<Room> rooms;
			if( dictRooms.ContainsKey(listRoom[i].eRoom))
			{
				rooms = dictRooms[listRoom[i].eRoom];
			}
			else
			{
				rooms = new List<Room>();
				dictRooms.Add(listRoom[i].eRoom, rooms);
			}
			rooms.Add(listRoom[i]);
			dictRooms[listRoom[i].eRoom] = rooms;
		}

		List<long> listSelect = new List<long>();
		for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
		{
			if (itemSpecialModi.listMaterialItem[i].uSelectID == 0)
			{
				continue;
			}

			listSelect.Add(itemSpecialModi.listMaterialItem[i].uSelectID);
		}

		for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
		{
			RoomKey key = itemSpecialModi.listMaterialItem[i].eRoomKey;

			if (dictRooms.ContainsKey(key))
			{
				List<Room> rooms = dictRooms[key];
				for (int j = 0; j < rooms.Count; ++j)
				{
					rooms[j].scArea.goBuildChk.SetActive(true);

					if (!listSelect.Contains(rooms[j].scArea.uAreaUID))
					{
						rooms[j].scArea.srBuildChk.color = new Color(0.44705883f, 0.00000000f, 0.00000000f);
					}
					else
					{
						rooms[j].scArea.srBuildChk.color = new Color(0.00000000f, 0.30196080f, 0.13725491f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing if the ID is already chosen. Otherwise it fills the first empty slot whose room
	/// key matches the room's type. If no such slot is free, nothing is assigned but the markers
	/// are still refreshed. The dictRoom indexer throws if uID is not a placed room.
	/// </summary>
	public void SelectSpecialModiMaterial(long uID)
	{
		for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
		{
			if( itemSpecialModi.listMaterialItem[i].uSelectID == uID)
			{
				return;
			}
		}

		for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
		{
			if (itemSpecialModi.listMaterialItem[i].uSelectID == 0 && itemSpecialModi.listMaterialItem[i].eRoomKey == dictRoom[uID].eRoom)
			{
				itemSpecialModi.listMaterialItem[i].uSelectID = uID;
				break;
			}
		}

		RefreshSpecialModiMaterial();
	}

	/// <summary>
	/// Collects the chosen areas in slot order, stopping at the first empty or unknown slot and
	/// skipping slots whose key is not in the recipe. For example, with a 3-key recipe where only
	/// the first slot is filled, 1 &lt; 3 shows the message and nothing is built.
	/// </summary>
	public void StartSpecialModi()
	{
		List<RoomKey> listRecipe = BData.GetRoom(eSpecialModiMain).listRecipe;
		List<PlayerAreaData> listPlayerAreaData = new List<PlayerAreaData>();
		for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; ++i)
		{
			long uID = itemSpecialModi.listMaterialItem[i].uSelectID;
			if (uID == 0 || GC.GetPlayerAreaData(uID) == null)
			{
				break;
			}

			if (!listRecipe.Contains(itemSpecialModi.listMaterialItem[i].eRoomKey))
			{
				continue;
			}
			listPlayerAreaData.Add(GC.GetPlayerAreaData(uID));
		}

		if (listRecipe.Count > listPlayerAreaData.Count)
		{
			SetMsg(BData.GetStrings("UI0189"), true, false, string.Empty);
			return;
		}

		GC.MakeSpecialModiRoom(eSpecialModiMain, listPlayerAreaData);
	}

	/// <summary>
	/// Reopens the tutorial for whichever kind nowTutorialKind currently holds.
	/// </summary>
	public void ClickTutorialButton()
	{
		ShowTutorial(nowTutorialKind);
	}

	/// <summary>
	/// Rebuilds the tutorial pages for the chosen kind and shows page 0. Images pair with texts by
	/// index: a page that has an image puts the text at the bottom, and one without puts it at the
	/// top. The next button appears only when there is more than one text or image.
	/// </summary>
	public void ShowTutorial(TutorialKinds tutorialKind)
	{
		goTutorialButton.SetActive(true);
		goTutorial.SetActive(true);
		goTutoBackButton.SetActive(false);
		goTutoNextButton.SetActive(false);

		tutorialTextList.Clear();
		tutorialImageList.Clear();
		imgTutorial.gameObject.SetActive(false);
		tutorialTextListPos = 0;
		TextTutorial.alignment = TextAnchor.UpperCenter;

		switch (tutorialKind)
		{
		case TutorialKinds.eCorruptedHero:
			textTitle.text = BData.GetStrings("ui_fallen_hero");

			tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero"));
			tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero2"));
			
			tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto01"));
			tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto02"));

			TextTutorial.text = tutorialTextList[0];
			break;

		case TutorialKinds.eActionCard:
			textTitle.text = BData.GetStrings("UI0225");

			tutorialTextList.Add(BData.GetStrings("UI0226"));
			tutorialTextList.Add(BData.GetStrings("UI0227"));
			tutorialTextList.Add(BData.GetStrings("UI0228"));

			TextTutorial.text = tutorialTextList[0];
			break;

		case TutorialKinds.eDungeon:
			textTitle.text = BData.GetStrings("UI0231");

			tutorialTextList.Add(BData.GetStrings("UI0232"));

			TextTutorial.text = tutorialTextList[0];
			break;
		case TutorialKinds.eBattleReward:
			textTitle.text = BData.GetStrings("UI0240");

			tutorialTextList.Add(BData.GetStrings("UI0241"));
			tutorialTextList.Add(BData.GetStrings("UI0242"));

			TextTutorial.text = tutorialTextList[0];
			break;
		case TutorialKinds.eMonsterSet:
			textTitle.text = BData.GetStrings("UI0243");

			tutorialTextList.Add(BData.GetStrings("UI0244"));

			TextTutorial.text = tutorialTextList[0];
			break;
		case TutorialKinds.eBattle:
			textTitle.text = BData.GetStrings("UI0245");

			tutorialTextList.Add(BData.GetStrings("UI0246"));

			TextTutorial.text = tutorialTextList[0];
			break;
		case TutorialKinds.eDungeonSet:
			textTitle.text = BData.GetStrings("UI0247");

			tutorialTextList.Add(BData.GetStrings("UI0248"));

			TextTutorial.text = tutorialTextList[0];
			break;

		case TutorialKinds.eRoomSpecialModiList:
			textTitle.text = BData.GetStrings("UI0249");

			tutorialTextList.Add(BData.GetStrings("UI0250"));

			TextTutorial.text = tutorialTextList[0];
			break;
		case TutorialKinds.eRoomSpecialModi:
			textTitle.text = BData.GetStrings("UI0249");

			tutorialTextList.Add(BData.GetStrings("UI0251"));

			TextTutorial.text = tutorialTextList[0];
			break;
		case TutorialKinds.eMonsterSpeicalModiList:
			textTitle.text = BData.GetStrings("UI0252");

			tutorialTextList.Add(BData.GetStrings("UI0253"));

			TextTutorial.text = tutorialTextList[0];
			break;
		// This kind sets no text here; the check below shows page 0 instead.
		case TutorialKinds.eMonsterSpeicalModi:
			textTitle.text = BData.GetStrings("UI0252");

			tutorialTextList.Add(BData.GetStrings("UI0254"));

			break;
		}

		if (tutorialTextList.Count > 0)
		{
			TextTutorial.text = tutorialTextList[0];
		}

		if (tutorialImageList.Count > 0)
		{
			imgTutorial.sprite = tutorialImageList[0];
			TextTutorial.alignment = TextAnchor.LowerCenter;
			imgTutorial.gameObject.SetActive(true);
		}

		goTutoNextButton.SetActive(tutorialTextList.Count > 1 || tutorialImageList.Count > 1);
		goTutoBackButton.SetActive(false);
	}

	public void CloseTutorial()
	{
		goTutorial.SetActive(false);
	}

	/// <summary>
	/// Moves forward one page and closes the popup when it passes the last page. For example, with
	/// two pages, the first click shows page 1 and hides the next button, and the next click closes
	/// the popup.
	/// </summary>
	public void OnClickTutorialNextButton()
	{
		++tutorialTextListPos;

		if(tutorialTextListPos >= tutorialTextList.Count)
		{
			CloseTutorial();
			return;
		}

		TextTutorial.text = tutorialTextList[tutorialTextListPos];

		if (tutorialImageList.Count > tutorialTextListPos)
		{
			imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
			imgTutorial.gameObject.SetActive(true);
			TextTutorial.alignment = TextAnchor.LowerCenter;
		}
		else
		{
			imgTutorial.gameObject.SetActive(false);
			TextTutorial.alignment = TextAnchor.UpperCenter;
		}
		
		if(tutorialTextListPos > 0)
		{
			goTutoBackButton.SetActive(true);
		}

		if(tutorialTextListPos == tutorialTextList.Count - 1)
		{
			goTutoNextButton.SetActive(false);
		}
	}

	/// <summary>
	/// Moves back one page and closes the popup when it goes below page 0. The next button is
	/// always shown again, and the back button is hidden on page 0.
	/// </summary>
	public void OnClickTutorialBackButton()
	{
		--tutorialTextListPos;

		if (tutorialTextListPos < 0)
		{
			CloseTutorial();
			return;
		}

		TextTutorial.text = tutorialTextList[tutorialTextListPos];

		if (tutorialImageList.Count > tutorialTextListPos)
		{
			imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
			imgTutorial.gameObject.SetActive(true);
			TextTutorial.alignment = TextAnchor.LowerCenter;
		}
		else
		{
			imgTutorial.gameObject.SetActive(false);
			TextTutorial.alignment = TextAnchor.UpperCenter;
		}

		goTutoNextButton.SetActive(true);

		if (tutorialTextListPos == 0)
		{
			goTutoBackButton.SetActive(false);
		}
	}

}
