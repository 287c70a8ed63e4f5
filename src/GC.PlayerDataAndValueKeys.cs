/*
 * Creates and registers the player's monsters, prisoners, equipment and dungeon grid cells, levels
 * monsters, rooms and rebirth ranks against fixed experience curves, and keeps keyed values and
 * rebirth-store purchases. New records get IDs from counters incremented through AddLong, so each
 * call hands out the previous counter value plus one, and are then added to the collections on
 * GC.current. Experience is first added to nNewExp, and the AutoLevelUp loops then spend it one
 * level at a time. Int, long and float values are written both to dictionaries on current and to
 * ObscuredPrefs, but are read back only from ObscuredPrefs, while bools live only in the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using CALMENO;

public partial class GC : MonoBehaviour
{
	/// <summary>
	/// Builds a monster record without registering it, so uID stays 0 until CreateNewPlayerMonster
	/// assigns one.
	/// </summary>
	public static PlayerMonsterData GetNewPlayerMonsterData(short sID, long uBatchArea = 0, int nGrade = -1, List<SkillKey> listSkill = null, long nExp = -1, bool bCulture = false, int nFixUpg = -1, int nUpgrade = 0)
	{
		bool bUpgrade = false;
		PlayerMonsterData pData = new PlayerMonsterData();
		UnitData unitData = BData.GetUnit(sID);

		// Units whose grade is below nBossBattle roll the random upgrade; GetRandom(0, 100) < 20
		// passes on about one call in five.
		if (unitData.byGrade < nBossBattle && GetRandom(0, 100) < 20)
		{	// 20% 강화
			bUpgrade = true;
		}

		// A fixed value overrides the roll: 0 forces no upgrade, and any other value except -1
		// forces one.
		if (nFixUpg != -1)
		{
			bUpgrade = nFixUpg == 0 ? false : true;			
		}

		pData.sID = sID;
		if (listSkill == null)
		{
			pData.listSkill.AddRange(unitData.listStartSkill);
		}
		else
		{
			pData.listSkill.AddRange(listSkill);
		}
		
		pData.uBattleArea = uBatchArea;
		pData.nLevel = 0;
		pData.bUpgrade = bUpgrade;
		pData.nUpgrade = nUpgrade;
		// The default starting exp scales with nRefDay; for example, nRefDay 10 gives a random
		// value from 5 to 10, rounded and multiplied by 100, so 500 to 1000.
		pData.nNewExp = nExp == -1 ? Mathf.RoundToInt(GetRandom(nRefDay * 0.5f, nRefDay)) * 100 : nExp;
		pData.nGrade = nGrade < 0 ? BData.GetUnit(sID).byGrade : nGrade;

		// Spends the starting exp on as many levels as it covers and keeps the remainder in
		// nNewExp.
		AutoLevelUpMonster(pData);

		if (bCulture)
		{
			// Adds one extra level per rounded fValue1 of each hatchery room plus the
			// rebirth-store egg level factor.
			int nCulture = 0;
			List<PlayerAreaData> listArea = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
			for (int i = 0; i<listArea.Count; i++)
			{
				if (listArea[i].eRoomID != RoomKey.eHatchery)
				{
					continue;
				}

				nCulture += Mathf.RoundToInt(listArea[i].fValue1);
			}

			nCulture += (int)GetRebirthStoreFactor(ValueKey.eEggMonsterLv);

			for (int i = 0; i<nCulture; i++)
			{
				// Each pass grants exactly the cost of the current level, so the pass adds one
				// level and leaves the leftover exp untouched; because uID is still 0,
				// LevelUpPlayerMonster learns nothing.
				pData.nNewExp += CalcNeedExpMonster(pData.nLevel, pData.byGrade);
				LevelUpPlayerMonster(pData, true);
			}
		}			

		return pData;
	}
	
	/// <summary>
	/// Registers a built monster under a new ID; Dictionary.Add throws if that ID is already
	/// present.
	/// </summary>
	public static long CreateNewPlayerMonster(PlayerMonsterData pData, bool bAny = true)
	{
		PlayerMonsterData data = pData;
		UnitData unitData = BData.GetUnit(pData.sID);

		data.uID = AddLong(ValueKey.eMonsterUID);

		current.dictMonster.Add(data.uID, data);

		AddLog(LogKey.eReCultureMon);
		AddLog(LogKey.eAccMonCnt);

		if (unitData.eUnitType.Equals(UnitType.eMonGirl))
			AddLog(LogKey.eReCultureGirlMon);

		AddItemLog(ItemType.eUnit, data.sID);

		// Locked event units and locked normal units use separate unlock lists, and unlocked units
		// add nothing.
		if (unitData.bEvent && unitData.bLock)
		{
			AddUserUnlockUnitForEvent(pData.sID);
		}
		else if (!unitData.bEvent && unitData.bLock)
		{
			AddUserUnlockUnit(pData.sID);
		}

		// bAny is false when a caller shows its own effect, as ChangePlayerMonster does.
		if (bAny)
		{
			pageDefence.obj.ShowAcquireMonster(data);
		}

		return data.uID;
	}

	public static void CreateNewPlayerPrisoner(short sID, float fDmgRate = 0)
	{
		PlayerPrisonerData data = new PlayerPrisonerData();
		data.uID = AddLong(ValueKey.ePrisonerUID);
		data.sID = sID;
		data.isTorture = false;
		data.nMaxMental = BData.GetUnit(data.sID).nMetal;
		// The cast truncates; for example, nMaxMental 100 with fDmgRate 0.25 gives 25 damage.
		data.nDmgMental = (int)(data.nMaxMental * fDmgRate);

		current.dictPrisoner.Add(data.uID, data);
		AddItemLog(ItemType.ePrisoner, sID);		
	}

	/// <summary>
	/// Picks a weighted random grade, then a random unlocked equipment of that grade, falling back
	/// to the rare list.
	/// </summary>
	public static PlayerEquipmentData CreateNewPlayerEquipment(bool bRare = false, List<short> listExcept = null)
	{
		// Index is grade: weights 1, 1, 1, 0.75, 0.5, plus 0.25 for grade 5 only when such
		// equipment is unlocked.
		List<float> listRate = new List<float>();
		
		listRate.Add(1);
		listRate.Add(1);
		listRate.Add(1);
		listRate.Add(0.75f);
		listRate.Add(0.5f);
		if (BData.GetUnlockEquipmentByGrade(5).Count > 0)
			listRate.Add(0.25f);

		// Rebirth-store factors lower the chance of the two lowest grades; a missing factor
		// returns 0 and changes nothing.
		listRate[0] -= GC.GetRebirthStoreFactor(ValueKey.eReduceEquipGrade0Rate);
		listRate[1] -= GC.GetRebirthStoreFactor(ValueKey.eReduceEquipGrade1Rate);

		float fSum = 0;
		for (int i=0; i<listRate.Count; i++)
		{
			fSum += listRate[i];
		}

		float fRan = GetRandom(0f, fSum);
		float fMaxRate = 0;
		byte nGrade = 0;

		// Walks cumulative bands; with weights 1, 1, 1, 0.75, 0.5 (sum 4.25), a roll of 3.2 lies
		// in 3 to 3.75 and picks grade 3. Weights at or below 0 are skipped, and if no band
		// matches the grade stays 0.
		for (int i=0; i<listRate.Count; i++)
		{
			if (listRate[i] <= 0)
				continue;

			if (( fMaxRate <= fRan ) && ( fRan < fMaxRate + listRate[i]))
			{
				nGrade = (byte)i;
				break;
			}
			else
				fMaxRate += listRate[i];
		}

		List<EquipmentData> listData = new List<EquipmentData>();

		if (bRare)
		{
			listData.AddRange(BData.listRareEquipment);
		}
		else
		{
            listData.AddRange(BData.GetUnlockEquipmentByGrade(nGrade));

			// Removes the excluded IDs so the pick can avoid equipment the caller lists.
			if (listExcept != null)
			{
				for (int i = 0; i < listExcept.Count; i++)
				{
					EquipmentData temp = BData.GetEquipment(listExcept[i]);
					if (listData.Contains(temp)) listData.Remove(temp);
				}
			}

			// An empty pool after filtering falls back to the rare list, so the random index below
			// has something to pick.
			if (listData.Count < 1)
				listData.AddRange(BData.listRareEquipment);
		}

		EquipmentData pData = listData[GetRandom(0, listData.Count)];		

		return GetNewPlayerEquipmentData(pData.sID);
	}

	/// <summary>
	/// Copies the equipment's single base skill unless it is eNone.
	/// </summary>
	public static PlayerEquipmentData GetNewPlayerEquipmentData(short sID)
	{
		EquipmentData data = BData.GetEquipment(sID);
		PlayerEquipmentData pData = new PlayerEquipmentData();
		pData.sID = sID;

		if (!data.skill.Equals(SkillKey.eNone))
			pData.listSkill.Add(data.skill);

		return pData;
	}

	public static void ChangePlayerMonster(PlayerMonsterData pData, short sID)
	{
		// The replacement takes the new unit's grade and start skills, the old battle area and the
		// old monster's value from GetAccuMonExp; nFixUpg is left at -1, so the upgrade is rolled
		// again.
		PlayerMonsterData newData = GetNewPlayerMonsterData(sID, pData.uBattleArea, BData.GetUnit(sID).byGrade, BData.GetUnit(sID).listStartSkill, GetAccuMonExp(pData));
		// Shown before removal, while the old record is still in dictMonster; the remove and
		// create below skip their own effects and give the new monster a new ID.
		pageDefence.obj.ShowChangeMonster(pData, newData);

		RemovePlayerMonster(pData.uID, false);
		CreateNewPlayerMonster(newData, false);
	}

	public static void RemovePlayerMonster(long uID, bool bAny = true)
	{
		if (pageDefence.obj != null && bAny)
			pageDefence.obj.ShowDisappearMonster(current.dictMonster[uID]);

		if (current.dictMonster.ContainsKey(uID))
			current.dictMonster.Remove(uID);
	}

	/// <summary>
	/// Clears the room key but keeps the blueprint entry, so the grid cell stays as an empty slot.
	/// </summary>
	public static void RemovePlayerArea (long uID, bool bAni = true, float fDelayTime = 0)
	{
		PlayerAreaData data = GetPlayerAreaData(uID);

		if (pageDefence.obj != null && bAni)
			pageDefence.obj.WaitAndActionEnter(fDelayTime, "RemoveRoom", data.copy, true);

		data.eRoomID = RoomKey.eNone;
	}

	/// <summary>
	/// The first upgrade only sets the flag; later ones raise nUpgrade until nMonUpgradableCount.
	/// </summary>
	public static void UpgradePlayerMonster(PlayerMonsterData data)
	{
		if (!data.bUpgrade)
			data.bUpgrade = true;
		else
		{
			if (data.nUpgrade < nMonUpgradableCount)
				data.nUpgrade ++;
		}
	}

	public static void UpgradePlayerAreaRoom(PlayerAreaData data)
	{
		if (!data.bRoomUpgrade)
			data.bRoomUpgrade = true;
		else
		{
			if (data.nUpgrade < nRoomUpgradableCount)
				data.nUpgrade ++;
		}
	}

	public static void AddExpPlayerMonster(PlayerMonsterData data, long nExp)
	{
		data.nNewExp += nExp;
	}

	public static void AddExpPlayerRoom(PlayerAreaData data, long nExp)
	{
		data.nNewExp += nExp;
	}

	/// <summary>
	/// Quadratic cost scaled by fMonNeedExpBonus and truncated; level 10 with bonus 1 costs 80 + 10
	/// × 11 = 190.
	/// </summary>
	public static long CalcNeedExpMonster(long nLevel, int byGrade = 0)
	{
		return (long) ((80 + nLevel * (8 + nLevel * 0.3f)) * fMonNeedExpBonus);
	}

	/// <summary>
	/// Geometric cost: nExp × fExpPow^level, so with nExp 100 and fExpPow 1.5, level 2 costs 225.
	/// </summary>
	public static long CalcNeedExpRoom(RoomKey eID, long nLevel)
	{
		return (long) (BData.GetRoom(eID).nExp * Mathf.Pow(BData.GetRoom(eID).fExpPow, nLevel));
	}

	public static long CalcNeedExpMawangRebirth(long nLevel)
	{
		// Levels below 9 use only the quadratic part (level 2 costs 3000); from level 9 a
		// multiplier L × (L − 8)² applies, so level 10 costs 33000 × 40 = 1,320,000.
		return (500 + nLevel * (750 + nLevel * 250)) * (nLevel >= 9 ? (nLevel * (nLevel - 8) * (nLevel - 8)) : 1);
	}

	public static long CalcNeedExpUserRebirth (long nLevel)
	{
		// Level 0 costs 250, and level 4 costs 250 + 4 × 550 = 2450.
		return 250 + nLevel * ( 250 + nLevel * 75);
	}

	public static void LevelUpUserRebirth()
	{
		// Rank stops rising once the relic, room and monster lock lists are all empty.
		if (BData.listLockRelic.Count == 0 && BData.listLockRoom.Count == 0 && BData.listLockMonster.Count == 0)
			return;
		
		nUserRebirthExp -= CalcNeedExpUserRebirth(GC.nUserRebirthLv);		
		GC.nUserRebirthLv ++;
	}

	public static void LevelUpMawangRebirth(PlayerRebirthData data)
	{
		// At the current mawang's maximum level nothing is deducted.
		if (data.nRebirthLv == GetMawangMaxLevel(current.eMawang))
		{
			return;
		}

		data.nExp -= CalcNeedExpMawangRebirth(data.nRebirthLv);
		data.nRebirthLv ++;
	}

	public static bool AutoLevelUpRoom(PlayerAreaData data)
	{
		bool bLevelUp = false;

		// Rooms whose base nExp is not above 0 never level; with nExp 0 the cost would be 0 and
		// the loop would never end.
		while (BData.GetRoom(data.eRoomID).nExp > 0 && data.nNewExp >= CalcNeedExpRoom(data.eRoomID, data.nLevel))
		{
			LevelUpPlayerRoom(data);
			bLevelUp = true;
		}
		
		return bLevelUp;
	}

	public static bool AutoLevelUpMonster(PlayerMonsterData data)
	{
		bool bLevelUp = false;

		while (data.nNewExp >= CalcNeedExpMonster(data.nLevel, data.byGrade))
		{
			LevelUpPlayerMonster(data);
			bLevelUp = true;
		}

		return bLevelUp;
	}

	public static void LevelUpPlayerRoom(PlayerAreaData data)
	{
		data.nNewExp -= CalcNeedExpRoom(data.eRoomID, data.nLevel);
		data.nLevel ++;
	}

	public static void LevelUpPlayerMonster(PlayerMonsterData data, bool bLearn = true)
	{
		// During the eCareMawang challenge the mawang stays at level 0 with no exp instead of
		// levelling.
		if (isPlayingChallenge( ChallengeBattleKey.eCareMawang ))
		{
			if (data == GC.current.dataMW || BData.GetUnit(data.sID).eUnitType.Equals(UnitType.eMawang))
			{
				data.nLevel = 0;
				data.nNewExp = 0;
				return;
			}
		}		

		data.nNewExp -= CalcNeedExpMonster(data.nLevel, data.byGrade);
		data.nLevel ++;
		
		if (!bLearn)
			return;

		
		// Unregistered monsters (uID 0) level without learning, which keeps
		// GetNewPlayerMonsterData from rolling skills.
		if (data.uID == 0)
			return;

		// Monsters with three or more skills draw from eRandomLevelUpKeyNoSkill instead.
		LevelUpKey eKey = data.listSkill.Count < 3 ? eRandomLevelUpKey : eRandomLevelUpKeyNoSkill;

		// Level-up keys whose integer value lies from 12 to 15 also teach a skill; every key is
		// counted in dictLevelUp.
		if ( (int)eKey >= 12 && (int)eKey <= 15 )
			LearnSkill(data);

		if (!data.dictLevelUp.ContainsKey(eKey))
			data.dictLevelUp.Add(eKey, 0);

		data.dictLevelUp[eKey]++;
	}

	public static void LearnSkill(PlayerMonsterData data)
	{
		// Removes the skills the monster already knows from listPossibleSkill, then appends a
		// random remaining one.
		List<SkillKey> listSkill = GC.listPossibleSkill;

		for (int i=0; i<data.listSkill.Count; i++)
		{
			listSkill.Remove(data.listSkill[i]);
		}

		data.listSkill.Add(listSkill[GetRandom(0, listSkill.Count)]);
	}

	public static void UpgradePlayerMonster(long uID)
	{
		UpgradePlayerMonster(GetPlayerMonster(uID));
	}

	/// <summary>
	/// Adds a grid cell under a new blueprint ID, empty unless a room key is given.
	/// </summary>
	public static long SetAreaBlueprint(int nGridX, int nGridY, RoomKey eRoomKey = RoomKey.eNone)
	{
		PlayerAreaData data = new PlayerAreaData();
		data.uID = AddLong(ValueKey.eBluePrintUID);
		data.nGridX = nGridX;
		data.nGridY = nGridY;
		data.eRoomID = eRoomKey;

		current.dictAreaBlueprint.Add(data.uID, data);

		return data.uID;
	}

	public static List<long> GetAreaByRoomType(RoomType eType)
	{
		List<PlayerAreaData> listTemp = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
		List<long> listArea = new List<long>();

		for (int i=0; i<listTemp.Count; i++)
		{
			if (BData.GetRoom(listTemp[i].eRoomID).eRoomType.Equals(eType))
				listArea.Add(listTemp[i].uID);
		}

		return listArea;
	}

	/// <summary>
	/// Adds a column one past the largest X for every row in use and moves the dark road one
	/// further; the ePoorTenant challenge turns this off.
	/// </summary>
	public static void PlayerDungeonExpand()
	{
		if (isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
			return;
		
		List<int> listTarget = new List<int>();
		int nMaxNum = 0;
		long uDarkRoadUIC = 0;

		List<PlayerAreaData> source = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
		// The dark road is left out of the scan so its position doesn't count as the dungeon's
		// width.
		for (int i=0; i<source.Count; i++)
		{
			if (source[i].eRoomID.Equals(RoomKey.eDarkRoad))
			{
				uDarkRoadUIC = source[i].uID;
				continue;
			}

			if (nMaxNum < source[i].nGridX)
				nMaxNum = source[i].nGridX;

			if (!listTarget.Contains(source[i].nGridY))
				listTarget.Add(source[i].nGridY);
		}

		// No growth once the widest column already equals nMaxDungeonX.
		if (nMaxNum == nMaxDungeonX) return;

		for (int i=0; i<listTarget.Count; i++)
		{
			// For example, columns 0 to 3 with rows {0, 1} add cells (4, 0) and (4, 1), and the
			// dark road moves to X 5.
			SetAreaBlueprint(nMaxNum + 1, listTarget[i]);
		}

		PlayerAreaData temp = GetPlayerAreaData(uDarkRoadUIC);
		temp.nGridX = nMaxNum + 2;
		current.dictAreaBlueprint[uDarkRoadUIC] = temp;

		if (pageDefence.obj != null)
			pageDefence.obj.RefreshDungeon(true);
	}

	/// <summary>
	/// The sign of nSize picks the direction: negative finds the lowest row and adds below it,
	/// positive the highest row and adds above it.
	/// </summary>
	public static void PlayerDungeonExpandVertical(int nSize)
	{
		if (isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
			return;
		
		List<int> listTarget = new List<int>();
		int nMaxNum = 0;
		long uDarkRoadUIC = 0;

		List<PlayerAreaData> source = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
		for (int i=0; i<source.Count; i++)
		{
			if (source[i].eRoomID.Equals(RoomKey.eDarkRoad))
			{
				uDarkRoadUIC = source[i].uID;
				continue;
			}

			// nMaxNum starts at 0, so the search covers row 0 as well; for example, rows −1 to 2
			// with nSize −1 add row −2.
			if (nSize < 0)
			{
				if (nMaxNum > source[i].nGridY)
					nMaxNum = source[i].nGridY;
			}
			else
			{
				if (nMaxNum < source[i].nGridY)
					nMaxNum = source[i].nGridY;				
			}

			

			if (!listTarget.Contains(source[i].nGridX))
				listTarget.Add(source[i].nGridX);
		}

		// Stops at nMaxDungeonY when growing upward and at nMinDungeonY otherwise; unlike the
		// horizontal expand, the dark road isn't moved.
		if (nMaxNum == (nSize > 0 ? nMaxDungeonY : nMinDungeonY)) return;

		for (int i=0; i<listTarget.Count; i++)
		{
			SetAreaBlueprint(listTarget[i], nMaxNum + nSize);
		}

		if (pageDefence.obj != null)
			pageDefence.obj.RefreshDungeon(true);
	}

    public static int AddInt(ValueKey eKey, int nValue = 1)
    {
        // Reads the current value from ObscuredPrefs rather than the dictionary; for example, a
        // stored 5 with nValue 2 writes 7 to both.
        return SetInt(eKey, GetInt(eKey) + nValue);
    }
	public static int SetInt(ValueKey eKey, int nValue)
	{
		if (!current.dictIntValues.ContainsKey(eKey))
			current.dictIntValues.Add(eKey, 0);

		current.dictIntValues[eKey] = nValue;

		// The prefs key is "CryptInt" plus the enum name, so renaming a ValueKey changes which
		// pref is read.
		ObscuredPrefs.SetInt("CryptInt" + eKey.ToString(), nValue);		

		return nValue;
	}

	public static int GetInt(ValueKey eKey)
	{
        return ObscuredPrefs.GetInt("CryptInt" + eKey.ToString());
    }

	/// <summary>
	/// Bools are kept only in dictBoolValues; a missing key reads as false.
	/// </summary>
	public static bool GetBool(ValueKey eKey)
	{
		if (!current.dictBoolValues.ContainsKey(eKey))
		{
            return false;
		}

		return current.dictBoolValues[eKey];
	}

	public static bool SetBool(ValueKey eKey, bool bBool)
	{	
		if (!current.dictBoolValues.ContainsKey(eKey))
			current.dictBoolValues.Add(eKey, false);

		current.dictBoolValues[eKey] = bBool;

		return bBool;
	}

    public static long AddLong(ValueKey eKey, long uValue = 1)
    {
        // Used as the ID counter: each call returns the previous stored value plus one.
        return SetLong(eKey, GetLong(eKey) + uValue);
    }
    
	public static long SetLong(ValueKey eKey, long uValue)
	{
		if (!current.dictLongValues.ContainsKey(eKey))
			current.dictLongValues.Add(eKey, 0);
		
		current.dictLongValues[eKey] = uValue;

		ObscuredPrefs.SetLong("CryptLong" + eKey.ToString(), uValue);
		
		return uValue;
	}
	
	public static long GetLong(ValueKey eKey)
	{
		return ObscuredPrefs.GetLong("CryptLong" + eKey.ToString());
	}
    
    public static float AddFloat(ValueKey eKey, float fValue)
    {
        return SetFloat(eKey, GetFloat(eKey) + fValue);
    }
	
	public static float SetFloat(ValueKey eKey, float fValue)
	{
		if (!current.dictFloatValues.ContainsKey(eKey))
			current.dictFloatValues.Add(eKey, 0);

		current.dictFloatValues[eKey] = fValue;

		ObscuredPrefs.SetFloat("CryptFloat" + eKey.ToString(), fValue);
		
		return fValue;
	}
	
	public static float GetFloat(ValueKey eKey)
	{
		return ObscuredPrefs.GetFloat("CryptFloat" + eKey.ToString());
	}

	/// <summary>
	/// Only replaces an existing record; an unknown uID is ignored, not inserted.
	/// </summary>
	public static void SetPlayerMonsterData (PlayerMonsterData data)
	{
		if (current.dictMonster.ContainsKey(data.uID))
		{
			current.dictMonster[data.uID] = data;
		}
	}

	/// <summary>
	/// A missing factor reads as 0, which leaves the sums and subtractions that use it unchanged.
	/// </summary>
	public static float GetRebirthStoreFactor(ValueKey eKey)
	{
		if (!dictRebirthStoreFactor.ContainsKey(eKey))
		{
			return 0;
		}

		return dictRebirthStoreFactor[eKey];
	}

	/// <summary>
	/// Adds up how many times eKey was unlocked across every purchased pack.
	/// </summary>
	public static int GetRebirthStoreTotalBuyCnt (ValueKey eKey)
	{
		int nValue = 0;
		List<PlayerRebirthStoreData> listPackData = new List<PlayerRebirthStoreData>(current.dictRebirthStore.Values);
		for (int i=0; i<listPackData.Count; i++)
		{
			nValue += GetPlayerRebirthStoreDetailCnt(listPackData[i].eKey, eKey);
		}

		return nValue;
	}

	public static bool CheckBuyRebirthStoreItem(ValueKey eKey)
	{
		return GetRebirthStoreTotalBuyCnt(eKey) > 0;
	}

	/// <summary>
	/// Creates the pack record on first purchase, then saves and refreshes game data and rebirth
	/// factors.
	/// </summary>
	public static void BuyRebirthStore(ValueKey eKey, int nCnt)
	{
		PlayerRebirthStoreData pData;
		if (current.dictRebirthStore.ContainsKey(eKey))
		{
			pData = current.dictRebirthStore[eKey];
		}
		else
		{
			pData = new PlayerRebirthStoreData();
			pData.eKey = eKey;
			current.dictRebirthStore.Add(eKey, pData);
		}

		pData.nBuyCnt += nCnt;

		SaveManager.PlayerDataSave();
		BData.RefreshGameData();
		GC.RefreshRebirthStoreFactor();

		if (pageTitle.obj != null)
		{
			pageTitle.obj.InitState();
		}
	}

	public static void UnlockRebirthStoreItem(ValueKey ePackKey, ValueKey eKey, bool bRefresh = true, bool bSave = true)
	{
		PlayerRebirthStoreData pData = GC.GetPlayerRebirthStoreData(ePackKey);
		
		// Does nothing unless the pack was bought and eKey exists in the store table.
		if (pData == null)
			return;

		if (!BData.dictRebirthStore.ContainsKey(eKey))
			return;

		if (pData.dictDetail.ContainsKey(eKey))
			pData.dictDetail[eKey] ++;
		else
			pData.dictDetail.Add(eKey, 1);

		RebirthStoreData data = BData.GetRebirthStore(eKey);

		// Unit and equipment unlocks read their ID from fValue; the other kinds parse strValue
		// with Enum.Parse, which throws if the name doesn't match.
		if (data.eSubCategory == RebirthStoreCategory.eUnlockUnit)
		{
			GC.AddUserUnlockUnit((short) data.fValue);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockRoom)
		{
			GC.AddUserUnlockRoom((RoomKey) System.Enum.Parse(typeof(RoomKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockRelic)
		{
			GC.AddUserUnlockRelic((RelicKey) System.Enum.Parse(typeof(RelicKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockWorld)
		{
			GC.AddUserUnlockWorld((WorldKey) System.Enum.Parse(typeof(WorldKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockEvent)
		{
			GC.AddUserUnlockEvent((EventKey) System.Enum.Parse(typeof(EventKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eWakeMW)
		{
			GC.AddUserUnlockUnitSkin((UnitSkinKey) System.Enum.Parse(typeof(UnitSkinKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkill)
		{
			GC.AddUserUnlockUnitSkill((SkillKey) System.Enum.Parse(typeof(SkillKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockEquip)
		{
			GC.AddUserUnlockUnitEquipment((short) data.fValue);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkin)
		{
			GC.AddUserUnlockUnitSkin((UnitSkinKey) System.Enum.Parse(typeof(UnitSkinKey), data.strValue));
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockTorture)
		{
			GC.AddUserUnlockTortureTool((TortureToolKey) System.Enum.Parse(typeof(TortureToolKey), data.strValue));
		}

		// bSave and bRefresh let a caller that unlocks several items save and refresh once at the
		// end.
		if (bSave)
			SaveManager.PlayerDataSave();

		if (bRefresh)
		{
			BData.RefreshGameData();
			BData.ResetMWUnlockItem();
			GC.RefreshRebirthStoreFactor();
		}
		
		// These keys change what the title page offers, so it is re-initialised.
		if (eKey == ValueKey.eSuccessionMon
			|| eKey == ValueKey.eSuccessionMon2
			|| eKey == ValueKey.eSuccessionMon3
			|| eKey == ValueKey.eSuccessionRoom
			|| eKey == ValueKey.eSuccessionRoom2
			|| eKey == ValueKey.eSuccessionRoom3
			|| eKey == ValueKey.eMonsterBan
			|| eKey == ValueKey.eMonsterContainer
			|| eKey == ValueKey.eMonsterContainer2
			|| eKey == ValueKey.eRoomContainer
			|| eKey == ValueKey.eRoomContainer2)
		{
			if (pageTitle.obj != null)
			{
				pageTitle.obj.InitState();
			}
		}
	}

	public static void RemoveRelic (RelicKey eKey)
	{
		if (current.dictRelic.ContainsKey(eKey))
		{
			current.dictRelic.Remove(eKey);
		}

		if (eKey == RelicKey.eMaxSoulInc)
		{
			// The self-assignment has an effect only if uSoul is a property; it runs that
			// assignment again now that the relic no longer counts.
			GC.uSoul = GC.uSoul;
		}
	}
}
