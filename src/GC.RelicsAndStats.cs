/*
 * Tracks the relics held in the current run, applies their effects, computes unit battle stats,
 * and builds rich-text descriptions for rooms and relics. AddRelic updates the count in
 * current.dictRelic, applies the relic's one-time effect, then refreshes the defence page if it is
 * open. Later code reads the same dictionary through CheckRelic, GetRelicCount and the
 * GetRelicValue helpers, and the value helpers scale with the level of current.dataMW.
 * CalcBaseStat builds a BattleStat from table data, grade, equipment, area bonuses, level-ups,
 * skills and upgrades; statMW and GetBaseStat feed it, and the heal methods read max HP through
 * statMW. The description builders swap bracketed tokens in table text for values wrapped in the
 * strUpg or strNoUpg templates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

using UnityEngine.Purchasing;

using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing.Security;

using CodeStage.AntiCheat.ObscuredTypes;


using System.Xml.Serialization;
/// <summary>
/// GameContents Common Script.
/// </summary>
public partial class GC : MonoBehaviour
{
	/// <summary>
	/// Returns the arrRoomCount array itself rather than a copy, so a caller that writes into it
	/// changes the shared counts that CalcBaseStat reads for the shrine relics.
	/// </summary>
	public static int[] GetRoomCount()
	{
		return arrRoomCount;
	}


	#region AddRelic

	/// <summary>
	/// A relic's first pickup stores 1. Repeat pickups add 1 only for relics whose table row sets
	/// bLoop; any other relic is reset to 1, which also restores one that InActiveRelic had pushed
	/// to zero or below. The stored count must be in place before the switch runs, because the
	/// value getters return 0 for a key that is not yet in the dictionary.
	/// </summary>
	public static void AddRelic(CALMENO.RelicKey eKey)
	{
		if (false == current.dictRelic.ContainsKey(eKey))
		{
			current.dictRelic.Add(eKey, 1);
		}
		else
		{
			if (BData.GetRelic(eKey).bLoop)
			{
				current.dictRelic[eKey]++;
			}
			else
			{
				current.dictRelic[eKey] = 1;
			}
		}

		AddItemLog(CALMENO.ItemType.eRelic, eKey);

		switch (eKey)
		{
			case CALMENO.RelicKey.eApple:    // 모든 동료 최대 체력+(10+[값a]*n)% (n은 마왕성 Lv) 사과
			case CALMENO.RelicKey.eGrape:    // 포도
			case CALMENO.RelicKey.eOrange:   // 오렌지
			case CALMENO.RelicKey.eBiscuit:  // 비스킷
				{
					// HP relics raise the persistent MW stat pool by the level-scaled value;
					// CalcBaseStat adds that pool into statMW.fCalcHP.
					AddMWStat(CALMENO.BuffKey.eHP, GetRelicValue01ToInt(eKey));
				}
				break;
			case CALMENO.RelicKey.eSpanner:    // 모든 동료 공격력-[값a](n) 스패너
				{
					AddMWStat(CALMENO.BuffKey.eAttack, -GetRelicValue01ToInt(eKey));
				}
				break;
			case CALMENO.RelicKey.eLifePotion: // 마왕의 체력을 모두 회복 (Lv과 무관함) 생명의 물약
				{
					// A rate of 1 heals by the full max HP, which HealMawangByNumber then clamps
					// down to the maximum.
					HealMawangByRate(1.0f);
				}
				break;
			case CALMENO.RelicKey.eUnknowRelic17: // 보유 골드 +[값a]  황금열쇠
				{
					// The gold amount is read before InActiveRelic runs. The key stays in the
					// dictionary afterwards, so CheckRelic reports the relic as gone once its
					// count drops to zero.
					GC.nGold += GetRelicValue01ToInt(CALMENO.RelicKey.eUnknowRelic17);
					InActiveRelic(eKey);
				} 
				break;
			case CALMENO.RelicKey.eUnknowRelic3: // 마왕성 마나 재생 -(값a) 의 구슬
				{
					// For this relic and eBiography, the dictionary entry holds the rounded relic
					// value instead of a pickup count. CheckRelic therefore stays true only while
					// that value is above zero.
					current.dictRelic[eKey] = GetRelicValue01ToInt(eKey);
				}
				break;
			case CALMENO.RelicKey.eGetMana1: // 마나 최대치+(n)개
			case CALMENO.RelicKey.eGetMana2:
			case CALMENO.RelicKey.eGetMana3:
				{
					nMaxMana += GetRelicValue01ToInt(eKey);
				}
				break;
			case CALMENO.RelicKey.eBiography: // 전기 공격 속도 [값a](k)%, 공격력[값a](k)% 
				{
					current.dictRelic[eKey] = GetRelicValue01ToInt(eKey);
				}
				break;
			case CALMENO.RelicKey.eLittleCoin: // 편의 골드 획득 증가 +[값a]G ~ [값b]G 
				{
					nGold += GetRandom(GetRelicValue01ToInt(eKey), GetRelicValue02ToInt(eKey));
				}
				break;
			case CALMENO.RelicKey.eCompleteRandomBook: // 완독 못한 아무 서적 [값a]개 자동 완독 (책 레벨업 X) 달관의 책장
				{
					// A book qualifies when it is not fully read and either has no prerequisite or
					// its prerequisite book is fully read. One qualifying book is chosen at random
					// and read through ReadBook with true; nothing happens when none qualify.
					List<CALMENO.PlayerBookData> noneClearData = new List<CALMENO.PlayerBookData>(current.dictBook.Values);
					List<CALMENO.PlayerBookData> canClearDate = new List<CALMENO.PlayerBookData>();
					for (int i = 0; i < noneClearData.Count; ++i)
					{
						CALMENO.BookData _bookData = BData.GetBook(noneClearData[i].eKey);
						bool isPreRead = _bookData.ePreRead==CALMENO.BookKey.eNone?true:GC.GetPlayerBook(_bookData.ePreRead).isAllRead;
						if (noneClearData[i].isAllRead == false && isPreRead)
						{
							canClearDate.Add(noneClearData[i]);
						}
					}
					if (canClearDate.Count > 0)
					{
						int idx = GetRandom(0, canClearDate.Count);
						GC.ReadBook(canClearDate[idx].eKey, true);
					}
				}
				break;
			case CALMENO.RelicKey.eReduceReadCount: // 가장 가까운 목표치까지 남은 책 읽기만큼♥ 바로 읽혀줌 (책 레벨업 X) 결목의 돋보기
				{
					List<CALMENO.PlayerBookData> noneClearData = new List<CALMENO.PlayerBookData>(current.dictBook.Values);
					for (int i = 0; i < noneClearData.Count; ++i)
					{
						if (noneClearData[i].isAllRead == false)
						{
							// Only books that sit exactly one read below their next target are
							// finished here. A book two or more reads short is left as it is.
							int nMaxCnt = BData.GetMaxBookReadCnt(noneClearData[i].eKey, noneClearData[i].nReadClearCnt, true);
							if (nMaxCnt - noneClearData[i].nTotalReadCnt == 1)
							{
								GC.ReadBook(noneClearData[i].eKey, true);
							}
						}
					}
				}
				break;
			case CALMENO.RelicKey.eBreakenSoul: // 범위 부서진 뼈 [값a]~[값b]개 획득  부서진 뼈
				{
					int nSoul = 
						GetRandom(GetRelicValue01ToInt(eKey), GetRelicValue02ToInt(eKey)+1);
					// When the defence page is open, souls go through AddSoul so the page can
					// handle them; otherwise they are added straight to uSoul.
					if (pageDefence.obj != null)
					{
						pageDefence.obj.AddSoul(nSoul);
					}
					else
					{
						uSoul += nSoul;
					}
				}
				break;
			case CALMENO.RelicKey.eRoomExp: // 현재 건설되어있는 모든 방은 [값a]x(1~30 던전 레벨) 경험치 획득 선반
				{
					// Experience scales with the truncated reference day, and day 0 counts as half
					// a day. Day 0 gives 0.5*10 = 5, and day 7 gives 70; the monster relic below
					// uses a factor of 50, so day 0 gives 25 there.
					int nExp = (int)(((int)nRefDay == 0 ? 0.5f : (int)nRefDay) * 10); 
					List<CALMENO.PlayerAreaData> pArea = new List<CALMENO.PlayerAreaData>(current.dictAreaBlueprint.Values);
					for (int i = 0; i < pArea.Count; ++i)
					{
						// Empty plots and shrine rooms are skipped. Every other built room gets
						// the experience and then gets a chance to level up.
						if (pArea[i].eRoomID == CALMENO.RoomKey.eNone)
							continue;
						if (BData.GetRoom(pArea[i].eRoomID).eRoomType == CALMENO.RoomType.eShrine)
							continue;
						GC.AddExpPlayerRoom(pArea[i], nExp);
						GC.AutoLevelUpRoom(pArea[i]);
					}
				}
				break;
			case CALMENO.RelicKey.eMonsterExp: // 현재 건설되어 있는 모든 몬스터 '획득했을 시'경험치를 본체에게 [값a]x(1~30 던전 레벨) 경험치 획득 부적
				{
					int nExp = (int)(((int)nRefDay == 0 ? 0.5f : (int)nRefDay) * 50); 
					List<CALMENO.PlayerMonsterData> pMonster = new List<CALMENO.PlayerMonsterData>(current.dictMonster.Values);
					for (int i = 0; i < pMonster.Count; ++i)
					{
						GC.AddExpPlayerMonster(pMonster[i], nExp);
						GC.AutoLevelUpMonster(pMonster[i]);
					}
				}
				break;
			case CALMENO.RelicKey.eMWLvInc: // 마왕 레벨을 [값a]Lv 상승 강림의 악마상
				{
					// Sums the experience needed for each of the next N levels. At level L with N
					// = 2, this is the need for L+1 plus the need for L+2. The total goes into
					// nNewExp, and AutoLevelUpMonster then spends it.
					long nExp = 0;
					byte byGrade = BData.GetUnit(GC.current.dataMW.sID).byGrade;
					for (int i = 1; i <= GC.GetRelicValue01ToInt(eKey); ++i)
					{
						nExp += GC.CalcNeedExpMonster((int)GC.current.dataMW.nLevel + i, byGrade);
					}
					GC.current.dataMW.nNewExp = nExp;
					GC.AutoLevelUpMonster(GC.current.dataMW);
				}
				break;
			case CALMENO.RelicKey.eRemoveShrine: //  방이 아닌 신전 방 [값a]개 삭제 신도들의 폐허
				{
					// Gathers shrine area IDs, then removes up to the relic value of them at
					// random. Each pick is dropped from the list so it cannot be picked twice, and
					// the loop stops early once no shrines remain.
					List<CALMENO.PlayerAreaData> pArea = new List<CALMENO.PlayerAreaData>(current.dictAreaBlueprint.Values);
					List<long> lShrineUID = new List<long>();
					for (int i = 0; i < pArea.Count; ++i)
					{
						if (BData.GetRoom(pArea[i].eRoomID).eRoomType == CALMENO.RoomType.eShrine)
						{
							lShrineUID.Add(pArea[i].uID);
						}
					}
					if (lShrineUID.Count > 0)
					{
						for (int i = 0; i < GetRelicValue01ToInt(CALMENO.RelicKey.eRemoveShrine); ++i)
						{
							long uID = lShrineUID[GetRandom(0, lShrineUID.Count)];
							GC.RemovePlayerArea(uID, true);
							lShrineUID.Remove(uID);
							if (lShrineUID.Count == 0)
								break;
						}
					}
					// The dungeon view is refreshed even when no shrine was removed.
					if (pageDefence.obj != null)
					{
						pageDefence.obj.RefreshDungeon(false);
					}
				}
				break;
			case CALMENO.RelicKey.eGetManaCriystal: // 마나 최대치+[값a] 개 죽은 자들의 씨앗
				{
					nMaxMana += GetRelicValue01ToInt(CALMENO.RelicKey.eGetManaCriystal);
				}
				break;
			case CALMENO.RelicKey.eUnknowRelic4: // 현재 업그레이드 불가능한 신전 몬스터 (RareFusion 포함) [값a]개 업그레이드 미확인 몬스터
				{
					List<CALMENO.PlayerAreaData> lUpgradeArea = new List<CALMENO.PlayerAreaData>();
					// The list of areas that cannot be upgraded is fetched again on every pass,
					// because each upgrade changes it. The upgraded areas are collected so the
					// page can highlight them afterwards.
					for (int i = 0; i < GetRelicValue01ToInt(CALMENO.RelicKey.eUnknowRelic4); ++i)
					{
						List<long> unUpgradeAraes = GC.GetUnupgradePlayerAreas();
						if (unUpgradeAraes.Count == 0)
							break;
						CALMENO.PlayerAreaData _Target = GetPlayerAreaData(unUpgradeAraes[GetRandom(0, unUpgradeAraes.Count)]);
						GC.UpgradePlayerAreaRoom(_Target);
						lUpgradeArea.Add(_Target);
					}

					if (lUpgradeArea.Count > 0 && pageDefence.obj != null)
					{
						pageDefence.obj.RefreshDungeon(false);
						pageDefence.obj.ShowUpgradeRoom(lUpgradeArea);
					}
				}
				break;
			case CALMENO.RelicKey.eDungeonExpand2:
			case CALMENO.RelicKey.eDungeonExpand3:
			case CALMENO.RelicKey.eDungeonExpand: // 2x6 던전 확장 (5 마나) 지하성 부지 확장 권리
				{
					PlayerDungeonExpand();
				} 
				break;
			case CALMENO.RelicKey.eDungeonExpandTop: // 상단6 증축 공간 확보
				{
					// The two vertical expansions differ only in the sign passed: 1 for this one,
					// -1 for the bottom one.
					PlayerDungeonExpandVertical(1);				} 
				break;
			case CALMENO.RelicKey.eDungeonExpandBottom: // 하단6 증축 공간 확보
				{
					PlayerDungeonExpandVertical(-1);
				} 
				break;
			case CALMENO.RelicKey.eRemoveAllShrine: // 방이 아닌 신전 방 전부 삭제 모든 신도들의 폐허
				{
					// Removes every area whose room is a shrine and skips empty plots. The list is
					// copied from dictAreaBlueprint before the loop, so removals during the loop
					// do not touch the collection being walked.
					List<CALMENO.PlayerAreaData> pArea = new List<CALMENO.PlayerAreaData>(current.dictAreaBlueprint.Values);
					for (int i = 0; i < pArea.Count; ++i)
					{
						if (pArea[i].eRoomID == CALMENO.RoomKey.eNone)
							continue;
						if (BData.GetRoom(pArea[i].eRoomID).eRoomType != CALMENO.RoomType.eShrine)
							continue;
						GC.RemovePlayerArea(pArea[i].uID, true);
					}
					if (pageDefence.obj != null)
					{
						pageDefence.obj.RefreshDungeon(false);
					}
				}
					break;
			case CALMENO.RelicKey.eLockAngerStatue: // 새로운 분노의 석상 획득 차단 분노의 석상 파편 (매일 평타 기준) 
				{
					// Stores the day of pickup as an int, for later checks of this relic's effect.
					SetInt(CALMENO.ValueKey.eGetLockAngerStatueDays, (int)nRefDay);
				}
				break;
			case CALMENO.RelicKey.eMawangAtkByShrineCnt: // 마왕의 공격력+신전 수의 50% (경고: 신전 개수에 따라 마왕 강도가 변합니다)
			case CALMENO.RelicKey.eMawangDefByShrineCnt: // 마왕의 방어력+신전 수의 30% (경고: 신전 개수에 따라 마왕 강도가 변합니다)
			// These keys have no pickup effect. The two shrine-count relics take effect only in
			// CalcBaseStat, while CheckRelic reports them as held.
			default:
				{
				}
				break;
		}

		// 비스킷은 마왕의 체력도 모두 회복시킨다.
		if(eKey == CALMENO.RelicKey.eBiscuit)
		{
			// The heal runs after the switch has raised the HP stat, so it fills HP up to the new,
			// larger maximum.
			HealMawangByRate(1.0f);
		}
		// 용의 알 획득일 기록
		if (eKey == CALMENO.RelicKey.eDragonEgg)
		{
			SetInt(CALMENO.ValueKey.eGetDragonEggDay, (int)nRefDay);
		}

		// 1회성 체크가 필요하다.
		RefreshAbsentRelic();

		// The UI steps below run only while the defence page exists. All of the state changes
		// above happen either way.
		if (pageDefence.obj == null)
			return;
		// 상단바 갱신 및 획득 연출.
		pageDefence.obj.bRefreshTopbar = true;
		pageDefence.obj.itemGetRelic.ShowRelicAcquired(eKey);
	}
	/// <summary>
	/// The rate is a fraction of the current computed max HP: 0.5 heals half of it, and a negative
	/// rate deals damage.
	/// </summary>
	public static void HealMawangByRate(float fHeal)
	{
		HealMawangByNumber(GC.statMW.fCalcHP*fHeal);
	}
	/// <summary>
	/// Negative values are damage. With the treasure map relic worth 0.3, a hit of -100 becomes
	/// -70. Healing is never reduced.
	/// </summary>
	public static void HealMawangByNumber(float fHeal)
	{
		// 탐색의 두루마리
		if (CheckRelic(CALMENO.RelicKey.eTreasureMap) && fHeal < 0f)
			fHeal *= (1f - GetRelicValue01(CALMENO.RelicKey.eTreasureMap));

		// HP stays between 0 and the max HP from statMW. statMW rebuilds the whole stat block
		// through CalcBaseStat each time it is read.
		current.fMWHP = Mathf.Clamp(current.fMWHP + fHeal, 0, statMW.fCalcHP);

		// 불사조의 깃털
		if (current.fMWHP <= 0f && CheckRelic(CALMENO.RelicKey.ePhoenixFeather))
		{
			// Revives once at the relic's fraction of max HP and uses up one count of the relic.
			// The game-over check below then sees HP above zero.
			current.fMWHP = statMW.fCalcHP * GetRelicValue01(CALMENO.RelicKey.ePhoenixFeather);
			InActiveRelic(CALMENO.RelicKey.ePhoenixFeather);
		}

		if (pageDefence.obj != null)
		{
			if (pageDefence.obj.MWUnit != null)
			{
				// The live unit recomputes its stats before its HP is overwritten, so the HP bar
				// and the stats agree with the new max.
				pageDefence.obj.MWUnit.GetStat();
				pageDefence.obj.MWUnit.RefreshStat();
				pageDefence.obj.MWUnit.fCurrentHP = current.fMWHP;
			}
			pageDefence.obj.RefreshTopMWHP();
		}

		if (current.fMWHP <= 0f)
		{
			PopupGameOver popup = UIMgr.AddPage("PopupGameOver") as PopupGameOver;
			popup.Init(false);
		}
	}

	/// <summary>
	/// Forces HP to zero and opens the game-over popup directly. Unlike HealMawangByNumber, it
	/// skips the revive relic.
	/// </summary>
	public static void OnRetire()
	{
		current.fMWHP = 0f;
		PopupGameOver popup = UIMgr.AddPage("PopupGameOver") as PopupGameOver;
		popup.Init(false);
	}
	#endregion //;AddRelic

	#region InActiveRelic

	/// <summary>
	/// Only lowers the count and never removes the key, so the count can fall below zero.
	/// CheckRelic and GetRelicCount treat any count of zero or less as not held, but the value
	/// getters still return values because they only check whether the key exists.
	/// </summary>
	public static void InActiveRelic(CALMENO.RelicKey eKey)
	{
		if (current.dictRelic.ContainsKey(eKey))
		{
			current.dictRelic[eKey] -= 1;
		}
	}

	#endregion // InActiveRelic

	public static bool CheckRelic(CALMENO.RelicKey eKey)
	{
		return current.dictRelic.ContainsKey(eKey) && current.dictRelic[eKey] > 0;
	}

	public static int GetRelicCount(CALMENO.RelicKey eKey)
	{
		return current.dictRelic.ContainsKey(eKey) == false ? 0 :
			current.dictRelic[eKey] <= 0 ? 0 : current.dictRelic[eKey];
	}

	/// <summary>
	/// Value = fValue01 + fV1Lv × MW level. For example, fValue01 10, fV1Lv 2 and level 5 give 20.
	/// It returns 0 only when the key was never added.
	/// </summary>
	public static float GetRelicValue01(CALMENO.RelicKey eKey)
	{
		return current.dictRelic.ContainsKey(eKey) ?
			BData.GetRelic(eKey).fValue01 + BData.GetRelic(eKey).fV1Lv * current.dataMW.nLevel : 0;
	}

	/// <summary>
	/// The same level-scaled value, rounded with Mathf.RoundToInt, which sends halves to the
	/// nearest even integer: 2.5 becomes 2.
	/// </summary>
	public static int GetRelicValue01ToInt(CALMENO.RelicKey eKey)
	{
		return current.dictRelic.ContainsKey(eKey) ?
			Mathf.RoundToInt(BData.GetRelic(eKey).fValue01 + BData.GetRelic(eKey).fV1Lv * current.dataMW.nLevel) : 0;
	}

	/// <summary>
	/// Unlike value 1, this ignores level and returns the raw table value.
	/// </summary>
	public static float GetRelicValue02(CALMENO.RelicKey eKey)
	{
		return current.dictRelic.ContainsKey(eKey) ? 
			BData.GetRelic(eKey).fValue02 : 0;
	}

	public static int GetRelicValue02ToInt(CALMENO.RelicKey eKey)
	{
		return current.dictRelic.ContainsKey(eKey) ?
			Mathf.RoundToInt(BData.GetRelic(eKey).fValue02) : 0;
	}

	/// <summary>
	/// Scans the list that GetPlayerMonsterList(true) returns and keeps the monsters whose
	/// uBattleArea matches. When none match, the result is an empty list.
	/// </summary>
	public static List<CALMENO.PlayerMonsterData> GetBatchMonsterByArea(long uID)
	{
		List<CALMENO.PlayerMonsterData> ret = new List<CALMENO.PlayerMonsterData>();
		List<CALMENO.PlayerMonsterData> listBatch = GetPlayerMonsterList(true);
		for (int i = 0; i < listBatch.Count; ++i)
		{
			if (listBatch[i].uBattleArea == uID)
			{
				ret.Add(listBatch[i]);
			}
		}
		return ret;
	}

	/// <summary>
	/// Non-hero units start from the base stat plus growth × (the upgrade flag as 0 or 1, plus
	/// grade above the table grade). With bUpgrade set and a grade of 3 against a table grade of 1,
	/// growth counts 3 times. Only the first equipment entry counts.
	/// </summary>
	public static CALMENO.BattleStat CalcBaseStat(short sID, bool bUpgrade, int nUpgrade, bool isHero, bool isMW, int nLevel, byte byGrade, List<CALMENO.SkillKey> listSkill, 
		Dictionary<CALMENO.LevelUpKey, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dictLevelUp, List<CALMENO.PlayerEquipmentData> listEquipment, long uAreaID = 0)
	{
		CALMENO.UnitData u = BData.GetUnit(sID);
		CALMENO.BattleStat ret = new CALMENO.BattleStat();
		int nUpgrade01 = bUpgrade==true ? 1 : 0;

		ret.fActionSpd = 1f;
		if (isHero == false)
		{
			ret.fCalcHP = u.fHPBase + u.fHPGrow * (nUpgrade01 + (byGrade - u.byGrade))
				+ (listEquipment.Count>0 ? BData.GetEquipment(listEquipment[0].sID).nHP : 0);
			ret.fCalcAtk = u.fATKBase + u.fATKGrow * (nUpgrade01 + (byGrade - u.byGrade))
				+ (listEquipment.Count>0 ? BData.GetEquipment(listEquipment[0].sID).nAttack : 0);
			ret.fCalcDef = u.fDEFBase + u.fDEFGrow * (nUpgrade01 + (byGrade - u.byGrade))
				+ (listEquipment.Count > 0 ? BData.GetEquipment(listEquipment[0].sID).nDefence : 0);
			// The MW unit falls back to the uDLRoom area when its own area lookup gives nothing.
			// Flat area bonuses apply here, and the area's rate multipliers apply after the
			// branch.
			CALMENO.BattleAreaData batch = GetBattleAreaData(uAreaID);
			if (isMW == true && batch == null)
			{
				batch = GetBattleAreaData(current.uDLRoom);
			}
			if (batch != null)
			{
				ret.fCalcAtk += batch.fMonsterAtkBonus;
				ret.fCalcDef += batch.fMonsterDefBonus;
				ret.fCalcHP += batch.fMonsterHPBonus;
			}

			// 마왕성
			if (isMW == true)
			{
				// The MW unit gains growth per level plus the stat pool raised by relics such as
				// eApple. Its action speed is doubled before any area or skill change.
				ret.fCalcHP += u.fHPGrow * nLevel +
					GetMWStat(CALMENO.BuffKey.eHP);
				ret.fCalcAtk += u.fATKGrow * nLevel +
					GetMWStat(CALMENO.BuffKey.eAttack);
				ret.fCalcDef += u.fDEFGrow * nLevel +
					GetMWStat(CALMENO.BuffKey.eDefence);
				ret.fActionSpd *= 2;

				//약탈의 수배자, 살인자의 마왕성 보너스
				ret.fCalcHP += GC.fUnitBonusHP;
				// The unit bonuses add first and multiply second, so the flat part is scaled too:
				// 100 HP plus 20 at a rate of 1.5 gives 180.
				ret.fCalcHP *= GC.fUnitBonusHPRate;
				ret.fCalcAtk += GC.fUnitBonusAtk;
				ret.fCalcAtk *= GC.fUnitBonusAtkRate;
				ret.fCalcDef += GC.fUnitBonusDef;
				ret.fCalcDef *= GC.fUnitBonusDefRate;


				//모든 마왕의 부하 마스터
				ret.fCalcHP *= GC.fMWBonusHP;
				ret.fCalcAtk *= GC.fMWBonusAtk;
				ret.fCalcDef *= GC.fMWBonusDef;

				if (CheckRelic(CALMENO.RelicKey.eMawangAtkByShrineCnt))
				{
					// Each shrine adds the relic value to the multiplier. With 4 shrines and 0.5,
					// attack is multiplied by 3.
					ret.fCalcAtk *= (1 + arrRoomCount[(int)CALMENO.RoomType.eShrine] * GC.GetRelicValue01(CALMENO.RelicKey.eMawangAtkByShrineCnt));
				}
				if (CheckRelic(CALMENO.RelicKey.eMawangDefByShrineCnt))
				{
					ret.fCalcDef *= (1 + arrRoomCount[(int)CALMENO.RoomType.eShrine] * GC.GetRelicValue01(CALMENO.RelicKey.eMawangDefByShrineCnt));
				}

			}
			else
			{
				ObscuredInt lv = 0;

				// Each level-up key present adds its table fValue × the number of levels taken.
				// Missing keys add nothing.
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVHP1, out lv))
				{
					ret.fCalcHP += BData.GetLevelUp(CALMENO.LevelUpKey.eLVHP1).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVHP2, out lv))
				{
					ret.fCalcHP += BData.GetLevelUp(CALMENO.LevelUpKey.eLVHP2).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVHP3, out lv))
				{
					ret.fCalcHP += BData.GetLevelUp(CALMENO.LevelUpKey.eLVHP3).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVHP4, out lv))
				{
					ret.fCalcHP += BData.GetLevelUp(CALMENO.LevelUpKey.eLVHP4).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVATK1, out lv))
				{
					ret.fCalcAtk += BData.GetLevelUp(CALMENO.LevelUpKey.eLVATK1).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVATK2, out lv))
				{
					ret.fCalcAtk += BData.GetLevelUp(CALMENO.LevelUpKey.eLVATK2).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVATK3, out lv))
				{
					ret.fCalcAtk += BData.GetLevelUp(CALMENO.LevelUpKey.eLVATK3).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVATK4, out lv))
				{
					ret.fCalcAtk += BData.GetLevelUp(CALMENO.LevelUpKey.eLVATK4).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVDEF1, out lv))
				{
					ret.fCalcDef += BData.GetLevelUp(CALMENO.LevelUpKey.eLVDEF1).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVDEF2, out lv))
				{
					ret.fCalcDef += BData.GetLevelUp(CALMENO.LevelUpKey.eLVDEF2).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVDEF3, out lv))
				{
					ret.fCalcDef += BData.GetLevelUp(CALMENO.LevelUpKey.eLVDEF3).fValue * lv;
				}
				if (dictLevelUp.TryGetValue(CALMENO.LevelUpKey.eLVDEF4, out lv))
				{
					ret.fCalcDef += BData.GetLevelUp(CALMENO.LevelUpKey.eLVDEF4).fValue * lv;
				}
				ret.fCalcHP += GC.fUnitBonusHP;
				ret.fCalcHP *= GC.fUnitBonusHPRate;
				ret.fCalcAtk += GC.fUnitBonusAtk;
				ret.fCalcAtk *= GC.fUnitBonusAtkRate;
				ret.fCalcDef += GC.fUnitBonusDef;
				ret.fCalcDef *= GC.fUnitBonusDefRate;

			}
			//웨이브에의한 곱연산.
			if (batch != null)
			{
				// Area multipliers apply last in each branch. Attack takes the product of two
				// rates, and speed is scaled by 1 plus the area's speed rate.
				ret.fCalcAtk *= batch.fMonsterAtkBonusRate * batch.fMonsterAtkBonusRate2;
				ret.fCalcDef *= batch.fMonsterDefBonusRate;
				ret.fCalcHP *= batch.fMonsterHPBonusRate;
				ret.fActionSpd *= 1 + batch.fMonsterAspBonusRate;
			}
			

		}// 영웅
		else
		{
			// Heroes ignore grade, equipment and areas. Their stats scale by the global hero
			// factors, boss battles add another ×1.5, and defence is always 0.
			float fBattleRate = eBattleType == CALMENO.TaskKey.eBossBattle ? 1.5f : 1f;
			ret.fCalcHP = u.fHPBase * fHeroHealth * fBattleRate;
			ret.fCalcAtk = u.fATKBase * fHeroAttack * fBattleRate;
			ret.fActionSpd *= fHeroSpeed;
			ret.fCalcDef = 0;
		}

		float fBonus = 0;
		CALMENO.SkillData s;
		int nTemp = 0;
		for (int i = 0; i < listSkill.Count; ++i)
		{
			s = BData.GetSkill(listSkill[i]);
			switch (s.eID)
			{
				case CALMENO.SkillKey.eFallenEliteAsura:
				case CALMENO.SkillKey.eEliteAsura: 
					// Bonus values from these skills accumulate here and are applied together at
					// the end of the method.
					fBonus += s.fValue02; 
					break;
				case CALMENO.SkillKey.eFallenEliteJudicator:
					ret.fActionSpd *= (1.0f - s.fValue01);
					break;
				}

			for (int j = 0; j < s.arrStartBuffKey.Length; ++j)
			{
				// The factor part of every start buff, whether HP, defence or attack, is taken
				// from the current attack. Since attack buffs change ret.fCalcAtk inside the loop,
				// buff order changes the result.
				nTemp = Mathf.CeilToInt(s.arrStartBuffAtkFac[j] * ret.fCalcAtk);
				switch (s.arrStartBuffKey[j])
				{
					case CALMENO.BuffKey.eAttack: ret.fCalcAtk += s.arrStartBuffValue[j] + nTemp; break;
					case CALMENO.BuffKey.eDefence: ret.fCalcDef += s.arrStartBuffValue[j] + nTemp; break;
					case CALMENO.BuffKey.eHP: ret.fCalcHP += s.arrStartBuffValue[j] + nTemp; break;
				}
			}
		}

		if(nUpgrade > 0)
		{
			// Each upgrade level adds fMonPowerUpPerUpgrade to one shared multiplier. Three
			// upgrades at 0.1 multiply HP, attack and defence by 1.3.
			float fRate = nUpgrade * fMonPowerUpPerUpgrade;
			ret.fCalcHP *= (1f + fRate);
			ret.fCalcAtk *= (1f + fRate);
			ret.fCalcDef *= (1f + fRate);
		}

		if (fBonus > 0f)
		{	// 아스라
			// Applied last, this bonus also scales action speed.
			ret.fCalcHP *= (1f + fBonus);
			ret.fCalcAtk *= (1f + fBonus);
			ret.fCalcDef *= (1f + fBonus);
			ret.fActionSpd *= (1f + fBonus);
		}

		return ret;
	}

	public static CALMENO.BattleStat GetBaseStat(CALMENO.PlayerMonsterData data, bool bUpg = false, int nUpg = 0, bool isMW = false)
	{
		// Both upgrade arguments add to the stored data: the flag is ORed in and nUpg is added to
		// nUpgrade. The unit is treated as the MW unit when it is the same object as
		// current.dataMW.
		return CalcBaseStat(data.sID, (data.bUpgrade || bUpg), data.nUpgrade+nUpg, false, 
			data == current.dataMW || isMW, (int)data.nLevel, data.byGrade, data.listSkill, 
			data.dictLevelUp, data.listNewEquipment, data.uBattleArea);
	}

	/// <summary>
	/// Rebuilt on every read, with no caching. When no MW data exists yet, it returns fixed default
	/// stats.
	/// </summary>
	public static CALMENO.BattleStat statMW
	{
		get {
			if (current.dataMW != null)
			{
				return CalcBaseStat(current.dataMW.sID, current.dataMW.bUpgrade, current.dataMW.nUpgrade, false, true, (int)current.dataMW.nLevel, current.dataMW.byGrade,
					current.dataMW.listSkill, current.dataMW.dictLevelUp, current.dataMW.listNewEquipment);
			}
			return new CALMENO.BattleStat() {
				fActionSpd = 1f, fCalcHP = 100, fCalcAtk = 30, fCalcDef = 10
			};
		}
	}

	/// <summary>
	/// Expects "TAG,value", for example "INT,5", which gives a boxed 5. An unknown tag returns
	/// null; a missing value or an unknown enum name throws. The number tags are parsed with the
	/// current culture.
	/// </summary>
	public static object ConvertEventValue (string strVal)
	{
		string[] cols = strVal.Split(',');
		if (cols[0].Equals("RELICKEY"))
		{
			return (CALMENO.RelicKey)Enum.Parse(typeof(CALMENO.RelicKey), cols[1]);
		}
		if (cols[0].Equals("BUFFKEY"))
		{
			return (CALMENO.BuffKey)Enum.Parse(typeof(CALMENO.BuffKey), cols[1]);
		}
		if (cols[0].Equals("SHORT"))
		{
			return short.Parse(cols[1]);
		}
		if (cols[0].Equals("ROOMKEY"))
		{
			return (CALMENO.RoomKey)Enum.Parse(typeof(CALMENO.RoomKey), cols[1]);
		}
		if (cols[0].Equals("INT"))
		{
			return int.Parse(cols[1]);
		}
		if (cols[0].Equals("FLOAT"))
		{
			return float.Parse(cols[1]);
		}
		return null;
	}



	public static string GetRoomDesc(CALMENO.RoomKey eID, int nLv = 0, bool bUpg = false, int nUpg = 0)
	{
		// 강화일 때는 nLv 을 2단계 높여준다.
		if(bUpg)
			nLv += 2;

		// Shows values at the raised level. The value-2 lookup is the only one that ignores the
		// upgrade count.
		return GetRoomDesc(eID, GetRoomDamage(eID, nLv, nUpg),
			GetRoomValue1(eID, nLv, nUpg),
			GetRoomValue2(eID, nLv),
			GetRoomBuffValue(eID, nLv, nUpg),
			bUpg, nUpg);
	}

	public static string GetRoomDesc (CALMENO.BattleAreaData bData, bool bUpg=false, int nUpg=0,
		bool bCompareVal1 = false, bool bCompaireVal2 = false, bool bCompareDmg = false, bool bCompareMaxSoul = false)
	{
		// Uses the values already stored on the battle area instead of recomputing them from a
		// level.
		return GetRoomDesc(bData.eRoomID, bData.fDamage, bData.fValue1, bData.fValue2, bData.arrBuffValue, bUpg, nUpg,
            bCompareVal1, bCompaireVal2, bCompareDmg, bCompareMaxSoul);
	}
	public static string GetRoomDesc(CALMENO.RoomKey eID, float fDmg, float fV1, float fV2,
		int[] arrBuffValue, bool bUpg, int nUpg = 0,
		bool bCompareVal1 = false, bool bCompaireVal2 = false,
		bool bCompareDmg = false, bool bCompareMaxSoul = false)
	{
		// The steps must run in order: buff tokens first, then the prison and altar adjustments,
		// then the shared value tokens, and finally the buff value tokens.
		CALMENO.RoomData room = BData.GetRoom(eID);
		string strDesc = room.strDesc;

		// 1. 버프 치환.
		List<CALMENO.BuffData> listBuff = new List<CALMENO.BuffData>(BData.dictBuff.Values);
		for (int i = 0; i < listBuff.Count; ++i)
		{
			strDesc = strDesc.Replace(listBuff[i].strReplace,
					"<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");
		}

		// 2. v1,v2를 변경 가능한 값으로 변경
		if (room.bPrison)
		{
			// Prison rooms add the rebirth store factor, cut down to an int, to value 1.
			fV1 += (int)GC.GetRebirthStoreFactor(CALMENO.ValueKey.eSavePrisonerPro);
		}

		if (room.bAlter)
		{
			// The altar's max soul adds the bonus and then scales by the rate, and a rate of zero
			// or less counts as 1. For example, 10 plus 5 at a rate of 1.2 gives 18.
			fV2 = Mathf.RoundToInt((fV2 + GC.nMaxSoulBonus)*(GC.fMaxSoulBonusRate>0f?GC.fMaxSoulBonusRate:1f));
		}

		// 3. 공용 값 치환
		strDesc=strDesc.Replace("[V1]", 
			((bUpg && room.fGrow01 > 0)||bCompareVal1 ? strUpg : strNoUpg).Replace("[TEXT]", fV1.ToString("N0"))
		).Replace("[V1P]",
			((bUpg && room.fGrow01 > 0)||bCompareVal1 ? strUpg : strNoUpg).Replace("[TEXT]", fV1.ToString("P0"))
		).Replace("[V2]",
			((bUpg && room.fGrow02 > 0)||bCompaireVal2 ? strUpg : strNoUpg).Replace("[TEXT]", fV2.ToString("N0"))
		).Replace("[V2P]",
			((bUpg && room.fGrow02 > 0)||bCompaireVal2 ? strUpg : strNoUpg).Replace("[TEXT]", fV2.ToString("P0"))
		).Replace("[DMG]",
			((bUpg && room.fDamageGrow > 0)||bCompareDmg ? strUpg : strNoUpg)
				.Replace("[TEXT]", 1.ToString("N0") + "~" + fDmg.ToString("N0"))
		).Replace("[MAX_SOUL]",
			((bUpg && room.fGrow02 > 0)||bCompareMaxSoul ? strUpg : strNoUpg).Replace("[TEXT]", fV2.ToString("N0"))
		).Replace("[SOUL]",
			BData.GetStrings("ui_soul"));

		// 4. 버프값 치환
		for (int i = 0; i < arrBuffValue.Length; ++i)
		{
			// The first buff token has no number and the later ones do: [BV], [BV2], [BV3].
			// arrBuffGrow must have at least as many entries as arrBuffValue.
			strDesc=strDesc.Replace("[BV" + (i==0 ? string.Empty : (i+1).ToString()) + "]",
				(bUpg && room.arrBuffGrow[i] > 0 ? strUpg : strNoUpg).Replace("[TEXT]", arrBuffValue[i].ToString("N0")));
		}

		return strDesc;
	}

	public static string GetRelicDesc(CALMENO.RelicKey eID)
	{
		CALMENO.RelicData room = BData.GetRelic(eID);
		string strDesc = room.strDesc;
		
		// 1. 버프 치환.
		List<CALMENO.BuffData> listBuff = new List<CALMENO.BuffData>(BData.dictBuff.Values);
		for (int i = 0; i < listBuff.Count; ++i)
		{
			strDesc = strDesc.Replace(listBuff[i].strReplace,
					"<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");
		}

		// 2. 파워 치환
		List<CALMENO.PowerData> listPower = new List<CALMENO.PowerData>(BData.dictPower.Values);
		for (int i = 0; i < listPower.Count; ++i)
		{
			strDesc = strDesc.Replace(listPower[i].strReplace,
					"<color='orange'>'" + BData.GetStrings("UI0124") + " : " + BData.GetStrings(listPower[i].strName) + "'</color>");
		}

		// Relic text shows raw table values rather than the level-scaled ones from
		// GetRelicValue01. When fV1Lv is positive, a per-level suffix is appended; the ###0.0#
		// format writes 2 as 2.0 and 1.25 as 1.25.
		string strV1Lv = string.Empty;
		if(room.fV1Lv > 0)
			strV1Lv = BData.GetStrings("UI0266").Replace("[V1]", room.fV1Lv.ToString("###0.0#"));

		// 3. v1,v2를 변경 가능한 값으로 변경
		strDesc=strDesc.Replace("[V1]", room.fValue01.ToString("N0") + strV1Lv
		).Replace("[V1P]", room.fValue01.ToString("P0") + strV1Lv
		).Replace("[V2]", room.fValue02.ToString("N0")
		).Replace("[V2P]", room.fValue02.ToString("P0")
		).Replace("[MANACRYSTAL]", "<color='cyan'>" + BData.GetStrings("UI0125") + "</color>")
		.Replace("[EMPTY_MANACRYSTAL]", "<color='cyan'>" + BData.GetStrings("UI0126") + "</color>");

		return strDesc;
	}
}
