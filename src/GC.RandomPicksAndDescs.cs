/*
 * Builds display text and random draws for the static game helper class. GetSkillDesc,
 * GetRebirthStoreDesc and GetRebirthStoreName read records from BData and replace bracketed tokens
 * in their templates with names and formatted numbers. The random properties rebuild their
 * candidate pools from BData on every read, so each read rerolls. Relic and room offers draw from
 * per-grade pools and remove each pick from its pool. Monster picks use weighted grades and widen
 * the grade range when a grade has no monsters, and level-up picks walk cumulative weights.
 * AddMWStat and GetMWStat keep a per-buff total in current.dictMWStat and refresh the defence page
 * after a change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using CALMENO;

using Random = UnityEngine.Random;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public partial class GC : MonoBehaviour
{
	#region game

	/// <summary>
	/// Builds a skill's tooltip text from SkillData.strDesc in three passes: an optional type tag
	/// line, buff tokens swapped for orange localized buff names, then numeric tokens. fDmg scales
	/// only the [VATK] value; every other token prints the record's own numbers.
	/// </summary>
	public static string GetSkillDesc(SkillKey eID, float fDmg = 1f)
	{
		SkillData data = BData.GetSkill(eID);

		string strDesc = string.Empty;

		// Skills whose eType is eNone get no tag; all others get the localized UI0340 text in
		// parentheses on its own line above the description.
		if (data.eType != SkillType.eNone)
		{
			strDesc += "(" + BData.GetStrings("UI0340") + ")\n";
		}

        strDesc += data.strDesc;

        // Every buff in dictBuff is tried against the text; Replace on a token that is absent
        // leaves the string unchanged.
        List<BuffData> listBuffData = new List<BuffData>(BData.dictBuff.Values);

		for (int i = 0; i < listBuffData.Count; i++)
		{
			strDesc = strDesc.Replace(listBuffData[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuffData[i].strName) + "</color>");
		}

		// N0 prints a whole number with group separators. The attack-factor suffix appears only
		// for a positive fAtkFac, e.g. damage 120 with factor 0.5 gives "120(+0.5" followed by the
		// UI0094 text and ")". [HEAL] uses the same fAtkFac.
		strDesc = strDesc.Replace("[DMG]", data.fDamage.ToString("N0") + (data.fAtkFac > 0f? "(+" + data.fAtkFac.ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
		strDesc = strDesc.Replace("[HEAL]", data.fHeal.ToString("N0") + (data.fAtkFac > 0f ? "(+" + data.fAtkFac.ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
        strDesc = strDesc.Replace("[CHARGE]", data.nCharge.ToString("N0"));
        strDesc = strDesc.Replace("[REPEAT]", data.nRepeat.ToString("N0"));
        // Example: fValueAtk 1.5 with fDmg 200 prints "300(=1.5" plus the UI0094 text and ")", so
        // the scaled number comes first and the raw factor sits in the parentheses.
        strDesc = strDesc.Replace("[VATK]", (data.fValueAtk * fDmg).ToString("N0") + "(=" + data.fValueAtk.ToString("N1") + BData.GetStrings("UI0094") + ")");
		// [V1] and [V1P] share fValue01; P0 multiplies by 100 and adds a percent sign, so 0.25
		// shows as about 25%.
		strDesc = strDesc.Replace("[V1]", data.fValue01.ToString("N0") + (data.fV1LvFac > 0f ? "(+" + data.fV1LvFac.ToString("##0.0#") + BData.GetStrings("UI0123") + ")" : string.Empty));
		strDesc = strDesc.Replace("[V1P]", data.fValue01.ToString("P0"));
		strDesc = strDesc.Replace("[V2]", data.fValue02.ToString("N0"));
		strDesc = strDesc.Replace("[V2P]", data.fValue02.ToString("P0"));

		// Token names run [BV], [BV2], [BV3] and so on by index. arrBuffAtkFac is read at the same
		// index, so it must be at least as long as arrBuffValue. These values use the default
		// ToString, not N0.
		for (int i = 0; i < data.arrBuffValue.Length; i++)
		{
			strDesc = strDesc.Replace("[BV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", data.arrBuffValue[i].ToString() + (data.arrBuffAtkFac[i] > 0f ? "(+" + data.arrBuffAtkFac[i].ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
		}

		// Same scheme for start buffs: [SBV], [SBV2] and onward, with arrStartBuffAtkFac indexed
		// alongside arrStartBuffValue.
		for (int i = 0; i < data.arrStartBuffValue.Length; i++)
		{
			strDesc = strDesc.Replace("[SBV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", data.arrStartBuffValue[i].ToString() + (data.arrStartBuffAtkFac[i] > 0f ? "(+" + data.arrStartBuffAtkFac[i].ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
		}

		return strDesc;
	}

	/// <summary>
	/// Builds a rebirth store item's description by filling the placeholder that its sub-category
	/// uses; categories without a branch return strDesc unchanged.
	/// </summary>
	public static string GetRebirthStoreDesc(ValueKey eKey)
	{
		RebirthStoreData data = BData.GetRebirthStore(eKey);

		string strDesc = string.Empty;

		if (data.eSubCategory == RebirthStoreCategory.eDefault || data.eSubCategory == RebirthStoreCategory.eFunction)
		{
            strDesc = data.strDesc;

            // Each of the eight MW bonus experience keys names one fixed unit ID from 1001 to
            // 1008; e.g. eMWBonusExp1003 fills [UNIT_NAME] with unit 1003's name.
            switch (data.eKey)
            {
                case ValueKey.eMWBonusExp1001: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1001).strName); break;
                case ValueKey.eMWBonusExp1002: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1002).strName); break;
                case ValueKey.eMWBonusExp1003: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1003).strName); break;
                case ValueKey.eMWBonusExp1004: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1004).strName); break;
                case ValueKey.eMWBonusExp1005: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1005).strName); break;
                case ValueKey.eMWBonusExp1006: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1006).strName); break;
                case ValueKey.eMWBonusExp1007: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1007).strName); break;
                case ValueKey.eMWBonusExp1008: strDesc = strDesc.Replace("[UNIT_NAME]", BData.GetUnit(1008).strName); break;
            }

            // Matched by enum member name, so any key whose name contains eTortureBonus must hold
            // a TortureToolKey member name in strValue; Enum.Parse throws ArgumentException
            // otherwise.
            if (data.eKey.ToString().Contains("eTortureBonus"))
            {
                strDesc = strDesc.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
            }

			// [V1] prints fValue with default float formatting and [V1P] prints it as a P0
			// percent, both wrapped in yellow color tags.
			strDesc = strDesc.Replace("[V1]", "<color='yellow'>" + data.fValue + "</color>");
			strDesc = strDesc.Replace("[V1P]", "<color='yellow'>" + data.fValue.ToString("P0") + "</color>");
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockUnit)
		{
			// For unlock-unit items, fValue carries the unit ID, which is cast to short.
			strDesc = data.strDesc.Replace("[UNIT_NAME]", BData.GetUnit((short)data.fValue).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockRoom)
		{
			// Room, relic and event unlocks store the target's enum member name in strValue and
			// parse it back to look up the name.
			strDesc = data.strDesc.Replace("[ROOM_NAME]", BData.GetRoom((RoomKey)Enum.Parse(typeof(RoomKey), data.strValue)).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockRelic)
		{
			strDesc = data.strDesc.Replace("[RELIC_NAME]", BData.GetRelic((RelicKey)Enum.Parse(typeof(RelicKey), data.strValue)).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockEvent)
		{
			strDesc = data.strDesc.Replace("[EVENT_NAME]", BData.GetEvent((EventKey)Enum.Parse(typeof(EventKey), data.strValue)).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockEquip)
		{
			strDesc = data.strDesc.Replace("[EQUIPMENT_NAME]", BData.GetEquipment((short)data.fValue).strName);
		}
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkin)
        {
            strDesc = data.strName.Replace("[SKIN_NAME]", BData.GetUnitSkinData((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockTorture)
        {
            strDesc = data.strName.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
        }
        else
        {
            strDesc = data.strDesc;
        }

		return strDesc;
	}

	/// <summary>
	/// Builds the item's display name with the same token scheme as GetRebirthStoreDesc, but over a
	/// different set of branches. MW unlocks share the unit path, and world and skill unlocks are
	/// handled here. Event unlocks return the event's own name instead of filling the template.
	/// </summary>
	public static string GetRebirthStoreName(ValueKey eKey)
	{
		RebirthStoreData data = BData.GetRebirthStore(eKey);

		string strName = string.Empty;

		if (data.eSubCategory == RebirthStoreCategory.eUnlockUnit || data.eSubCategory == RebirthStoreCategory.eUnlockMW)
		{
			// fValue is the unit ID for both unlock-unit and unlock-MW items.
			strName = data.strName.Replace("[UNIT_NAME]", BData.GetUnit((short)data.fValue).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockRoom)
		{
			strName = data.strName.Replace("[ROOM_NAME]", BData.GetRoom((RoomKey)Enum.Parse(typeof(RoomKey), data.strValue)).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockRelic)
		{
			strName = data.strName.Replace("[RELIC_NAME]", BData.GetRelic((RelicKey)Enum.Parse(typeof(RelicKey), data.strValue)).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockWorld)
		{
			strName = data.strName.Replace("[WORLD_NAME]", BData.GetWorld((WorldKey)Enum.Parse(typeof(WorldKey), data.strValue)).strName);
		}
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockEvent)
		{
			strName = BData.GetEvent((EventKey)Enum.Parse(typeof(EventKey), data.strValue)).strName;
		}
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockTorture)
        {
            strName = data.strName.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == RebirthStoreCategory.eDefault || data.eSubCategory == RebirthStoreCategory.eFunction)
        {
            strName = data.strName;

            // Same fixed unit-ID mapping and torture-name rule as in the description builder.
            switch (data.eKey)
            {
                case ValueKey.eMWBonusExp1001: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1001).strName); break;
                case ValueKey.eMWBonusExp1002: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1002).strName); break;
                case ValueKey.eMWBonusExp1003: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1003).strName); break;
                case ValueKey.eMWBonusExp1004: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1004).strName); break;
                case ValueKey.eMWBonusExp1005: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1005).strName); break;
                case ValueKey.eMWBonusExp1006: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1006).strName); break;
                case ValueKey.eMWBonusExp1007: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1007).strName); break;
                case ValueKey.eMWBonusExp1008: strName = strName.Replace("[UNIT_NAME]", BData.GetUnit(1008).strName); break;
            }

            if (data.eKey.ToString().Contains("eTortureBonus"))
            {
                strName = strName.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
            }
        }
		else if (data.eSubCategory == RebirthStoreCategory.eUnlockEquip)
		{
			strName = data.strName.Replace("[EQUIPMENT_NAME]", BData.GetEquipment((short)data.fValue).strName);
		}
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkill)
        {
            strName = data.strName.Replace("[SKILL_NAME]", BData.GetSkill((SkillKey)Enum.Parse(typeof(SkillKey), data.strValue)).strName);
        }
        else if (data.eSubCategory == RebirthStoreCategory.eUnlockSkin)
        {
            strName = data.strName.Replace("[SKIN_NAME]", BData.GetUnitSkinData((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), data.strValue)).strName);
        }
        else
        {
            strName = data.strName;
        }

		return strName;
	}

	/// <summary>
	/// Gives the defence page one relic chosen uniformly from a freshly rolled offer. Nothing
	/// happens when the offer is empty, and an eNone pick is ignored. pageDefence.obj must be set
	/// when a relic is picked.
	/// </summary>
	public static void AddRandomRelic()
	{
		// Each read of listRandomRelic rerolls, so the list is read once and reused for both Count
		// and the index.
		List<RelicKey> listRelicKey = listRandomRelic;

		if (listRelicKey.Count == 0) return;

		RelicKey eRandomRelic = listRelicKey[GC.GetRandom(0, listRelicKey.Count)];

		if (eRandomRelic != RelicKey.eNone)
		{ 
			pageDefence.obj.GetRelic(eRandomRelic);
		}
	}

	/// <summary>
	/// Rolls a relic offer with five draws from unlocked relics of grades 0 to 2. Each drawn relic
	/// is removed from its pool, so none repeats among those draws. Repeat relics are added when
	/// too few were drawn.
	/// </summary>
	public static List<RelicKey> listRandomRelic
	{
		get
		{
			List<List<RelicData>> listGradeRelicData = new List<List<RelicData>>();

			listGradeRelicData.Add(new List<RelicData>());
			listGradeRelicData.Add(new List<RelicData>());
			listGradeRelicData.Add(new List<RelicData>());

			listGradeRelicData[0].AddRange(BData.GetUnlockRelicByGrade(0));
			listGradeRelicData[1].AddRange(BData.GetUnlockRelicByGrade(1));
			listGradeRelicData[2].AddRange(BData.GetUnlockRelicByGrade(2));

			int[] listGrade = { 0, 1, 2 };

			byte byGrade = 0;
			
			RelicData eRandomRelic = null;

			List<RelicKey> list = new List<RelicKey>();

			for (int i = 0; i < 5; i++) 
			{
				// GetRandomGrade must return 0, 1 or 2, since the result indexes the three pools.
				byGrade = BData.GetRandomGrade(listGrade);

				// An empty chosen grade falls back to the lowest grade that still has relics. When
				// all three pools are empty the draw is skipped, so the offer can hold fewer than
				// five drawn relics.
				if (listGradeRelicData[byGrade].Count <= 0)
				{
					if (listGradeRelicData[0].Count > 0)
					{
						byGrade = 0;
					}
					else if (listGradeRelicData[1].Count > 0) 
					{
						byGrade = 1;
					}
					else if (listGradeRelicData[2].Count > 0)
					{
						byGrade = 2;
					}
					else
					{
						continue;
					}
				}

				eRandomRelic = listGradeRelicData[byGrade][GetRandom(0, listGradeRelicData[byGrade].Count)];
				list.Add(eRandomRelic.eKey);
				listGradeRelicData[byGrade].Remove(eRandomRelic);
			}

			// 일반 유물이 3개 미만이면 반복 유물을 추가한다.
			if (list.Count < 3)
			{
				// All unlocked repeat relics are appended in random order. Each pass picks a
				// remaining index with Unity's int Random.Range, whose upper bound is exclusive,
				// and removes it.
				List<RelicKey> tempList = new List<RelicKey>();
				tempList.AddRange(BData.GetUnlockRepeatRelic());

				while (tempList.Count > 0)
				{
					int nIndex = Random.Range(0, tempList.Count);
					list.Add(tempList[nIndex]);
					tempList.RemoveAt(nIndex);
				}
			}

			return list;
		}
	}

	/// <summary>
	/// Rolls up to three boss relic rewards from unlocked grade 3 relics. Dungeon-expansion relics
	/// are left out for directions where the dungeon is already at its limit.
	/// </summary>
	public static List<RelicKey> listRandomBossRelic
	{
		get
		{
			List<RelicData> listReward = new List<RelicData>();
			List<RelicKey> list = new List<RelicKey>();

			listReward.AddRange(BData.GetUnlockRelicByGrade(3));

			// When the current max X already reaches nMaxDungeonX, all three horizontal expansion
			// relics are dropped; the top and bottom relics follow the Y limits below.
			if (nMaxDungeonX <= nNowMaxDungeonX)
			{
				if (listReward.Contains(BData.GetRelic(RelicKey.eDungeonExpand)))
				{
					listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpand));
				}

				if (listReward.Contains(BData.GetRelic(RelicKey.eDungeonExpand2)))
				{
					listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpand2));
				}

				if (listReward.Contains(BData.GetRelic(RelicKey.eDungeonExpand3)))
				{
					listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpand3));
				}
			}

			if (nMaxDungeonY <= nNowMaxDungeonY)
			{
				if (listReward.Contains(BData.GetRelic(RelicKey.eDungeonExpandTop)))
				{
					listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpandTop));
				}
			}

			// The bottom check compares the other way: that relic is dropped once the current
			// minimum Y is at or below nMinDungeonY.
			if (nMinDungeonY >= nNowMinDungeonY)
			{
				if (listReward.Contains(BData.GetRelic(RelicKey.eDungeonExpandBottom)))
				{
					listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpandBottom));
				}
			}

			RelicData reward = null;

			for (int i = 0; i < 3; i++)
			{
                // The first slot is reserved for eDungeonExpand when the player lacks it and it
                // survived the limit checks. The other two expansion tiers are then taken out of
                // the pool, so the offer holds just that one horizontal expansion.
                if (i == 0 && !CheckRelic(RelicKey.eDungeonExpand) && listReward.Contains(BData.GetRelic(RelicKey.eDungeonExpand)))
                {
                    list.Add(RelicKey.eDungeonExpand);
                    listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpand));
                    listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpand2));
                    listReward.Remove(BData.GetRelic(RelicKey.eDungeonExpand3));
                }
                else
                {
                    // A slot with an empty pool adds nothing.
                    if (listReward.Count > 0)
                    {
                        reward = listReward[GetRandom(0, listReward.Count)];
                        listReward.Remove(reward);
                        list.Add(reward.eKey);
                    }
                }
			}

			// Only when no slot produced a relic does the offer fall back to every unlocked repeat
			// boss relic.
			if (list.Count < 1)
			{
				list.AddRange(BData.GetUnlockRepeatBossRelic());
			}

			return list;
		}
	}

	/// <summary>
	/// Returns one room key picked from a freshly rolled offer, so every read rerolls.
	/// </summary>
	public static RoomKey eRandomRoom
	{
		get
		{
			List<RoomKey> list = listRandomRoom;

			return list[GetRandom(0, list.Count)];
		}
	}

	/// <summary>
	/// Rolls up to five distinct rooms across grades 0 to 2, drawing only from grades that
	/// currently have rooms.
	/// </summary>
	public static List<RoomKey> listRandomRoom
	{
		get
		{
			List<List<RoomData>> listGradeRoomData = new List<List<RoomData>>();

			listGradeRoomData.Add(new List<RoomData>());
			listGradeRoomData.Add(new List<RoomData>());
			listGradeRoomData.Add(new List<RoomData>());

			List<RoomData> tempList = null;

			// Holds the grades that still have rooms and is what GetRandomRoomGrade chooses from.
			// E.g. pools of 2, 0 and 1 rooms start it as {0, 2}.
			List<int> listExistGrade = new List<int>();

			tempList = BData.GetRoomByGrade(0);
			if (tempList.Count > 0)
			{
				listGradeRoomData[0].AddRange(tempList);
				listExistGrade.Add(0);
			}

			tempList = BData.GetRoomByGrade(1);
			if (tempList.Count > 0)
			{
				listGradeRoomData[1].AddRange(tempList);
				listExistGrade.Add(1);
			}

			tempList = BData.GetRoomByGrade(2);
			if (tempList.Count > 0)
			{
				listGradeRoomData[2].AddRange(tempList);
				listExistGrade.Add(2);
			}

			byte bnGrade = 0;

			RoomData eRandomRoom = null;

			List<RoomKey> list = new List<RoomKey>();

			for (int i = 0; i < 5; i++)
			{
				// Grades are removed from listExistGrade once empty, so every pick draws a room
				// that has not been offered yet. With fewer than five rooms in total, the offer
				// stops once every grade is empty.
				if (listExistGrade.Count == 0) break;
				bnGrade = BData.GetRandomRoomGrade(listExistGrade);
				eRandomRoom = listGradeRoomData[bnGrade][GetRandom(0, listGradeRoomData[bnGrade].Count)];
				list.Add(eRandomRoom.eRoomKey);
				listGradeRoomData[bnGrade].Remove(eRandomRoom);

				if (listGradeRoomData[bnGrade].Count == 0)
				{
					listExistGrade.Remove(bnGrade);
				}
			}

			return list;
		}
	}

	/// <summary>
	/// Weighted grade roll from 0 to 4 with weights 5000 and 3500, then three rare weights that
	/// grow with nRefDay. With nRefDay 10 they are 5000, 3500, 1550, 650 and 330 (total 11030). A
	/// draw of 9000 passes the 0–5000 and 5000–8500 bands and lands in 8500–10050, giving grade 2.
	/// </summary>
	public static byte byRandomGradeForMonster
	{
		get
		{
			int[] listValue = { 5000, 3500, (1500 + (nRefDay * 5)), (600 + (nRefDay * 5)), (300 + (nRefDay * 3)) };

			// The eRareMonPro rebirth item boosts only grades 3 and 4 by its factor, which also
			// raises the total. E.g. a factor of 0.5 turns 650 into 975 and 330 into 495.
			if (CheckBuyRebirthStoreItem(ValueKey.eRareMonPro))
			{
                listValue[3] = Mathf.RoundToInt(listValue[3] * (1f + GetRebirthStoreFactor(ValueKey.eRareMonPro)));
                listValue[4] = Mathf.RoundToInt(listValue[4] * (1f + GetRebirthStoreFactor(ValueKey.eRareMonPro)));
			}

			int total = 0;

			for (int i = 0; i < listValue.Length; i++)
			{
				total += listValue[i];
			}

			int rand = GetRandom(0, total);

			int last = 0;

			for (int i = 0; i < listValue.Length; i++)
			{
				if (last <= rand && rand < last + listValue[i])
				{
					return (byte)i;
				}

				last += listValue[i];
			}

			// Reached only if the draw falls outside every band.
			return 0;
		}
	}

	/// <summary>
	/// Returns the monsters of the rolled grade. When none exist, the range widens to grades 0
	/// through the rolled grade plus i, capped at 4, growing by one each pass. E.g. a rolled grade
	/// 2 with no monsters tries 0–2, then 0–3, then 0–4.
	/// </summary>
	public static List<UnitData> listRandomMonster
	{
		get
		{
			byte byGrade = byRandomGradeForMonster;

			List<UnitData> list = BData.GetMonsterByGrade(byGrade, byGrade);

            int i = 0;

            while (list.Count == 0)
            {
                byte byTempGrade = (byte)((byGrade + i) > 4 ? 4 : byGrade + i);

                list = BData.GetMonsterByGrade(0, byTempGrade);
                i++;
            }

            return list;
		}
	}

	/// <summary>
	/// Uniform pick of one monster ID from that list; each read rolls the grade again.
	/// </summary>
	public static short sRandomMonster
	{
		get
		{
			List<UnitData> list = listRandomMonster;

            return list[GetRandom(0, list.Count)].sID;
		}
	}

	/// <summary>
	/// Collects the IDs of rare monsters. The loop first asks for grades 3 to 4 and, while nothing
	/// is found, lowers the bottom grade by one each pass down to 0, e.g. 3–4 and then 2–4.
	/// </summary>
	public static List<short> listRandomRareMonster
	{
		get
		{
			List<short> list = new List<short>();

			List<UnitData> dataList = BData.GetMonsterByGrade(3, 4);

            int i = 0;

            while (list.Count == 0)
            {
                byte byGrade = (byte)((3 - i) < 0 ? 0 : (3 - i));

                dataList = BData.GetMonsterByGrade(byGrade, 4);

                for (int j = 0; j < dataList.Count; j++)
                {
                    list.Add(dataList[j].sID);
                }

                i++;
            }

			return list;
		}
	}

	/// <summary>
	/// Rolls a promotion grade from the distinct grades below 4 among the player's monsters. The
	/// grades are passed to GetRandomGrade in the order they are first seen.
	/// </summary>
	public static byte byRandomPromotion
	{
		get
		{
			List<PlayerMonsterData> list = GetPlayerMonsterList(true);

			List<int> listRate = new List<int>();

			for (int i = 0; i < list.Count; i++)
			{
				if (!listRate.Contains(list[i].byGrade) && list[i].byGrade < 4)
				{
					listRate.Add((int)list[i].byGrade);
				}
			}

			int[] listTemp = listRate.ToArray();

			return BData.GetRandomGrade(listTemp);
		}
	}

    /// <summary>
    /// Adds nValue to the buff's running MW stat total; a negative value subtracts, and an absent
    /// key starts at 0. When the defence page exists, it then re-reads and refreshes the MW unit's
    /// stats and the top bar, so the change shows at once.
    /// </summary>
    public static void AddMWStat(BuffKey eID, int nValue)
    {
        if (!current.dictMWStat.ContainsKey(eID)) current.dictMWStat.Add(eID, 0);
        current.dictMWStat[eID] += nValue;

        if (pageDefence.obj != null)
        {
            if (pageDefence.obj.MWUnit != null)
            {
                pageDefence.obj.MWUnit.GetStat();
                pageDefence.obj.MWUnit.RefreshStat();
            }

            pageDefence.obj.RefreshTopBar();
        }
    }

    /// <summary>
    /// An absent buff reads as 0, matching the start value that AddMWStat uses.
    /// </summary>
    public static int GetMWStat(BuffKey eID)
    {
        if (current.dictMWStat.ContainsKey(eID)) return current.dictMWStat[eID];

        return 0;
    }

        /// <summary>
        /// Weighted pick over current.listLevelUp using each entry's nRate, with bands cut from the
        /// top. With rates 10, 20 and 30 (total 60), the first entry owns 50–60, the second 30–50
        /// and the third 0–30, so a draw of 35 returns the second.
        /// </summary>
        public static LevelUpKey eRandomLevelUpKey
    {
        get
        {
            int nTotal = 0;

            for (int i = 0; i < current.listLevelUp.Count; i++)
            {
                nTotal += BData.GetLevelUp(current.listLevelUp[i]).nRate;
            }

            int nRand = GetRandom(0, nTotal);

            for (int i = 0; i < current.listLevelUp.Count; i++)
            {
                if (nRand < nTotal && nRand >= nTotal - BData.GetLevelUp(current.listLevelUp[i]).nRate)
                {
                    return current.listLevelUp[i];
                }

                nTotal -= BData.GetLevelUp(current.listLevelUp[i]).nRate;
            }

            // Fallback when no band matches, including an empty list or a zero total.
            return LevelUpKey.eLVHP1;
        }
    }

    /// <summary>
    /// Same weighted pick with the four skill level-ups left out. It works on a copy, so
    /// current.listLevelUp is not changed.
    /// </summary>
    public static LevelUpKey eRandomLevelUpKeyNoSkill
    {
        get
        {
            int nTotal = 0;

            List<LevelUpKey> list = new List<LevelUpKey>();
            list.AddRange(current.listLevelUp);

            // List.Remove drops only the first match, so a skill key listed twice would keep one
            // copy in the pool.
            list.Remove(LevelUpKey.eLVSKILL1);
            list.Remove(LevelUpKey.eLVSKILL2);
            list.Remove(LevelUpKey.eLVSKILL3);
            list.Remove(LevelUpKey.eLVSKILL4);

            for (int i = 0; i < list.Count; i++)
            {
                nTotal += BData.GetLevelUp(list[i]).nRate;
            }

            int nRand = GetRandom(0, nTotal);

            for (int i = 0; i < list.Count; i++)
            {
                if (nRand < nTotal && nRand >= nTotal - BData.GetLevelUp(list[i]).nRate)
                {
                    return list[i];
                }

                nTotal -= BData.GetLevelUp(list[i]).nRate;
            }

            return LevelUpKey.eLVHP1;
        }
    }

    /// <summary>
    /// Returns quest progress as a fraction from 0 to 1: GetQuestStatus over the target in listMax
    /// for the step. An nStep of -1 means the player's completed step, and steps past the end reuse
    /// the last target. E.g. listMax {10, 50} at step 1 with status 20 gives 0.4, and step 5 uses
    /// 50.
    /// </summary>
    public static float CheckQuest(QuestData dataQuest, int nStep = -1)
    {
        float fProgress = 0f;

        nStep = nStep == -1 ? GetPlayerQuestCompleteStep(dataQuest.eType) : nStep;

        int nLastStep = nStep >= dataQuest.listMax.Count ? dataQuest.listMax[dataQuest.listMax.Count - 1] : dataQuest.listMax[nStep];

        int nTemp = GetQuestStatus(dataQuest);

        // A status of 0 or less gives 0. A positive status over a zero target divides to infinity,
        // which the clamp below turns into 1.
        fProgress = nTemp > 0 ? (float)nTemp / (float)nLastStep : 0;

        return fProgress > 1 ? 1 : fProgress;
    }

#endregion
}
