/*
 * Tracks persistent progress counters and feeds them to quest checks, builds rich-text
 * descriptions and costs for buffs and powers, and merges player monsters by composition. The
 * GC.current.dictLog dictionary and the listLog* collections are the shared state: SetLog, AddLog
 * and AddItemLog write to them, and GetLog and GetQuestStatus read from them. Composition takes
 * the materials' skills and accumulated experience (from GetAccuMonExp) and either builds a new
 * monster, levels up a chosen base unit, or feeds experience into current.dataMW. The rebirth
 * helpers rebuild listMWRebirth, which CheckMWRebirth then reads, so RefreshMWRebirth has to run
 * before any check.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using CALMENO;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// 저장되는 유저 데이터가 담기는 GameData Class
/// GC.current로 접근
/// </summary>
public partial class GC : MonoBehaviour
{
    #region GameData

    #region 로그 데이터 관련
    /// <summary>
    /// Maps a quest type to the current progress number saved in the logs. The survival-day cases
    /// take the maximum of the eDaysMaxDiffN logs from the quest's own tier up to 20. For example,
    /// if eDaysMaxDiff3 is 12 and eDaysMaxDiff7 is 9, eSurvivalDaysDiff5 reads tiers 5 through 20
    /// and returns 9, while eSurvivalDays returns 12. Quest types with no case return 0.
    /// </summary>
    public static int GetQuestStatus(QuestData dataQuest)
    {
        int nStatus = 0;
        switch (dataQuest.eType)
        {
            case QuestType.eSurvivalDays:
                // Tier 0 is included here, so the plain survival quest counts a run on any
                // difficulty. Enum.Parse throws if LogKey has no member with the built name, so
                // every eDaysMaxDiff0 through eDaysMaxDiff20 must exist.
                for (int i = 0; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff1:
                // Each higher case begins the loop at its own tier, so surviving on a harder
                // difficulty also counts toward every easier tier quest.
                for (int i = 1; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff2:
                for (int i = 2; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff3:
                for (int i = 3; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff4:
                for (int i = 4; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff5:
                for (int i = 5; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff6:
                for (int i = 6; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff7:
                for (int i = 7; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff8:
                for (int i = 8; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff9:
                for (int i = 9; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff10:
                for (int i = 10; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eLilithRebirthLv:
                // The rebirth quests report the stored rebirth level plus one, so a stored level
                // of 0 shows as 1.
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest).nRebirthLv + 1;
                break;
            case QuestType.eElizabethRebirthLv:
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest2).nRebirthLv + 1;
                break;
            case QuestType.eRebeccaRebirthLv:
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest3).nRebirthLv + 1;
                break;
            case QuestType.eEmmaRebirthLv:
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest4).nRebirthLv + 1;
                break;
            case QuestType.eTaniaRebirthLv:
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest5).nRebirthLv + 1;
                break;
            case QuestType.eFloriaRebirthLv:
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest6).nRebirthLv + 1;
                break;
            case QuestType.eMaryElleRebirthLv:
                nStatus = GC.GetMWRebirthData(MawangKey.eMWTest7).nRebirthLv + 1;
                break;
            case QuestType.eNoCultureSurvival:
                nStatus = GetLog(LogKey.eNoCultureDays);
                break;
            case QuestType.eNoDearlerSurvival:
                nStatus = GetLog(LogKey.eNoDealerDays);
                break;
            case QuestType.eNoSpecialModiRoomSurvival:
                nStatus = GetLog(LogKey.eNoSpecialModiRoomDays);
                break;
            case QuestType.eNoMWUpgradeSurvival:
                nStatus = GetLog(LogKey.eNoMWComposeDays);
                break;
            case QuestType.eNoBuildFunctionSurvival:
                nStatus = GetLog(LogKey.eNoBuildFunctionDays);
                break;
            case QuestType.eSpecialModiMonsterOneGame:
                nStatus = GetLog(LogKey.eSpecialModiMonOneGame);
                break;
            case QuestType.eSpecialModiRoomOneGame:
                nStatus = GetLog(LogKey.eSpecialModiRoomOneGame);
                break;
            case QuestType.eMWLv:
                // Like the rebirth cases, the logged maximum level is shifted by one before it is
                // compared with the quest goal.
                nStatus = GetLog(LogKey.eMWLvMax) + 1;
                break;
            case QuestType.eMonsterBatch:
                nStatus = GetLog(LogKey.eBatchMonsterCnt);
                break;
            case QuestType.eBuildTrap:
                nStatus = GetLog(LogKey.eBuildTrapCnt);
                break;
            case QuestType.eOneMonsterAccRage:
                nStatus = GetLog(LogKey.eMonsterRage);
                break;
            case QuestType.eSurvivalDaysDiff11:
                // Tiers 11 through 20 use the same max-over-higher-tiers scan as tiers 1 through
                // 10. The last tier reads only eDaysMaxDiff20.
                for (int i = 11; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff12:
                for (int i = 12; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff13:
                for (int i = 13; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff14:
                for (int i = 14; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff15:
                for (int i = 15; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff16:
                for (int i = 16; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff17:
                for (int i = 17; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff18:
                for (int i = 18; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff19:
                for (int i = 19; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalDaysDiff20:
                for (int i = 20; i <= 20; ++i)
                {
                    LogKey eLogKey = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + i);
                    if (nStatus < GC.GetLog(eLogKey))
                    {
                        nStatus = GC.GetLog(eLogKey);
                    }
                }
                break;
            case QuestType.eSurvivalNoRest:
                nStatus = GC.GetLog(LogKey.eNoRestDays);
                break;
            case QuestType.eSurvivalNoTrap:
                nStatus = GC.GetLog(LogKey.eNoTrapDays);
                break;
            case QuestType.eSurvivalLeastGradeMonster2:
                nStatus = GetLog(LogKey.eBatchMonster1);
                break;
            case QuestType.eSurvivalLeastGradeMonster3:
                nStatus = GetLog(LogKey.eBatchMonster2);
                break;
            case QuestType.eSurvivalLeastGradeMonster4:
                nStatus = GetLog(LogKey.eBatchMonster3);
                break;
            case QuestType.eSurvivalLeastGradeMonster5:
                nStatus = GetLog(LogKey.eBatchMonster4);
                break;
            case QuestType.eSurvivalNoEvent:
                nStatus = GetLog(LogKey.eNoEventDays);
                break;
            case QuestType.eHighestDamage:
                nStatus = GetLog(LogKey.eOneAtkDamage);
                break;
            case QuestType.eSurvivalNoSpecial:
                nStatus = GetLog(LogKey.eNoSpecialBattleDays);
                break;
            case QuestType.eSurvivalNoMonster:
                nStatus = GetLog(LogKey.eNoMonsterAddBatchDays);
                break;
            case QuestType.eMaxGold:
                nStatus = GetLog(LogKey.eMaxGold);
                break;
            case QuestType.ePerfectGame:
                nStatus = GetLog(LogKey.eNoMWRoomEnter);
                break;
            case QuestType.eMaxDebuffCount:
                nStatus = GetLog(LogKey.eMaxHeroDebuff);
                break;
        }
        // Negative logged values are reported as 0, so progress is never below zero.
        nStatus = nStatus < 0 ? 0 : nStatus;

        return nStatus;
    }
    /// <summary>
    /// Overwrites the value if the key is present and inserts it if not, so the call never fails on
    /// a new key. With no value given, it resets the key to 0.
    /// </summary>
    public static void SetLog(LogKey eKey, int nVal = 0)
    {
        if (current.dictLog.ContainsKey(eKey))
            current.dictLog[eKey] = nVal;
        else
            current.dictLog.Add(eKey, nVal);
    }
    /// <summary>
    /// Zero returns early, so a no-op add never creates an entry. For a missing key, GetLog
    /// supplies 0 as the base: AddLog(k, 3) on an absent key stores 3.
    /// </summary>
    public static void AddLog(LogKey eKey, int nValue = 1)
    {
        if (nValue == 0) return;
        SetLog(eKey, GetLog(eKey) + nValue);
    }
    /// <summary>
    /// Records the first appearance of an item id in the list for its type. Each list is created on
    /// first use and never gets duplicates. obj is unboxed with an exact-type cast, so the caller
    /// must pass a boxed RoomKey, RelicKey or short. A boxed int, for example, throws
    /// InvalidCastException. Other item types are ignored.
    /// </summary>
    public static void AddItemLog(ItemType eType, object obj)
    {
        switch (eType)
        {
            case ItemType.eRoom:
                RoomKey eKey = (RoomKey)obj;
                if (current.listLogRoom == null) current.listLogRoom = new List<RoomKey>();
                if (!current.listLogRoom.Contains(eKey))
                    current.listLogRoom.Add(eKey);
                break;
            case ItemType.eRelic:
                RelicKey eKey2 = (RelicKey)obj;
                if (current.listLogRelic == null) current.listLogRelic = new List<RelicKey>();
                if (!current.listLogRelic.Contains(eKey2))
                    current.listLogRelic.Add(eKey2);
                break;
            case ItemType.eUnit:
                short nID = (short)obj;
                if (current.listLogUnit == null) current.listLogUnit = new List<short>();
                if (!current.listLogUnit.Contains(nID))
                    current.listLogUnit.Add(nID);
                break;
            case ItemType.eEquipment:
                short nID2 = (short)obj;
                if (GC.current.listLogEquipment == null) GC.current.listLogEquipment = new List<short>();
                if (!GC.current.listLogEquipment.Contains(nID2))
                    GC.current.listLogEquipment.Add(nID2);
                break;
            case ItemType.eHero:
                short nID3 = (short)obj;
                if (GC.current.listLogHero == null) GC.current.listLogHero = new List<short>();
                if (!GC.current.listLogHero.Contains(nID3))
                    GC.current.listLogHero.Add(nID3);
                break;
            case ItemType.ePrisoner:
                short nID4 = (short)obj;
                if (GC.current.listLogPrisoner == null) GC.current.listLogPrisoner = new List<short>();
                if (!GC.current.listLogPrisoner.Contains(nID4))
                    GC.current.listLogPrisoner.Add(nID4);
                break;
        }
    }
    /// <summary>
    /// An absent key reads as 0, so callers cannot tell a key that was never logged from one stored
    /// as 0.
    /// </summary>
    public static int GetLog(LogKey eKey)
    {

        if (current.dictLog.ContainsKey(eKey))
            return current.dictLog[eKey];
        else
            return 0;
    }
    #endregion

    #region 마나
    /// <summary>
    /// The getter rounds the float maximum to an int. The setter writes the new maximum and then
    /// assigns fMana to itself, which runs the clamp again so current mana never stays above a
    /// lowered cap.
    /// </summary>
    public static int nMaxMana { get { return Mathf.RoundToInt(current.fMaxMana); } set { current.fMaxMana = value; fMana = fMana; } }
    /// <summary>
    /// Clamps current mana to the range 0 to nMaxMana. When pageDefence.obj exists, it also sets
    /// bManaChanged so that page knows to redraw. With no page loaded, only the value is stored.
    /// </summary>
    public static float fMana { get { return current.fMana; } set { current.fMana = Mathf.Clamp(value, 0, nMaxMana); if (pageDefence.obj != null) pageDefence.obj.bManaChanged = true; } }

    #endregion

    #endregion 게임데이터 End 

    #region 버프, 능력, 전리품 설명
    /// <summary>
    /// 버프설명을 string으로 바꿔준다. "[Color=orange]이름[/Color]이 [DMG]만큼 올라간다"
    /// </summary>
    public static string GetBuffDesc(BuffKey eID)
    {
        // Every buff's strReplace token in the description is replaced with that buff's localized
        // name in orange rich-text color tags. All buffs in BData.dictBuff are scanned on each
        // call, not only the requested one.
        BuffData data = BData.GetBuff(eID);

        #region - 설명 텍스트
        string strTxt = data.strDesc;
        List<BuffData> listMonBuff = new List<BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < listMonBuff.Count; i++)
        {
            strTxt = strTxt.Replace(listMonBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listMonBuff[i].strName) + "</color>");
        }
        #endregion

        return strTxt;
    }
    public static string GetPowerDesc(PowerKey eID, float fAtk = 10, bool bContainName = true)
    {
        PowerData data = BData.GetPower(eID);

        // Builds the text in stages: an optional orange name header, the raw description,
        // buff-name tokens, numeric placeholders, then per-buff values.
        string strTxt = string.Empty;

        #region - 임시변수
        // fAtk defaults to 10 when the caller has no attack value, and it feeds both [DMG] and
        // [VATK].
        float fDmg = GetPowerDmg(eID, fAtk);
        #endregion

        #region - 스킬 이름
        if (bContainName)
            strTxt += "<color='orange'>" + BData.GetStrings("UI0124") + " : " + data.strName + "</color> ~ ";
        #endregion

        #region - 설명 텍스트
        strTxt += data.strDesc;
        List<BuffData> listMonBuff = new List<BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < listMonBuff.Count; i++)
            strTxt = strTxt.Replace(listMonBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listMonBuff[i].strName) + "</color>");

        // Placeholders are filled from the power's data. N0 gives whole numbers with group
        // separators and P0 gives a percentage with no decimals, so 0.25 becomes 25 percent.
        // [VATK] shows fValueAtk times fAtk, followed by the raw multiplier to one decimal place.
        // The LV forms insert the value into the UI0266 template at its own [V1] token.
        strTxt = strTxt.Replace("[V1]", data.fValue01.ToString("N0")).Replace("[V1P]", data.fValue01.ToString("P0")).Replace("[DMG]", fDmg.ToString("N0")).Replace("[VATK]", (data.fValueAtk * fAtk).ToString("N0") + "(=" + data.fValueAtk.ToString("N1") + BData.GetStrings("UI0094") + ")").Replace("[V2]", data.fValue02.ToString("N0")).Replace("[V2LV]", BData.GetStrings("UI0266").Replace("[V1]", data.fValue02.ToString())).Replace("[V2P]", data.fValue02.ToString("P0")).Replace("[V3]", data.fValue03.ToString("N0")).Replace("[V3P]", data.fValue03.ToString("P0"))
            .Replace("[V3LV]", BData.GetStrings("UI0266").Replace("[V1]", data.fValue03.ToString()));
        // The first buff value replaces [BV], and later ones replace [BV2], [BV3] and so on.
        // arrBuffValue is read at each index of arrBuffKey, so it must be at least as long.
        for (int i = 0; i < data.arrBuffKey.Length; ++i)
        {
            strTxt = strTxt.Replace("[BV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", data.arrBuffValue[i].ToString("N0"));
        }
        #endregion

        return strTxt;
    }
    /// <summary>
    /// Starts from the base cost, subtracts the matching relic reduction for the four powers that
    /// have one, then adds the global increase. The global reduction is applied only if the cost is
    /// still above 1. Example: base 5, relic 2, increase 1 gives 4, and then nPowerCostRed is
    /// subtracted. A cost of 1 skips that reduction.
    /// </summary>
    public static int GetPowerCost(PowerKey eID)
    {
        PowerData data = BData.GetPower(eID);
        int nCost = data.nCost;
        switch (eID)
        {
            case PowerKey.eCharm:
                if (CheckRelic(RelicKey.eAdorCostReduce))
                    nCost -= GetRelicValue01ToInt(RelicKey.eAdorCostReduce);
                break;
            case PowerKey.eLove:
                if (CheckRelic(RelicKey.eDarkHealCostReduce))
                    nCost -= GetRelicValue01ToInt(RelicKey.eDarkHealCostReduce);
                break;
            case PowerKey.eBatswarm:
                if (CheckRelic(RelicKey.eBatSwarmCostReduce))
                    nCost -= GetRelicValue01ToInt(RelicKey.eBatSwarmCostReduce);
                break;
            case PowerKey.eBloodlord:
                if (CheckRelic(RelicKey.eBloodLordCostReduce))
                    nCost -= GetRelicValue01ToInt(RelicKey.eBloodLordCostReduce);
                break;
        }
        nCost += nPowerCostInc;
        if (nCost > 1)
            nCost -= nPowerCostRed;
        return nCost;
    }
    /// <summary>
    /// 보유 중인 유물 종류 개수
    /// </summary>
    public static int nRelicCount
    {
        get
        {
            // Counts held relic kinds for which CheckRelic passes, leaving eDragonHunterMark out
            // of the total. The keys are copied into a new list first, so removing that key does
            // not touch current.dictRelic.
            List<RelicKey> listRelic = new List<RelicKey>(current.dictRelic.Keys);
            if(listRelic.Contains(RelicKey.eDragonHunterMark))
            {
                listRelic.Remove(RelicKey.eDragonHunterMark);
            }
            int nCount = 0;
            for (int i = 0; i < listRelic.Count; i++)
            {
                if (CheckRelic(listRelic[i]))
                    nCount++;
            }
            return nCount;
        }
    }
    public static float GetPowerDmg(PowerKey eID, float fAtk)
    {
        // Damage is the flat fDmg plus fAtk scaled by the caller's attack. For example, fDmg 20,
        // fAtk 1.5 and attack 10 give 35.
        return BData.GetPower(eID).fDmg + BData.GetPower(eID).fAtk * fAtk;
    }
    #endregion

    #region 합성 - 유닛
    public static PlayerMonsterData UnitNewCompose(PlayerMonsterData dataStan, List<PlayerMonsterData> listMaterial)
    {
        // The first two materials are used, so listMaterial needs at least two entries. The other
        // unit's experience and a learned skill are merged into dataStan.
        PlayerMonsterData dataMon1 = listMaterial[0];
        PlayerMonsterData dataMon2 = listMaterial[1];

        #region 임시 변수
        long nResultExp = 0;
        UnitData dataDefault = BData.GetUnit(dataMon1.sID);
        UnitData dataOther = BData.GetUnit(dataMon2.sID);
        List<SkillKey> listMon1Skill = new List<SkillKey>();
        List<SkillKey> listMon2Skill = new List<SkillKey>();
        listMon1Skill.AddRange(dataMon1.listSkill);
        listMon2Skill.AddRange(dataMon2.listSkill);
        // Starting skills of each species are removed, so only skills learned beyond the species
        // defaults can be inherited.
        for (int j = 0; j < dataDefault.listStartSkill.Count; j++)
        {
            if (listMon1Skill.Contains(dataDefault.listStartSkill[j]))
                listMon1Skill.Remove(dataDefault.listStartSkill[j]);
        }
        for (int j = 0; j < dataOther.listStartSkill.Count; j++)
        {
            if (listMon2Skill.Contains(dataOther.listStartSkill[j]))
                listMon2Skill.Remove(dataOther.listStartSkill[j]);
        }
        #endregion

        PlayerMonsterData other = null;
        // Whichever material is not the base unit (matched by uID) is the experience donor.
        if (dataMon1.uID == dataStan.uID)
            other = dataMon2;
        else
            other = dataMon1;
        #region New Part Unit
        // The eComposeUnit random stream is seeded with the base unit's uID before the skill draw
        // below.
        GC.SetRandomSeed(RandomKey.eComposeUnit, (int)dataStan.uID);
        nResultExp = Mathf.RoundToInt(GC.GetAccuMonExp(other) * fUnitComposeExp);

        // Work continues on dataStan.copy, and that object is what gets returned.
        dataStan = dataStan.copy;
        dataStan.nNewExp += nResultExp;
        // Levels up while the stored experience meets the need for the current level and grade.
        // LevelUpPlayerMonster must change the level or experience for this loop to end.
        while (dataStan.nNewExp >= CalcNeedExpMonster(dataStan.nLevel, dataStan.byGrade))
            LevelUpPlayerMonster(dataStan);

        // A skill is inherited only while the base has fewer than 5. It is picked at random from
        // the donor's learned skills, chosen by which material shares dataStan's uID.
        if (dataStan.listSkill.Count < 5)
        {
            List<SkillKey> listSKill = (dataMon1.uID == dataStan.uID ? listMon2Skill : dataMon2.uID == dataStan.uID ? listMon1Skill : null);
            if (listSKill.Count > 0)
                dataStan.listSkill.Add(listSKill[GC.GetRandom(0, listSKill.Count)]);
        }

        return dataStan;
        #endregion
    }
    public static PlayerMonsterData UnitNewCompose(List<PlayerMonsterData> listMaterial)
    {
        // Builds a fresh monster from the first two materials: a random species of a rolled grade,
        // its starting skills, up to one learned skill from each material, and pooled experience.
        PlayerMonsterData dataMon1 = listMaterial[0];
        PlayerMonsterData dataMon2 = listMaterial[1];

        #region 임시 변수
        short sResultID = 0;
        int nResultGrade = 0;
        List<SkillKey> listResultSkill = new List<SkillKey>();
        long nResultExp = 0;
        UnitData dataDefault = BData.GetUnit(dataMon1.sID);
        UnitData dataOther = BData.GetUnit(dataMon2.sID);
        List<SkillKey> listMon1Skill = new List<SkillKey>();
        List<SkillKey> listMon2Skill = new List<SkillKey>();
        listMon1Skill.AddRange(dataMon1.listSkill);
        listMon2Skill.AddRange(dataMon2.listSkill);
        for (int j = 0; j < dataDefault.listStartSkill.Count; j++)
        {
            if (listMon1Skill.Contains(dataDefault.listStartSkill[j]))
                listMon1Skill.Remove(dataDefault.listStartSkill[j]);
        }
        for (int j = 0; j < dataOther.listStartSkill.Count; j++)
        {
            if (listMon2Skill.Contains(dataOther.listStartSkill[j]))
                listMon2Skill.Remove(dataOther.listStartSkill[j]);
        }
        #endregion
        #region New Unit
        // The roll uses a lower argument of the higher grade or the lower grade plus one,
        // whichever is larger, and an upper argument of the higher grade plus 3. Mathf.Min caps
        // the result at 4. For example, grades 2 and 2 give arguments 3 and 5, and any roll above
        // 4 becomes 4.
        int nNowGrade = Mathf.Min((int)dataMon1.byGrade, (int)dataMon2.byGrade);
        int nNextGrade = Mathf.Max((int)dataMon1.byGrade, (int)dataMon2.byGrade);
        nResultGrade = Mathf.Min(4, GC.GetRandom(Mathf.Max(nNextGrade, nNowGrade + 1), nNextGrade + 3));
        // BData.GetMonsterByGrade is asked for grade nResultGrade with a first argument of 0. The
        // list is indexed at random, so it must not be empty for that grade.
        List<UnitData> list = BData.GetMonsterByGrade(0, (byte)nResultGrade);
        UnitData dataResult = list[GC.GetRandom(0, list.Count)]; //해당조건에 속하는 몬스터
        sResultID = dataResult.sID;
        listResultSkill.AddRange(dataResult.listStartSkill);
        // Each material can pass on at most one learned skill, chosen at random, after the new
        // species' starting skills.
        if (listMon1Skill.Count > 0) listResultSkill.Add(listMon1Skill[GC.GetRandom(0, listMon1Skill.Count)]);
        if (listMon2Skill.Count > 0) listResultSkill.Add(listMon2Skill[GC.GetRandom(0, listMon2Skill.Count)]);
        // Experience is both materials' accumulated totals scaled by fUnitComposeExp, plus 50 per
        // nRefDay. With eMonsterNest held, it is then multiplied by one plus that relic's value.
        // Example: totals 1000 and 600, a factor of 0.5 and day 4 give 800 + 200 = 1000.
        nResultExp = Mathf.RoundToInt((GetAccuMonExp(dataMon1) + GetAccuMonExp(dataMon2)) * fUnitComposeExp);
        nResultExp += ((int)nRefDay * 50);
        if (CheckRelic(RelicKey.eMonsterNest))
            nResultExp = Mathf.RoundToInt(nResultExp * (1 + GetRelicValue01(RelicKey.eMonsterNest)));
        // The new monster starts at level 0 with the pooled experience. Turning that experience
        // into levels is left to GetNewPlayerMonsterData.
        return GC.GetNewPlayerMonsterData(sResultID, 0, nResultGrade, listResultSkill, nResultExp);
        #endregion
    }
    public static void UnitCompose(List<PlayerMonsterData> listUnits)
    {
        // Returns without changing anything if CheckComposeMaterial rejects the list.
        if (!CheckComposeMaterial(listUnits)) return;
        PlayerMonsterData dataMon1 = listUnits[0];
        PlayerMonsterData dataMon2 = listUnits[1];

        #region New Unit
        PlayerMonsterData dataSaveResult = null;
        // The result is stored before the materials are removed. dataMon1 and dataMon2 stay
        // referenced so the merge display below can still show them.
        long nID = CreateNewPlayerMonster(UnitNewCompose(new List<PlayerMonsterData>() { dataMon1, dataMon2 }));
        // The stored record is read back by its new id so the display shows what was saved.
        dataSaveResult = GetPlayerMonster(nID);
        #endregion

        RemovePlayerMonster(dataMon1.uID);
        RemovePlayerMonster(dataMon2.uID);
        AddLong(ValueKey.eMonsterCompose);

        pageDefence.obj.ShowCombineMonsters(new PlayerMonsterData[] { dataMon1, dataMon2 }, dataSaveResult);

        // Marks a compose as done this session. Saving happens only when the task card at the
        // current task tree position is eDealer.
        current.bFinishMonsterCompose = true;
        if (GetTaskCard(nNowTaskTreeX, nNowTaskTreeY) == TaskKey.eDealer)
            SaveManager.PlayerDataSave();
    }
    #endregion

    #region 합성 - 마왕
    public static void MWCompose(List<PlayerMonsterData> listUnits)
    {
        // Only the first unit gives experience and a skill to current.dataMW. dataMon2 is taken
        // from dataMW.copy before any change, for the merge display.
        PlayerMonsterData dataMon1 = listUnits[0];
        PlayerMonsterData dataMon2 = current.dataMW.copy;

        UnitData dataDefault = BData.GetUnit(dataMon1.sID);
        List<SkillKey> listAdd = new List<SkillKey>();
        listAdd.AddRange(dataMon1.listSkill);

        // The unit's full accumulated experience is scaled by fMWComposeExp and added to dataMW's
        // stored experience, then levelled the same way as in unit composition. Here false is
        // passed to LevelUpPlayerMonster.
        long nResultExp = Mathf.RoundToInt(GetAccuMonExp(dataMon1) * fMWComposeExp);
        current.dataMW.nNewExp += nResultExp;
        while (current.dataMW.nNewExp >= GC.CalcNeedExpMonster(current.dataMW.nLevel, current.dataMW.byGrade))
            LevelUpPlayerMonster(current.dataMW, false);

        // While dataMW has fewer than 5 skills, it gains one random learned skill from the unit.
        // The unit's species starting skills are excluded.
        if (current.dataMW.listSkill.Count < 5)
        {
            for (int j = 0; j < dataDefault.listStartSkill.Count; j++)
            {
                if (listAdd.Contains(dataDefault.listStartSkill[j]))
                    listAdd.Remove(dataDefault.listStartSkill[j]);
            }
            if (listAdd.Count > 0) current.dataMW.listSkill.Add(listAdd[GC.GetRandom(0, listAdd.Count)]);
        }

        // Until nMWComposeBonusCount bonus composes have been counted, each one adds 0.005 plus
        // 0.001 per grade of the consumed unit to eMWComposeBonusStat. A grade 3 unit adds 0.008.
        if(GetInt(ValueKey.eMWBonusComposeCount) < nMWComposeBonusCount)
        {
            GC.AddInt(ValueKey.eMWBonusComposeCount);
            GC.AddFloat(ValueKey.eMWComposeBonusStat, 0.005f + dataMon1.byGrade * 0.001f);
        }

        // Every unit in listUnits is removed, including any after the first that gave nothing.
        for (int i = 0; i < listUnits.Count; i++)
            RemovePlayerMonster(listUnits[i].uID);

        AddLong(ValueKey.eMWRein);


        // The merge display is shown only if the defence page exists, so this works without that
        // page loaded.
        if(pageDefence.obj != null)
            pageDefence.obj.ShowCombineMonsters(new PlayerMonsterData[] { dataMon1, dataMon2 }, current.dataMW);

        // Any compose fails the quest that requires surviving without upgrades of this kind.
        SetQuestFail(QuestType.eNoMWUpgradeSurvival);
    }
    #endregion

    #region 마왕 강림 관련 함수
    public static PlayerMonsterData AddMonsterEquipment(PlayerMonsterData data, PlayerEquipmentData dataEquip)
    {
        // The list is cleared before the new item is added, so the monster holds exactly one
        // equipment entry after the call.
        data.listNewEquipment.Clear();
        data.listNewEquipment.Add(dataEquip);
        Debug.Log(data.listNewEquipment.Count);
        // The top bar is refreshed only when data is the same reference as current.dataMW.
        if (data == GC.current.dataMW)
            pageDefence.obj.RefreshTopBar();
        // The equipment's sID is passed as the boxed short that AddItemLog's eEquipment case
        // unboxes.
        AddItemLog(ItemType.eEquipment, dataEquip.sID);
        AddLong(ValueKey.eGetMonEquipment);
        return data;
    }
    #endregion

    #region 경험치 계산기
    /// <summary>
    /// Returns the total experience a room has absorbed: the stored partial experience, plus the
    /// need for each level from 0 to nLevel minus 1, plus a base of 100 + 100 × (1 + grade), plus
    /// 500 if upgraded. A null room gives 0.
    /// </summary>
    public static long GetAccuRoomExp(PlayerAreaData data)
    {
        if (data == null) return 0;
        long exp = data.nNewExp;
        for (int i = 0; i < data.nLevel; i++)
        {
            exp += GC.CalcNeedExpRoom(data.eRoomID, i);
        }

        long grade = BData.GetRoom(data.eRoomID).byGrade;
        // For a grade 2 room, the base adds 100 + 300 = 400.
        exp += (100 + (100 * (1 + grade)));
        if (data.bRoomUpgrade)
            exp += 500;
        return exp;
    }
    /// <summary>
    /// The monster version of the total, with the same formula. Grade comes from the player monster
    /// and the per-level need from CalcNeedExpMonster. Composition scales this value, so a consumed
    /// monster passes on all the experience it was built from.
    /// </summary>
    public static long GetAccuMonExp(PlayerMonsterData data)
    {
        if (data == null) return 0;
        long exp = data.nNewExp;
        for (int i = 0; i < data.nLevel; i++)
        {
            exp += GC.CalcNeedExpMonster(i, data.byGrade);
        }

        long grade = data.byGrade;
        // A grade 0 monster gets a base of 200 and a grade 4 monster gets 600, before any level
        // sums.
        exp += (100 + (100 * (1 + grade))); // BASIC EXP
        if (data.bUpgrade)
            exp += 500;
        return exp;
    }
    #endregion

    #region rebirth
    /// <summary>
    /// Rebuilds listMWRebirth from scratch. An entry is added only if it belongs to current.eMawang
    /// and its unlock level is at most nRebirthLv + 1. For example, with nRebirthLv at 0, only
    /// level 0 and level 1 entries are added.
    /// </summary>
    public static void RefreshMWRebirth()
    {
        List<MWRebirthCharData> listData = new List<MWRebirthCharData>(BData.dictMWRebirthChar.Values);
        int nLv = nRebirthLv + 1;
        listMWRebirth.Clear();
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].eMawang != current.eMawang)
                continue;
            if (listData[i].nLv > nLv)
                continue;
            listMWRebirth.Add(listData[i].eID);
        }
    }
    public static bool CheckMWRebirth(MWRebirthKey eID)
    {
        // Reflects only the last RefreshMWRebirth call, so after a change to the rebirth level or
        // eMawang, that method must run again first.
        return listMWRebirth.Contains(eID);
    }
    public static float GetMWRebirthValue(MWRebirthKey eID) {
        // Reads the configured value whether or not the entry is unlocked, so callers check
        // CheckMWRebirth separately.
        return BData.GetMWRebirthChar(eID).fValue01;
    }
    public static int GetMWRebirthValueToInt(MWRebirthKey eID) {
        // Rounds half to even through Mathf.RoundToInt, so 2.5 gives 2 and 3.5 gives 4.
        return Mathf.RoundToInt(GetMWRebirthValue(eID));
    }
    public static float GetMWRebirthValue2(MWRebirthKey eID) {
        // The second configured value. Like fValue01, it is read without an unlock check.
        return BData.GetMWRebirthChar(eID).fValue02;
    }
    public static int GetMWRebirthValue2ToInt(MWRebirthKey eID) {
        return Mathf.RoundToInt(GetMWRebirthValue2(eID));
    }
    #endregion
}
