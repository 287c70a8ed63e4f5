/*
 * Keeps the shared game state's derived tables for battle areas, books, prisoners, torture
 * sessions, prices and sort options, all through static members that act on GC.current, BData and
 * other static tables. Battle areas are rebuilt from the player's area blueprints, then room
 * effects are layered onto each area and its neighbours before each area is finalised. Books move
 * from acquisition through repeated reads to a completion that grants rewards, and each read
 * refreshes the level-up list, global bonus and description cache. A torture session flags a
 * monster and a prisoner as busy until it ends, and the end of a session applies mental damage and
 * records which effect that hero has experienced.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GC : MonoBehaviour
{
	/// <summary>
	/// Rebuilds every battle area from scratch, so it must be rerun whenever blueprints, adjacency,
	/// prisoners or book reads change. Flat bonuses add while rate bonuses multiply, so several
	/// rooms of the same kind stack.
	/// </summary>
	public static void RefreshBattleArea()
	{
		GC.dictBattleArea.Clear();
		// Taken once before the loops so that every prison-battle room scales by the same prisoner
		// count.
		float fPrisonerCount = (float)GC.current.dictPrisoner.Count;
		CALMENO.BattleAreaData data;
		foreach (KeyValuePair<long, CALMENO.PlayerAreaData> keyValuePair in GC.current.dictAreaBlueprint)
		{
			data = GC.CreateNewBattleArea(keyValuePair.Value);
			GC.dictBattleArea.Add(data.uID, data);
		}
		List<long> list = new List<long>();
		// Only areas with an entry in dictAdjacentArea get book trap bonuses, their own room
		// effect and the neighbour pass; other areas keep the values CreateNewBattleArea gave
		// them.
		foreach (KeyValuePair<long, CALMENO.BattleAreaData> keyValuePair2 in GC.dictBattleArea)
		{
			if (GC.dictAdjacentArea.ContainsKey(keyValuePair2.Key))
			{
				data = GC.dictBattleArea[keyValuePair2.Key];
				CALMENO.BattleAreaData value = keyValuePair2.Value;
				// Book trap bonuses scale with completed reads of each trap book, for example 2
				// clears of a book whose fValue is 0.1 add 0.2.
				value.fBurnBonus = (float)value.fBurnBonus + GC.GetBookReadValue(CALMENO.BookKey.eTrapBurn);
				CALMENO.BattleAreaData value2 = keyValuePair2.Value;
				value2.fShockBonus = (float)value2.fShockBonus + GC.GetBookReadValue(CALMENO.BookKey.eTrapShock);
				CALMENO.BattleAreaData value3 = keyValuePair2.Value;
				value3.fPoisonBonus = (float)value3.fPoisonBonus + GC.GetBookReadValue(CALMENO.BookKey.eTrapPoison);
				CALMENO.BattleAreaData value4 = keyValuePair2.Value;
				value4.fSlowBonus = (float)value4.fSlowBonus + GC.GetBookReadValue(CALMENO.BookKey.eTrapSlow);
				switch (keyValuePair2.Value.eRoomID)
				{
				case CALMENO.RoomKey.eArena:
					data.fMonsterAtkBonus = (float)data.fMonsterAtkBonus + (float)keyValuePair2.Value.fValue1;
					break;
				case CALMENO.RoomKey.eBarrier:
					data.fMonsterDefBonus = (float)data.fMonsterDefBonus + (float)keyValuePair2.Value.fValue1;
					break;
				case CALMENO.RoomKey.eSwordShield:
					data.fMonsterAtkBonus = (float)data.fMonsterAtkBonus + (float)keyValuePair2.Value.fValue1;
					data.fMonsterDefBonus = (float)data.fMonsterDefBonus + (float)keyValuePair2.Value.fValue2;
					break;
				case CALMENO.RoomKey.eGiant:
				case CALMENO.RoomKey.eDoubleGiant:
				case CALMENO.RoomKey.eTripleGiant:
					data.fMonsterHPBonusRate = (float)data.fMonsterHPBonusRate * (float)keyValuePair2.Value.fValue1;
					data.fMonsterAtkBonusRate = (float)data.fMonsterAtkBonusRate * (float)keyValuePair2.Value.fValue2;
					break;
				case CALMENO.RoomKey.eHugeRoom:
					data.fMonsterHPBonusRate = (float)data.fMonsterHPBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
					break;
				case CALMENO.RoomKey.eSmashBattle:
					data.fMonsterHPBonusRate = (float)data.fMonsterHPBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
					data.fMonsterAtkBonusRate = (float)data.fMonsterAtkBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
					break;
				case CALMENO.RoomKey.eAbsolute:
					data.fMonsterHPBonusRate = (float)data.fMonsterHPBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
					data.fMonsterAtkBonusRate = (float)data.fMonsterAtkBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
					data.fMonsterDefBonusRate = (float)data.fMonsterDefBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
					data.fMonsterAspBonusRate = (float)data.fMonsterAspBonusRate + (float)keyValuePair2.Value.fValue1;
					break;
				// Scales with prisoners held: with fValue2 = 0.05 and 4 prisoners each rate is
				// multiplied by 1 + 0.05 * 4 = 1.2.
				case CALMENO.RoomKey.ePrisonBattle1:
				case CALMENO.RoomKey.ePrisonBattle2:
					data.fMonsterHPBonusRate = (float)data.fMonsterHPBonusRate * (1f + (float)keyValuePair2.Value.fValue2 * fPrisonerCount);
					data.fMonsterAtkBonusRate = (float)data.fMonsterAtkBonusRate * (1f + (float)keyValuePair2.Value.fValue2 * fPrisonerCount);
					data.fMonsterDefBonusRate = (float)data.fMonsterDefBonusRate * (1f + (float)keyValuePair2.Value.fValue2 * fPrisonerCount);
					break;
				case CALMENO.RoomKey.eBattle:
					data.fMonsterHPBonus = (float)data.fMonsterHPBonus + (float)keyValuePair2.Value.fValue1;
					break;
				case CALMENO.RoomKey.eHaste:
					data.fMonsterAspBonusRate = (float)data.fMonsterAspBonusRate + (float)keyValuePair2.Value.fValue1;
					break;
				case CALMENO.RoomKey.eAmbush:
					data.fMonsterAtkBonus = (float)data.fMonsterAtkBonus + (float)GC.arrRoomCount[2] * (float)keyValuePair2.Value.fValue1;
					break;
				case CALMENO.RoomKey.eSolitude:
					data.fMonsterAtkBonus = (float)data.fMonsterAtkBonus + (float)(GC.arrRoomCount[1] + GC.arrRoomCount[2] + GC.arrRoomCount[3]) * (float)keyValuePair2.Value.fValue1;
					break;
				}
				// Second pass: this area's room affects each listed neighbour instead of itself.
				// Each neighbour id must already be a key of dictBattleArea, or the indexer
				// throws.
				list = GC.dictAdjacentArea[keyValuePair2.Key];
				for (int i = 0; i < list.Count; i++)
				{
					data = GC.dictBattleArea[list[i]];
					switch (keyValuePair2.Value.eRoomID)
					{
					case CALMENO.RoomKey.eRevenge:
						data.fHitDmgToRage = (float)data.fHitDmgToRage + (float)keyValuePair2.Value.fValue1;
						break;
					case CALMENO.RoomKey.eBloodShield:
						data.fAtkDmgToArmor = (float)data.fAtkDmgToArmor + (float)keyValuePair2.Value.fValue1;
						break;
					case CALMENO.RoomKey.eFlameBlossom:
						data.fBurnBonus = (float)data.fBurnBonus + (float)keyValuePair2.Value.fValue1;
						break;
					case CALMENO.RoomKey.ePoisonousWeed:
						data.fPoisonBonus = (float)data.fPoisonBonus + (float)keyValuePair2.Value.fValue1;
						break;
					case CALMENO.RoomKey.eThunderBlossom:
						data.fShockBonus = (float)data.fShockBonus + (float)keyValuePair2.Value.fValue1;
						break;
					case CALMENO.RoomKey.eSpecialOperation:
						data.fTrapDmgBonus = (float)data.fTrapDmgBonus + (float)keyValuePair2.Value.fValue1;
						break;
					case CALMENO.RoomKey.eBlacksmith:
						data.fMonsterAtkBonusRate2 = (float)data.fMonsterAtkBonusRate2 + (float)keyValuePair2.Value.fValue1;
						break;
					// ePrisonBattle2 also buffs every neighbour by the same prisoner-scaled factor
					// it applies to itself.
					case CALMENO.RoomKey.ePrisonBattle2:
						data.fMonsterDefBonusRate = (float)data.fMonsterDefBonusRate * (1f + (float)keyValuePair2.Value.fValue2 * fPrisonerCount);
						data.fMonsterAtkBonusRate = (float)data.fMonsterAtkBonusRate * (1f + (float)keyValuePair2.Value.fValue2 * fPrisonerCount);
						data.fMonsterHPBonusRate = (float)data.fMonsterHPBonusRate * (1f + (float)keyValuePair2.Value.fValue2 * fPrisonerCount);
						break;
					case CALMENO.RoomKey.eFoundry:
						data.fMonsterDefBonusRate = (float)data.fMonsterDefBonusRate * (1f + (float)keyValuePair2.Value.fValue1);
						break;
					}
				}
			}
		}
		// Finalisation runs only after every area has received all self and neighbour
		// contributions, so no area is calculated from partial bonuses.
		foreach (KeyValuePair<long, CALMENO.BattleAreaData> keyValuePair3 in GC.dictBattleArea)
		{
			GC.CalcBattleArea(keyValuePair3.Value);
		}
	}

	/// <summary>
	/// True only in challenge mode and only for the given challenge key.
	/// </summary>
	public static bool isPlayingChallenge(CALMENO.ChallengeBattleKey ekey)
	{
		return GC.current.eBattleMode == CALMENO.BattleMode.eChallenge && GC.current.eChallengeBatteKey == ekey;
	}

	/// <summary>
	/// Recomputes store factors as purchase count times per-unit value, for example 3 buys at
	/// fValue 0.05 give 0.15. Only the eNormal and eFunction categories are included, and Add
	/// throws if two of them share an eKey.
	/// </summary>
	public static void RefreshRebirthStoreFactor()
	{
		GC.dictRebirthStoreFactor.Clear();
		List<CALMENO.RebirthStoreData> list = new List<CALMENO.RebirthStoreData>(BData.dictRebirthStore.Values);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].eCategory == CALMENO.RebirthStoreCategory.eNormal || list[i].eCategory == CALMENO.RebirthStoreCategory.eFunction)
			{
				float value = (float)GC.GetRebirthStoreTotalBuyCnt(list[i].eKey) * list[i].fValue;
				GC.dictRebirthStoreFactor.Add(list[i].eKey, value);
			}
		}
		// The weight table is recreated on each call, so repeated refreshes never compound the
		// bonus below.
		BData.aryRoomGradeRate = new int[]
		{
			100,
			35,
			10,
			3,
			1
		};
		// Every grade gets the same rounded bonus: a factor of 2.4 adds 2 and turns the table into
		// 102, 37, 12, 5, 3.
		for (int j = 0; j < BData.aryRoomGradeRate.Length; j++)
		{
			BData.aryRoomGradeRate[j] += Mathf.RoundToInt(GC.GetRebirthStoreFactor(CALMENO.ValueKey.eRareRoomPro));
		}
	}

	/// <summary>
	/// Ignores eNone. A book that is already owned keeps its progress, but the able-book list is
	/// refreshed in either case.
	/// </summary>
	public static void AddBook(CALMENO.BookKey eKey, int nPreRead = 0)
	{
		if (eKey == CALMENO.BookKey.eNone)
		{
			return;
		}
		if (!GC.current.dictBook.ContainsKey(eKey))
		{
			GC.current.dictBook.Add(eKey, new CALMENO.PlayerBookData
			{
				eKey = eKey,
				nReadClearCnt = 0,
				nTotalReadCnt = nPreRead
			});
			// The acquisition popup plays only while the defence page exists, so books can be
			// added without that UI.
			if (pageDefence.obj != null)
			{
				pageDefence.obj.bGetRelicAni = true;
				pageDefence.obj.itemGetRelic.ShowBookAcquired(eKey);
			}
		}
		BData.RefreshAbleBook();
	}

	/// <summary>
	/// Returns 0 if the player does not own the book, 1 if the world's fail chance blocks the read
	/// (nothing changes and no refresh runs), and 2 otherwise.
	/// </summary>
	public static int ReadBook(CALMENO.BookKey eKey, bool bFinish = false)
	{
		CALMENO.PlayerBookData data = null;
		if (GC.current.dictBook.ContainsKey(eKey))
		{
			data = GC.current.dictBook[eKey];
		}
		if (data == null)
		{
			return 0;
		}
		CALMENO.BookData book = BData.GetBook(eKey);
		int maxBookReadCnt = BData.GetMaxBookReadCnt(eKey, data.nReadClearCnt, false);
		if (bFinish)
		{
			// A finishing read jumps straight to the maximum, so the completion block below fires
			// if the book is not already fully read.
			data.nTotalReadCnt = maxBookReadCnt;
		}
		else
		{
			if (GC.CheckPlayerWorld(CALMENO.WorldKey.eFailReadBook) && GC.GetWorldValue(CALMENO.WorldKey.eFailReadBook) > GC.GetRandom(0f, 1f))
			{
				return 1;
			}
			// Progress is truncated to an int: a double-read value of 1 adds 2, but 0.5 still adds
			// only 1. The sum is then clamped to the maximum.
			data.nTotalReadCnt += (int)(1f * (1f + GC.GetWorldValue(CALMENO.WorldKey.eDoubleReadBook)));
			if (data.nTotalReadCnt > maxBookReadCnt)
			{
				data.nTotalReadCnt = maxBookReadCnt;
			}
		}
		// The relic is consumed by the first read that happens while it is active, including a
		// finishing read.
		if (GC.CheckRelic(CALMENO.RelicKey.eCompleteNextRead))
		{
			data.nTotalReadCnt = maxBookReadCnt;
			GC.InActiveRelic(CALMENO.RelicKey.eCompleteNextRead);
		}
		if (GC.CheckRelic(CALMENO.RelicKey.eReadAddMWLv))
		{
			// Grants exactly the experience needed for the current level on every successful read.
			GC.current.dataMW.nNewExp += GC.CalcNeedExpMonster((int)GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);
			GC.LevelUpPlayerMonster(GC.current.dataMW, false);
		}
		// Completion resets the progress counter to the value for the next clear and then
		// increments the clear count, so later reads start a new cycle.
		if (data.nTotalReadCnt >= maxBookReadCnt && !data.isAllRead)
		{
			data.nTotalReadCnt = BData.GetMaxBookReadCnt(eKey, data.nReadClearCnt, true);
			data.nReadClearCnt++;
			switch (eKey)
			{
			case CALMENO.BookKey.eSurvivalDiary1:
			case CALMENO.BookKey.eSurvivalDiary2:
			case CALMENO.BookKey.eSurvivalDiary3:
			case CALMENO.BookKey.eSurvivalDiary4:
			case CALMENO.BookKey.eSurvivalDiary5:
				GC.AddMWStat(CALMENO.BuffKey.eHP, (int)book.fValue);
				break;
			case CALMENO.BookKey.eAtkIsBestDef1:
			case CALMENO.BookKey.eAtkIsBestDef2:
			case CALMENO.BookKey.eAtkIsBestDef3:
			case CALMENO.BookKey.eAtkIsBestDef4:
			case CALMENO.BookKey.eAtkIsBestDef5:
				GC.AddMWStat(CALMENO.BuffKey.eAttack, (int)book.fValue);
				break;
			case CALMENO.BookKey.eDefIsBestAtk1:
			case CALMENO.BookKey.eDefIsBestAtk2:
			case CALMENO.BookKey.eDefIsBestAtk3:
			case CALMENO.BookKey.eDefIsBestAtk4:
			case CALMENO.BookKey.eDefIsBestAtk5:
				GC.AddMWStat(CALMENO.BuffKey.eDefence, (int)book.fValue);
				break;
			case CALMENO.BookKey.eSoulSummoner:
			case CALMENO.BookKey.eUnknownCryptogram:
			case CALMENO.BookKey.eVolcanoSummonor:
			case CALMENO.BookKey.eLightningGlyph:
				// Summons the unit whose id is stored in the book's fValue. bDungeonSetToMonSet is
				// raised after the summon.
				GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData((short)book.fValue, 0L, -1, null, -1L, false, -1, 0), true);
				GC.bDungeonSetToMonSet = true;
				break;
			}
			if (GC.CheckRelic(CALMENO.RelicKey.eReadCompleteAddMonLv))
			{
				int relicValue01ToInt = GC.GetRelicValue01ToInt(CALMENO.RelicKey.eReadCompleteAddMonLv);
				// Only monsters outside torture are levelled, each one once per point of the
				// relic's value.
				List<CALMENO.PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList(true);
				for (int i = 0; i < playerMonsterList.Count; i++)
				{
					for (int j = 0; j < relicValue01ToInt; j++)
					{
						playerMonsterList[i].nNewExp += GC.CalcNeedExpMonster((int)playerMonsterList[i].nLevel, playerMonsterList[i].byGrade);
						GC.LevelUpPlayerMonster(playerMonsterList[i], true);
					}
				}
			}
		}
		// Writes the record back, and then the level-up list, global bonus and descriptions are
		// rebuilt so they reflect the new read counts.
		GC.current.dictBook[eKey] = data;
		GC.RefreshLevelUpList();
		GC.RefreshGlobalBonus();
		GC.RefreshBookDesc();
		if (bFinish && pageDefence.obj != null)
		{
			UIMgr.SetMsg(BData.GetStrings("UI0373").Replace("[V1]", book.strName), true, false, string.Empty);
		}
		return 2;
	}

	/// <summary>
	/// The four base level-up options are always offered. Each further tier appears only after its
	/// book has been completed at least once.
	/// </summary>
	public static void RefreshLevelUpList()
	{
		GC.current.listLevelUp.Clear();
		GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVHP1);
		GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVATK1);
		GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVDEF1);
		GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVSKILL1);
		if (GC.isBookRead(CALMENO.BookKey.eMWImperial1))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVATK2);
		}
		if (GC.isBookRead(CALMENO.BookKey.eMWImperial2))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVATK3);
		}
		if (GC.isBookRead(CALMENO.BookKey.eMWImperial3))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVATK4);
		}
		if (GC.isBookRead(CALMENO.BookKey.eDungeonDefence1))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVDEF2);
		}
		if (GC.isBookRead(CALMENO.BookKey.eDungeonDefence2))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVDEF3);
		}
		if (GC.isBookRead(CALMENO.BookKey.eDungeonDefence3))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVDEF4);
		}
		if (GC.isBookRead(CALMENO.BookKey.eSurvivalTraining1))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVHP2);
		}
		if (GC.isBookRead(CALMENO.BookKey.eSurvivalTraining2))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVHP3);
		}
		if (GC.isBookRead(CALMENO.BookKey.eSurvivalTraining3))
		{
			GC.current.listLevelUp.Add(CALMENO.LevelUpKey.eLVHP4);
		}
	}

	/// <summary>
	/// A missing book yields a fresh zeroed record that is not stored, so changes to it are lost.
	/// </summary>
	public static CALMENO.PlayerBookData GetPlayerBook(CALMENO.BookKey eKey)
	{
		if (GC.current.dictBook.ContainsKey(eKey))
		{
			return GC.current.dictBook[eKey];
		}
		return new CALMENO.PlayerBookData
		{
			eKey = eKey,
			nReadClearCnt = 0,
			nTotalReadCnt = 0
		};
	}

	/// <summary>
	/// Counts completed reads (nReadClearCnt), not the pages or steps of progress.
	/// </summary>
	public static int GetBookReadCount(CALMENO.BookKey eKey)
	{
		if (!GC.current.dictBook.ContainsKey(eKey))
		{
			return 0;
		}
		return GC.GetPlayerBook(eKey).nReadClearCnt;
	}

	public static bool isBookRead(CALMENO.BookKey eKey)
	{
		return GC.GetBookReadCount(eKey) > 0;
	}

	/// <summary>
	/// Scales linearly with completions, for example 3 clears times fValue 0.05 gives 0.15.
	/// </summary>
	public static float GetBookReadValue(CALMENO.BookKey eKey)
	{
		return (float)GC.GetBookReadCount(eKey) * BData.GetBook(eKey).fValue;
	}

	/// <summary>
	/// Volumed books get the volume number, formatted with group separators, inserted into a
	/// localized suffix. bDetail does not change the result.
	/// </summary>
	public static string GetBookName(CALMENO.BookKey eKey, bool bDetail = false)
	{
		if (BData.GetBook(eKey).nVolume > 0)
		{
			return BData.GetBook(eKey).strName + "-" + BData.GetStrings("UI0372").Replace("[V1]", BData.GetBook(eKey).nVolume.ToString("N0"));
		}
		return BData.GetBook(eKey).strName;
	}

	/// <summary>
	/// Builds the cache lazily on first use. A key missing from BData.dictBook throws.
	/// </summary>
	public static string GetBookDesc(CALMENO.BookKey eKey)
	{
		if (GC.dictBookDesc.Count == 0)
		{
			GC.RefreshBookDesc();
		}
		return GC.dictBookDesc[eKey];
	}

	public static void RefreshBookDesc()
	{
		GC.dictBookDesc.Clear();
		List<CALMENO.BookData> list = new List<CALMENO.BookData>(BData.dictBook.Values);
		for (int i = 0; i < list.Count; i++)
		{
			CALMENO.BookData data = list[i];
			CALMENO.PlayerBookData playerBook = GC.GetPlayerBook(data.eKey);
			string text = data.strDesc;
			// [V1P] formats the same value as a whole percentage, so 0.25 shows as 25 percent.
			// [V1] does not match inside [V1P] or [V1UNIT_NAME], so the earlier replace leaves
			// those placeholders intact.
			text = text.Replace("[V1]", data.fValue.ToString("N0")).Replace("[V1P]", data.fValue.ToString("P0"));
			if (text.Contains("[V1UNIT_NAME]"))
			{
				// In this placeholder fValue is read as a unit id, and its unit name is inserted.
				text = text.Replace("[V1UNIT_NAME]", BData.GetUnit((short)data.fValue).strName);
			}
			List<CALMENO.BuffData> listBuff = new List<CALMENO.BuffData>(BData.dictBuff.Values);
			for (int j = 0; j < listBuff.Count; j++)
			{
				if (text.Contains(listBuff[j].strReplace))
				{
					// Buff tokens are replaced by the buff name wrapped in orange rich-text colour
					// tags.
					text = text.Replace(listBuff[j].strReplace, "<color=orange>" + listBuff[j].strName + "</color>");
				}
			}
			for (int k = 0; k < data.arrBuffKey.Length; k++)
			{
				text = text.Replace(BData.GetBuff(data.arrBuffKey[k]).strReplace, "<color=orange>" + BData.GetBuff(data.arrBuffKey[k]).strName + "</color>").Replace("[BV]", data.arrBuffVal[k].ToString("N0"));
			}
			GC.dictBookDesc.Add(data.eKey, text);
		}
	}

	/// <summary>
	/// Draws up to five distinct able books without replacement from a copy, so BData.listAbleBook
	/// itself is not changed. Fewer than five are returned when fewer are available, and none when
	/// the list is empty.
	/// </summary>
	public static List<CALMENO.BookKey> listRandomBook
	{
		get
		{
			List<CALMENO.BookKey> list = new List<CALMENO.BookKey>();
			List<CALMENO.BookData> listBook = new List<CALMENO.BookData>();
			listBook.AddRange(BData.listAbleBook);
			if (listBook.Count > 0)
			{
				for (int i = 0; i < 5; i++)
				{
					CALMENO.BookData bookData = listBook[GC.GetRandom(0, listBook.Count)];
					list.Add(bookData.eKey);
					listBook.Remove(bookData);
					if (listBook.Count == 0)
					{
						break;
					}
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Writes false to the obscured VIP preference.
	/// </summary>
	public static void OnHackDetected()
	{
		ObscuredPrefs.SetBool("VIP", false);
	}

	public static CALMENO.PlayerPrisonerData GetPlayerPrisoner(long uID)
	{
		if (!GC.current.dictPrisoner.ContainsKey(uID))
		{
			return null;
		}
		return GC.current.dictPrisoner[uID];
	}

	/// <summary>
	/// Returns false, without consuming an id, when either id is not positive or no tool is chosen.
	/// Both the monster and the prisoner must exist.
	/// </summary>
	public static bool CreateNewPlayerTorture(CALMENO.PlayerTortureData data)
	{
		if (data.uPrisonerID <= 0L || data.uTortureMonsterID <= 0L || data.eTortureKey == CALMENO.TortureToolKey.eNone)
		{
			return false;
		}
		data.uID = GC.AddLong(CALMENO.ValueKey.eTortureUID, 1L);
		CALMENO.PlayerMonsterData playerMonster = GC.GetPlayerMonster(data.uTortureMonsterID);
		// Pulls the monster out of its battle area and marks it busy. Busy monsters are then left
		// out of default monster lists and reward levelling.
		playerMonster.uBattleArea = 0L;
		playerMonster.isTorture = true;
		CALMENO.PlayerPrisonerData playerPrisoner = GC.GetPlayerPrisoner(data.uPrisonerID);
		playerPrisoner.isTorture = true;
		GC.current.listUseTortureTool.Add(data.eTortureKey);
		GC.current.dictTorture.Add(data.uID, data);
		return true;
	}

	/// <summary>
	/// With exceTorture true, monsters in torture are skipped. With false, every monster is
	/// returned. A new list is built on each call.
	/// </summary>
	public static List<CALMENO.PlayerMonsterData> GetPlayerMonsterList(bool exceTorture = true)
	{
		List<CALMENO.PlayerMonsterData> list = new List<CALMENO.PlayerMonsterData>();
		List<CALMENO.PlayerMonsterData> listAll = new List<CALMENO.PlayerMonsterData>(GC.current.dictMonster.Values);
		for (int i = 0; i < listAll.Count; i++)
		{
			if (!exceTorture || !listAll[i].isTorture)
			{
				list.Add(listAll[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Same filter as the monster list, applied to prisoners.
	/// </summary>
	public static List<CALMENO.PlayerPrisonerData> GetPlayerPrisonerList(bool exceTorture = true)
	{
		List<CALMENO.PlayerPrisonerData> list = new List<CALMENO.PlayerPrisonerData>();
		List<CALMENO.PlayerPrisonerData> listAll = new List<CALMENO.PlayerPrisonerData>(GC.current.dictPrisoner.Values);
		for (int i = 0; i < listAll.Count; i++)
		{
			if (!exceTorture || !listAll[i].isTorture)
			{
				list.Add(listAll[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Reads the prisoner's hero id and effect level before the flags are cleared, then applies
	/// damage of round(tool damage * (1 + store bonus)).
	/// </summary>
	public static void EndTorture(CALMENO.PlayerTortureData data)
	{
		short sID = GC.GetPlayerPrisoner(data.uPrisonerID).sID;
		int tortureEffect = BData.GetTortureEffect(sID, data.eTortureKey);
		GC.GetPlayerMonster(data.uTortureMonsterID).isTorture = false;
		CALMENO.PlayerPrisonerData playerPrisoner = GC.GetPlayerPrisoner(data.uPrisonerID);
		playerPrisoner.isTorture = false;
		// Example: a tool value of 30 at effect 5 gives 45. With a 0.2 bonus the damage is
		// round(54) = 54.
		playerPrisoner.nDmgMental += Mathf.RoundToInt((float)GC.GetTortureDmgValue(data.eTortureKey, tortureEffect) * (1f + GC.GetTortureDmgBonus(data.eTortureKey)));
		// List.Remove drops one occurrence, which matches the single Add made when the session
		// started.
		GC.current.listUseTortureTool.Remove(data.eTortureKey);
		GC.current.dictTorture.Remove(data.uID);
		// Records each effect level at most once per hero, creating the hero's list on first use.
		if (GC.current.dictTortureEffect.ContainsKey(sID) && !GC.current.dictTortureEffect[sID].Contains(tortureEffect))
		{
			GC.current.dictTortureEffect[sID].Add(tortureEffect);
			return;
		}
		if (!GC.current.dictTortureEffect.ContainsKey(sID))
		{
			List<int> list = new List<int>();
			list.Add(tortureEffect);
			GC.current.dictTortureEffect.Add(sID, list);
		}
	}

	/// <summary>
	/// True only if this hero has already experienced the given effect level in a finished session.
	/// </summary>
	public static bool GetExperienceTorture(short sHeroID, int nEffect)
	{
		return GC.current.dictTortureEffect.ContainsKey(sHeroID) && GC.current.dictTortureEffect[sHeroID].Contains(nEffect);
	}

	/// <summary>
	/// Each tool takes its bonus from its own rebirth-store factor. Unlisted tools, such as eNone,
	/// get 0.
	/// </summary>
	public static float GetTortureDmgBonus(CALMENO.TortureToolKey eKey)
	{
		switch (eKey)
		{
		case CALMENO.TortureToolKey.eAngry:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusAngry);
		case CALMENO.TortureToolKey.eAnnihilate:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusAnnihilate);
		case CALMENO.TortureToolKey.eFear:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusFear);
		case CALMENO.TortureToolKey.eFeedback:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusFeedback);
		case CALMENO.TortureToolKey.eGreed:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusGreed);
		case CALMENO.TortureToolKey.eHumiliate:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusHumiliate);
		case CALMENO.TortureToolKey.eHungry:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusHungry);
		case CALMENO.TortureToolKey.eLonely:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusLonely);
		case CALMENO.TortureToolKey.ePain:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusPain);
		case CALMENO.TortureToolKey.eTentacle:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusTentacle);
		case CALMENO.TortureToolKey.eTickle:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusTickle);
		case CALMENO.TortureToolKey.eWhisper:
			return GC.GetRebirthStoreFactor(CALMENO.ValueKey.eTortureBonusWhisper);
		}
		return 0f;
	}

	/// <summary>
	/// Effect levels 1 to 6 scale the tool value by 0, 0.33, 0.66, 1, 1.5 and 2, and any other
	/// level gives 0. For example, value 30 at level 2 gives round(9.9) = 10.
	/// </summary>
	public static int GetTortureDmgValue(CALMENO.TortureToolKey eKey, int nEffect)
	{
		float fToolValue = BData.GetTortureToolData(eKey).fValue;
		if (nEffect == 1)
		{
			return Mathf.RoundToInt(fToolValue * 0f);
		}
		if (nEffect == 2)
		{
			return Mathf.RoundToInt(fToolValue * 0.33f);
		}
		if (nEffect == 3)
		{
			return Mathf.RoundToInt(fToolValue * 0.66f);
		}
		if (nEffect == 4)
		{
			return Mathf.RoundToInt(fToolValue);
		}
		if (nEffect == 5)
		{
			return Mathf.RoundToInt(fToolValue * 1.5f);
		}
		if (nEffect == 6)
		{
			return Mathf.RoundToInt(fToolValue * 2f);
		}
		return 0;
	}

	public static bool isRemovablePrisoner(long uID)
	{
		return GC.current.dictPrisoner.ContainsKey(uID) && !GC.current.dictPrisoner[uID].isTorture;
	}

	/// <summary>
	/// Unknown prisoners and prisoners in torture are left in place. When bAny is true, the
	/// disappearance is shown on the defence page before removal.
	/// </summary>
	public static void RemovePlayerPrisoner(long uID, bool bAny = true)
	{
		if (!GC.current.dictPrisoner.ContainsKey(uID) || GC.current.dictPrisoner[uID].isTorture)
		{
			return;
		}
		if (bAny)
		{
			pageDefence.obj.ShowDisappearPrisoner(GC.current.dictPrisoner[uID]);
		}
		GC.current.dictPrisoner.Remove(uID);
	}

	/// <summary>
	/// Unknown units count as grade 5. Price = (grade + 1) * 100 + fallen grades * per-hero
	/// increase + total fallen grade * 5.
	/// </summary>
	public static int GetDecadencePrice(short sID)
	{
		byte b = 5;
		if (BData.dictUnit.ContainsKey(sID))
		{
			b = BData.GetUnit(sID).byGrade;
		}
		// Example: grade 2, 3 fallen grades at 10 each and a total of 4 give 300 + 30 + 20 = 350.
		int nPrice = Mathf.RoundToInt((float)((b + 1) * 100) + (float)(int)GC.nHaveFallenHeroGrades * GC.fDecadencePriceIncPerFallenHero + (float)(GC.nTotalFalledHeroGrade * 5));
		// A sale factor is applied only when positive, so 0.8 turns 350 into 280, while 0 leaves
		// the price unchanged.
		if (GC.fDecadencePriceSale > 0f)
		{
			nPrice = Mathf.RoundToInt((float)nPrice * GC.fDecadencePriceSale);
		}
		return nPrice;
	}

	public static int GetConsciousnessPrice(short sID)
	{
		byte b = 5;
		if (BData.dictUnit.ContainsKey(sID))
		{
			b = BData.GetUnit(sID).byGrade;
		}
		// Example: grade 1 with a total grade of 3 gives 100 + 30 = 130. A relic value of 0.1
		// makes it 117, and a 0.2 market sale then makes it round(93.6) = 94.
		int nPrice = (int)((b + 1) * 50 + GC.nTotalConsMonsterGrade * 10);
		nPrice = Mathf.RoundToInt((float)nPrice * (1f - GC.GetRelicValue01(CALMENO.RelicKey.eFallenSoulMarble)));
		if (GC.CheckPlayerWorld(CALMENO.WorldKey.eBlackmarketSale))
		{
			nPrice = Mathf.RoundToInt((float)nPrice * (1f - GC.GetWorldValue(CALMENO.WorldKey.eBlackmarketSale)));
		}
		return nPrice;
	}

	/// <summary>
	/// Unlike the other prices, this one uses the display grade and has no fallback for unknown
	/// units: grade 2 gives 10 + 15 = 25.
	/// </summary>
	public static int GetSacrificePrice(short sID)
	{
		return (int)(10 + (BData.GetUnit(sID).byShowGrade + 1) * 5);
	}

	/// <summary>
	/// With no prisoners held, this returns at once and leaves torture records as they are.
	/// Otherwise every session's monster is freed and its tool released before both tables are
	/// cleared.
	/// </summary>
	public static void ResetPrisoner()
	{
		if (GC.current.dictPrisoner.Count == 0)
		{
			return;
		}
		List<CALMENO.PlayerTortureData> list = new List<CALMENO.PlayerTortureData>(GC.current.dictTorture.Values);
		for (int i = 0; i < list.Count; i++)
		{
			GC.GetPlayerMonster(list[i].uTortureMonsterID).isTorture = false;
			GC.current.listUseTortureTool.Remove(list[i].eTortureKey);
		}
		GC.current.dictTorture.Clear();
		GC.current.dictPrisoner.Clear();
	}

	/// <summary>
	/// Running total kept in the integer value store under its own key. It feeds the decadence
	/// price.
	/// </summary>
	public static int nTotalFalledHeroGrade
	{
		get
		{
			return GC.GetInt(CALMENO.ValueKey.eMakeFallenHeroGrade);
		}
		set
		{
			GC.SetInt(CALMENO.ValueKey.eMakeFallenHeroGrade, value);
		}
	}

	/// <summary>
	/// Running total kept in the integer value store. It feeds the consciousness price.
	/// </summary>
	public static int nTotalConsMonsterGrade
	{
		get
		{
			return GC.GetInt(CALMENO.ValueKey.eConsciousnessMonGrade);
		}
		set
		{
			GC.SetInt(CALMENO.ValueKey.eConsciousnessMonGrade, value);
		}
	}

	/// <summary>
	/// Bands are upper-inclusive: above 0.7 up to 1 is pure red, then (0.4, 0.7] and (0.1, 0.4] use
	/// two other colours. Anything else, including values above 1 or at most 0.1, is green.
	/// </summary>
	public static Color GetMentalColor(float fMental)
	{
		if (1f >= fMental && fMental > 0.7f)
		{
			return new Color(1f, 0f, 0f);
		}
		if (0.7f >= fMental && fMental > 0.4f)
		{
			return new Color(0.9647059f, 0.42745098f, 0.003921569f);
		}
		if (0.4f >= fMental && fMental > 0.1f)
		{
			return new Color(1f, 0.7490196f, 0f);
		}
		return new Color(0f, 1f, 0.21568628f);
	}

	public static void SetVIP(bool bVIP)
	{
		ObscuredPrefs.SetBool("VIP", bVIP);
	}

	/// <summary>
	/// Inserts the sort type or overwrites the existing entry for this key.
	/// </summary>
	public static void AddSorting(string strKey, SortMgr.SortType eValue)
	{
		if (GC.option.dictSorting.ContainsKey(strKey))
		{
			GC.option.dictSorting[strKey] = eValue;
			return;
		}
		GC.option.dictSorting.Add(strKey, eValue);
	}

	/// <summary>
	/// Unknown keys report eNone.
	/// </summary>
	public static SortMgr.SortType GetSorting(string strKey)
	{
		if (GC.option.dictSorting.ContainsKey(strKey))
		{
			return GC.option.dictSorting[strKey];
		}
		return SortMgr.SortType.eNone;
	}
}
