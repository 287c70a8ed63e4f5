/*
 * Builds the run's action-card map and exposes the run-wide values that it and the rest of the
 * game read. SetActionTree lays out an 11-by-20 grid shaped like a widening wedge and fixes the
 * first row and the last two rows. It draws the open cells from a weighted action table, forces
 * three dealer cards, shuffles and places them, then picks a world type, refreshes bonuses and can
 * save. The listTaskTreePoint history it starts is read back through nNowTaskTreeX and
 * nNowTaskTreeY. The remaining members wrap keyed storage and ObscuredPrefs for day, gold, soul
 * and maseog totals, and look up or replace player area and monster records in current.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using CALMENO;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// SetActionTree - (구) Action Card 생성
    /// </summary>
    public static void SetActionTree(bool bSave = true)
    {
        // Recreating the grid and clearing the visited-point history starts every map from
        // scratch; the starting point is pushed again near the end of this method.
        current.eTaskTree = new TaskKey[11, 20];
        current.listTaskTreePoint.Clear();
        eDungeonUIType = UIActionType.eActionCardTree;

        // Row j may reach nLine + 2j cells; with width 11 the centre column startIdx is 5.
        int nLine       = 3;
        int width       = current.eTaskTree.GetLength(0);
        int height      = current.eTaskTree.GetLength(1);
        int startIdx    = Mathf.FloorToInt((width - 1) * 0.5f);
        int nSlotCount  = 0;
        int nResultDay  = (int)nRefDay;
        int nDungeon    = nHeroUpgradeCardDays;

        for (int j = 0; j < height; j++)
        {
            // maxCount becomes the half-span around the centre: row 0 gives 3 → 1 (columns 4–6),
            // row 1 gives 5 → 2 (columns 3–7), row 2 gives 3, row 3 gives 4, and row 4 gives 11,
            // which is not above 11, so it becomes 5 (all columns). From row 5 on the raw value
            // exceeds 11 and is set to 11, which the column guard below trims back to the full
            // width.
            int maxCount = nLine + 2 * j;
            maxCount = (maxCount > current.eTaskTree.GetLength(0)) ? current.eTaskTree.GetLength(0) : (int)(maxCount * 0.5f);
            // nResultDay is the game day this row stands for: one day past nRefDay for row 0 and
            // twenty days past it for the last row.
            nResultDay = (int)nRefDay + (j + 1);

            // Row 0 is a general battle, the second-to-last row a dungeon and the last row the
            // boss; every other row stays eNone so its cells are drawn from the lottery below.
            TaskKey result = TaskKey.eNone;
            if (j == 0)
            {
                result = TaskKey.eGeneralBattle;
            }
            else if (j == height - 2)
            {
                result = TaskKey.eDungeon;
            }
            else if (j == height - 1)
            {
                result = TaskKey.eBossBattle;
            }

            // On Ordeal and Legend difficulty, the row whose day equals nHeroUpgradeCardDays
            // becomes hero-upgrade cards, replacing whatever the row held, including the fixed
            // first and last rows.
            if (BData.GetDifficultData(nDifficult).eType == DifficultType.eOrdeal || BData.GetDifficultData(nDifficult).eType == DifficultType.eLegend)
            {
                if (nDungeon == nResultDay)
                {
                    result = TaskKey.eHeroUpgrade;
                }
            }

            // Each step fills the mirrored pair of cells startIdx±i. When i is 0 the centre cell
            // is written twice, which is why it counts as one slot and every other step counts as
            // two. Steps that would go left of column 0 are skipped, and because startIdx is the
            // centre, the right side stays inside column 10 whenever the left side does.
            for (int i = 0; i <= maxCount; i++)
            {
                if ((startIdx - i) < 0)
                {
                    continue;
                }

                current.eTaskTree[(startIdx - i), j] = result;
                current.eTaskTree[(startIdx + i), j] = result;

                if (result == TaskKey.eNone)
                {
                    // With no hero-upgrade row, this adds 5 + 7 + 9 + 14 × 11 = 175 slots for rows
                    // 1 to 17.
                    nSlotCount += (i > 0) ? 2 : 1;
                }
            }
        }


        // tempList collects one drawn action per counted slot; the placing pass at the end reads
        // it in order, one entry per eNone cell.
        List<TaskKey> tempList = new List<TaskKey>();
        List<ActionData> lotteryList = new List<ActionData>(BData.dictAction.Values);

        // nTotalRemove starts as the table's total rate and loses the rate of every action taken
        // out of the lottery, so the roll range matches the remaining entries.
        int nTotalRemove = BData.nActionTotalRate;
        // The astrologer card stays in only when the eAddFortuneteller rebirth-store item has been
        // bought.
        if (!CheckBuyRebirthStoreItem(ValueKey.eAddFortuneteller))
        {
            nTotalRemove -= BData.GetAction(TaskKey.eAstrologer).nRate;
            lotteryList.Remove(BData.GetAction(TaskKey.eAstrologer));
        }

        if (BData.GetDifficultData(nDifficult).eType != DifficultType.eOrdeal && BData.GetDifficultData(nDifficult).eType != DifficultType.eLegend)
        {
            lotteryList.Remove(BData.GetAction(TaskKey.eHeroUpgrade));
            nTotalRemove -= BData.GetAction(TaskKey.eHeroUpgrade).nRate;
        }

        // The dark dealer stays in when bHaveAlter or bHavePrison is set, or from difficulty 11
        // up; the plain dealer is removed in every case.
        if (!(bool)bHaveAlter && !(bool)bHavePrison && nDifficult < 11)
        {
            lotteryList.Remove(BData.GetAction(TaskKey.eDarkDealer));
            nTotalRemove -= BData.GetAction(TaskKey.eDarkDealer).nRate;
        }
        lotteryList.Remove(BData.GetAction(TaskKey.eDealer));
        nTotalRemove -= BData.GetAction(TaskKey.eDealer).nRate;



        bool bhaveMonsterDealer = false;
        bool bhaveEquipmentDealer = false;
        bool bhaveRoomDealer = false;

        // Weighted draw: each slot rolls once and walks the entries, adding up their rates, until
        // the roll falls in the band [currentRate, currentRate + nRate). With rates 50, 30 and 20,
        // a roll of 65 passes the first band (0–49) and lands in the second (50–79). Boss battles
        // and sub-type entries are passed over without adding their rate.
        for (int i = 0; i < nSlotCount; i++)
        {
            int currentRate = 0;
            int random = GetRandom(0, nTotalRemove);

            for (int j = 0; j < lotteryList.Count; j++)
            {
                if (lotteryList[j].eKey == TaskKey.eBossBattle || lotteryList[j].eType == TaskType.eSub)
                {
                    continue;
                }
                
                int nCurrentRate = currentRate + lotteryList[j].nRate;
                if (currentRate <= random && random < nCurrentRate)
                {
                    TaskKey key = lotteryList[j].eKey;
                    tempList.Add(key);

                    // Records whether each of the three dealers came up at least once, so the
                    // loops below force only the ones that did not.
                    switch (key)
                    {
                        case TaskKey.eMonsterDealer:
                            bhaveMonsterDealer = true;
                            break;
                        case TaskKey.eRoomDealer:
                            bhaveRoomDealer = true;
                            break;
                        case TaskKey.eEquipmentDealer:
                            bhaveEquipmentDealer = true;
                            break;
                    }
                    break;
                }
                currentRate += lotteryList[j].nRate;
            }
        }

        // Each loop turns one randomly chosen general battle into the missing dealer. It ends only
        // when a pick lands on an eGeneralBattle entry, so tempList needs at least one of them for
        // each dealer forced.
        while (!bhaveMonsterDealer)
        {
            int randIndex = GetRandom(0, tempList.Count);
            if (tempList[randIndex] == TaskKey.eGeneralBattle)
            {
                tempList[randIndex] = TaskKey.eMonsterDealer;
                bhaveMonsterDealer = true;
            }
        }

        while (!bhaveEquipmentDealer)
        {
            int randIndex = GetRandom(0, tempList.Count);
            if (tempList[randIndex] == TaskKey.eGeneralBattle)
            {
                tempList[randIndex] = TaskKey.eEquipmentDealer;
                bhaveEquipmentDealer = true;
            }
        }

        while (!bhaveRoomDealer)
        {
            int randIndex = GetRandom(0, tempList.Count);
            if (tempList[randIndex] == TaskKey.eGeneralBattle)
            {
                tempList[randIndex] = TaskKey.eRoomDealer;
                bhaveRoomDealer = true;
            }
        }

        // Shuffles by swapping each position with a random position anywhere in the list.
        for (int i = 0; i < tempList.Count; i++)
        {
            int randIndex = GetRandom(0, tempList.Count);
            TaskKey temp    = tempList[i];
            tempList[i] = tempList[randIndex];
            tempList[randIndex] = temp;
        }


        // Fills row by row, left to right, placing the next shuffled card into every cell still
        // equal to eNone; fixed rows and hero-upgrade rows are passed over.
        int idx = 0;
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                if (!current.eTaskTree[i, j].Equals(TaskKey.eNone))
                {
                    continue;
                }
                current.eTaskTree[i, j] = tempList[idx];
                idx++;
            }
        }

        // The first point is column startIdx on row -1, one step above row 0, so reading
        // nNowTaskTreeY right after a fresh map gives -1.
        SetTaskTreePoint(startIdx, -1);
        current.arrLastActionPoint = null;

        // World types apply only above difficulty 0 and from day 20 on; otherwise the world is
        // reset to eNone.
        if (nDifficult > 0 && (int)nRefDay >= 20)
        {
            SetRandomSeed(RandomKey.eWorld, 0);

            // Counts a visit for the world that was active before the new one is picked.
            if (current.dictLogWorld.ContainsKey(current.eNowWorld))
            {
                current.dictLogWorld[current.eNowWorld]++;
            }
            else
            {
                current.dictLogWorld.Add(current.eNowWorld, 1);
            }
            WorldKey result = WorldKey.eNormal;

            // Weighted pick over worlds whose bLock is false, in the same banded way as the action
            // draw; if no band holds the roll, the world stays eNormal.
            int random = GetRandom(0, BData.nWorldTotalChance);
            int currentRate = 0;

            List<WorldData> worldList = new List<WorldData>(BData.dictWorld.Values);
            for (int i = 0; i < worldList.Count; i++)
            {
                if (worldList[i].bLock)
                {
                    continue;
                }

                if (currentRate <= random && random < currentRate + worldList[i].nChance)
                {
                    result = worldList[i].eKey;
                    break;
                }
                currentRate += worldList[i].nChance;
            }

            // When the first pick gave eNormal and nUnlockWorldChance is positive, a second roll
            // tries the still-locked worlds in listUnlockWorld. Its range is the larger of the
            // normal world's chance and nUnlockWorldChance. With a normal chance of 100, locked
            // worlds of chance 10 and 20 take rolls 0–9 and 10–29, and rolls of 30 and up keep
            // eNormal.
            if (nUnlockWorldChance > 0 && result == WorldKey.eNormal)
            {
                int totalChance = BData.GetWorld(WorldKey.eNormal).nChance;
                if (nUnlockWorldChance > totalChance)
                {
                    totalChance = nUnlockWorldChance;
                }

                random = GetRandom(0, totalChance);
                currentRate = 0;
                for (int i = 0; i < BData.listUnlockWorld.Count; i++)
                {
                    if (!BData.listUnlockWorld[i].bLock)
                    {
                        continue;
                    }

                    if (currentRate <= random && random < currentRate + BData.listUnlockWorld[i].nChance)
                    {
                        result = BData.listUnlockWorld[i].eKey;
                        break;
                    }
                    currentRate += BData.listUnlockWorld[i].nChance;
                }
            }

            current.eNowWorld = result;
        }
        else
        {
            current.eNowWorld = WorldKey.eNone;
        }

        /// 전역 버프 리프레쉬
        RefreshGlobalBonus();
        HealMawangByRate(1f);

        // Saving last stores the finished grid, point history and world together; passing false
        // builds the map without saving.
        if (bSave)
        {
            SaveManager.PlayerDataSave();
        }
    }

    /// <summary>
    /// Day on which Ordeal and Legend maps place the hero-upgrade row, using integer division. For
    /// nRefDay 20 to 59 it is 38 and for 60 to 99 it is 78. Below 20 it is -2, which no row day can
    /// match, since rows cover nRefDay + 1 to nRefDay + 20.
    /// </summary>
    public static int nHeroUpgradeCardDays {
        get {
            return 38 + 40 * (((int)nRefDay + 20) / 40 - 1);
        }
    }


    /// <summary>
    /// Requires an existing record for uID: GetPlayerAreaData returns null for an unknown ID, and
    /// the assignment would then throw. The record is written back under the same key.
    /// </summary>
    public static void SetAreaDisuseTimes(long uID, int nVal)
    {
        PlayerAreaData data = GetPlayerAreaData(uID);
        data.nDisuseTimes = nVal;
        current.dictAreaBlueprint[uID] = data;
    }
    /// <summary>
    /// Each point is stored as a 1×2 array holding x then y; the list is the path history, and its
    /// last entry is the current position.
    /// </summary>
    public static void SetTaskTreePoint(int x, int y)
    {
        int[,] pointValue = new int[,] { { x, y } };
        current.listTaskTreePoint.Add(pointValue);
    }
    public static int nNowTaskTreeX
    {
        get
        {
            // Both getters return -1 on an empty history; since a fresh map starts at row -1, a Y
            // of -1 does not by itself mean the history is empty.
            if (current.listTaskTreePoint.Count > 0)
            {
                return current.listTaskTreePoint[current.listTaskTreePoint.Count - 1][0, 0];
            }
            return -1;
        }
    }
    public static int nNowTaskTreeY
    {
        get
        {
            if (current.listTaskTreePoint.Count > 0)
            {
                return current.listTaskTreePoint[current.listTaskTreePoint.Count - 1][0, 1];
            }
            return -1;
        }
    }
    /// <summary>
    /// There is no bounds check: x must be 0–10 and y 0–19 for the grid SetActionTree builds, or
    /// the array access throws.
    /// </summary>
    public static TaskKey GetTaskCard(int x, int y)
    {
        return current.eTaskTree[x, y];
    }

    /// <summary>
    /// 게임 진행에 필요한 공통적인 것
    /// </summary>
    public static long nRebirthPt
    {
        get { return GetLong(ValueKey.eRebirthPt); }
        set { SetLong(ValueKey.eRebirthPt, value); }
    }
    public static int nDifficult
    {
        // No setter: this class only reads the difficulty value.
        get { return GetInt(ValueKey.eDifficult); }
    }
    public static int nClearDiff
    {
        get { return GetInt(ValueKey.eClearDifficult); }
        set { SetInt(ValueKey.eClearDifficult, value); }
    }
    public static void CompleteQuest(QuestType eID)
    {
        CompleteQuest(BData.GetQuest(eID));
    }
    public static void CompleteQuest(QuestData data)
    {
        // A quest can have several steps, one per entry in listMax. Each call advances at most one
        // step, and does nothing once every step is done or while CheckQuest reports under 1.
        int nStep = GetPlayerQuestCompleteStep(data.eType);
        if (nStep >= data.listMax.Count) { return; }
        if (CheckQuest(data) < 1f) { return; }

        if (current.dictQuest.ContainsKey(data.eType))
        {
            // The pre-increment already stores the new count, so the step rises by exactly one.
            current.dictQuest[data.eType] = ++current.dictQuest[data.eType];
        }
        else
        {
            current.dictQuest.Add(data.eType, 1);
        }
        // The new step count is sent to GPGSMgr only when its single instance exists; without it
        // the quest still completes locally.
        if(GPGSMgr.single != null)
        {
            GPGSMgr.single.CheckAchievement(data.eType, current.dictQuest[data.eType]);
        }
    }

    public static int GetPlayerQuestCompleteStep(QuestType eType)
    {
        // Quests never completed count as step 0.
        if (current.dictQuest.ContainsKey(eType))
        {
            return current.dictQuest[eType];
        }
        else { return 0; }
    }

    public static int nDay
    {
        get
        {
            // The getter reads the stored day from ObscuredPrefs, while the setter also copies the
            // value into current.nDay and nRefDay, which most code in this class reads.
            return ObscuredPrefs.GetInt("CryptDay", 0);
        }
        set
        {
            // getB is the change in days from the stored value; it gates the book gold bonus so
            // that only a forward move pays out.
            int getB = value - nDay;
            current.nDay = value;
            nRefDay = value;
            ObscuredPrefs.SetInt("CryptDay", value);

            if (nRefDay != value) { SetVIP(true); }

            // Re-seeds Unity's random generator from the eNone seed on every day change.
            UnityEngine.Random.InitState(GetRandomSeed(RandomKey.eNone));

            // Log
            LogKey eMaxLog = (LogKey)Enum.Parse(typeof(LogKey), "eDaysMaxDiff" + nDifficult);
            // The per-difficulty max-day log key is found by name, so difficulty 3 uses
            // eDaysMaxDiff3, and Enum.Parse throws if no LogKey of that name exists. The log only
            // ever rises.
            if (GetLog(eMaxLog) < nRefDay)
            {
                SetLog(eMaxLog, nRefDay);
            }

            // Check Quest
            if (PossibleQuest(QuestType.eNoBuildFunctionSurvival))
            {
                // Each survival quest block raises its day log to nRefDay when lower and then
                // tries to complete the quest. CompleteQuest checks progress and step limits
                // itself, so calling it every day advances a step only when CheckQuest reaches 1.
                if (GetLog(LogKey.eNoBuildFunctionDays) < nRefDay)
                {
                    SetLog(LogKey.eNoBuildFunctionDays, nRefDay);
                }
                CompleteQuest(QuestType.eNoBuildFunctionSurvival);
            }
            if (PossibleQuest(QuestType.eNoMWUpgradeSurvival))
            {
                if (GetLog(LogKey.eNoMWComposeDays) < nRefDay)
                {
                    SetLog(LogKey.eNoMWComposeDays, nRefDay);
                }
                CompleteQuest(QuestType.eNoMWUpgradeSurvival);
            }
            if (PossibleQuest(QuestType.eNoSpecialModiRoomSurvival))
            {
                if (GetLog(LogKey.eNoSpecialModiRoomDays) < nRefDay)
                {
                    SetLog(LogKey.eNoSpecialModiRoomDays, nRefDay);
                }
                CompleteQuest(QuestType.eNoSpecialModiRoomSurvival);
            }
            if (PossibleQuest(QuestType.eNoDearlerSurvival))
            {
                if (GetLog(LogKey.eNoDealerDays) < nRefDay)
                {
                    SetLog(LogKey.eNoDealerDays, nRefDay);
                }
                CompleteQuest(QuestType.eNoDearlerSurvival);
            }
            if (PossibleQuest(QuestType.eNoCultureSurvival))
            {
                if (GetLog(LogKey.eNoCultureDays) < nRefDay)
                {
                    SetLog(LogKey.eNoCultureDays, nRefDay);
                }
                CompleteQuest(QuestType.eNoCultureSurvival);
            }
            if (PossibleQuest(QuestType.eSurvivalNoRest))
            {
                if (GetLog(LogKey.eNoRestDays) < nRefDay)
                {
                    SetLog(LogKey.eNoRestDays, nRefDay);
                }
                CompleteQuest(QuestType.eSurvivalNoRest);
            }
            if (PossibleQuest(QuestType.eSurvivalNoTrap))
            {
                if (GetLog(LogKey.eNoTrapDays) < nRefDay)
                {
                    SetLog(LogKey.eNoTrapDays, nRefDay);
                }
                CompleteQuest(QuestType.eSurvivalNoTrap);
            }
            if (PossibleQuest(QuestType.eSurvivalLeastGradeMonster2))
            {
                if (GetLog(LogKey.eBatchMonster1) < nRefDay) { SetLog(LogKey.eBatchMonster1, nRefDay); }
                CompleteQuest(QuestType.eSurvivalLeastGradeMonster2);
            }
            if (PossibleQuest(QuestType.eSurvivalLeastGradeMonster3))
            {
                if (GetLog(LogKey.eBatchMonster2) < nRefDay) { SetLog(LogKey.eBatchMonster2, nRefDay); }
                CompleteQuest(QuestType.eSurvivalLeastGradeMonster3);
            }
            if (PossibleQuest(QuestType.eSurvivalLeastGradeMonster4))
            {
                if (GetLog(LogKey.eBatchMonster3) < nRefDay) { SetLog(LogKey.eBatchMonster3, nRefDay); }
                CompleteQuest(QuestType.eSurvivalLeastGradeMonster4);
            }
            if (PossibleQuest(QuestType.eSurvivalLeastGradeMonster5))
            {
                if (GetLog(LogKey.eBatchMonster4) < nRefDay) { SetLog(LogKey.eBatchMonster4, nRefDay); }
                CompleteQuest(QuestType.eSurvivalLeastGradeMonster5);
            }
            if (PossibleQuest(QuestType.eSurvivalNoEvent))
            {
                if (GetLog(LogKey.eNoEventDays) < nRefDay) { SetLog(LogKey.eNoEventDays, nRefDay); }
                CompleteQuest(QuestType.eSurvivalNoEvent);
            }
            if (PossibleQuest(QuestType.eSurvivalNoSpecial))
            {
                if (GetLog(LogKey.eNoSpecialBattleDays) < nRefDay) { SetLog(LogKey.eNoSpecialBattleDays, nRefDay); }
                CompleteQuest(QuestType.eSurvivalNoSpecial);
            }
            if (PossibleQuest(QuestType.eSurvivalNoMonster))
            {
                if (GetLog(LogKey.eNoMonsterAddBatchDays) < nRefDay) { SetLog(LogKey.eNoMonsterAddBatchDays, nRefDay); }
                CompleteQuest(QuestType.eSurvivalNoMonster);
            }
            if (PossibleQuest(QuestType.eMaxGold))
            {
                CompleteQuest(QuestType.eMaxGold);
            }
            // The eMWLv quest is checked only when current.dataMW exists, since its log uses
            // dataMW.nLevel.
            if (current.dataMW != null)
            {
                if (PossibleQuest(QuestType.eMWLv))
                {
                    if (GetLog(LogKey.eMWLvMax) < current.dataMW.nLevel) { SetLog(LogKey.eMWLvMax, current.dataMW.nLevel); }
                    CompleteQuest(QuestType.eMWLv);
                }
            }


            // Accumulated Item Effect 
            int daysBonusGold = 0;
            // Each of the five read books adds its read value to the gold on a forward day change.
            // The sum goes through the nGold setter, so it is capped at nMaxGold and logged as
            // gained gold.
            if (getB > 0 && isBookRead(BookKey.eWayRich1))
            {
                daysBonusGold += (int)GetBookReadValue(BookKey.eWayRich1);
            }
            if (getB > 0 && isBookRead(BookKey.eWayRich2))
            {
                daysBonusGold += (int)GetBookReadValue(BookKey.eWayRich2);
            }
            if (getB > 0 && isBookRead(BookKey.eWayRich3))
            {
                daysBonusGold += (int)GetBookReadValue(BookKey.eWayRich3);
            }
            if (getB > 0 && isBookRead(BookKey.eWayRich4))
            {
                daysBonusGold += (int)GetBookReadValue(BookKey.eWayRich4);
            }
            if (getB > 0 && isBookRead(BookKey.eWayRich5))
            {
                daysBonusGold += (int)GetBookReadValue(BookKey.eWayRich5);
            }
            if (daysBonusGold > 0) { nGold += daysBonusGold; }

            // Rebuilt on each day change: every torture entry whose nEndDay has come is stored as
            // a copy in dictCompleteTorture, keyed by uID and added once per ID.
            dictCompleteTorture.Clear();
            List<PlayerTortureData> list = new List<PlayerTortureData>(current.dictTorture.Values);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].nEndDay <= nRefDay && !dictCompleteTorture.ContainsKey(list[i].uID))
                {
                    dictCompleteTorture.Add(list[i].uID, list[i].copy);
                }
            }

        }
    }
    public static int nBossBattle
    {
        get { return GetInt(ValueKey.eBossBattle); }
        set { SetInt(ValueKey.eBossBattle, value); }
    }
    public static int nSpecialBattle
    {
        get { return GetInt(ValueKey.eSpecialBattle); }
        set { SetInt(ValueKey.eSpecialBattle, value); }
    }
    public static int nGeneralBattle
    {
        get { return GetInt(ValueKey.eGeneralBattle); }
        set { SetInt(ValueKey.eGeneralBattle, value); }
    }
    public static int nNotoriety
    {
        get
        {
            // Integer division truncates toward zero: day 14 with one boss battle gives 8 + (14 +
            // 6 − 10) / 2 = 13, and day 0 with one boss battle gives 8 + (−4) / 2 = 6.
            return 8 + ((int)nRefDay + 6 - (int)nBossBattle * 10)/2;
        }
    }

    public static long uSoul
    {
        get { return ObscuredPrefs.GetLong("CryptSoul", 0L); }
        set {
            // Only an upper clamp to nDungeonMaxSoul applies. The value is then mirrored into
            // uRefSoul, the keyed store and ObscuredPrefs; a negative value is still stored and
            // triggers SetVIP(true).
            if(value > nDungeonMaxSoul) { value = nDungeonMaxSoul; }
            uRefSoul = value;
            SetLong(ValueKey.eSoul, value);
            ObscuredPrefs.SetLong("CryptSoul", value);
            if(value < 0L) { SetVIP(true); }

            if(pageDefence.obj != null) { pageDefence.obj.RefreshTopSoul(); }
        }
    }
    public static long nGold
    {
        get { return ObscuredPrefs.GetLong("CryptGold", 0L); }
        set {

            if            (value > nMaxGold) { value = nMaxGold; }
            // Only increases over nRefGold are added to the eAccGold log, and eMaxGold tracks the
            // highest value seen; both are cast to int for the log.
            if (value > nRefGold) { AddLog(LogKey.eAccGold, (int)(value - nRefGold)); }
            if (GetLog(LogKey.eMaxGold) < value) { SetLog(LogKey.eMaxGold, (int)value); }
            nRefGold = value;
            SetLong(ValueKey.eGold, value);

            ObscuredPrefs.SetLong("CryptGold", value);
            if(value < 0L) { SetVIP(true); }

            if(pageDefence.obj != null) { pageDefence.obj.RefreshTopGold(); }
        }
    }
    public static int nDungeonMaxSoul
    {
        get{ return GetInt(ValueKey.eMaxSoul); }
        // Changing the maximum does not clamp the stored soul; the new cap applies on the next
        // uSoul assignment.
        set { 
            SetInt(ValueKey.eMaxSoul, value);
            if(pageDefence.obj != null) { pageDefence.obj.RefreshTopSoul(); }
        }
    }

    public static long uMaxMaseog
    {
        get
        {
            // Total maseog earned, summed from rebirth level, completed quest steps, purchased
            // packs, cleared challenges and attendance; spending is subtracted separately in
            // uMaseog.
            long uMaseog = nUserRebirthLv * nLvMaseog;

            // 퀘스트
            List<QuestType> listQuest = new List<QuestType>(current.dictQuest.Keys);
            for (int i = 0; i < listQuest.Count; i++)
            {
                int nStep = GetPlayerQuestCompleteStep(listQuest[i]);
                if (nStep <= 0) { continue; }

                QuestData data = BData.GetQuest(listQuest[i]);
                // Adds the reward of every completed step: a quest at step 2 adds listReward[0]
                // and listReward[1], so listReward needs at least as many entries as steps can be
                // completed.
                for(int j = 0; j < nStep; j++)
                {
                    uMaseog += data.listReward[j];
                }
            }

            // 구매상품
            List<ShopID> listShop = new List<ShopID>(current.dictShop.Keys);
            List<RebirthStorePackData> listPack = new List<RebirthStorePackData>();
            listPack.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));

            for (int i = 0; i < listShop.Count; i++)
            {
                // Each purchased ShopID is mapped to the ValueKey of the same name, so Enum.Parse
                // throws if a bought ID has no matching key. For every detail key of that pack,
                // the cost of each maseog-category pack listing the key is added.
                RebirthStorePackData pack = BData.GetRebirthStorePackData((ValueKey)Enum.Parse(typeof(ValueKey), listShop[i].ToString()));
                for (int j = 0; j < pack.listDetail.Count; j++)
                {
                    ValueKey target = pack.listDetail[j];
                    for (int k = 0; k < listPack.Count; k++)
                    {
                        if (listPack[k].listDetail.Contains(target))
                        {
                            uMaseog += listPack[k].nCost;
                        }
                    }
                }
            }

            // 챌린지
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.eMetronome)     ? long.Parse(GetChallengeReward(ChallengeBattleKey.eMetronome))     : 0L;
            // Like the line above, each cleared challenge adds its reward, parsed from text with
            // long.Parse, which throws if the text is not a whole number.
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB)      ? long.Parse(GetChallengeReward(ChallengeBattleKey.eChoiceAB))      : 0L;
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.eCareMawang)    ? long.Parse(GetChallengeReward(ChallengeBattleKey.eCareMawang))    : 0L;
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.ePoorTenant)    ? long.Parse(GetChallengeReward(ChallengeBattleKey.ePoorTenant))    : 0L;
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.eBreakIllusion) ? long.Parse(GetChallengeReward(ChallengeBattleKey.eBreakIllusion)) : 0L;
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.eUnknownFate)   ? long.Parse(GetChallengeReward(ChallengeBattleKey.eUnknownFate))   : 0L;
            uMaseog += CheckChallengeBattleClear(ChallengeBattleKey.eEarthquake)    ? long.Parse(GetChallengeReward(ChallengeBattleKey.eEarthquake))    : 0L;

            // 로그인(출석)
            int nAttend = current.listAttend.Count;
            // Attendance counts at most 14 days at 10 each, so 20 attendance entries still add
            // 140.
            if (nAttend > 14) { nAttend = 14; }
            uMaseog += (nAttend * 10);

            return uMaseog;
        }
    }
    public static long uMaseog
    {
        get
        {
            // Recomputed on every read from the two totals, so it reflects the current quest,
            // shop, challenge and attendance state.
            return uMaxMaseog - uConsMaseog;
        }
    }

    public static long uConsMaseog
    {
        get
        {
            long consMaseog = 0;
            List<RebirthStorePackData> listPack = new List<RebirthStorePackData>();
            listPack.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));
            for (int i = 0; i < listPack.Count; i++)
            {
                for (int j = 0; j < listPack[i].listDetail.Count; j++)
                {
                    // Spent maseog is each detail key's total buy count times its pack cost: a key
                    // bought 3 times in a pack costing 50 adds 150.
                    consMaseog += GetRebirthStoreTotalBuyCnt(listPack[i].listDetail[j]) * listPack[i].nCost;
                }
            }

            return consMaseog;
        }
    }

    public static int GetReturnMaseogCost(ValueKey _eKey)
    {
        List<RebirthStorePackData> listPack = new List<RebirthStorePackData>();
        listPack.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));
        
        // Returns the cost of the first maseog pack that lists the key, or 0 when no pack lists
        // it.
        for(int i = 0; i < listPack.Count; i++)
        {
            RebirthStorePackData data = listPack[i];
            if(data.listDetail.Contains(_eKey))
            {
                return data.nCost;
            }
        }
        return 0;
    }

    /// <summary>
    /// GameMapControl - 현재 게임 진행과 관련된 저장 공간(Current) 에 접근하여 데이터를 교환하는 곳
    /// </summary>
    public static PlayerMonsterData GetPlayerMonster(long uid) {
        // Returns null for an unknown uid, so callers must check.
        if (current.dictMonster.ContainsKey(uid))
        {
            return current.dictMonster[uid];
        }
        else  { return null; }
    }

    public static Vector2 GetPlayerAreaPosition(long uid)
    {
        // An unknown uid gives Vector2.zero, which cannot be told apart from an area actually
        // placed at the origin.
        if (current.dictAreaBlueprint.ContainsKey(uid))
        {
            return new Vector2(current.dictAreaBlueprint[uid].fAreaPositionX, current.dictAreaBlueprint[uid].fAreaPositionY);
        }
        else { return Vector2.zero; }
    }

    public static PlayerAreaData GetPlayerAreaData(long uID)
    {
        if (current.dictAreaBlueprint.ContainsKey(uID))
        {
            return current.dictAreaBlueprint[uID];
        }
        else { return null; }
    }

    /// <summary>
    /// GameMapControl - 실제 스테이지와 관련된 정보에 접근하는 것
    /// </summary>
    public static BattleAreaData GetBattleAreaData(long uID)
    {
        // Reads the static dictBattleArea rather than current, and returns null for an unknown ID.
        if (dictBattleArea.ContainsKey(uID))
        {
            return dictBattleArea[uID];
        }
        else { return null; }
    }

    public static List<long> GetUnupgradePlayerAreas()
    {
        List<PlayerAreaData> dicRoomData = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        List<long> randomTr = new List<long>();

        // Collects uIDs of areas that hold a room other than the dark road, are not shrines, and
        // report isUpgradable; empty areas are skipped before BData.GetRoom is called for them.
        for (int i = 0; i < dicRoomData.Count; i++)
        {
            if (dicRoomData[i].eRoomID.Equals(RoomKey.eNone)) { continue; }
            if (dicRoomData[i].eRoomID.Equals(RoomKey.eDarkRoad)) { continue; }
            if (BData.GetRoom(dicRoomData[i].eRoomID).eRoomType.Equals(RoomType.eShrine)) { continue; }

            if (!dicRoomData[i].isUpgradable) { continue; }
            randomTr.Add(dicRoomData[i].uID);
        }

        return randomTr;
    }

    public static PlayerAreaData CreateNewPlayerRoom(long uAreaID, PlayerAreaData pData)
    {
        // The new record is a copy of pData that keeps the target area's uID, grid position and
        // disuse count; uAreaID must already exist, since curData is read without a null check.
        PlayerAreaData curData      = GetPlayerAreaData(uAreaID);
        PlayerAreaData resultData   = pData.copy;
        resultData.uID              = uAreaID;
        resultData.nGridX           = curData.nGridX;
        resultData.nGridY           = curData.nGridY;
        resultData.nDisuseTimes     = curData.nDisuseTimes;

        current.dictAreaBlueprint[uAreaID] = resultData;

        // Adds the area to the defence page's listBatchParticleArea once, and only while that page
        // exists.
        if (pageDefence.obj != null && !pageDefence.obj.listBatchParticleArea.Contains(uAreaID))
        {
            pageDefence.obj.listBatchParticleArea.Add(uAreaID);
        }

        // Placing a real room other than a shrine counts as a rebuild.
        if (!pData.eRoomID.Equals(RoomKey.eNone) && !BData.GetRoom(pData.eRoomID).eRoomType.Equals(RoomType.eShrine))
        {
            AddLog(LogKey.eReBuildRoom, 1);
        }

        List<PlayerAreaData> dicRoomData = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        // After the replacement, if no area is left empty the all-rooms log is bumped; this
        // happens on every such call, not only the first time every area is filled.
        bool bFirstBuildAllRoom = true;
        for (int i = 0; i < dicRoomData.Count; i++)
        {
            if (dicRoomData[i].eRoomID.Equals(RoomKey.eNone)) { bFirstBuildAllRoom = false; }
        }
        if (bFirstBuildAllRoom)
        {
            AddLog(LogKey.eReAllRoomInDungeon, 1);
        }

        AddItemLog(ItemType.eRoom, resultData.eRoomID);
        return resultData;
    }

    public static PlayerAreaData GetNewPlayerRoom(RoomKey eKey, int nExp = -1, int nFixUpg = -1)
    {
        // The upgrade flag starts from owning eUnknowRelic3; rooms whose grade is below the boss
        // battle count get a further roll, GetRandom(0, 100) below 10, to upgrade.
        bool bUpgrade = CheckRelic(RelicKey.eUnknowRelic3);

        PlayerAreaData pData = new PlayerAreaData();
        if (BData.GetRoom(eKey).byGrade < nBossBattle && GetRandom(0, 100) < 10)
        {
            bUpgrade = true;
        }

        // nFixUpg overrides both: -1 keeps the rolled result, 0 forces no upgrade, and any other
        // value forces one.
        if (nFixUpg != -1)
        {
            bUpgrade = (nFixUpg == 0) ? false : true;
        }

        pData.eRoomID               = eKey;
        pData.bRoomUpgrade          = bUpgrade;
        pData.nUpgrade              = 0;
        pData.nDisuseTimes          = 0;
        // Default experience is drawn from nRefDay × 10 to nRefDay × 20, so day 5 calls
        // GetRandom(50, 100).
        pData.nNewExp               = (nExp == -1) ? GetRandom((int)nRefDay * 10, (int)nRefDay * 20) : nExp;
        // Rooms whose base experience is 0 skip AutoLevelUpRoom.
        if (BData.GetRoom(eKey).nExp > 0)
        {
            AutoLevelUpRoom(pData);
        }
        return pData;
    }
}
