/*
 * Holds shared static game state and the routine that starts a new run. SetStartData writes the
 * chosen battle mode, eMawang, challenge and difficulty onto GC.current, builds the starting
 * eMawang monster record and refreshes unlock and game data. It then hands off to Rebirth and
 * reseeds Unity's random generator afterwards. Rebirth resets every per-run counter and
 * collection, re-adds carried-over monsters, lays out the starting grid of areas, places rooms and
 * monsters according to difficulty, rebirth unlocks and store factors, grants gold, books and
 * relics, and saves. The room helpers compute trap values as a blueprint base plus growth times
 * level, scaled by bonuses and upgrades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;

public partial class GC : MonoBehaviour
{
    public static DateTime dateTargetAttendTime;

    /// <summary>
    /// Reads the device's UTC clock on every access. No server value is involved here.
    /// </summary>
    public static DateTime dateServerTime
    {
        get
        {
            return DateTime.UtcNow;
        }
    }

    public static Tooltip tooltip;
    public static TooltipScroll tooltipScroll;

    static Dictionary<string, int> kt;
    static Dictionary<string, int> ku;

    /// <summary>
    /// Largest grid X over all blueprint areas, skipping eDarkRoad. The running maximum starts at
    /// 0, so the result is never negative. Each read copies the dictionary values into a new list.
    /// </summary>
    private static int nNowMaxDungeonX
    {
        get
        {
            int nMaxX = 0;
            List<PlayerAreaData> list = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].eRoomID.Equals(RoomKey.eDarkRoad))
                    continue;

                if (nMaxX < list[i].nGridX)
                    nMaxX = list[i].nGridX;
            }
            return nMaxX;
        }
    }
    /// <summary>
    /// Largest grid Y over all areas except eDarkRoad. It starts at 0, so a dungeon lying entirely
    /// below row 0 still reports 0.
    /// </summary>
    public static int nNowMaxDungeonY
    {
        get
        {
            int nMaxY = 0;
            List<PlayerAreaData> list = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].eRoomID.Equals(RoomKey.eDarkRoad))
                    continue;

                if (nMaxY < list[i].nGridY)
                    nMaxY = list[i].nGridY;
            }
            return nMaxY;
        }
    }
    /// <summary>
    /// Smallest grid Y over all areas except eDarkRoad. It starts at 0, so the result is never
    /// above 0; rows -1, 0 and 1 give -1.
    /// </summary>
    public static int nNowMinDungeonY
    {
        get
        {
            int nMinY = 0;
            List<PlayerAreaData> list = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].eRoomID.Equals(RoomKey.eDarkRoad))
                    continue;

                if (nMinY > list[i].nGridY)
                    nMinY = list[i].nGridY;
            }
            return nMinY;
        }
    }

    /// <summary>
    /// A fixed value of one million, returned on every read.
    /// </summary>
    public static long nMaxGold
    {
        get
        {
            return 1000000L;
        }
    }

    /// <summary>
    /// Every assignment writes through to the option data and saves it at once, so frequent sets
    /// cause frequent saves.
    /// </summary>
    public static PowerKey eLastPower
    {
        get
        {
            return option.eLastPower;
        }
        set
        {
            option.eLastPower = value;
            SaveManager.OptionDataSave();
        }
    }

    /// <summary>
    /// Read from ObscuredPrefs on each access rather than cached.
    /// </summary>
    public static bool isVIP
    {
        get
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("VIP");
        }
    }

    /// <summary>
    /// Starts a run. The eMawang and its rebirth entry must be set before RefreshMWRebirth and
    /// Rebirth run, because both read GC.current.
    /// </summary>
    public static void SetStartData(BattleMode eBattleMode, MawangKey eMawang, int nDiff, UnitSkinKey eMWSkin, ChallengeBattleKey eChallengeBattle = ChallengeBattleKey.eNone, int nChallengeDiff = -1)
    {
        GC.current.eNowWorld = WorldKey.eNone;
        GC.current.eMawang = eMawang;
        GC.current.eBattleMode = eBattleMode;
        GC.current.eChallengeBatteKey = eChallengeBattle;
        GC.current.nChallengeBattleDiff = nChallengeDiff;

        // Creates the rebirth record for a newly played eMawang, so later dictionary lookups on
        // this key do not fail.
        if (!GC.current.dictRebirth.ContainsKey(GC.current.eMawang))
            GC.current.dictRebirth.Add(GC.current.eMawang, new PlayerRebirthData());

        MawangData md = BData.GetMawang(eMawang);
        UnitData data = BData.GetUnit(md.sMonID);

        PlayerMonsterData dataMW = new PlayerMonsterData();
        dataMW.uID = 0L;
        dataMW.uBattleArea = 0L;
        dataMW.nNewExp = 0L;
        dataMW.sID = md.sMonID;
        dataMW.nUpgrade = 0;
        dataMW.bUpgrade = false;
        // The starting monster begins with the unit's listStartSkill; level, exp and upgrade
        // fields start at zero.
        dataMW.listSkill.AddRange(data.listStartSkill);

        dataMW.eSkinKey = eMWSkin;

        GC.RefreshMWRebirth();

        // In challenge mode with a non-negative nChallengeDiff, that index selects the difficulty
        // from the challenge's listDifficult. For example, nChallengeDiff 2 uses listDifficult[2].
        // The default of -1 keeps nDiff unchanged.
        int diff = nDiff;
        if (eBattleMode == BattleMode.eChallenge)
        {
            if (nChallengeDiff >= 0)
            {
                diff = BData.GetChallengeBattle(eChallengeBattle).listDifficult[nChallengeDiff];
            }
        }

        RefreshAbsent();
        BData.ResetMWUnlockItem();
        BData.RefreshGameData();

        // A challenge run starts with no carried-over monsters; every other mode passes
        // listSuccMonster into Rebirth.
        if (eBattleMode == BattleMode.eChallenge)
            Rebirth(dataMW, new List<PlayerMonsterData>(), 0, diff);
        else
            Rebirth(dataMW, listSuccMonster, 0, diff);

        // The stored random key falls in 1000..99999 because System.Random.Next excludes its upper
        // bound. Unity's generator is reseeded only after Rebirth, so the random picks made inside
        // Rebirth still use the earlier Unity random state.
        System.Random rnd = new System.Random();
        SetInt(ValueKey.eRandomKey, rnd.Next(1000, 100000));
        UnityEngine.Random.InitState(GetRandomSeed());
    }

    /// <summary>
    /// Creates the entry on first access, so callers always receive a record for any eMawang.
    /// </summary>
    public static PlayerRebirthData GetMWRebirthData(MawangKey eMawang)
    {
        if (!GC.current.dictRebirth.ContainsKey(eMawang))
            GC.current.dictRebirth.Add(eMawang, new PlayerRebirthData());

        return GC.current.dictRebirth[eMawang];
    }

    /// <summary>
    /// Rebuilds all per-run state for a new run. The UID counters restart at 1, so the first uID
    /// handed out follows on from that reset value.
    /// </summary>
    public static void Rebirth(PlayerMonsterData dataMawang, List<PlayerMonsterData> listMonster, float fLastNotoriety, int nDiffi)
    {
        GC.current.bActive = true;
        SetLong(ValueKey.eMonsterUID, 1);
        SetLong(ValueKey.eBluePrintUID, 1);
        SetLong(ValueKey.eHeroUpgradeUID, 1);
        SetLong(ValueKey.eGold, 0);

        SetInt(ValueKey.eDifficult, nDiffi);
        SetLong(ValueKey.eEliteHeroKill, 0);
        SetLong(ValueKey.eNormalHeroKill, 0);
        SetLong(ValueKey.eEventPass, 0);
        SetLong(ValueKey.eMWRein, 0);
        SetLong(ValueKey.eRoomRein, 0);
        SetLong(ValueKey.eGetMonEquipment, 0);
        SetLong(ValueKey.eRoomChange, 0);
        SetLong(ValueKey.eMonsterCompose, 0);

        SetInt(ValueKey.eStoreBuyEgg, 0);
        SetInt(ValueKey.eStoreBuyMonCompose, 0);
        SetInt(ValueKey.eStoreBuyMWCompose, 0);
        SetInt(ValueKey.eStoreBuyBuild, 0);
        SetInt(ValueKey.eStoreBuyRoomModi, 0);
        SetInt(ValueKey.eStoreBuyMonModi, 0);
        SetInt(ValueKey.eStoreBuyEquipChange, 0);
        SetInt(ValueKey.eStoreBuyEquipPack, 0);
        SetInt(ValueKey.eStoreBuyRoomLvUp, 0);
        SetInt(ValueKey.eStoreBuyMonLvUp, 0);
        SetInt(ValueKey.eEventBuyRelic, 0);
        SetInt(ValueKey.eChangeUnitSkill, 0);
        SetInt(ValueKey.eExtract, 0);
        SetInt(ValueKey.eResearch, 0);
        SetInt(ValueKey.eBeginRoom, 0);
        SetInt(ValueKey.eBeginMonster, 0);
        SetInt(ValueKey.eMWBonusComposeCount, 0);
        SetBool(ValueKey.eScoreUnlimitFromIntMaximum, true);

        SetLog(LogKey.eChallengeEarthquakeRemoveRoom, 0);

        SetFloat(ValueKey.eMonsterHP, 0);
        SetFloat(ValueKey.eMonsterHPRate, 0);
        SetFloat(ValueKey.eMonsterATK, 0);
        SetFloat(ValueKey.eMonsterATKRate, 0);
        SetFloat(ValueKey.eMonsterDEF, 0);
        SetFloat(ValueKey.eMonsterDEFRate, 0);
        SetFloat(ValueKey.eTrapDamage, 0);
        SetFloat(ValueKey.eTrapDamageRate, 0);
        SetFloat(ValueKey.eTrapBuffRate, 0);
        SetFloat(ValueKey.eMWComposeBonusStat, 0f);
        SetInt(ValueKey.eMakeFallenHeroGrade, 0);
        SetInt(ValueKey.eConsciousnessMonGrade, 0);

        SetInt(ValueKey.eGetDragonEggDay, -1);
        SetInt(ValueKey.eBuyPrisonerByEvent, 0);
        SetInt(ValueKey.eBuyDreamByEvent, 0);

        SetLong(ValueKey.eHarvestSoul, 0);
        SetLong(ValueKey.eKillHeroByMW, 0);
        SetLong(ValueKey.eKillHeroForGene, 0);
        SetLong(ValueKey.eKillStateVulnerableHero, 0);
        SetInt(ValueKey.eEnterWorldTreeSeeding, 0);

        SetInt(ValueKey.eGetLockAngerStatueDays, 0);


        GC.current.arrLastActionPoint = null;
        GC.current.eLastActionEventKey = EventKey.eNone;
        GC.current.eLastActionStoreItem = ActionStoreKey.eNone;
        GC.current.bFinishMonsterCompose = false;
        SetLog(LogKey.eSpecialModiMonOneGame, 0);
        SetLog(LogKey.eSpecialModiRoomOneGame, 0);
        GC.nBossBattle = 0;
        GC.nSpecialBattle = 0;
        GC.nGeneralBattle = 0;

        GC.current.dictMonster.Clear();
        GC.current.dictMWSkill.Clear();
        GC.current.dictAreaBlueprint.Clear();
        GC.current.dictRelic.Clear();
        GC.current.dictMWStat.Clear();
        GC.current.listEvent.Clear();
        GC.current.listLevelUp.Clear();
        GC.current.dictHeroUpgrade.Clear();
        GC.current.listQuestFail.Clear();
        GC.current.dictBook.Clear();
        GC.current.dictPrisoner.Clear();
        GC.current.dictTorture.Clear();

        GC.current.listUseTortureTool.Clear();
        GC.current.listUnlockUnitForEvent.Clear();
        GC.current.listUnlockRoomForEvent.Clear();

        GC.nDay = 0;
        GC.current.fMaxMana = 10f;

        GC.current.listLevelUp.Add(LevelUpKey.eLVHP1);
        GC.current.listLevelUp.Add(LevelUpKey.eLVATK1);
        GC.current.listLevelUp.Add(LevelUpKey.eLVDEF1);
        GC.current.listLevelUp.Add(LevelUpKey.eLVSKILL1);

        //환생포인트;
        AddLong(ValueKey.eRebirth, (long)fLastNotoriety - 89L);
        GC.nRebirthPt += (long)fLastNotoriety;

        GC.fMana = 0f;
        PlayerMonsterData dataMonster;

        // The number of levels that carried-over monsters regain, read once before the loop.
        int nSuccLevelFactor = (int)GetRebirthStoreFactor(ValueKey.eSuccessionMonsterLv);
        for (int i = 0; i < listMonster.Count; i++)
        {
            dataMonster = listMonster[i];
            // Each carried monster gets a fresh uID from the counter reset above, so the Add into
            // dictMonster cannot collide with stale ids from the previous run.
            dataMonster.uID = AddLong(ValueKey.eMonsterUID, 1);
            dataMonster.uBattleArea = 0;
            dataMonster.nNewExp = 0;
            //레벨;
            dataMonster.nLevel = 0;
            dataMonster.bUpgrade = false;
            dataMonster.dictLevelUp.Clear();
            dataMonster.listNewEquipment.Clear();
            //레벨 계승.
            if (nSuccLevelFactor > 0)
            {
                int nLv = (int)dataMonster.nLevel;
                // The level was just reset to 0, so j runs 1..factor. Each pass adds the exp
                // needed for level j, based on the monster's byGrade, then levels the monster up.
                // A factor of 3 replays levels 1, 2 and 3.
                for (int j = nLv + 1; j <= nLv + nSuccLevelFactor; j++)
                {
                    dataMonster.nNewExp += CalcNeedExpMonster(j, dataMonster.byGrade);
                    LevelUpPlayerMonster(dataMonster, true);
                }
            }

            current.dictMonster.Add(dataMonster.uID, dataMonster);
        }

        //마왕.
        GC.current.dataMW = dataMawang;

        // Under the eCareMawang challenge the eMawang starts at level 0. Otherwise its level is
        // the rebirth level plus two store factors, for example 4 + 1 + 2 = 7.
        if (isPlayingChallenge(ChallengeBattleKey.eCareMawang))
        {
            current.dataMW.nLevel = 0;
        }
        else
        {
            current.dataMW.nLevel = nRebirthLv + (int)GetRebirthStoreFactor(ValueKey.eMWStartLv) + (int)GetRebirthStoreFactor(ValueKey.eMWStartLv2);
        }
        // HP is filled in after the level is set, so any level dependence in statMW.fCalcHP sees
        // the new level.
        GC.current.fMWHP = statMW.fCalcHP;

        long monID = 0;
        RoomKey eProtectKey = RoomKey.eNone;
        // From difficulty check 16 onward, cell (0,0) holds a protect room; otherwise it stays
        // empty.
        if (CheckDifficult(16))
        {
            eProtectKey = RoomKey.eProtect;
        }
        // The base layout is a 3x3 block at x 0..2 and y -1..1, plus a dark road at (3,0). The
        // battle room at (1,0) returns the id that the starting monsters are placed into.
        SetAreaBlueprint(0, 1, RoomKey.eNone);
        SetAreaBlueprint(0, 0, eProtectKey);
        SetAreaBlueprint(0, -1, RoomKey.eNone);

        SetAreaBlueprint(1, 1, RoomKey.eNone);
        monID = SetAreaBlueprint(1, 0, RoomKey.eBattle);
        SetAreaBlueprint(1, -1, RoomKey.eNone);

        SetAreaBlueprint(2, 1, RoomKey.eNone);
        SetAreaBlueprint(2, 0, RoomKey.eNone);
        SetAreaBlueprint(2, -1, RoomKey.eNone);

        current.uDLRoom = SetAreaBlueprint(3, 0, RoomKey.eDarkRoad);

        // Dungeon expansions from the rebirth store are skipped in the ePoorTenant challenge. The
        // loop bound is re-read on every pass.
        if (!isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
        {
            for (int i = 0; i < GetRebirthStoreFactor(ValueKey.eDungeonExpand); i++)
            {
                PlayerDungeonExpand();
            }
        }

        // Finds the top and bottom cells of the rightmost column; the dark road does not count
        // toward the extremes. With only the base layout, maxX is 2, so top is (2,1) and bottom is
        // (2,-1). If minY equals maxY, only the bottom id is set because of the else-if.
        List<PlayerAreaData> listTempAD = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        long uTopID = 0;
        long uBottomID = 0;
        int nMaxX = nNowMaxDungeonX;
        int nMinY = nNowMinDungeonY;
        int nMaxY = nNowMaxDungeonY;
        for (int i = 0; i < listTempAD.Count; i++)
        {
            if (listTempAD[i].nGridX == nMaxX && listTempAD[i].nGridY == nMinY)
            {
                uBottomID = listTempAD[i].uID;
            }
            else if (listTempAD[i].nGridX == nMaxX && listTempAD[i].nGridY == nMaxY)
            {
                uTopID = listTempAD[i].uID;
            }
            if (uTopID > 0 && uBottomID > 0) break;
        }

        // From difficulty 11, a prison goes in the top corner and an altar in the bottom corner.
        if (nDifficult >= 11)
        {
            CreateNewPlayerRoom(uTopID, GC.GetNewPlayerRoom(RoomKey.ePrison, -1, -1));
            CreateNewPlayerRoom(uBottomID, GC.GetNewPlayerRoom(RoomKey.eAltar, -1, -1));
        }

        // The list is rebuilt so it reflects the rooms just created. Each shrine pass retries
        // random picks until it finds an empty area, then removes that area and the chosen shrine
        // type, so no area or shrine type is used twice.
        listTempAD = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        List<RoomData> listTempRD = BData.GetUnlockRoomByType(RoomType.eShrine);
        for (int i = 0; i < GetDifficultValue(6); i++)
        {
            PlayerAreaData tempData = listTempAD[GC.GetRandom(0, listTempAD.Count)];
            while (tempData.eRoomID != RoomKey.eNone) tempData = listTempAD[GC.GetRandom(0, listTempAD.Count)];
            listTempAD.Remove(tempData);

            RoomData tempRoom = listTempRD[GC.GetRandom(0, listTempRD.Count)];
            CreateNewPlayerRoom(tempData.uID, GC.GetNewPlayerRoom(tempRoom.eRoomKey, -1, -1));
            listTempRD.Remove(tempRoom);
        }
        // At difficulty check 16, a second protect room is placed in a random empty area, in
        // addition to the one at (0,0).
        if (CheckDifficult(16))
        {
            PlayerAreaData tempData = listTempAD[GC.GetRandom(0, listTempAD.Count)];
            while (tempData.eRoomID != RoomKey.eNone) tempData = listTempAD[GC.GetRandom(0, listTempAD.Count)];
            listTempAD.Remove(tempData);
            CreateNewPlayerRoom(tempData.uID, GC.GetNewPlayerRoom(RoomKey.eProtect, -1, -1));
        }

        // Every run starts with two monsters of id 101 and two of id 104 in the battle room.
        CreateNewPlayerMonster(GetNewPlayerMonsterData(101, monID), false);
        CreateNewPlayerMonster(GetNewPlayerMonsterData(101, monID), false);

        CreateNewPlayerMonster(GetNewPlayerMonsterData(104, monID), false);
        CreateNewPlayerMonster(GetNewPlayerMonsterData(104, monID), false);

        // Bonus monsters come from rebirth unlocks. The eBreakIllusion challenge suppresses most
        // of them, but eTaniaPhoenix and both eMaryelleIceGolem unlocks are granted regardless.
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eLilithSuccubus))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(12, monID), false);
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eLilithSuccubus2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(12, monID), false);
            CreateNewPlayerMonster(GetNewPlayerMonsterData(12, monID), false);
        }

        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eElizabethVampire))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(23, monID), false);
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eElizabethVampire2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(23, monID), false);
            CreateNewPlayerMonster(GetNewPlayerMonsterData(23, monID), false);
        }

        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eRebeccaReaper))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(18, monID), false);
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eRebeccaRich))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(22, monID), false);

        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eEmmaMino))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(1, monID), false);
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eEmmaMino2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(1, monID), false);
            CreateNewPlayerMonster(GetNewPlayerMonsterData(1, monID), false);
        }

        if (CheckMWRebirth(MWRebirthKey.eTaniaPhoenix))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(132, monID), false);
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eTaniaIfrit))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(16, monID), false);

        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eFlorialNymph))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(5, monID), false);
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eFlorialEnt))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(4, monID), false);
        if (CheckMWRebirth(MWRebirthKey.eMaryelleIceGolem))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(121, monID), false);
        if (CheckMWRebirth(MWRebirthKey.eMaryelleIceGolem2))
            CreateNewPlayerMonster(GetNewPlayerMonsterData(121, monID), false);

        // Store-bought extra monsters are random and use area 0 rather than the battle room id.
        for (int i = 0; i < GetRebirthStoreFactor(ValueKey.eStartMonster); i++)
            CreateNewPlayerMonster(GetNewPlayerMonsterData(sRandomMonster, 0), false);

        AddBook(BookKey.eMWImperial1, 0);
        AddBook(BookKey.eDungeonDefence1, 0);
        AddBook(BookKey.eSurvivalTraining1, 0);

        // Starting gold is 100 plus two store factors, truncated to a whole number; factors of 50
        // and 25.5 give 175.
        GC.nGold = 100L + (long)(GetRebirthStoreFactor(ValueKey.eStartGold) + GetRebirthStoreFactor(ValueKey.eStartGold2));
        GC.nRebirthPt = 100L;
        GC.uSoul = 0L;

        // Grants up to eStartRelic relics. It stops early if the pool empties, and it removes each
        // pick so the same key is not drawn again.
        List<RelicKey> tempLRK = GC.listRandomRelic;
        for (int i = 0; i < GetRebirthStoreFactor(ValueKey.eStartRelic); i++)
        {
            if (tempLRK.Count == 0) break;

            RelicKey keyTemp = tempLRK[GC.GetRandom(0, tempLRK.Count)];
            GC.AddRelic(keyTemp);
            if (tempLRK.Contains(keyTemp))
                tempLRK.Remove(keyTemp);
        }

        GC.SetActionTree(false);


        // Records the monster count after all grants, including carried, fixed, unlocked and
        // random monsters.
        GC.SetInt(ValueKey.eBeginMonster, GC.current.dictMonster.Count);
        listTempAD = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        // Counts every area whose room is neither eNone nor 0 into eBeginRoom, which was reset to
        // 0 above. The dark road and all placed rooms count; the base layout alone gives 3.
        for (int i = 0; i < listTempAD.Count; i++)
        {
            if (listTempAD[i].eRoomID != RoomKey.eNone)
            {
                if (listTempAD[i].eRoomID != RoomKey.eNone && listTempAD[i].eRoomID != (RoomKey)0)
                    GC.AddInt(ValueKey.eBeginRoom, 1);
            }
        }

        // Saves the player data only after the whole run state has been rebuilt.
        SaveManager.PlayerDataSave();
    }

    /// <summary>
    /// Same lookup as GetMWRebirthData for the current eMawang, creating the entry if missing.
    /// </summary>
    public static PlayerRebirthData dataRebirth
    {
        get
        {
            if (!GC.current.dictRebirth.ContainsKey(GC.current.eMawang))
                GC.current.dictRebirth.Add(GC.current.eMawang, new PlayerRebirthData());
            return GC.current.dictRebirth[GC.current.eMawang];
        }
    }

    public static bool isBossKilled { get { return current.bBossKill; } }

    /// <summary>
    /// Computes base plus growth times level; only eElectricLeakage is scaled by upgrades. Base 10,
    /// growth 2 and level 3 give 16. With 2 upgrades at 0.1 each, that becomes 16 * 1.2 = 19.2.
    /// </summary>
    public static float GetRoomValue1(RoomKey eID, int nLv, int nUpgrade = 0)
    {
        float fRetVal = BData.GetRoom(eID).fValue01 + BData.GetRoom(eID).fGrow01 * nLv;

        if (eID == RoomKey.eElectricLeakage && nUpgrade > 0)
            fRetVal *= 1f + (nUpgrade * fRoomPowerUpPerUpgrade);

        return fRetVal;
    }

    /// <summary>
    /// Computes base plus growth times level, with no upgrade or bonus scaling.
    /// </summary>
    public static float GetRoomValue2(RoomKey eID, int nLv)
    {
        return BData.GetRoom(eID).fValue02 + BData.GetRoom(eID).fGrow02 * nLv;
    }

    /// <summary>
    /// Level damage is multiplied by the trap bonus rate, the slow-trap bonus if flagged, and the
    /// upgrade factor. The flat trap bonus is then added unscaled, weighted by fDamageBonus. For
    /// example, (10 + 2*3) * 1.5 = 24; one upgrade at 0.1 gives 26.4; then adding 5 * 1 gives 31.4.
    /// </summary>
    public static float GetRoomDamage(RoomKey eID, int nLv, int nUpgrade)
    {
        float temp = (BData.GetRoom(eID).fDamage + BData.GetRoom(eID).fDamageGrow * nLv) * fTrapBonusDmgRate;
        if (BData.GetRoom(eID).bSlowTrap)
            temp *= fSlowTrapBonusDmg;

        if (nUpgrade > 0)
            temp *= 1f + (nUpgrade * fRoomPowerUpPerUpgrade);

        temp += fTrapBonusDmg * BData.GetRoom(eID).fDamageBonus;

        return temp;
    }

    /// <summary>
    /// The level is not used; the blueprint's key array is returned as is.
    /// </summary>
    public static BuffKey[] GetRoomBuffKey(RoomKey eID, int nLv)
    {
        return BData.GetRoom(eID).arrBuffKey;
    }

    /// <summary>
    /// Each value is computed as base plus growth times level, using arrBuffValue and arrBuffGrow
    /// at the same indices as arrBuffKey. Scaling applies only to trap rooms and only when the
    /// combined factor exceeds 1, rounding up. For example, 5 + 1*2 = 7; a 0.2 bonus with no
    /// upgrades gives 7 * 1.2 = 8.4, which becomes 9.
    /// </summary>
    public static int[] GetRoomBuffValue(RoomKey eID, int nLv, int nUpgrade)
    {
        int[] retInt = new int[BData.GetRoom(eID).arrBuffKey.Length];
        float bonusFactor = 1f + fTrapBonusBuffRate;

        for (int i = 0; i < retInt.Length; i++)
        {
            retInt[i] = BData.GetRoom(eID).arrBuffValue[i] + BData.GetRoom(eID).arrBuffGrow[i] * nLv;
        }

        bonusFactor *= 1f + (nUpgrade * fRoomPowerUpPerUpgrade);

        if (BData.GetRoom(eID).bTrap && bonusFactor > 1f)
        {
            for (int i = 0; i < retInt.Length; i++)
            {
                retInt[i] = Mathf.CeilToInt(retInt[i] * bonusFactor);
            }
        }
        return retInt;
    }

    /// <summary>
    /// The current eMawang's rebirth level truncated to int, creating its record if missing.
    /// </summary>
    public static int nRebirthLv { get { return (int)GC.GetMWRebirthData(current.eMawang).nRebirthLv; } }
    /// <summary>
    /// Kept in the shared value store, not per eMawang like nRebirthLv.
    /// </summary>
    public static long nUserRebirthExp
    {
        get { return GC.GetLong(ValueKey.eUserRebirthExp); }
        set { GC.SetLong(ValueKey.eUserRebirthExp, value); }
    }
    public static int nUserRebirthLv
    {
        get { return GC.GetInt(ValueKey.eUserRebirthLv); }
        set { GC.SetInt(ValueKey.eUserRebirthLv, value); }
    }
}
