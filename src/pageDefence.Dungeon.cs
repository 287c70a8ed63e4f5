/*
 * Rebuilds the defence dungeon for a new day or battle and keeps the page's gold, soul and mana
 * state in step with it. SetDay resets per-day state and clears the oracle text. For battles only,
 * it then calls RefreshGoddess, which picks this battle's oracles, writes their descriptions and
 * rebuilds the buff replacement maps. Next comes RefreshDungeon, which runs RefreshArea
 * (instantiate area prefabs from the blueprint grid and compute adjacency, then RefreshRoom) or
 * only RefreshRoom, depending on bSetArea. RefreshRoom places each area's room, works out the
 * altar's reach and updates trap logs and quests. GC.dictAdjacentArea, dictArea, dictRoom and
 * dictStartPos are shared by these steps and the lookup helpers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public partial class pageDefence : UIMgr
{
    #region == RefreshDungeon ==

    /// <summary>
    /// Appends to txtGoddess.text rather than replacing it, so the caller must clear the text
    /// first; SetDay does this before calling here.
    /// </summary>
    public void RefreshGoddess()
    {
        BossBattleData dataBossBattle = null;
        bool bBossData = eBattleKind == CALMENO.TaskKey.eBossBattle;
        if (bBossData)
        {
            // dataBossBattle stays null outside boss battles; the boss block below checks the same
            // battle kind before reading it.
            dataBossBattle = BData.GetBossBattleData(GC.nBossBattle);
        }

        // 신탁 현황
        #region == 신탁 데이터 목록 ==
        dictGoddess.Clear();
        //  보스 데이터가 있을 경우에는 진행중인 신탁을 넣기
        if (eBattleKind == TaskKey.eBossBattle && GC.eDungeonUIType.Equals(UIActionType.eBattle))
        {
            // listValue01 and listValue02 are read at the same index as listGoddess, so both must
            // be at least as long. dictGoddess.Add throws if the boss data repeats a goddess type.
            List<GoddessType> listBossGoddess = dataBossBattle.listGoddess;
            for (int ii = 0; ii < listBossGoddess.Count; ++ii)
            {
                GoddessData insertData = new GoddessData();
                insertData.eType = dataBossBattle.listGoddess[ii];
                insertData.fValue01 = dataBossBattle.listValue01[ii];
                insertData.fValue02 = dataBossBattle.listValue02[ii];
                dictGoddess.Add(insertData.eType, insertData);
            }
        }

        // Works on a separate list, so removing each pick leaves BData.listRepeatGoddess unchanged
        // and stops the same entry from being drawn twice in this battle.
        List<GoddessData> listNotGoddess = new List<GoddessData>();
        listNotGoddess.AddRange(BData.listRepeatGoddess);

        // 특수
        if (GC.CheckDifficult(DKey.eDifficultSpecial) && eBattleKind == TaskKey.eSpecialBattle && GC.eDungeonUIType.Equals(UIActionType.eBattle))
        {
            // The roll picks how many oracles are drawn: a roll of 7 gives three, a roll of 30
            // gives two, and 50 or more gives one.
            GC.SetRandomSeed(RandomKey.eSpecialBattleGoddess, GC.nSpecialBattle);
            int nRandom = GC.GetRandom(0, 100);
            int nMaxCount = 1;
            if (nRandom < 10)
            {
                nMaxCount = 3;
            }
            else if (nRandom < 50)
            {
                nMaxCount = 2;
            }

            for (int ii = 0; ii < nMaxCount; ++ii)
            {
                // The random index spans the current list length, so the list must still hold at
                // least nMaxCount entries when the loop starts.
                GoddessData insertData = listNotGoddess[GC.GetRandom(0, listNotGoddess.Count)];
                dictGoddess.Add(insertData.eType, insertData);
                listNotGoddess.Remove(insertData);
            }
        }

        // 일반
        if (GC.CheckDifficult(DKey.eDifficultGeneral) && eBattleKind == TaskKey.eGeneralBattle && GC.eDungeonUIType.Equals(UIActionType.eBattle))
        {
            // Regular battles draw at most one oracle: a roll of 3 adds one, and a roll of 5 or
            // more adds none.
            GC.SetRandomSeed(RandomKey.eGeneralBattleGoddess, GC.nGeneralBattle);
            int nRandom = GC.GetRandom(0, 100);
            if (nRandom < 5)
            {
                GoddessData insertData = listNotGoddess[GC.GetRandom(0, listNotGoddess.Count)];
                dictGoddess.Add(insertData.eType, insertData);
                listNotGoddess.Remove(insertData);
            }
        }
        #endregion

        // 현재 신탁 목록 입력
        List<GoddessData> tempGoddess = new List<GoddessData>(dictGoddess.Values);
        // For each description, every buff's strReplace token becomes that buff's localized name
        // in orange. The [V1] and [V2] tokens take the raw values, and [V1P] takes fValue01 as a
        // whole percent, so 0.25 is shown as 25 percent.
        List<BuffData> tempBuff = new List<BuffData>(BData.dictBuff.Values);

        for (int ii = 0; ii < tempGoddess.Count; ++ii)
        {
            GoddessData data = tempGoddess[ii];
            string strDesc = data.strDesc;
            for (int jj = 0; jj < tempBuff.Count; ++jj)
            {
                strDesc = strDesc.Replace(tempBuff[jj].strReplace, "<color='orange'>" + BData.GetStrings(tempBuff[jj].strName) + "</color>").Replace("[V1]", data.fValue01.ToString()).Replace("[V2]", data.fValue02.ToString()).Replace("[V1P]", data.fValue01.ToString("P0"));
            }
            this.txtGoddess.text += strDesc;
            // Entries are separated by a newline, with none after the last one.
            if (ii != tempGoddess.Count-1)
            {
                this.txtGoddess.text += "\n";
            }
        }

        // The oracle text box is shown only when at least one oracle was chosen for this battle.
        txtGoddess.gameObject.SetActive(tempGoddess.Count > 0);

        #region == 버프전환 변수 ==
        // Both maps are cleared before the additions below. Within each map every key is a
        // distinct buff, so these Add calls never collide, even though several monster entries
        // share eCorrupt as their value. Each active oracle adds one pair that maps one buff key
        // to another.
        this.dictReplaceHeroBuff.Clear();
        this.dictReplaceMonsterBuff.Clear();
        if (GC.CheckGoddess(GoddessType.eGoddessMonUndeadToCorrupt))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eUndead, BuffKey.eCorrupt);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonShieldToCorrupt))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eShield, BuffKey.eCorrupt);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonHasteToSlow))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eHaste, BuffKey.eSlow);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonFocusToWeak))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eFocus, BuffKey.eWeak);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonBlockToVulnerable))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eBlock, BuffKey.eVulnerable);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonArmorToShock))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eArmor, BuffKey.eShock);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonRegenToPoison))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eRegen, BuffKey.ePoison);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonEvadeToCorrupt))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eEvade, BuffKey.eCorrupt);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonImmuneToCurse))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eImmune, BuffKey.eCurse);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonThornsToCorpsebomb))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eThorns, BuffKey.eCorpsebomb);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonAbsorbToCorrupt))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eAbsorb, BuffKey.eCorrupt);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonMirrorToBetray))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eMirror, BuffKey.eBetray);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonHateToCorrupt))
        {
            dictReplaceMonsterBuff.Add(BuffKey.eHate, BuffKey.eCorrupt);
        }

        // Hero-side pairs go into their own map, so the same buff key (for example eHate or
        // eRegen) can be both a monster-side replacement and a hero-side target without a clash.
        if (GC.CheckGoddess(GoddessType.eGoddessHeroBurnToRegen))
        {
            dictReplaceHeroBuff.Add(BuffKey.eBurn, BuffKey.eRegen);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroStunToHate))
        {
            dictReplaceHeroBuff.Add(BuffKey.eStun, BuffKey.eHate);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroPoisonToRegen))
        {
            dictReplaceHeroBuff.Add(BuffKey.ePoison, BuffKey.eRegen);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroShockToArmor))
        {
            dictReplaceHeroBuff.Add(BuffKey.eShock, BuffKey.eArmor);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroWeakToFocus))
        {
            dictReplaceHeroBuff.Add(BuffKey.eWeak, BuffKey.eFocus);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroConfuseToFocus))
        {
            dictReplaceHeroBuff.Add(BuffKey.eConfuse, BuffKey.eFocus);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroVulnerableToblock))
        {
            dictReplaceHeroBuff.Add(BuffKey.eVulnerable, BuffKey.eBlock);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroFearToImmune))
        {
            dictReplaceHeroBuff.Add(BuffKey.eFear, BuffKey.eImmune);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroCorpsebombToRegen))
        {
            dictReplaceHeroBuff.Add(BuffKey.eCorpsebomb, BuffKey.eRegen);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroCharmToHaste))
        {
            dictReplaceHeroBuff.Add(BuffKey.eCharm, BuffKey.eHaste);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroBlindToFocus))
        {
            dictReplaceHeroBuff.Add(BuffKey.eBlind, BuffKey.eFocus);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroCurseToImmune))
        {
            dictReplaceHeroBuff.Add(BuffKey.eCurse, BuffKey.eImmune);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroBetrayToHate))
        {
            dictReplaceHeroBuff.Add(BuffKey.eBetray, BuffKey.eHate);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroFrostbiteToHate))
        {
            dictReplaceHeroBuff.Add(BuffKey.eFrostbite, BuffKey.eHate);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroCorruptToHate))
        {
            dictReplaceHeroBuff.Add(BuffKey.eCorrupt, BuffKey.eHate);
        }
        #endregion
    }

    /// <summary>
    /// Destroys the current area objects and instantiates one for every blueprint area. It picks
    /// each prefab from where the area sits in the grid's bounding box, records each area's
    /// neighbours and then calls RefreshRoom.
    /// </summary>
    public void RefreshArea()
    {
        // The bounds start at 0, so the origin cell is always inside them; if every x is 0 or
        // more, nMinX stays 0.
        int nMinX = 0;
        int nMaxX = 0;

        int nMinY = 0;
        int nMaxY = 0;

        #region == 기존 지역 정보 삭제 ==
        // Destroy removes the objects at the end of the frame, while the dictionaries below are
        // cleared at once.
        foreach (KeyValuePair<long, Area> kvp in dictArea)
        {
            Destroy(kvp.Value.gameObject);
        }

        GC.dictAdjacentArea.Clear();
        dictArea.Clear();

        dictAreaByInout.Clear();
        dictAreaByCenter.Clear();

        dictStartPos.Clear(); //  몬스터 스폰 장소
        // The middle start is always present, and Vector2.zero marks it as not yet set for
        // AddAreaInout.
        dictStartPos.Add(trYM, Vector2.zero); //  기본 루트는 몬스터 스폰장소

        // Top and bottom starts exist only on the crossroad difficulty, and their markers are
        // shown or hidden to match.
        if (GC.CheckDifficult(DKey.eDifficultCrossRoad))
        {
            dictStartPos.Add(trYT, Vector2.zero);
            dictStartPos.Add(trYB, Vector2.zero);
            trYT.gameObject.SetActive(true);
            trYB.gameObject.SetActive(true);
        }
        else
        {
            trYT.gameObject.SetActive(false);
            trYB.gameObject.SetActive(false);
        }
        #endregion

        List<PlayerAreaData> listTemp = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);

        #region == 생성 ==
        for (int ii = 0; ii < listTemp.Count; ++ii)
        {
            // Dark-road areas are left out of the bounding box but are still instantiated and
            // linked in the next loop.
            if (listTemp[ii].eRoomID.Equals(RoomKey.eDarkRoad))
            {
                continue;
            }
            if (listTemp[ii].nGridX > nMaxX)
            {
                nMaxX = listTemp[ii].nGridX;
            }
            else if (listTemp[ii].nGridX < nMinX)
            {
                nMinX = listTemp[ii].nGridX;
            }
            if (listTemp[ii].nGridY > nMaxY)
            {
                nMaxY = listTemp[ii].nGridY;
            }
            else if (listTemp[ii].nGridY < nMinY)
            {
                nMinY = listTemp[ii].nGridY;
            }
        }

        for (int ii = 0; ii < listTemp.Count; ++ii)
        {
            Area obj = null;
            string strPath = string.Empty;

            #region == 초기화 ==
            // Prefab keys by position: the four corners and the left and right edges each have
            // their own key, as do the top and bottom rows. Everything else, including row 0 on
            // either side edge, uses the inner key. Example with x 0..2 and y -1..1: (0,1) is the
            // top-left corner, (2,0) gets the inner key because of the nGridY != 0 test, and
            // (1,-1) gets the bottom-row key.
            if (listTemp[ii].nGridX == nMinX && listTemp[ii].nGridY == nMaxY)
            {

                if (dictStartPos.ContainsKey(trYT))
                {
                    strPath = "C01";
                    // The top start marker keeps its own x but moves to the world y of this corner
                    // area, so it lines up with the top row.
                    trYT.position = new Vector2(trYT.position.x, GC.GetPlayerAreaPosition(listTemp[ii].uID).y);
                }
                else
                {
                    strPath = "R01";
                }
            }
            else if (listTemp[ii].nGridX == nMinX && listTemp[ii].nGridY == nMinY)
            {
                if (dictStartPos.ContainsKey(trYB))
                {
                    strPath = "C03";
                    trYB.position = new Vector2(trYB.position.x, GC.GetPlayerAreaPosition(listTemp[ii].uID).y);
                }
                else
                {
                    strPath = "R03";
                }
            }
            else if (listTemp[ii].nGridX == nMinX && listTemp[ii].nGridY < nMaxY && listTemp[ii].nGridY != 0)
            {
                strPath = "R02";
            }
            else if (listTemp[ii].nGridX == nMaxX && listTemp[ii].nGridY == nMaxY)
            {
                strPath = "L01";
            }
            else if (listTemp[ii].nGridX == nMaxX && listTemp[ii].nGridY == nMinY)
            {
                strPath = "L03";
            }
            else if (listTemp[ii].nGridX == nMaxX && listTemp[ii].nGridY < nMaxY && listTemp[ii].nGridY != 0)
            {
                strPath = "L02";
            }
            else if (listTemp[ii].nGridY == nMinY)
            {
                strPath = "C03";
            }
            else if (listTemp[ii].nGridY == nMaxY)
            {
                strPath = "C01";
            }
            else
            {
                strPath = "C02";
            }

            GameObject area = Instantiate<GameObject>(ResourceMgr.GetMapPrefab(strPath));
            area.transform.SetParent(trAreaGrp);
            // localPosition is set after parenting, so the grid position is relative to trAreaGrp.
            area.transform.localPosition = GC.GetPlayerAreaPosition(listTemp[ii].uID);
            obj = area.GetComponent<Area>();

            obj.InitArea(listTemp[ii].uID);
            dictArea.Add(listTemp[ii].uID, obj);

            // Neighbours are all other areas within one cell in both x and y, diagonals included.
            // For example, (1,0) links to (0,-1) and (2,1). An area in the same cell, including
            // itself, is skipped.
            GC.dictAdjacentArea.Add(listTemp[ii].uID, new List<long>());

            for (int jj = 0; jj < listTemp.Count; ++jj)
            {
                if (listTemp[ii].nGridX == listTemp[jj].nGridX && listTemp[ii].nGridY == listTemp[jj].nGridY)
                {
                    continue;
                }
                if (listTemp[jj].nGridX < listTemp[ii].nGridX - 1)
                {
                    continue;
                }
                if (listTemp[jj].nGridX > listTemp[ii].nGridX + 1)
                {
                    continue;
                }
                if (listTemp[jj].nGridY < listTemp[ii].nGridY - 1)
                {
                    continue;
                }
                if (listTemp[jj].nGridY > listTemp[ii].nGridY + 1)
                {
                    continue;
                }
                GC.dictAdjacentArea[listTemp[ii].uID].Add(listTemp[jj].uID);
            }
            #endregion
        }
        #endregion
        // RefreshRoom needs dictArea as it was just rebuilt. Setting bSetArea afterwards lets
        // later RefreshDungeon calls skip this rebuild.
        RefreshRoom();

        bSetArea = true;
    }

    /// <summary>
    /// Resets every instantiated area's room slot and fills each area that has a room with that
    /// area's own scTempRoom. It also counts rooms by key, finds the altar and its reach, updates
    /// the trap log and quests, and refreshes the monster placement and global bonuses.
    /// </summary>
    public void RefreshRoom()
    {
        dictRoom.Clear();

        GC.listAdjacentAlter.Clear();
        GC.dictHaveRoom.Clear();


        bool bRoomUsable = false;
        Room insert = null;
        long uID = 0;
        RoomData dataRoom = null;
        List<PlayerAreaData> listTemp = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);

        long nAlter = -1;
        int nTrap = 0;
        #region == 지역에 설정된 방 생성 ==
        for (int ii = 0; ii < listTemp.Count; ++ii)
        {
            // Blueprint entries with no instantiated area are skipped, so RefreshArea must have
            // run for the current blueprint.
            if (!dictArea.ContainsKey(listTemp[ii].uID))
            {
                continue;
            }
            // 방 초기화
            dictArea[listTemp[ii].uID].scRoom = null;
            dictArea[listTemp[ii].uID].srAreaFrame.enabled = true;
            dictArea[listTemp[ii].uID].scTempRoom.gameObject.SetActive(false);

            // The build check runs before the eNone test, so empty areas are refreshed too.
            dictArea[listTemp[ii].uID].RefreshBuilChk();
            if (listTemp[ii].eRoomID == RoomKey.eNone)
            {
                continue;
            }
            dataRoom = BData.GetRoom(listTemp[ii].eRoomID);
            uID = listTemp[ii].uID;
            insert = dictArea[uID].scTempRoom;

            // A room is usable if the blueprint says so. A shrine is also usable when the world
            // has the eAllShrineSeal flag.
            bRoomUsable = listTemp[ii].isUsable || (dataRoom.eRoomType == RoomType.eShrine && GC.CheckPlayerWorld(WorldKey.eAllShrineSeal));
            insert.InitRoom(dictArea[uID], dataRoom.eRoomKey, bRoomUsable);
            dictRoom.Add(uID, insert);

            // If several altar rooms exist, the last one enumerated is used.
            if (dataRoom.bAlter)
            {
                nAlter = uID;
            }
            // The dark road is not counted in dictHaveRoom; instead it becomes MWRoom, whose
            // monster list SetDay clears.
            if (dataRoom.eRoomKey.Equals(RoomKey.eDarkRoad) == false) //  교차로를 "제외한" 방
            {
                if (GC.dictHaveRoom.ContainsKey(dataRoom.eRoomKey))
                {
                    GC.dictHaveRoom[dataRoom.eRoomKey]++;
                }
                else
                {
                    GC.dictHaveRoom.Add(dataRoom.eRoomKey, 1);
                }
            }
            else
            {
                MWRoom = insert;
            }

            if (dataRoom.eRoomType == RoomType.eTrap)
            {
                nTrap++;
            }
        }

        // -1 means no altar was found. The altar itself is added first, so the loop's Contains
        // check skips it.
        if (nAlter > -1)
        {
            GC.listAdjacentAlter.Add(nAlter);
            // The reach is 1 plus four relic values, and cells count as in range by the larger of
            // the x and y distances. Example: an altar at (2,0) with one relic worth 1 gives a
            // reach of 2, so a room at (0,-2) is included and one at (-1,0) is not.
            int nAdd = 1 + GC.GetRelicValue01ToInt(RelicKey.eAltarRangeInc) + GC.GetRelicValue01ToInt(RelicKey.eBrokenHolyGrail) + GC.GetRelicValue01ToInt(RelicKey.eRestoreHolyGrail) + GC.GetRelicValue01ToInt(RelicKey.eBlackHolyGrail);
            List<long> listRoomTemp = new List<long>(this.dictRoom.Keys);
            PlayerAreaData dataTemp;
            int nTempX = GC.GetPlayerAreaData(nAlter).nGridX;
            int nTempY = GC.GetPlayerAreaData(nAlter).nGridY;
            int nDisX = 0;
            int nDisY = 0;
            for (int ii = 0; ii < listRoomTemp.Count; ++ii)
            {
                if (GC.listAdjacentAlter.Contains(listRoomTemp[ii]))
                {
                    continue;
                }
                dataTemp = GC.GetPlayerAreaData(listRoomTemp[ii]);
                nDisX = Mathf.Abs(nTempX - dataTemp.nGridX);
                nDisY = Mathf.Abs(nTempY - dataTemp.nGridY);

                if (nDisX <= nAdd && nDisY <= nAdd)
                {
                    GC.listAdjacentAlter.Add(listRoomTemp[ii]);
                }
            }
        }
        #endregion
        // The log keeps the highest trap count seen, not the latest one.
        if (GC.GetLog(LogKey.eBuildTrapCnt) < nTrap)
        {
            GC.SetLog(LogKey.eBuildTrapCnt, nTrap);
        }

        // 생존자 무함정잠입 퀘스트용
        if (nTrap > 0)
        {
            // Any trap at all fails the no-trap survival quest.
            GC.SetQuestFail(QuestType.eSurvivalNoTrap);
        }

        GC.CompleteQuest(QuestType.eBuildTrap);
        GC.RefreshBattleArea();

        listPortal.Clear();

        // 방마다 인접 방 갯수 저장해두기
        foreach (KeyValuePair<long, Room> kvp in dictRoom)
        {
            kvp.Value.CalcAdjacentRoomCount();
        }

        RefreshBatchMonster();
        GC.RefreshGlobalBonus();

        GC.uSoul = GC.uSoul;
    }

    /// <summary>
    /// Passing true forces a full area rebuild. Otherwise areas are rebuilt only while bSetArea is
    /// false. Example: the first call builds areas and rooms, and later default calls rebuild only
    /// rooms.
    /// </summary>
    public void RefreshDungeon(bool bRefreshArea = false)
    {
        bSetArea = bRefreshArea ? false: bSetArea; // 리레쉬가 강제로 true라면 false

        // 지역 설정
        if (bSetArea == false)
        {
            RefreshArea();  // 방 설정도 포함하여
        }
        else
        {
            // 방 설정
            RefreshRoom();
        }
    }

    /// <summary>
    /// Returns the rooms in neighbouring areas, in adjacency order. Neighbours without a room, or
    /// where GetRoom gives null, are left out, and an unknown uID gives an empty list.
    /// </summary>
    public List<Room> GetAdjacentRoom(long uID)
    {
        List<Room> listRoom = new List<Room>();
        if(!GC.dictAdjacentArea.ContainsKey(uID))
        {
            return listRoom;
        }
        Room temp = null;
        for (int ii = 0; ii < GC.dictAdjacentArea[uID].Count; ++ii)
        {
            if (!dictRoom.ContainsKey(GC.dictAdjacentArea[uID][ii]))
            {
                continue;
            }
            temp = GetRoom(GC.dictAdjacentArea[uID][ii]);
            if (temp == null)
            {
                continue;
            }
            listRoom.Add(temp);
        }
        return listRoom;
    }
    /// <summary>
    /// Unlike GetAdjacentRoom, this has no filtering: it returns the blueprint room key of every
    /// neighbour, including eNone and the dark road.
    /// </summary>
    public List<RoomKey> GetAdjacentRoomKey(long uID)
    {
        List<RoomKey> list = new List<RoomKey>();
        if (!GC.dictAdjacentArea.ContainsKey(uID))
        {
            return list;
        }
        for (int ii = 0; ii < GC.dictAdjacentArea[uID].Count; ++ii)
        {
            list.Add(GC.GetPlayerAreaData(GC.dictAdjacentArea[uID][ii]).eRoomID);
        }
        return list;
    }

    /// <summary>
    /// The first area registered for a given center keeps it, and later calls with the same center
    /// are ignored.
    /// </summary>
    public void AddAreaCenter(Vector2 vCenter, Area scArea)
    {
        if (dictAreaByCenter.ContainsKey(vCenter))
        {
            return;
        }
        obj.dictAreaByCenter.Add(vCenter, scArea);
    }

    /// <summary>
    /// Groups area uIDs by in/out point. For areas in column 0, it also keeps the rightmost in/out
    /// point for each start route. dictStartPos must already hold trYM, which RefreshArea
    /// guarantees.
    /// </summary>
    public void AddAreaInout(long AreaUID, Vector2 vInout)
    {
        List<long> insert;
        if (dictAreaByInout.ContainsKey(vInout))
        {
            // 이미 추가중이면 리스트 추가
            insert = dictAreaByInout[vInout];
            insert.Add(AreaUID);
            dictAreaByInout[vInout] = insert;
        }
        else
        {
            // 없다면 새로 추가
            insert = new List<long>();
            insert.Add(AreaUID);
            dictAreaByInout.Add(vInout, insert);
        }
        PlayerAreaData temp = GC.GetPlayerAreaData(AreaUID);
        // 기존 루트 중에서  가장 우측에 있는 지역 좌표를 저장
        if (temp.nGridX == 0)
        {
            // 중간 루트 
            if (temp.nGridY == 0)
            {
                // Vector2.zero means unset, so the first point is always taken. After that only a
                // larger x replaces it: points (3,1) and then (5,1) leave (5,1).
                if (dictStartPos[trYM] == Vector2.zero || dictStartPos[trYM].x < vInout.x)
                {
                    dictStartPos[trYM] = vInout;
                }
            }
            // 상단 루트
            else if (dictStartPos.ContainsKey(trYT) && temp.nGridY == GC.nNowMaxDungeonY)
            {
                if (dictStartPos[trYT] == Vector2.zero || dictStartPos[trYT].x < vInout.x)
                {
                    dictStartPos[trYT] = vInout;
                }
            }
            // 하단 루트
            else if (dictStartPos.ContainsKey(trYB) && temp.nGridY == GC.nNowMinDungeonY)
            {
                if (dictStartPos[trYB] == Vector2.zero || dictStartPos[trYB].x < vInout.x)
                {
                    dictStartPos[trYB] = vInout;
                }
            }
        }
    }
    #endregion

    #region == Gold, Soul ==
    public void AddGold(long _nGold)
    {
        // Gold is scaled by the wet-purse relic and truncated by the long cast. For example, 100
        // gold with a value of 0.2 adds 120.
        GC.nGold += (long)(_nGold * (1f + GC.GetRelicValue01(RelicKey.eWetPurse)));
        textGoldText.text = GC.ConvertNumber((long)GC.nRefGold);

        // Any running pop animation is stopped first, so repeated gains restart the scale effect
        // instead of stacking.
        if (crAddGoldAni != null) StopCoroutine(crAddGoldAni);
        crAddGoldAni = ToBigAnimation(textGoldText.rectTransform, 1, 1.1f, 10);
    }
    public void AddSoul(int _uSoul)
    {
        // Unlike AddGold, soul gains are not scaled by any relic.
        GC.uSoul += _uSoul;
        RefreshTopSoul();

        if (crAddSoulAni != null) StopCoroutine(crAddSoulAni);
        crAddSoulAni = ToBigAnimation(textSoulText.rectTransform, 1, 1.1f, 10);
    }
    #endregion

    public void SaveData()
    {
        SaveManager.PlayerDataSave();
    }

    /// <summary>
    /// Resets all per-day and per-battle state. With bBattle set, it also picks oracles, starts the
    /// battle, restores the speed, starts mana recharge and applies start-of-battle relic and
    /// oracle effects.
    /// </summary>
    private void SetDay(bool bBattle = false)
    {
        // Pops overlays until the main view has focus; this relies on RemoveTop eventually giving
        // focus back.
        while (!isFocusedMain)
        {
            RemoveTop();
        }

        goGameSpeed.SetActive(true);
        goUIStartGame.SetActive(false);
        goTopbarMWTitle.SetActive(true);

        AttachTxt.gameObject.SetActive(true);
        AlertBox.gameObject.SetActive(false);
        BossAlertBox.gameObject.SetActive(false);

        itemGetRelic.gameObject.SetActive(false);
        itemBuffDesc.gameObject.SetActive(false);
        goMonsterSpecialLoading.SetActive(false);
        goRoomSpecialLoading.SetActive(false);

        goShowCardBG.SetActive(false);
        for (int ii = 0; ii < listMWBuff.Count; ++ii)
        {
            listMWBuff[ii].gameObject.SetActive(false);
        }

        fBattleSpeed = 1;

        bEnterNight = false;
        if (MWUnit != null)
        {
            MWUnit.gameObject.SetActive(false);
            MWRoom.listMonster.Clear();
        }
        // Non-MW units are hidden, but the MW unit is handled separately above; all unit lists are
        // then emptied.
        for (int ii = 0; ii < listAllUnit.Count; ++ii)
        {
            if (!listAllUnit[ii].isMW)
            {
                listAllUnit[ii].gameObject.SetActive(false);
            }
        }
        listTempPrisoner.Clear();
        listAllUnit.Clear();
        listAllMonster.Clear();
        listAllHero.Clear();

        // 수감자 칸이 비어 있으면 체크
        bFullPrison = GC.nDungeonPrisoner - GC.GetPlayerPrisonerList().Count <= 0;
        
        MWUnit = null;
        uHitMW = 0;

        GC.nDay = GC.nDay;
        textDay.text = "D+" + GC.nDay.ToString("N0");

        nTempNotoriety = GC.nNotoriety;
        nMaxHeroCreate = 100;

        // 옵션 설정값에 따라 재계산
        nTempNotoriety = (int)Mathf.CeilToInt(nTempNotoriety * (float)GC.fBonusNotoriety);
        
        // The hero cap starts at 100, then is scaled and rounded up. Example: a bonus of 1.5,
        // many-hero 0.5 and little-hero 0.5 give 100 × 1.5 × 1.5 × 0.5 = 112.5, which becomes 113.
        nMaxHeroCreate = (int)Mathf.CeilToInt(nMaxHeroCreate * (float)GC.fBonusNotoriety * (1f + GC.GetWorldValue(WorldKey.eManyBattleHero)) * (1f - GC.GetWorldValue(WorldKey.eLittleBattleHero)));
        
        nCreateHeroListIdx = 0;

        nBattleGold = 0;
        uBattleSoul = 0;
        listKill.Clear();
        listDeadMonster.Clear();

        bClearHero = false;

        fBuffTimer = 0f;
        // Cleared here because RefreshGoddess only appends. Outside battle the oracle list and
        // replacement maps are not rebuilt.
        txtGoddess.text = string.Empty;

        bMWRoomEnter = false;
        bManaChanged = false;
        bAutoAtk = false;

        if (bBattle)
        {
            RefreshGoddess();
        }
        // The default argument rebuilds only rooms once areas have been built.
        RefreshDungeon();
        
        // The previous recharge coroutine is always stopped, and a new one starts only in battle.
        if (crRechargeMana != null) StopCoroutine(crRechargeMana);
        if (bBattle)
        {
            SetBattle();
            RefreshDungeonVisitBuff();
            bMWAutoAtk = GC.option.isAutoMWAtk;
            crRechargeMana = StartCoroutine(RechargeMana());
            
            if (eBattleKind == TaskKey.eBossBattle)
            {
                GC.current.bBossKill = true;
            }

            // A stored speed of 0 falls back to 1. IndexOf returns -1 if the stored speed is not
            // in listAttackSpd.
            fBattleSpeed = PlayerPrefs.GetFloat("BattleSpeed", 1);
            if (fBattleSpeed == 0)
            {
                fBattleSpeed = 1;
            }
            nAttackSpdIdx = listAttackSpd.IndexOf(fBattleSpeed);

            if (GC.CheckRelic(RelicKey.eGrindingLamp))
            {
                GC.HealMawangByRate(GC.GetRelicValue01(RelicKey.eGrindingLamp)); //    왕의 램프
            }
            if (eBattleKind.Equals(TaskKey.eBossBattle) && GC.CheckRelic(RelicKey.eUnknowRelic15))
            {
                GC.HealMawangByRate(GC.GetRelicValue01(RelicKey.eUnknowRelic15)); //    퍼즐 조각
            }

            OnReadyPower(BData.GetMawang(GC.current.eMawang).listPower[0]);
            StartCoroutine(ShowBattlePanel(true));
            RefreshPower();
            RefreshPowerAuto(GC.eLastPower);

            // The start-mana bonus is truncated to a whole number before it is added.
            GC.fMana += (int)GC.nStartManaInc;  // 프로필-추가 보유 마나량 상승 적용
            RefreshMana();


            // 전투 시 신탁에 의한 버프 부여
            List<Unit> listMonster = listAllMonster;
            
            if (GC.CheckGoddess(GoddessType.eGoddessConfuse)) //  혼란
            {
                for (int ii = 0; ii < listMonster.Count; ii++)
                {
                    listMonster[ii].AddBuff(BuffKey.eConfuse, GC.GetGoddessValue01ToInt(GoddessType.eGoddessConfuse), false);
                }
            }
            if (GC.CheckGoddess(GoddessType.eGoddessPoison)) //  여신의 저주
            {
                for (int ii = 0; ii < listMonster.Count; ii++)
                {
                    listMonster[ii].AddBuff(BuffKey.ePoison, GC.GetGoddessValue01ToInt(GoddessType.eGoddessPoison), false);
                }
            }
        }
        toggleAutoAtkStateChange();

        bGameOver = false;
    }


    /// <summary>
    /// Runs until stopped and pauses while the main view lacks focus. fRegenMana is read once, so
    /// later regen bonus changes take effect only when the coroutine restarts.
    /// </summary>
    private IEnumerator RechargeMana()
    {
        float   fTime = 0;
        float fRegenMana = 1f * GC.fManaRegenBonus;
        while (true)
        {
            if (!isFocusedMain)
            {
                yield return null;
                continue;
            }

            // Scaled time builds up and pays out one regen per second, keeping the remainder.
            // Example: at speed 1.5, 0.8 s of frames makes 1.2, so mana is added and 0.2 carries
            // over. At most one payout happens per frame.
            fTime += Time.deltaTime * GC.fRechargeManaSpd;
            if (fTime >= 1)
            {
                GC.fMana += fRegenMana;
                fTime -= 1;
            }
            yield return null;
        }
    }
}
