/*
 * Runs the scripted effects of a defence-page event. CalcActionEvent takes command strings such as
 * "eLoseHP,50", turns the text before the first comma into a CALMENO.EventCmd and applies the
 * commands in order, mostly through the game-state object GC and the BData tables. Commands that
 * hand control to the player set bAfterCmdIsNotAction; examples are card lists, placement screens
 * and free selection. After that flag is set, every remaining string is copied into
 * listAfterEventCmd without running. eRandom can end the run early, the promote commands pick a
 * branch, and both report through the returned int. Several cases that change rooms or monsters
 * then call RefreshDungeon or RefreshBatchMonster.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

/// <summary>
/// 수비 페이지
/// </summary>
public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Applies each command of one event in array order and returns a branch code. The code is 1
    /// when an eRandom roll fails and stops the run. It is 0 or 1 when ePromoteMonster or
    /// ePromoteRoom picked its branch, and -1 otherwise. Only one promote can ever set it, because
    /// each promote sets the deferral flag and no later command runs.
    /// </summary>
    public int CalcActionEvent(string[] _aryCmd)
    {
        // -1 is the neutral result. Only the eRandom early return and the two promote cases
        // produce any other value.
        int nResult = -1;
        // A null array leaves listAfterEventCmd and bAfterCmdIsNotAction as they were from the
        // previous call. The reset below happens only for real input.
        if (null == _aryCmd) { return nResult; }
        // Both pieces of deferral state are reset per call, so a deferral from an earlier event
        // never carries over into this one.
        listAfterEventCmd.Clear();
        bAfterCmdIsNotAction = false;
        for (int n = 0; n < _aryCmd.Length; n++)
        {
            // Once an interactive command has run, later strings are stored in order and not
            // executed. Their deferred effects wait in listAfterEventCmd until the player's choice
            // is handled.
            if (bAfterCmdIsNotAction)
            {
                listAfterEventCmd.Add(_aryCmd[n]);
                continue;
            }
            // Each command is "Name" or "Name,argument". Only strSplit[1] is read as an argument.
            // Cases that read it throw IndexOutOfRangeException when the comma part is missing.
            string[] strSplit = _aryCmd[n].Split(',');
            // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name. A
            // name that parses but has no case below falls through the switch and does nothing.
            CALMENO.EventCmd eCmd = (CALMENO.EventCmd)Enum.Parse(typeof(CALMENO.EventCmd), strSplit[0]);
            // Only commands that actually run are logged; deferred strings never reach this line.
            Debug.Log(_aryCmd[n]);
            switch (eCmd)
            {
                case CALMENO.EventCmd.eMWLevelUp: // 마왕몬스터 레벨업 ex: 마왕몬스터 레벨업 eMWLevelUp,1
                    {
                        // The copy is taken before any experience is added, so ShowChangeMonster
                        // can compare the old and new stats.
                        CALMENO.PlayerMonsterData dataBefore = GC.current.dataMW.copy;
                        int nCount = int.Parse(strSplit[1]);
                        // The loop adds the experience needed for each level from the current one
                        // upward. With eMWLevelUp,2 at level 5, it adds need(5) and need(6),
                        // provided AddExpPlayerMonster does not itself raise nLevel while the loop
                        // runs.
                        for (int k = GC.current.dataMW.nLevel; k < GC.current.dataMW.nLevel + nCount; k++)
                        {
                            GC.AddExpPlayerMonster(GC.current.dataMW, GC.CalcNeedExpMonster(k, GC.current.dataMW.byGrade));
                        }
                        // Level-ups happen only here, one level per pass, until the remaining
                        // nNewExp falls below the cost of the current level. Leftover experience
                        // is kept.
                        while (GC.current.dataMW.nNewExp >= GC.CalcNeedExpMonster(GC.current.dataMW.nLevel, GC.current.dataMW.byGrade))
                        {
                            GC.LevelUpPlayerMonster(GC.current.dataMW);
                        }
                        ShowChangeMonster(dataBefore, GC.current.dataMW);
                    }
                    break;
                case CALMENO.EventCmd.eDungeonExpand: // 마왕성 확장 ex: 마왕성 확장 eDungeonExpand
                    {
                        GC.PlayerDungeonExpand();
                    }
                    break;
                case CALMENO.EventCmd.eLoseHP: // 마왕의 HP 감소 ex: 마왕의 HP 감소 eLoseHP,50
                    {
                        // Damage reuses the heal method with a negated amount, so eLoseHP,50
                        // passes -50.
                        GC.HealMawangByNumber(-int.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eLoseHPRate: // 마왕의 HP 비율감소 ex: 마왕의 HP 비율감소 eLoseHPRate,0.1
                    {
                        // The rate is negated the same way: eLoseHPRate,0.1 passes -0.1 to the
                        // rate-based heal.
                        GC.HealMawangByRate(-float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eHealHP: // 마왕의 HP 증가 ex: 마왕의 HP 증가 eHealHP,50
                    {
                        GC.HealMawangByNumber(int.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eHealHPRate: // 마왕의 HP 비율증가 ex: 마왕의 HP 비율증가 eHealHPRate,0.1
                    {
                        GC.HealMawangByRate(float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eHealMaxHP: // 마왕의 HP 전체회복 ex: 마왕의 HP 전체회복 eHealMaxHP
                    {
                        // Full recovery is a rate heal of 1.0, meaning the full maximum.
                        GC.HealMawangByRate(1f);
                    }
                    break;
                case CALMENO.EventCmd.eLoseGold: // 재화의 수량 감소 ex: 재화의 수량 감소 eLoseGold,50
                    {
                        // The amount is subtracted directly from GC.nGold; the balance is not
                        // compared with the cost first.
                        GC.nGold -= int.Parse(strSplit[1]);
                    }
                    break;
                case CALMENO.EventCmd.eGainGold: // 재화의 수량 증가 ex: 재화의 수량 증가 eGainGold,50
                    {
                        GC.nGold += int.Parse(strSplit[1]);
                    }
                    break;
                case CALMENO.EventCmd.eGainRelic: // 별의 랜덤 획득 ex: 별의 랜덤 획득 eGainRelic
                    {
                        // The random relic roll is seeded from the eEventBuyRelic counter, which
                        // eBuyRelic increments. The draw therefore depends on how many relics this
                        // event has sold.
                        GC.SetRandomSeed(CALMENO.RandomKey.eEventGetRandomRelic, GC.GetInt(CALMENO.ValueKey.eEventBuyRelic));
                        GC.AddRandomRelic();
                    }
                    break;
                case CALMENO.EventCmd.eGainSpecificRelic: // 특정 별의 획득 ex: 특정 별의 획득 eGainSpecificRelic,eAngelHand
                    {
                        // The relic name must match a CALMENO.RelicKey member exactly. GetRelic is
                        // the page's own helper, the same one eGainAmber uses.
                        GetRelic((CALMENO.RelicKey)Enum.Parse(typeof(CALMENO.RelicKey), strSplit[1]));
                    }
                    break;

                case CALMENO.EventCmd.eGainMonster: // 몬스터 랜덤 획득 ex: 몬스터 랜덤 획득 eGainMonster
                    {
                        List<short> listSID = new List<short>();
                        // GC.listRandomMonster is read again on every pass until at least one
                        // candidate survives the filters below.
                        while (listSID.Count == 0)
                        {
                            List<CALMENO.UnitData> listResult = GC.listRandomMonster;
                            for (int j = 0; j < listResult.Count; j++)
                            {
                                // Units that have a recipe and fallen-hero units are never handed
                                // out by this command.
                                if (listResult[j].listRecipe.Count > 0) continue;
                                if (listResult[j].eUnitType == CALMENO.UnitType.eHeroFallen) continue;
                                listSID.Add(listResult[j].sID);
                            }
                        }
                        // One candidate sID is drawn uniformly and created at the starting
                        // arguments (0, -1, null). The monster-placement screen then opens, so the
                        // rest of the event waits for the player.
                        GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(listSID[GC.GetRandom(0, listSID.Count)], 0, -1, null), true);
                        SettingUI(CALMENO.UIActionType.eMonsterSet);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eGainMonsters: // 몬스터 여러개 획득 ex: 몬스터 획득 eGainMonsters,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        List<CALMENO.PlayerMonsterData> listResult = new List<CALMENO.PlayerMonsterData>();
                        // GC.sRandomMonster is read once per new monster, so each one can be a
                        // different unit. Each created monster is looked up again to fill the list
                        // shown by ShowAcquireMonster.
                        for (int i = 0; i < nCnt; i++)
                        {
                            listResult.Add(GC.GetPlayerMonster(GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(GC.sRandomMonster, 0, -1, null), false)));
                        }
                        ShowAcquireMonster(listResult);
                        SettingUI(CALMENO.UIActionType.eMonsterSet);
                        // Unlike eRandomGainMonster, this case opens the monster-placement screen
                        // and defers the remaining commands.
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eGainSpecificMonster: // 특정 몬스터 획득 ex: 특정 몬스터 획득 eGainSpecificMonster,sID
                    {
                        // The argument is a unit sID parsed as short, for example
                        // eGainSpecificMonster,12; a value outside the short range throws
                        // OverflowException.
                        GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(short.Parse(strSplit[1]), 0, -1, null), true);
                        SettingUI(CALMENO.UIActionType.eMonsterSet);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eGainRareMonster: // 희귀 몬스터 랜덤 획득 ex: 희귀 몬스터 랜덤 획득 eGainRareMonster,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        List<CALMENO.PlayerMonsterData> listResult = new List<CALMENO.PlayerMonsterData>();
                        // The rare pool is fetched once and sampled with replacement, so the same
                        // unit can come out twice. With a count of 0 nothing is created, yet
                        // ShowAcquireMonster still gets the empty list.
                        List<short> listSID = GC.listRandomRareMonster;
                        while (listResult.Count < nCnt)
                        {
                            listResult.Add(GC.GetPlayerMonster(GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(listSID[GC.GetRandom(0, listSID.Count)], 0, -1, null), false)));
                        }
                        ShowAcquireMonster(listResult);
                        SettingUI(CALMENO.UIActionType.eMonsterSet);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eGainRoom: // 시설 랜덤 획득 ex: 시설 랜덤 획득 eGainRoom
                    {
                        // Same candidate loop as eGainMonster. Rooms come from GC.listRandomRoom,
                        // and the loop repeats until one passes the filters.
                        List<CALMENO.RoomKey> listSID = new List<CALMENO.RoomKey>();
                        while (listSID.Count == 0)
                        {
                            List<CALMENO.RoomKey> listResult = GC.listRandomRoom;
                            for (int j = 0; j < listResult.Count; j++)
                            {
                                CALMENO.RoomData dataR = BData.GetRoom(listResult[j]);
                                // Altar rooms, prison rooms and rooms that need a recipe are
                                // excluded from random gains.
                                if (dataR.bAlter) continue;
                                if (dataR.bPrison) continue;
                                if (dataR.listRecipe.Count > 0) continue;
                                listSID.Add(listResult[j]);
                            }
                        }
                        CALMENO.PlayerAreaData data = GC.GetNewPlayerRoom(listSID[GC.GetRandom(0, listSID.Count)]);
                        // The new room is queued in listDungeonSetData rather than built into the
                        // blueprint. The eDungeonSet screen lets the player place it.
                        GC.listDungeonSetData.Add(data);
                        SettingUI(CALMENO.UIActionType.eDungeonSet);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eGainTrap: // 미궁 함정 획득 ex: 미궁 함정 획득 eGainTrap
                    {
                        // Despite the example in the case comment, this case reads a count:
                        // eGainTrap,2 queues two traps. The count string is parsed again on each
                        // loop check.
                        for (int i = 0; i < int.Parse(strSplit[1]); i++)
                        {
                            // Each trap is drawn uniformly from the currently unlocked trap rooms.
                            // An empty unlocked list makes the index throw.
                            List<CALMENO.RoomData> listResult = BData.GetUnlockRoomByType(CALMENO.RoomType.eTrap);
                            CALMENO.PlayerAreaData data = GC.GetNewPlayerRoom(listResult[GC.GetRandom(0, listResult.Count)].eRoomKey);
                            GC.listDungeonSetData.Add(data);
                        }
                        SettingUI(CALMENO.UIActionType.eDungeonSet);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eRandomGainTrap: // 랜덤 방에 함정 획득 ex: 랜덤 방에 함정 획득 eRandomGainTrap
                    {
                        // The blueprint values are copied so the lists built here stay fixed while
                        // CreateNewPlayerRoom changes the dictionary later on.
                        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        List<long> listEmpty = new List<long>();
                        List<long> listSelected = new List<long>();
                        int nCount = int.Parse(strSplit[1]);

                        for (int i = 0; i < listPAData.Count; i++)
                        {
                            if (listPAData[i].eRoomID.Equals(CALMENO.RoomKey.eNone))
                            {
                                listEmpty.Add(listPAData[i].uID);
                            }
                        }
                        // Empty slots are drawn at random without replacement. With
                        // eRandomGainTrap,3 and five empty slots, three distinct empty uIDs are
                        // chosen and the fallback below does not run.
                        for (int i = 0; i < nCount; i++)
                        {
                            if (listEmpty.Count == 0) { break; }
                            long uID = listEmpty[GC.GetRandom(0, listEmpty.Count)];
                            listSelected.Add(uID);
                            listEmpty.Remove(uID);
                        }
                        // When there are too few empty slots, it takes the first room in blueprint
                        // order that is not eDarkRoad, not a shrine, and not already chosen. This
                        // existing room is overwritten. If no such room exists, fewer slots
                        // are filled.
                        while (listSelected.Count < nCount)
                        {
                            // If a full pass adds nothing, nPrevCount equals the count and the
                            // loop stops, so a blueprint without eligible rooms cannot spin
                            // forever.
                            int nPrevCount = listSelected.Count;
                            for (int i = 0; i < listPAData.Count; i++)
                            {
                                if (!listPAData[i].eRoomID.Equals(CALMENO.RoomKey.eDarkRoad) && !BData.GetRoom(listPAData[i].eRoomID).eRoomType.Equals(CALMENO.RoomType.eShrine) && !listSelected.Contains(listPAData[i].uID))
                                {
                                    listSelected.Add(listPAData[i].uID);
                                    break;
                                }
                            }
                            if (listSelected.Count == nPrevCount) { break; }
                        }

                        // Each chosen slot gets its own random unlocked trap. CreateNewPlayerRoom
                        // writes it at that uID and replaces whatever stood there.
                        for (int i = 0; i < listSelected.Count; i++)
                        {
                            List<CALMENO.RoomData> listResult = BData.GetUnlockRoomByType(CALMENO.RoomType.eTrap);
                            long uIDAreaSelectedRandom = listSelected[i];
                            GC.CreateNewPlayerRoom(uIDAreaSelectedRandom, GC.GetNewPlayerRoom(listResult[GC.GetRandom(0, listResult.Count)].eRoomKey));
                        }
                        // The board is refreshed once after all traps are placed, not once per
                        // trap.
                        RefreshDungeon(false);
                    }
                    break;
                // Works like eGainMonsters, but it neither opens the placement screen nor sets the
                // deferral flag, so the following commands run at once.
                case CALMENO.EventCmd.eRandomGainMonster: // 랜덤 몬스터 획득 ex: 랜덤 몬스터 획득 eRandomGainMonster
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        List<CALMENO.PlayerMonsterData> listResult = new List<CALMENO.PlayerMonsterData>();
                        for (int i = 0; i < nCnt; i++)
                        {
                            listResult.Add(GC.GetPlayerMonster(GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(GC.sRandomMonster, 0, -1, null), false)));
                        }
                        ShowAcquireMonster(listResult);
                    }
                    break;
                case CALMENO.EventCmd.eGainSpecificRoom: // 특정 시설 획득 ex: 특정 시설 획득 eGainSpecificRoom,roomKey
                    {
                        // The argument must be an exact CALMENO.RoomKey name, for example
                        // eGainSpecificRoom,eFountain. The room is queued for placement like
                        // eGainRoom.
                        CALMENO.PlayerAreaData data = GC.GetNewPlayerRoom((CALMENO.RoomKey)Enum.Parse(typeof(CALMENO.RoomKey), strSplit[1]));
                        GC.listDungeonSetData.Add(data);
                        SettingUI(CALMENO.UIActionType.eDungeonSet);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eSealRoom: // 시설 셧다운 ex: 시설 셧다운 eSealRoom,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        // One room is sealed per pass. The candidate list is rebuilt from the live
                        // blueprint each time, so isUsable reflects what earlier passes changed.
                        for (int i = 0; i < nCnt; i++)
                        {
                            List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> list = new List<long>();
                            for (int j = 0; j < listPAData.Count; j++)
                            {
                                // Only occupied, usable rooms other than eDarkRoad can be sealed.
                                // When none remain, the loop stops early.
                                if (listPAData[j].eRoomID != CALMENO.RoomKey.eNone && listPAData[j].eRoomID != CALMENO.RoomKey.eDarkRoad && listPAData[j].isUsable)
                                {
                                    list.Add(listPAData[j].uID);
                                }
                            }
                            if (list.Count == 0) break;
                            CALMENO.PlayerAreaData dataPA = GC.GetPlayerAreaData(list[GC.GetRandom(0, list.Count)]);
                            // Setting nDisuseTimes to 1 is what marks the area as sealed. The
                            // record is then stored back under its uID in dictAreaBlueprint.
                            dataPA.nDisuseTimes = 1;
                            GC.current.dictAreaBlueprint[dataPA.uID] = dataPA;
                        }
                    }
                    break;
                case CALMENO.EventCmd.eChangeRoom: // 시설 변경 ex: 시설 변경 eChangeRoom
                    // Opens the card list in room-change mode. The player picks the room, so later
                    // commands wait in listAfterEventCmd.
                    SettingUI(CALMENO.UIActionType.eViewCardList);
                    InitPlayerCardList(CALMENO.CardCmd.eRoomChangeItem);
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eChangeRandRoom: // 랜덤 시설 변경 ex: 랜덤 시설 변경 eChangeRandRoom,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            // Each pass picks one occupied, non-eDarkRoad slot at random from the
                            // live blueprint. The same slot can be changed again by a later pass.
                            List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> list = new List<long>();
                            for (int j = 0; j < listPAData.Count; j++)
                            {
                                if (listPAData[j].eRoomID != CALMENO.RoomKey.eNone && listPAData[j].eRoomID != CALMENO.RoomKey.eDarkRoad)
                                {
                                    list.Add(listPAData[j].uID);
                                }
                            }
                            if (list.Count == 0) break;
                            CALMENO.PlayerAreaData dataPA = GC.GetPlayerAreaData(list[GC.GetRandom(0, list.Count)]);

                            List<CALMENO.RoomKey> listSID = new List<CALMENO.RoomKey>();
                            while (listSID.Count == 0)
                            {
                                List<CALMENO.RoomKey> listResult = GC.listRandomRoom;
                                for (int j = 0; j < listResult.Count; j++)
                                {
                                    CALMENO.RoomData dataR = BData.GetRoom(listResult[j]);
                                    if (dataR.bAlter) continue;
                                    if (dataR.bPrison) continue;
                                    if (dataR.listRecipe.Count > 0) continue;
                                    // Beyond the usual filters, the room type already in the slot
                                    // is excluded, so a change always gives a different room key.
                                    if (dataPA.eRoomID == dataR.eRoomKey) continue;
                                    listSID.Add(listResult[j]);
                                }
                            }
                            CALMENO.PlayerAreaData dataPA2 = GC.GetNewPlayerRoom(listSID[GC.GetRandom(0, listSID.Count)]);
                            // The old room's accumulated experience carries over to the
                            // replacement, and AutoLevelUpRoom turns it into levels before the new
                            // room is written to the same uID.
                            dataPA2.nNewExp += GC.GetAccuRoomExp(dataPA);
                            GC.AutoLevelUpRoom(dataPA2);
                            GC.CreateNewPlayerRoom(dataPA.uID, dataPA2);
                        }
                        RefreshDungeon(false);
                        // After the board refresh, a coroutine runs ViewBatchRoomMonster with the
                        // arguments true and 1.5f.
                        StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
                    }
                    break;
                case CALMENO.EventCmd.eDestroyRoom: // 시설 파괴 ex: 시설 파괴 eDestroyRoom
                    {
                        // Opens the card list in room-destroy mode; the player chooses the victim,
                        // so later commands are deferred.
                        SettingUI(CALMENO.UIActionType.eViewCardList);
                        InitPlayerCardList(CALMENO.CardCmd.eRoomDestroy);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eDestroyRandRoom: // 랜덤 시설 파괴 ex: 랜덤 시설 파괴 eDestroyRandRoom,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            // The list is rebuilt after each removal so that the next pick works
                            // from the current blueprint.
                            List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> list = new List<long>();
                            for (int j = 0; j < listPAData.Count; j++)
                            {
                                if (listPAData[j].eRoomID != CALMENO.RoomKey.eNone && listPAData[j].eRoomID != CALMENO.RoomKey.eDarkRoad)
                                {
                                    list.Add(listPAData[j].uID);
                                }
                            }
                            if (list.Count == 0) break;
                            // A random occupied, non-eDarkRoad area is removed through
                            // RemovePlayerArea with true as its second argument. The loop ends
                            // early once no such area is left.
                            GC.RemovePlayerArea(list[GC.GetRandom(0, list.Count)], true);
                        }
                        RefreshDungeon(false);
                    }
                    break;
                case CALMENO.EventCmd.eUpgradeRoom: // 시설 업그레이드 ex: 시설 업그레이드 eUpgradeRoom
                    {
                        CALMENO.UIActionType eActionType = CALMENO.UIActionType.eRoomUpgrade;
                        // The top-bar text comes from string table entry UI0100. goRoomUpgradeBack
                        // is hidden after SettingUI runs, and later commands wait for the player's
                        // upgrade choice.
                        string strTopDesc = BData.GetStrings("UI0100");
                        SettingUI(eActionType, true, strTopDesc);
                        goRoomUpgradeBack.SetActive(false);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eUpgradeRandRoom: // 랜덤 시설 업그레이드 ex: 랜덤 시설 업그레이드 eUpgradeRandRoom,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> list = new List<long>();
                            for (int j = 0; j < listPAData.Count; j++)
                            {
                                // Only occupied, non-eDarkRoad rooms that report isUpgradable are
                                // eligible. Because the list is rebuilt each pass, a room can be
                                // upgraded more than once while it stays upgradable.
                                if (listPAData[j].eRoomID != CALMENO.RoomKey.eNone && listPAData[j].eRoomID != CALMENO.RoomKey.eDarkRoad && listPAData[j].isUpgradable)
                                {
                                    list.Add(listPAData[j].uID);
                                }
                            }
                            if (list.Count == 0) break;
                            // No RefreshDungeon call follows these upgrades, unlike the change and
                            // destroy cases.
                            GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData(list[GC.GetRandom(0, list.Count)]));
                        }
                    }
                    break;
                case CALMENO.EventCmd.eChangeMonster: // 몬스터 교체 ex: 몬스터 교체 eChangeMonster
                    SettingUI(CALMENO.UIActionType.eViewCardList);
                    // Opens the card list in monster-change mode and defers the rest of the event.
                    InitPlayerCardList(CALMENO.CardCmd.eMonChange);
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eChangeRandMonster: // 무작위 몬스터 교체 ex: 무작위 몬스터 교체 eChangeRandMonster,2
                    {
                        // The target pool is every unlocked monster unit, fetched once for all
                        // passes.
                        List<CALMENO.UnitData> listUnit = BData.listUnlockMonster;
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                            if (list.Count == 0) break;
                            // The picked monster is fetched again by uID so the change applies to
                            // GC's own record.
                            CALMENO.PlayerMonsterData data = GC.GetPlayerMonster(list[GC.GetRandom(0, list.Count)].uID);
                            short sID = listUnit[GC.GetRandom(0, listUnit.Count)].sID;
                            // The roll repeats until it differs from the current sID. With only
                            // one unlocked unit the guard skips the reroll, and the monster may be
                            // "changed" into the same unit.
                            while (listUnit.Count > 1 && data.sID == sID)
                            {
                                sID = listUnit[GC.GetRandom(0, listUnit.Count)].sID;
                            }
                            GC.ChangePlayerMonster(data, sID);
                        }
                        // Batch monsters are refreshed once, after all changes.
                        RefreshBatchMonster();
                    }
                    break;
                case CALMENO.EventCmd.eDestroyMonster: // 몬스터 파괴 ex: 몬스터 파괴 eDestroyMonster
                    {
                        SettingUI(CALMENO.UIActionType.eViewCardList);
                        // Opens the card list in monster-destroy mode and defers the remaining
                        // commands.
                        InitPlayerCardList(CALMENO.CardCmd.eMonDestroy);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eDestroyRandMonster: // 무작위 몬스터 파괴 ex: 무작위 몬스터 파괴 eDestroyRandMonster,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                            if (list.Count == 0) break;
                            // The owned-monster list is fetched again each pass, so a monster
                            // removed earlier cannot be drawn twice.
                            GC.RemovePlayerMonster(list[GC.GetRandom(0, list.Count)].uID);
                        }
                        RefreshBatchMonster();
                    }
                    break;
                case CALMENO.EventCmd.eUpgradeMonster: // 몬스터 승급 ex: 몬스터 승급 eUpgradeMonster
                    SettingUI(CALMENO.UIActionType.eViewCardList);
                    // Opens the card list in monster-upgrade mode; the player picks which monster
                    // to upgrade.
                    InitPlayerCardList(CALMENO.CardCmd.eMonUpgrade);
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eUpgradeRandMonster: // 무작위 몬스터 승급 ex: 무작위 몬스터 승급 eUpgradeRandMonster,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                            List<long> listUpgrade = new List<long>();
                            for (int j = 0; j < list.Count; j++)
                            {
                                // Only monsters whose isUpgradable is set are candidates. The same
                                // monster can be drawn in several passes while it stays
                                // upgradable.
                                if (!list[j].isUpgradable) continue;
                                listUpgrade.Add(list[j].uID);
                            }
                            if (listUpgrade.Count == 0) break;
                            long uIDmonster = listUpgrade[GC.GetRandom(0, listUpgrade.Count)];
                            GC.UpgradePlayerMonster(uIDmonster);
                            // Each upgrade is shown right away, using the monster as it is after
                            // the upgrade.
                            ShowUpgradeMonster(GC.GetPlayerMonster(uIDmonster));
                        }
                    }
                    break;
                case CALMENO.EventCmd.eUpgradeTrapAll: // 함정 모두 업그레이드 ex: 함정 모두 업그레이드 eUpgradeTrapAll
                    {
                        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        for (int i = 0; i < listPAData.Count; i++)
                        {
                            // Every blueprint area whose room type is eTrap is upgraded once. The
                            // isUpgradable check used by eUpgradeRandRoom is not applied here.
                            if (BData.GetRoom(listPAData[i].eRoomID).eRoomType == CALMENO.RoomType.eTrap)
                            {
                                GC.UpgradePlayerAreaRoom(listPAData[i]);
                            }
                        }
                    }
                    break;
                case CALMENO.EventCmd.eUpgradeMonsterAll: // 몬스터 모두 업그레이드 ex: 몬스터 모두 업그레이드 eUpgradeMonsterAll
                    {
                        List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                        for (int i = 0; i < list.Count; i++)
                        {
                            // The monster is looked up again by uID before both the upgradability
                            // check and the upgrade, so both act on GC's current record.
                            if (!GC.GetPlayerMonster(list[i].uID).isUpgradable) continue;
                            GC.UpgradePlayerMonster(GC.GetPlayerMonster(list[i].uID));
                        }
                    }
                    break;
                case CALMENO.EventCmd.eLoseMaxHP: // 마왕의 최대HP 감소 ex: 마왕의 최대HP 감소 eLoseMaxHP,5
                    // Maximum HP is changed through the same stat-adding call as the gains, with
                    // the amount negated: eLoseMaxHP,5 passes -5.
                    GC.AddMWStat(CALMENO.BuffKey.eHP, -int.Parse(strSplit[1]));
                    break;
                case CALMENO.EventCmd.eGainMaxHP: // 마왕의 최대HP 증가 ex: 마왕의 최대HP 증가 eGainMaxHP,5
                    GC.AddMWStat(CALMENO.BuffKey.eHP, int.Parse(strSplit[1]));
                    break;
                case CALMENO.EventCmd.eGainAtk: // 마왕의 공격력 증가 ex: 마왕의 공격력 증가 eGainAtk,5
                    GC.AddMWStat(CALMENO.BuffKey.eAttack, int.Parse(strSplit[1]));
                    break;
                case CALMENO.EventCmd.eGainDef: // 마왕의 방어력 증가 ex: 마왕의 방어력 증가 eGainDef,5
                    GC.AddMWStat(CALMENO.BuffKey.eDefence, int.Parse(strSplit[1]));
                    break;
                case CALMENO.EventCmd.eRandom: // 분기 확률 ex: 분기 확률 eRandom,0.5
                    // Branch roll: the event goes on only if the roll is below the threshold. With
                    // eRandom,0.3, a roll of 0.25 continues and a roll of 0.6 returns 1 at once.
                    // In that case every later command is dropped and not deferred.
                    if (GC.GetRandom(0f, 1f) >= float.Parse(strSplit[1]))
                    {
                        return 1;
                    }
                    break;
                case CALMENO.EventCmd.eShrine: // 특정 성소 획득 ex: 특정 성소 획득 eShrine,eFountain
                    {
                        CALMENO.RoomKey eRoomKey = (CALMENO.RoomKey)Enum.Parse(typeof(CALMENO.RoomKey), strSplit[1]);
                        // Empty (eNone) slots are preferred for the shrine. Only when none exist
                        // does the second loop allow any room that is neither eDarkRoad nor
                        // already a shrine.
                        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        List<long> list = new List<long>();
                        for (int j = 0; j < listPAData.Count; j++)
                        {
                            if (listPAData[j].eRoomID.Equals(CALMENO.RoomKey.eNone))
                            {
                                list.Add(listPAData[j].uID);
                            }
                        }
                        if (list.Count == 0)
                        {
                            for (int j = 0; j < listPAData.Count; j++)
                            {
                                if (!listPAData[j].eRoomID.Equals(CALMENO.RoomKey.eDarkRoad) && !BData.GetRoom(listPAData[j].eRoomID).eRoomType.Equals(CALMENO.RoomType.eShrine))
                                {
                                    list.Add(listPAData[j].uID);
                                }
                            }
                        }
                        // The shrine is written at the chosen uID, replacing any room there. If
                        // neither pass found a slot, indexing the empty list throws.
                        CALMENO.PlayerAreaData dataPA = GC.CreateNewPlayerRoom(list[GC.GetRandom(0, list.Count)], GC.GetNewPlayerRoom(eRoomKey));
                        RefreshDungeon(false);
                        ShowAcquireRoom(dataPA);
                    }
                    break;
                case CALMENO.EventCmd.eRandomShrine: // 랜덤 성소 획득 ex: 랜덤 성소 획득 eRandomShrine
                    {
                        // The shrine type is drawn from the unlocked shrine rooms. The slot is
                        // chosen with the same empty-first rule as eShrine.
                        List<CALMENO.RoomData> listResult = BData.GetUnlockRoomByType(CALMENO.RoomType.eShrine);
                        CALMENO.RoomData data = listResult[GC.GetRandom(0, listResult.Count)];
                        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        List<long> list = new List<long>();
                        for (int j = 0; j < listPAData.Count; j++)
                        {
                            if (listPAData[j].eRoomID.Equals(CALMENO.RoomKey.eNone))
                            {
                                list.Add(listPAData[j].uID);
                            }
                        }
                        if (list.Count == 0)
                        {
                            for (int j = 0; j < listPAData.Count; j++)
                            {
                                if (!listPAData[j].eRoomID.Equals(CALMENO.RoomKey.eDarkRoad) && !BData.GetRoom(listPAData[j].eRoomID).eRoomType.Equals(CALMENO.RoomType.eShrine))
                                {
                                    list.Add(listPAData[j].uID);
                                }
                            }
                        }
                        CALMENO.PlayerAreaData dataPA = GC.CreateNewPlayerRoom(list[GC.GetRandom(0, list.Count)], GC.GetNewPlayerRoom(listResult[GC.GetRandom(0, listResult.Count)].eRoomKey));
                        RefreshDungeon(false);
                        ShowAcquireRoom(dataPA);
                    }
                    break;
                case CALMENO.EventCmd.eGainAmber: // 레드 보라 보석 획득 ex: 레드 보라 보석 획득 eGainAmber
                    {
                        float nRand = UnityEngine.Random.Range(0f, 1f);
                        List<CALMENO.RelicKey> listRelic = new List<CALMENO.RelicKey>();
                        // This builds a weighted pool: 3 entries for perfect, 5 for flawed and 2
                        // for cursed amber, each added only if that relic is not banned. With
                        // nothing banned the odds are 30%, 50% and 20%. If the perfect one is
                        // banned, they become 5/7 flawed and 2/7 cursed.
                        if (!GC.current.listBanRelic.Contains(CALMENO.RelicKey.ePerfectAmber))
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                listRelic.Add(CALMENO.RelicKey.ePerfectAmber);
                            }
                        }
                        if (!GC.current.listBanRelic.Contains(CALMENO.RelicKey.eFlawedAmber))
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                listRelic.Add(CALMENO.RelicKey.eFlawedAmber);
                            }
                        }
                        if (!GC.current.listBanRelic.Contains(CALMENO.RelicKey.eCursedAmber))
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                listRelic.Add(CALMENO.RelicKey.eCursedAmber);
                            }
                        }
                        // If all three are banned, no relic is given. The draw uses
                        // UnityEngine.Random rather than GC.GetRandom, so it does not follow GC's
                        // random seeds.
                        if (listRelic.Count > 0)
                        {
                            GetRelic(listRelic[UnityEngine.Random.Range(0, listRelic.Count)]);
                        }
                    }
                    break;
                case CALMENO.EventCmd.ePromoteMonster: // 몬스터 성장 ex: 몬스터 성장 ePromoteMonster
                    SettingUI(CALMENO.UIActionType.eViewCardList);
                    // Random.Range with ints excludes the upper bound, so 70 of the values 0 to 99
                    // give 0 (promote) and 30 give 1 (destroy). The result is also returned to the
                    // caller.
                    nResult = UnityEngine.Random.Range(0, 100) < 70 ? 0 : 1;
                    if (nResult == 0)
                    {
                        InitPlayerCardList(CALMENO.CardCmd.eMonPromote);
                    }
                    else
                    {
                        InitPlayerCardList(CALMENO.CardCmd.eMonDestroy);
                    }
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eEquipAllMonster: // 몬스터 전체에게 장비를 장착 시키기 ex: 몬스터 전체에게 장비를 장착 시키기 eEquipAllMonster
                    {
                        List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Only monsters that have nothing in listNewEquipment get a piece.
                            // Equipped monsters are skipped, so this never stacks a second item.
                            if (list[i].listNewEquipment.Count > 0) continue;
                            GC.AddMonsterEquipment(list[i], GC.CreateNewPlayerEquipment());
                        }
                    }
                    break;
                case CALMENO.EventCmd.eGainEquip: // 랜덤 장비 획득 eGainEquip
                    {
                        // Adds an entry in the same "name,value" form as the commands to
                        // GC.listCardSelector; nothing is granted directly here.
                        GC.listCardSelector.Add("eEquipment,3");
                    }
                    break;
                case CALMENO.EventCmd.eGainRareEquip: // 랜덤 희귀 장비 획득 eGainRareEquip
                    {
                        GC.listCardSelector.Add("eRareEquipment,3");
                    }
                    break;

                case CALMENO.EventCmd.eMonsterLevel: // 전체몬스터 레벨업 ex:전체몬스터 레벨업 eMonsterLevel,1
                    {
                        int nCount = int.Parse(strSplit[1]);
                        List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Each level adds exactly the experience needed for the monster's
                            // current level and then levels it once. From level 3, eMonsterLevel,2
                            // adds need(3), levels up, then adds need(4) and levels up again,
                            // provided LevelUpPlayerMonster raises nLevel by one.
                            for (int k = 0; k < nCount; k++)
                            {
                                list[i].nNewExp += GC.CalcNeedExpMonster(list[i].nLevel, list[i].byGrade);
                                GC.LevelUpPlayerMonster(list[i]);
                            }
                        }
                    }
                    break;
                case CALMENO.EventCmd.eMonsterHP: // 몬스터 체력 증가 ex: 몬스터 체력 증가 eMonsterHP,10
                    {
                        // This case and the stat cases after it add the argument to a running
                        // value in GC under the named ValueKey. Both flat and rate values
                        // accumulate over repeated events.
                        GC.AddFloat(CALMENO.ValueKey.eMonsterHP, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eMonsterHPRate: // 몬스터 체력 증가 (비율) ex: 몬스터 체력 증가 (비율) eMonsterHPRate,0.1
                    {
                        GC.AddFloat(CALMENO.ValueKey.eMonsterHPRate, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eMonsterATK: // 몬스터 공격력 증가 ex: 몬스터 공격력 증가 eMonsterATK,10
                    {
                        GC.AddFloat(CALMENO.ValueKey.eMonsterATK, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eMonsterATKRate: // 몬스터 공격력 증가 (비율) ex: 몬스터 공격력 증가 (비율) eMonsterATKRate,0.1
                    {
                        GC.AddFloat(CALMENO.ValueKey.eMonsterATKRate, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eMonsterDEF: // 몬스터 방어력 증가 ex: 몬스터 방어력 증가 eMonsterDEF,10
                    {
                        GC.AddFloat(CALMENO.ValueKey.eMonsterDEF, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eMonsterDEFRate: // 몬스터 방어력 증가 (비율) ex: 몬스터 방어력 증가 (비율) eMonsterDEFRate,0.1
                    {
                        GC.AddFloat(CALMENO.ValueKey.eMonsterDEFRate, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eTrapDamage: // 트랩 데미지 증가 ex: 트랩 데미지 증가 eTrapDamage,5
                    {
                        GC.AddFloat(CALMENO.ValueKey.eTrapDamage, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eTrapDamageRate: // 트랩 데미지 증가(비율) ex: 트랩 데미지 증가(비율) eTrapDamageRate,0.1
                    {
                        GC.AddFloat(CALMENO.ValueKey.eTrapDamageRate, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eAllTrapAdditiveEffectRate: // 전체 부가효과 확률 증가 ex: 전체 부가효과 확률 증가 eAllTrapAdditiveEffectRate,1
                    {
                        // The command name and the stored key differ: this adds to eTrapBuffRate.
                        GC.AddFloat(CALMENO.ValueKey.eTrapBuffRate, float.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eDestroyRelic: // 기존 별 지우기 ex: 기존 별 지우기 eDestroyRelic,1
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            // The key list is rebuilt each pass from the current relics, with
                            // eDragonHunterMark removed, so that relic is never erased by this
                            // command.
                            List<CALMENO.RelicKey> list = new List<CALMENO.RelicKey>(GC.current.dictRelic.Keys);
                            if (list.Contains(CALMENO.RelicKey.eDragonHunterMark))
                            {
                                list.Remove(CALMENO.RelicKey.eDragonHunterMark);
                            }
                            if (list.Count == 0) break;
                            GC.RemoveRelic(list[GC.GetRandom(0, list.Count)]);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eSlimeTicket: // 슬라임 티켓 비용 ex: 슬라임 티켓 비용 eSlimeTicket,100
                    {
                        // The ticket cost grows with nRefDay: eSlimeTicket,100 on nRefDay 4 takes
                        // 104 gold.
                        GC.nGold -= (int.Parse(strSplit[1]) + (int)GC.nRefDay);
                    }
                    break;
                case CALMENO.EventCmd.eSlimeLow: // 슬라임 하급 캡슐 구매 ex: 슬라임 하급 캡슐 구매 eSlimeLow,50
                    {
                        // The payout is (argument + nRefDay) × 2. eSlimeLow,50 on nRefDay 4 adds
                        // 108 gold, and eSlimeHigh uses × 5 instead.
                        GC.nGold += (int.Parse(strSplit[1]) + (int)GC.nRefDay) * 2;
                    }
                    break;

                case CALMENO.EventCmd.eSlimeHigh: // 슬라임 상급 캡슐 구매 ex: 슬라임 상급 캡슐 구매 eSlimeHigh,100
                    {
                        GC.nGold += (int.Parse(strSplit[1]) + (int)GC.nRefDay) * 5;
                    }
                    break;
                case CALMENO.EventCmd.eLoseSoul: // 소울 차감 ex: 소울 차감 eLoseSoul,100
                    {
                        GC.uSoul -= int.Parse(strSplit[1]);
                    }
                    break;
                case CALMENO.EventCmd.eLoseSoulRate: // 소울 차감(%) ex: 소울 차감 eLoseSoulRate,0.5
                    {
                        // The new value is computed from uRefSoul, not from the current uSoul, and
                        // truncated to long. With uRefSoul 300 and eLoseSoulRate,0.5, uSoul
                        // becomes 150.
                        GC.uSoul = (long)((long)GC.uRefSoul * (1f - float.Parse(strSplit[1])));
                    }
                    break;
                case CALMENO.EventCmd.eGainSoul: // 소울 증가 ex: 소울 증가 eGainSoul,100
                    {
                        // Soul gains go through the page's AddSoul helper, unlike losses, which
                        // write GC.uSoul directly.
                        AddSoul(int.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eGainSoulRate: // 소울 증가(%) ex: 소울 증가 eGainSoulRate,0.5
                    {
                        // The gain is a fraction of nDungeonMaxSoul, truncated to int. A maximum
                        // of 200 with eGainSoulRate,0.5 adds 100.
                        AddSoul((int)(GC.nDungeonMaxSoul * float.Parse(strSplit[1])));
                    }
                    break;
                case CALMENO.EventCmd.eChooseFacility: // 시설 선택 ex: 시설 선택 eChooseFacility
                    // Opens free selection over the room catalogue and defers the rest of the
                    // event; eChooseMonster does the same for monsters.
                    OnFreeSelectItem(CALMENO.DicKinds.eRoom);
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eChooseMonster: // 몬스터 선택 ex: 몬스터 선택 eChooseMonster
                    OnFreeSelectItem(CALMENO.DicKinds.eMonster);
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eGainSpecificEquip: // 특정 장비 획득(기존 장비와 비교) ex: 특정 장비 획득(기존 장비와 비교) eGainSpecificEquip,1
                    {
                        // The equipment is held in GC.dataTempEquipment while the compare screen
                        // shows it against current gear. The top text is string entry UI0157 and a
                        // reward sound plays.
                        GC.dataTempEquipment = GC.GetNewPlayerEquipmentData(short.Parse(strSplit[1]));
                        SettingUI(CALMENO.UIActionType.eCompareAndList);
                        InitCompareList(CALMENO.CardCmd.eEquipmentDetail, GC.dataTempEquipment, CALMENO.CardCmd.eMonEquipmentSet, true);
                        SetTopDesc(true, BData.GetStrings("UI0157"));
                        PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                    }
                    break;
                case CALMENO.EventCmd.eBuyRelic: // 별 지불 ex: 별 지불 eBuyRelic,10
                    {
                        // The price rises with each purchase: the cost is argument × (purchases so
                        // far + 1). With eBuyRelic,10 and two earlier purchases, 30 gold is taken.
                        // The counter is bumped only after charging, which also changes the seed
                        // eGainRelic uses.
                        GC.nGold -= (int.Parse(strSplit[1]) * (GC.GetInt(CALMENO.ValueKey.eEventBuyRelic) + 1));
                        GC.AddInt(CALMENO.ValueKey.eEventBuyRelic);
                    }
                    break;
                case CALMENO.EventCmd.ePromoteRoom: // 시설 승급 ex: 시설 승급 ePromoteRoom
                    SettingUI(CALMENO.UIActionType.eViewCardList);
                    // Same 70/30 split as ePromoteMonster. A failed roll opens the card list in
                    // eRoomDestroyPromoteFail mode instead of eRoomPromote.
                    nResult = UnityEngine.Random.Range(0, 100) < 70 ? 0 : 1;
                    if (nResult == 0)
                    {
                        InitPlayerCardList(CALMENO.CardCmd.eRoomPromote);
                    }
                    else
                    {
                        InitPlayerCardList(CALMENO.CardCmd.eRoomDestroyPromoteFail);
                    }
                    bAfterCmdIsNotAction = true;
                    break;
                case CALMENO.EventCmd.eRemoveSpecialRelic: // 특정 별 제거 ex: 특정 별 제거 eRemoveSpecialRelic,relicKey
                    {
                        CALMENO.RelicKey eKey = (CALMENO.RelicKey)Enum.Parse(typeof(CALMENO.RelicKey), strSplit[1]);
                        // The relic is removed only if it is held, but bRefreshTopbar is set in
                        // either case.
                        if (GC.CheckRelic(eKey))
                        {
                            GC.RemoveRelic(eKey);
                        }
                        bRefreshTopbar = true;
                    }
                    break;
                case CALMENO.EventCmd.eBuyPrisoner5: // 포로 5명 구매 ex: 포로 5명 구매 eBuyPrisoner5,50
                    {
                        // Prisoners are drawn uniformly from the heroes BData returns for TaskKey
                        // eGeneralBattle, and new ones are added only while the count stays below
                        // GC.nDungeonPrisoner.
                        List<CALMENO.UnitData> listU = BData.GetHeroByGrade(CALMENO.TaskKey.eGeneralBattle);
                        int cntPriosnoer = GC.GetPlayerPrisonerList(false).Count;

                        for (int i = 0; i < 5; i++)
                        {
                            if (cntPriosnoer >= (int)GC.nDungeonPrisoner) break;
                            GC.CreateNewPlayerPrisoner(listU[GC.GetRandom(0, listU.Count)].sID);
                            cntPriosnoer++;
                        }
                        // The full price is charged even when capacity lets fewer than five
                        // prisoners in. With capacity 8, six held, eBuyPrisoner5,50 and one
                        // earlier purchase, two prisoners arrive and 100 gold is taken.
                        GC.nGold -= ((GC.GetInt(CALMENO.ValueKey.eBuyPrisonerByEvent) + 1) * int.Parse(strSplit[1]));
                        GC.AddInt(CALMENO.ValueKey.eBuyPrisonerByEvent);
                    }
                    break;
                case CALMENO.EventCmd.eBuyPrisoner10: // 포로 10명 구매 ex: 포로 10명 구매 eBuyPrisoner10,100
                    {
                        int cntPriosnoer = GC.GetPlayerPrisonerList(false).Count;
                        List<CALMENO.UnitData> listU = BData.GetHeroByGrade(CALMENO.TaskKey.eGeneralBattle);
                        for (int i = 0; i < 10; i++)
                        {
                            if (cntPriosnoer >= (int)GC.nDungeonPrisoner) break;
                            GC.CreateNewPlayerPrisoner(listU[GC.GetRandom(0, listU.Count)].sID);
                            cntPriosnoer++;
                        }
                        // Shares the eBuyPrisonerByEvent counter with eBuyPrisoner5, so buying
                        // either raises the next price of both.
                        GC.nGold -= ((GC.GetInt(CALMENO.ValueKey.eBuyPrisonerByEvent) + 1) * int.Parse(strSplit[1]));
                        GC.AddInt(CALMENO.ValueKey.eBuyPrisonerByEvent);
                    }
                    break;
                case CALMENO.EventCmd.eGainMonsterRecipe: // 몬스터 설계도 획득 ex: 몬스터 설계도 획득 eGainMonsterRecipe,sID
                    {
                        CALMENO.UnitData dataU = BData.GetUnit(short.Parse(strSplit[1]));
                        // The unlock is only recorded when the unit is not already in
                        // BData.listUnlockModiMonster; eGainRoomRecipe does the same check against
                        // listUnlockModiRoom.
                        if (!BData.listUnlockModiMonster.Contains(dataU))
                        {
                            GC.AddUserUnlockUnitForEvent(dataU.sID);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eGainRoomRecipe: // 방 설계도 획득 ex: 방 설계도 획득 eGainRoomRecipe,roomKey
                    {
                        CALMENO.RoomData dataR = BData.GetRoom((CALMENO.RoomKey)Enum.Parse(typeof(CALMENO.RoomKey), strSplit[1]));
                        if (!BData.listUnlockModiRoom.Contains(dataR))
                        {
                            GC.AddUserUnlockRoomForEvent(dataR.eRoomKey);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eGainSpecificBook:
                    {
                        // The argument must be an exact CALMENO.BookKey name.
                        GC.AddBook((CALMENO.BookKey)Enum.Parse(typeof(CALMENO.BookKey), strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eRemoveSpecificMonster:
                    {
                        List<CALMENO.PlayerMonsterData> list = GC.GetPlayerMonsterList();
                        short sIDTarget = short.Parse(strSplit[1]);
                        List<CALMENO.PlayerMonsterData> listTarget = new List<CALMENO.PlayerMonsterData>();
                        // If several owned monsters share the target sID, one of them is removed
                        // at random. The batch view is refreshed even when none matched.
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].sID == sIDTarget)
                            {
                                listTarget.Add(list[i]);
                            }
                        }
                        if (listTarget.Count > 0)
                        {
                            GC.RemovePlayerMonster(listTarget[GC.GetRandom(0, listTarget.Count)].uID);
                        }
                        RefreshBatchMonster();
                    }
                    break;
                case CALMENO.EventCmd.eGainMWEquipment:
                    {
                        // Equipment built from the given equipment ID goes straight onto the demon
                        // lord's data, with no compare screen.
                        GC.AddMonsterEquipment(GC.current.dataMW, GC.GetNewPlayerEquipmentData(short.Parse(strSplit[1])));
                    }
                    break;
                case CALMENO.EventCmd.eAllRoomLevelDown: // 전체 시설 레벨 낮추기 ex: 전체시설 레벨 낮추기 eAllRoomLevelDown,1
                    {
                        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        for (int i = 0; i < listPAData.Count; i++)
                        {
                            CALMENO.PlayerAreaData dataPA = listPAData[i];
                            // The progress fraction is read before nLevel changes and then applied
                            // to the lower level's requirement. At level 5 with fNewExpRate 0.4,
                            // eAllRoomLevelDown,2 gives level 3 with 0.4 × need(3) experience;
                            // levels never go below 0.
                            float fRate = dataPA.fNewExpRate;
                            dataPA.nLevel = (ObscuredInt)Mathf.Max((int)dataPA.nLevel - int.Parse(strSplit[1]), 0);
                            dataPA.nNewExp = (long)(GC.CalcNeedExpRoom(dataPA.eRoomID, dataPA.nLevel) * fRate);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eRemovePrisoner: // 죄수 N명 제거 ex: 죄수 N명 제거 eRemovePrisoner,2
                    {
                        int nCnt = int.Parse(strSplit[1]);
                        for (int i = 0; i < nCnt; i++)
                        {
                            // The prisoner list is fetched each pass, so removals never pick the
                            // same prisoner twice. The loop stops early when none remain.
                            List<CALMENO.PlayerPrisonerData> list = GC.GetPlayerPrisonerList();
                            if (list.Count == 0) break;
                            GC.RemovePlayerPrisoner(list[GC.GetRandom(0, list.Count)].uID);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eRemoveSpecificPrisoner: // 특정 ID 포로 제거 ex: 특정 ID 포로 제거 eRemoveSpecificPrisoner,3
                    {
                        List<CALMENO.PlayerPrisonerData> list = GC.GetPlayerPrisonerList();
                        short sIDTarget = short.Parse(strSplit[1]);
                        List<CALMENO.PlayerPrisonerData> listTarget = new List<CALMENO.PlayerPrisonerData>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].sID == sIDTarget)
                            {
                                listTarget.Add(list[i]);
                            }
                        }
                        // Among prisoners with the target sID, only one random match is removed.
                        if (listTarget.Count > 0)
                        {
                            GC.RemovePlayerPrisoner(listTarget[GC.GetRandom(0, listTarget.Count)].uID);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eBuyDream:
                    {
                        // Soul price rises per purchase: argument × (earlier eBuyDreamByEvent
                        // purchases + 1), and the counter is bumped after charging.
                        GC.uSoul -= ((GC.GetInt(CALMENO.ValueKey.eBuyDreamByEvent) + 1) * int.Parse(strSplit[1]));
                        GC.AddInt(CALMENO.ValueKey.eBuyDreamByEvent);
                    }
                    break;
                case CALMENO.EventCmd.eGainGoldBuyDream:
                    {
                        // Adds the argument plus nRefDay to gold: eGainGoldBuyDream,20 on nRefDay
                        // 4 adds 24.
                        GC.nGold += ((int)GC.nRefDay + int.Parse(strSplit[1]));
                    }
                    break;
                case CALMENO.EventCmd.eSelectPrisonerToFallenHero: // 포로 1명 선택하여 타락 용사화 ex: 포로 1명 선택하여 타락 용사화 eSelectPrisonerToFallenHero
                    {
                        SettingUI(CALMENO.UIActionType.eViewCardList);
                        // Opens the card list in ePrisonerNowFallen mode; the player picks the
                        // prisoner and the remaining commands are deferred.
                        InitPlayerCardList(CALMENO.CardCmd.ePrisonerNowFallen);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CALMENO.EventCmd.eRemoveAllPrisoner:
                    {
                        List<CALMENO.PlayerPrisonerData> list = GC.GetPlayerPrisonerList();
                        for (int i = 0; i < list.Count; i++)
                        {
                            GC.RemovePlayerPrisoner(list[i].uID);
                        }
                    }
                    break;
                case CALMENO.EventCmd.eRemoveSpecificRoom:
                    {
                        List<CALMENO.PlayerAreaData> listPAData = new List<CALMENO.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        CALMENO.RoomKey roomKeyTarget = (CALMENO.RoomKey)Enum.Parse(typeof(CALMENO.RoomKey), strSplit[1]);
                        List<CALMENO.PlayerAreaData> listTarget = new List<CALMENO.PlayerAreaData>();
                        for (int i = 0; i < listPAData.Count; i++)
                        {
                            // Rooms are matched by exact key. One random matching area is removed
                            // and the board refreshed, and nothing changes except the refresh when
                            // no room matches.
                            if (listPAData[i].eRoomID == roomKeyTarget)
                            {
                                listTarget.Add(listPAData[i]);
                            }
                        }
                        if (listTarget.Count > 0)
                        {
                            GC.RemovePlayerArea(listTarget[GC.GetRandom(0, listTarget.Count)].uID, true);
                        }
                        RefreshDungeon(false);
                    }
                    break;
            }
        }
        // Reached after the whole array has been handled or deferred, with -1 unless a promote
        // command set 0 or 1.
        return nResult;
    }
}
