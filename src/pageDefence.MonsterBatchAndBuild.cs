/*
 * Runs the room-building and monster-placement steps of the defence scene. Building reads the
 * first entry of GC.listDungeonSetData: SetBuildArea previews a build, upgrade or swap for the
 * chosen area, an OnDungeonRoom handler or RealSkipBuild commits or drops that entry, and
 * DungeonSettingNextWork chooses between more building, monster placement or the next scene.
 * Placement uses listNonLocPlayerMon, which RefreshBatchMonsterListSort rebuilds and
 * AutoMonsterBatch and SaveMonsterBatch read, so it must be refreshed before either runs. The file
 * also pools monster objects, applies goddess, relic and rebirth buffs, fills the two detail
 * cards, and loads the special room and monster boards ten items per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UI manager for DEFENCE scene
/// </summary>
public partial class pageDefence : UIMgr
{
    #region Batch monster
    /// <summary>
    /// call the whole sorted list, reset the setting of Batch monster
    /// </summary>
    public void RefreshBatchMonsterListSort(bool isInit = true)
    {
        // Rooms are copied out of dictRoom so they can be walked by index; each room's build
        // marker is reset to dark red before its visibility is decided.
        var list = new List<Room>(dictRoom.Values);

        for (int i = 0; i < list.Count; i++)
        {
            // reset room's BuildChk
            list[i].scArea.srBuildChk.color = new Color(0.447058824f, 0f, 0f);
            // The marker shows only while the room has a free slot: nMaxBatchMonster 3 with 2
            // monsters shows it, 3 with 3 hides it.
            list[i].scArea.goBuildChk.SetActive(list[i].nMaxBatchMonster > list[i].nMonsterCntInRoom ? true : false);
        }

        // free up all the Batch card
        listNonLocPlayerMon.Clear();
        // Every active card is unclicked and hidden before the list is rebuilt, so no card from
        // the previous sort stays on screen; listNonLocPlayerMon was cleared just above for the
        // same reason.
        for (int i = 0; i < listBatchMonItem.Count; i++)
        {
            if (listBatchMonItem[i].gameObject.activeSelf)
            {
                listBatchMonItem[i].isClick = false;
                listBatchMonItem[i].gameObject.SetActive(false);
            }
        }

        // sorting
        int nSortIdx = 0;
        var listPlayerMonster = GC.GetPlayerMonsterList(true);
        // The active sort of mgrSortMonsterSet orders the monsters, so card order and nSortIdx
        // follow it.
        mgrSortMonsterSet.Sort(listPlayerMonster);
        ScrollItemPlayerMonster scLastSelect = null;

        for (int i = 0; i < listPlayerMonster.Count; i++)
        {
            // Monsters with a nonzero uBattleArea already sit in a room and tortured monsters are
            // excluded, so only free monsters get a card and enter listNonLocPlayerMon.
            if (listPlayerMonster[i].uBattleArea != 0)
                continue;
            if (listPlayerMonster[i].isTorture)
                continue;

            var scItem = GetBatchMon();
            scItem.InitItem(listPlayerMonster[i], nSortIdx);
            scItem.isClick = false;

            // The last card matching either the remembered uID or the remembered position wins,
            // and if nothing has matched yet the first card is taken, so a selection always exists
            // when any card does. With nSelectBatchMonsterPos 2 and no uID match, card 0 is picked
            // as fallback and then replaced by card 2.
            if (nSelectBatchMonsterUID == listPlayerMonster[i].uID)
                scLastSelect = scItem;
            else if (nSelectBatchMonsterPos == nSortIdx)
                scLastSelect = scItem;

            if (scLastSelect == null)
            {
                scLastSelect = scItem;
            }
            // nSortIdx counts only shown cards, so positions skip placed and tortured monsters.
            nSortIdx++;
            listNonLocPlayerMon.Add(listPlayerMonster[i]);
        }

        // if have card then default selection take nSelectBatchMonsterUID > nSelectBatchMonsterPos
        if (scLastSelect != null)
        {
            scLastSelect.SetBattleDisposition(false);
        }
        // With no card, null is passed and SettingLeftCard hides the left card.
        SettingLeftCard(CALMENO.ItemType.eUnit, scLastSelect != null ? scLastSelect.data : null);
        // The uID is used for one refresh only; later refreshes fall back to the remembered
        // position.
        nSelectBatchMonsterUID = 0;
        PlaySoundOneShot("DropScroll02");
    }

    /// <summary>
    /// Switch to the next sort order and refresh the batch monster list
    /// </summary>
    public void SortMonsterBatch()
    {
        // The sort order advances first, then the list is rebuilt with the new order.
        mgrSortMonsterSet.Next();
        RefreshBatchMonsterListSort(false);
    }

    /// <summary>
    /// Button call when PlayerMonsterReBatch want to retirve all activing Board-Monster
    /// </summary>
    /// <param name="bSkip">if it was called, then skip the confirm dialog</param>
    public void PlayerMonsterReBatch(bool bSkip = false)
    {
        // Without bSkip only the "MonRebatch" confirm dialog opens and nothing changes; the
        // removal below runs only when called with bSkip true.
        if (!bSkip)
        {
            SetYesOrNo("MonRebatch", BData.GetStrings("ui_rebatch_desc"), false);
            return;
        }
        var listPlayerMonster = GC.GetPlayerMonsterList(true);

        for (int i = 0; i < listPlayerMonster.Count; i++)
        {
            // uRoomID must be a key of dictRoom when nonzero, or the indexer below throws
            // KeyNotFoundException.
            long uRoomID = listPlayerMonster[i].uBattleArea;

            if (uRoomID == 0)
                continue;

            // Clearing uBattleArea makes the monster count as free for the refresh at the end.
            listPlayerMonster[i].uBattleArea = 0;
            if (dictRoom[uRoomID].listMonster.Count > 0)
            {
                // The room's whole list is emptied, which also drops other monsters in it; a
                // second monster from the same room finds it already empty.
                dictRoom[uRoomID].listMonster.Clear();
            }
            // When the room is MWRoom, MWUnit is put back after the clear so it stays in its own
            // room's list.
            if (MWRoom == dictRoom[uRoomID])
            {

                dictRoom[uRoomID].listMonster.Add(MWUnit);
            }
            // Fight positions are recomputed after each list change.
            dictRoom[uRoomID].RefreshFightPosForMonster();
        }

        for (int i = 0; i < listAllUnit.Count; i++)
        {
            // Every unit object except those with isMW is hidden, so MW stays visible while the
            // unit lists are cleared below.
            if (!listAllUnit[i].isMW)
                listAllUnit[i].gameObject.SetActive(false);
        }
        // Position 0 makes the following refresh select the first card unless a uID match exists.
        nSelectBatchMonsterPos = 0;
        listAllUnit.Clear();
        listAllHero.Clear();
        listAllMonster.Clear();
        RefreshBatchMonsterListSort();
    }

    /// <summary>
    /// Button call when auto PlayerMonsterReBatch
    /// </summary>
    public void AutoMonsterBatch()
    {
        // Candidate rooms are areas holding a room whose data has a key other than eNone, is of
        // fight type and reports isPossibleBatch; each maps to its current monster count.
        var listRoom = new List<Area>(dictArea.Values);
        var listPossRoom = new Dictionary<Area, int>();

        for (int i = 0; i < listRoom.Count; i++)
        {
            if (listRoom[i].scRoom == null)
                continue;

            var data = BData.GetRoom(listRoom[i].scRoom.eRoom);

            if (data.eRoomKey == CALMENO.RoomKey.eNone) continue;
            if (data.eRoomType != CALMENO.RoomType.eFight) continue;

            if (listRoom[i].scRoom.isPossibleBatch)
                listPossRoom.Add(listRoom[i], listRoom[i].scRoom.nMonsterCntInRoom);
        }

        // The number of free monsters comes from the last RefreshBatchMonsterListSort; nothing
        // happens when there is no candidate room or no free monster.
        int nNonBattleCnt = listNonLocPlayerMon.Count;
        if (listPossRoom.Count == 0 || nNonBattleCnt == 0)
            return;

        var listKeys = new List<Area>(listPossRoom.Keys);
        // Placement is round-robin: each round gives every room with space one OnAutoMonsterBatch
        // call. The count bounds rounds, not calls: with one free monster and two open rooms, both
        // rooms are still called in round one. Example: room A (max 2, holds 1) and B (max 3,
        // holds 0) with 4 free monsters: round 1 fills A to 2 and B to 1, rounds 2 and 3 take B to
        // 3, round 4 removes B and the loop breaks.
        for (int i = 0; i < nNonBattleCnt; i++)
        {
            var listRemoveDictionaryItem = new List<Area>();
            for (int j = 0; j < listKeys.Count; j++)
            {
                // Fullness is judged from the local counter in listPossRoom, bumped after each
                // call, not re-read from the room.
                if (listKeys[j].scRoom.nMaxBatchMonster <= listPossRoom[listKeys[j]])
                {
                    listRemoveDictionaryItem.Add(listKeys[j]);
                    continue;
                }

                // Each call starts with nSelectBatchMonsterPos at 0.
                nSelectBatchMonsterPos = 0;
                listKeys[j].OnAutoMonsterBatch();
                listPossRoom[listKeys[j]]++;
            }
            // Full rooms are removed only after the inner loop, since removing from listKeys while
            // it is indexed would skip the next room.
            for (int j = 0; j < listRemoveDictionaryItem.Count; j++)
            {
                listKeys.Remove(listRemoveDictionaryItem[j]);
                listPossRoom.Remove(listRemoveDictionaryItem[j]);
            }

            if (listKeys.Count == 0)
                break;
        }
        // The position is reset again and both the placement view and the card list are rebuilt
        // after placing.
        nSelectBatchMonsterPos = 0;
        RefreshBatchMonster();
        RefreshBatchMonsterListSort();
    }
    #endregion

    /// <summary>
    /// Select the area to build on and show the build options for it
    /// </summary>
    public void SetBuildArea( long uID )
    {
        // uBuildAreaUID 0 means no area was selected, so there is no old marker to hide.
        if( uBuildAreaUID > 0 ) dictArea[ uBuildAreaUID ].goBuildChk.SetActive( false );
        uBuildAreaUID = uID;
        // hide all Build Light
        List<Area> list = new List<Area>( dictArea.Values );
        // All build markers are hidden anyway, so none stays lit from any earlier selection.
        for( int i = 0; i < list.Count; i++ ) list[ i ].goBuildChk.SetActive( false );

        // The area's current data decides below between building on an empty area or upgrading or
        // swapping an existing room.
        CALMENO.PlayerAreaData dataRoom = GC.GetPlayerAreaData( uBuildAreaUID );

        // All buttons and cards start hidden; with no pending entry in GC.listDungeonSetData the
        // method returns with everything hidden.
        btnDungeonSet.gameObject.SetActive( false );    // 可建造
        btnDungeonUpg.gameObject.SetActive( false );    // 已经存在房间 可以强化
        btnDungeonChn.gameObject.SetActive( false );    // 已经存在房间 可以替换
        itemDungeonSet.gameObject.SetActive( false );
        itemDungeonUpg.gameObject.SetActive( false );
        itemDungeonChn.gameObject.SetActive( false );
        itemLeftCard.gameObject.SetActive( false );
        itemRightCard.gameObject.SetActive( false );
        if( GC.listDungeonSetData.Count < 1 ) return;

        // The first pending entry is the room offered for this step.
        CALMENO.PlayerAreaData dataNew = GC.listDungeonSetData[ 0 ];

        #region 遺物効果
        // 「強化された建設」が残っていたら優先して消す
        bool bDelRelic03 = false;
        // When eUnknowRelic3 is active it is switched off here, as soon as an area is selected,
        // and bDelRelic03 carries its effect into the previews below.
        if( GC.CheckRelic( CALMENO.RelicKey.eUnknowRelic3 ) )
        {
            bDelRelic03 = true;
            GC.InActiveRelic( CALMENO.RelicKey.eUnknowRelic3 );
        }
        #endregion

        // An area whose eRoomID is eNone holds no room, so only the build button is offered.
        if( dataRoom.eRoomID.Equals( CALMENO.RoomKey.eNone ) )
        {
            // 可建造的格子
            txtDungeonSet.text = BData.GetStrings( "UI0158" );   // 建築
            btnDungeonSet.gameObject.SetActive( true );
            // The offered room is copied and given this area's uID. The bRoomUpgrade line works as
            // an OR: it stays true if already true, otherwise it takes bDelRelic03.
            dataDungeonSet = dataNew.copy;
            dataDungeonSet.uID = dataRoom.uID;
            dataDungeonSet.bRoomUpgrade = ( !dataDungeonSet.bRoomUpgrade ) ? ( bDelRelic03 ) : ( dataDungeonSet.bRoomUpgrade );

            itemDungeonSet.InitRoomCard( CALMENO.CardCmd.eRoomDetail, dataDungeonSet );
        }
        else
        {
            // 已经存在房间
            txtDungeonUpg.text = BData.GetStrings( "UI0159" );   // 強化
            btnDungeonUpg.gameObject.SetActive( true );
            txtDungeonChn.text = BData.GetStrings( "UI0160" );   // 交換
            btnDungeonChn.gameObject.SetActive( true );

            // The upgrade preview is the existing room plus the accumulated exp of the offered
            // room; the swap preview is the offered room placed here plus the accumulated exp of
            // the existing room.
            dataDungeonUpg = dataRoom.copy;
            dataDungeonUpg.nNewExp += GC.GetAccuRoomExp( dataNew );
            dataDungeonUpg.bRoomUpgrade = ( !dataDungeonUpg.bRoomUpgrade ) ? ( bDelRelic03 ) : ( dataDungeonUpg.bRoomUpgrade );

            dataDungeonChn = dataNew.copy;
            dataDungeonChn.uID = dataRoom.uID;
            dataDungeonChn.nNewExp += GC.GetAccuRoomExp( dataRoom );
            dataDungeonChn.bRoomUpgrade = ( !dataDungeonChn.bRoomUpgrade ) ? ( bDelRelic03 ) : ( dataDungeonChn.bRoomUpgrade );

            // After the auto level-up, nGap and nGap2 are the levels gained: an existing room at
            // level 2 whose upgraded copy reaches 4 gives nGap 2.
            GC.AutoLevelUpRoom( dataDungeonChn );
            GC.AutoLevelUpRoom( dataDungeonUpg );

            int nGap = (int)dataDungeonUpg.nLevel - (int)dataRoom.nLevel;
            int nGap2 = (int)dataDungeonChn.nLevel - (int)dataNew.nLevel;

            // exp radio の計算
            float fRadio = ( dataDungeonUpg.nNewExp > 0 && GC.CalcNeedExpRoom( dataDungeonUpg.eRoomID, nGap ) > 0 ) ?
                ( (float)dataDungeonUpg.nNewExp / (float)GC.CalcNeedExpRoom( dataDungeonUpg.eRoomID, (int)dataDungeonUpg.nLevel ) ) : ( 0.0f );
            // Each ratio is nNewExp divided by CalcNeedExpRoom at the new level. It falls to 0
            // when nNewExp is not positive or when CalcNeedExpRoom called with the level gap is
            // not positive. Example: nNewExp 30 over a need of 120 gives 0.25.
            float fRadio2 = ( dataDungeonChn.nNewExp > 0 && GC.CalcNeedExpRoom( dataDungeonChn.eRoomID, nGap2 ) > 0 ) ?
                ( (float)dataDungeonChn.nNewExp / (float)GC.CalcNeedExpRoom( dataDungeonChn.eRoomID, (int)dataDungeonChn.nLevel ) ) : ( 0.0f );

            // The cards show the data before the change with the gap and ratio, while the levelled
            // copies stay in dataDungeonUpg and dataDungeonChn for the commit handlers.
            itemDungeonUpg.InitRoomCard( CALMENO.CardCmd.eRoomDetail, dataRoom.copy, true, nGap, fRadio );
            itemDungeonChn.InitRoomCard( CALMENO.CardCmd.eRoomDetail, dataNew.copy, true, nGap2, fRadio2 );
        }
    }

    /// <summary>
    /// button call for upgradeing room
    /// </summary>
    public void OnDungeonRoomUpg()
    {
        // dataDungeonUpg must have been prepared by SetBuildArea for the current first entry
        // before this button runs.
        GC.CreateNewPlayerRoom( dataDungeonUpg.uID, dataDungeonUpg );

        // The first entry's dictSaveRoom record is removed only when its value is exactly 1; other
        // values stay untouched here.
        if (GC.current.dictSaveRoom.ContainsKey(GC.listDungeonSetData[0]) && GC.current.dictSaveRoom[GC.listDungeonSetData[0]] == 1)
            GC.current.dictSaveRoom.Remove(GC.listDungeonSetData[0]);

        // The consumed entry is dropped before DungeonSettingNextWork, which reads
        // listDungeonSetData.Count to choose the next step.
        GC.listDungeonSetData.RemoveAt( 0 );
        RefreshDungeon( false );
        PlaySoundOneShot( "PowerUp04_culture" );
        DungeonSettingNextWork( dataDungeonUpg, false );
        GC.AddLong( CALMENO.ValueKey.eRoomRein );
    }
    /// <summary>
    /// button call for changing room
    /// </summary>
    public void OnDungeonRoomChn()
    {
        // 変更前に現在の部屋をすでに保持しておく事
        CALMENO.RoomKey keyOld = GC.GetPlayerAreaData( dataDungeonChn.uID ).eRoomID;

        // keyOld, read in the line above, is what decides the monster-placement step below, since
        // the area's room is replaced here.
        GC.CreateNewPlayerRoom( dataDungeonChn.uID, dataDungeonChn );
        if (GC.current.dictSaveRoom.ContainsKey(GC.listDungeonSetData[0]) && GC.current.dictSaveRoom[GC.listDungeonSetData[0]] == 1)
            GC.current.dictSaveRoom.Remove(GC.listDungeonSetData[0]);
        
        GC.listDungeonSetData.RemoveAt( 0 );
        RefreshDungeon( false );
        PlaySoundOneShot( "DropScroll02" );
        // Replacing a fight-type room sends the flow on to monster placement.
        DungeonSettingNextWork( dataDungeonChn, ( BData.GetRoom( keyOld ).eRoomType == CALMENO.RoomType.eFight ) );

        // for room 교체
        if( GC.CheckRelic( CALMENO.RelicKey.eUnknowRelic5 ) ) GC.AddFloat( CALMENO.ValueKey.eMonsterHP, GC.GetRelicValue01( CALMENO.RelicKey.eUnknowRelic5 ) );
        // Each swap is counted under eRoomChange, as each upgrade is under eRoomRein.
        GC.AddLong( CALMENO.ValueKey.eRoomChange );
        // Swapping in a function-type room fails the eNoBuildFunctionSurvival quest.
        if( BData.GetRoom( dataDungeonChn.eRoomID ).eRoomType == CALMENO.RoomType.eFunction )
            GC.SetQuestFail( CALMENO.QuestType.eNoBuildFunctionSurvival );
    }
    /// <summary>
    /// button call for setting room
    /// </summary>
    public void OnDungeonRoomSet()
    {
        // Unlike the upgrade and swap handlers, building plays no sound of its own here.
        GC.CreateNewPlayerRoom(dataDungeonSet.uID, dataDungeonSet);
        if (GC.current.dictSaveRoom.ContainsKey(GC.listDungeonSetData[0]) && GC.current.dictSaveRoom[GC.listDungeonSetData[0]] == 1)
            GC.current.dictSaveRoom.Remove(GC.listDungeonSetData[0]);

        GC.listDungeonSetData.RemoveAt(0);
        RefreshDungeon( false );
        DungeonSettingNextWork( dataDungeonSet, false );

        // Building a function-type room fails the same quest as swapping one in.
        if (BData.GetRoom(dataDungeonSet.eRoomID).eRoomType == CALMENO.RoomType.eFunction)
            GC.SetQuestFail(CALMENO.QuestType.eNoBuildFunctionSurvival);

    }
    /// <summary>
    /// Time to stop viewing dungeon-setting-step and enter the battle.
    /// </summary>
    /// <param name="data">room-data</param>
    /// <param name="bMonsterBatch">whether to move on to monster placement</param>
    public void DungeonSettingNextWork( CALMENO.PlayerAreaData data, bool bMonsterBatch = false )
    {
        // nCnt is the number of monsters placed in the area, compared below with the room's
        // required nBatchMonster.
        int nCnt = GC.GetBatchMonsterByArea(data.uID).Count;

        // if remain dungeon_data then continue
        if( GC.listDungeonSetData.Count > 0 )
        {
            // While entries remain, building continues; a monster count different from the room's
            // nBatchMonster only sets bDungeonSetToMonSet before the next build.
            if( nCnt != BData.GetRoom( data.eRoomID ).nBatchMonster ) GC.bDungeonSetToMonSet = true;
            SettingUI( CALMENO.UIActionType.eDungeonSet );
            StartCoroutine( ViewBatchRoomMonster( true, 1.5f ) );
        }
            
        // if just monster-setting then go monstercompose
        else if( bMonsterBatch || ( GC.listDungeonSetData.Count == 0 && nCnt != BData.GetRoom( data.eRoomID).nBatchMonster ) )
        {
            // With nothing left to build, placement opens when requested or when the area's
            // monster count differs from nBatchMonster, and uses a shorter 0.3 s delay.
            SettingUI( CALMENO.UIActionType.eMonsterSet );
            StartCoroutine( ViewBatchRoomMonster( true, 0.3f ) );
        }
            
        // next enter
        else
        {
            // Otherwise the scene moves on after 1.5 s with the room-monster view closed.
            StartCoroutine( ViewBatchRoomMonster( false, 1.5f ) );
            WaitAndActionEnter( 1.5f, "NextScene" );
        }
    }

    /// <summary>
    /// end (finish) Batching monster
    /// </summary>
    public void SaveMonsterBatch(bool bSave = false)
    {
        #region Check unfilled rooms
        var listArea = new List<Area>(dictArea.Values);

        // bSave true skips both the unfilled-room check and the confirm sound.
        if (!bSave)
        {
            bool bFree = true;

            for (int i = 0; i < listArea.Count; i++)
            {
                if (listArea[i].scRoom == null)
                    continue;
                // A room is unfilled when its nBatchMonster exceeds the monsters in its
                // listMonster; one such room is enough to stop the scan.
                if (BData.GetRoom(listArea[i].scRoom.eRoom).nBatchMonster > listArea[i].scRoom.listMonster.Count)
                {
                    bFree = false;
                    break;
                }
            }
            // The "MonsterBatch" warning appears only if a room is unfilled and free monsters
            // remain; with no free monster the method goes straight on.
            if (!bFree && listNonLocPlayerMon.Count > 0)
            {
                SetYesOrNo("MonsterBatch", BData.GetStrings("UI0169"), false);
                return;
            }
        }
        #endregion

        // Build markers are hidden before leaving the scene.
        for (int i = 0; i < listArea.Count; i++) listArea[i].goBuildChk.SetActive(false);
        if (!bSave) PlaySoundOneShot( "Sword confirm" );

        // The ClearSuccMonster call is skipped in eChallenge battle mode.
        if (GC.current.eBattleMode != CALMENO.BattleMode.eChallenge)
            GC.ClearSuccMonster();

        GC.current.bFinishMonsterCompose = false;
        NextScene( true );
    }

    /// <summary>
    /// button call to confirm skilling build room
    /// </summary>
    public void SkipBuild()
    {
        // Only the confirm dialog opens here; RealSkipBuild does the skip.
        GetMsg().SetYesNo( "SkipBuild", BData.GetStrings( "UI0162" ), false );
    }

    // the real time to execute skipping build room
    public void RealSkipBuild()
    {
        // The first pending entry is dropped without building, applying the same dictSaveRoom rule
        // as the commit handlers.
        itemRightCard.gameObject.SetActive( false );
        if( GC.listDungeonSetData.Count > 0 )
        {
            CALMENO.PlayerAreaData data = GC.listDungeonSetData[ 0 ];
            GC.listDungeonSetData.RemoveAt( 0 );

            if (GC.current.dictSaveRoom.ContainsKey(data) && GC.current.dictSaveRoom[data] == 1)
                GC.current.dictSaveRoom.Remove(data);
        }
        // Building continues while entries remain; otherwise the scene moves on.
        if( GC.listDungeonSetData.Count > 0 ) SettingUI( CALMENO.UIActionType.eDungeonSet );
        else NextScene( true );
    }

    /// <summary> dummy function, does nothing </summary>
    public void UIDataCancel()
    {
    }

    /// <summary>
    /// Returns the first pooled unit that is inactive and not in listDeadMonster. If none
    /// qualifies, listMonsterPool[0] is cloned under the same parent with scale reset to one and
    /// position to zero, and the clone joins the pool. The pool must hold at least one entry, or
    /// indexing [0] throws.
    /// </summary>
    public Unit GetMonsterPrefab()
    {
        for (int i = 0; i < listMonsterPool.Count; i++)
        {
            if( !listMonsterPool[ i ].gameObject.activeSelf && !listDeadMonster.Contains(listMonsterPool[i]) ) return listMonsterPool[ i ];
        }

        GameObject goNew = Instantiate( listMonsterPool[ 0 ].gameObject ) as GameObject;
        goNew.transform.SetParent( listMonsterPool[ 0 ].transform.parent, false );
        goNew.transform.localScale = Vector2.one;
        goNew.transform.localPosition = Vector2.zero;
        // The clone's Monster component is stored; the pool grows by one each time no unit is
        // free.
        Unit scNew = goNew.GetComponent<Monster>();
        listMonsterPool.Add( scNew );

        return scNew;
    }

    public void AddGoddessToHero( Unit unit )
    {
        // Each active goddess adds its buffs from its first or second value. Some buffs stack:
        // eGoddessGiant and eGoddessTrap both add eHP, and eGoddessRage and eGoddessAttack both
        // add eAttack.
        if( GC.CheckGoddess(CALMENO.GoddessType.eGoddessGiant) ) unit.AddBuff( CALMENO.BuffKey.eHP, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessGiant ) );
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessRage ) )
        {
            unit.AddBuff( CALMENO.BuffKey.eAttack, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessRage ) );
            unit.AddBuff( CALMENO.BuffKey.eRage, GC.GetGoddessValue02ToInt( CALMENO.GoddessType.eGoddessRage ) );
        }
        if ( GC.CheckGoddess( CALMENO.GoddessType.eGoddessBlock ) )
        {
            unit.AddBuff( CALMENO.BuffKey.eDefence, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessBlock ) );
            unit.AddBuff( CALMENO.BuffKey.eBlock, GC.GetGoddessValue02ToInt( CALMENO.GoddessType.eGoddessBlock ) );
        }
        // eGoddessSpeed uses only its second value.
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessSpeed ) ) unit.AddBuff( CALMENO.BuffKey.eHaste, GC.GetGoddessValue02ToInt( CALMENO.GoddessType.eGoddessSpeed ) );
        if ( GC.CheckGoddess( CALMENO.GoddessType.eGoddessTrap ) )
        {
            unit.AddBuff( CALMENO.BuffKey.eTrapevade, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessTrap ) );
            unit.AddBuff( CALMENO.BuffKey.eHP, GC.GetGoddessValue02ToInt( CALMENO.GoddessType.eGoddessTrap ) );
        }
        if ( GC.CheckGoddess( CALMENO.GoddessType.eGoddessEvade ) )
        {
            unit.AddBuff( CALMENO.BuffKey.eEvade, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessEvade ) );
            unit.AddBuff( CALMENO.BuffKey.eFocus, GC.GetGoddessValue02ToInt( CALMENO.GoddessType.eGoddessEvade ) );
        }
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessImmune ) ) unit.AddBuff( CALMENO.BuffKey.eImmune, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessImmune ) );
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessShield ) ) unit.AddBuff( CALMENO.BuffKey.eShield, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessShield ) );
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessRegen ) ) unit.AddBuff( CALMENO.BuffKey.eRegen, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessRegen ) );
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessAbsorb) ) unit.AddBuff( CALMENO.BuffKey.eAbsorb, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessAbsorb ) );
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessUndead ) ) unit.AddBuff( CALMENO.BuffKey.eUndead, GC.GetGoddessValue01ToInt( CALMENO.GoddessType.eGoddessUndead ) );
        // The attack bonus is a fraction of fFixAtk rounded up: fFixAtk 25 with a value of 0.1
        // gives 2.5, then 3.
        if( GC.CheckGoddess( CALMENO.GoddessType.eGoddessAttack ) )
            unit.AddBuff( CALMENO.BuffKey.eAttack, Mathf.CeilToInt( unit.fFixAtk * GC.GetGoddessValue01( CALMENO.GoddessType.eGoddessAttack ) ) );
    }
    /// <summary>
    /// Triggered when hero enter mw's room
    /// </summary>
    public void OnMWRoomEnter(Unit unit)
    {
        // Only heroes trigger the room effects.
        if (!unit.isHero) return;
        // bMWRoomEnter is set only while MWUnit is alive.
        if (!MWUnit.isDead) bMWRoomEnter = true;

        // The bomb damages MWUnit by a share of its current HP: 200 HP with a value of 0.1 deals
        // 20.
        if (GC.CheckGoddess(CALMENO.GoddessType.eGoddessBomb))
            MWUnit.SetDamage(MWUnit.fCurrentHP * GC.GetGoddessValue01(CALMENO.GoddessType.eGoddessBomb), false);

        #region Relic Set
        // Relic effects either charm the entering hero or shield MWUnit.
        if (GC.CheckRelic(CALMENO.RelicKey.eCharmMawangRoom))
            unit.AddBuff(CALMENO.BuffKey.eCharm, (int)GC.GetRelicValue01(CALMENO.RelicKey.eCharmMawangRoom));
        if (GC.CheckRelic(CALMENO.RelicKey.eShieldMWRoom))
            MWUnit.AddBuff(CALMENO.BuffKey.eShield, GC.GetRelicValue01ToInt(CALMENO.RelicKey.eShieldMWRoom));
        #endregion

        #region MW Rebirth
        // Each rebirth bonus either buffs MWUnit or debuffs the entering hero, as each target
        // shows.
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eLilithMWRoomCharm))
            MWUnit.AddBuff(CALMENO.BuffKey.eMirror, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eLilithMWRoomCharm));
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eElizabethMWRoomVamp))
            MWUnit.AddBuff(CALMENO.BuffKey.eVamp, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eElizabethMWRoomVamp));
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eRebeccaMWRoomFear))
            unit.AddBuff(CALMENO.BuffKey.eFear, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eRebeccaMWRoomFear));
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eEmmaMWRoomStun))
            unit.AddBuff(CALMENO.BuffKey.eStun, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eEmmaMWRoomStun));
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eTaniaMWRoomHaste))
            MWUnit.AddBuff(CALMENO.BuffKey.eHaste, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eTaniaMWRoomHaste));
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eFlorialMWRoomSeed))
            MWUnit.AddBuff(CALMENO.BuffKey.eSeed, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eFlorialMWRoomSeed));
        if (GC.CheckMWRebirth(CALMENO.MWRebirthKey.eMaryelleMWRoomEvade))
            MWUnit.AddBuff(CALMENO.BuffKey.eEvade, GC.GetMWRebirthValueToInt(CALMENO.MWRebirthKey.eMaryelleMWRoomEvade));
        #endregion

        #region Unknown Relic 16
        // eUnknowRelic16 deals a flat value to every living hero in listAllHero, not just the one
        // entering.
        if (GC.CheckRelic(CALMENO.RelicKey.eUnknowRelic16))
        {
            float fValue = GC.GetRelicValue01(CALMENO.RelicKey.eUnknowRelic16);
            var listUnit = listAllHero;
            for (int i = 0; i < listUnit.Count; i++)
            {
                if (!listUnit[i].isHero) continue;
                if (listUnit[i].isDead) continue;
                listUnit[i].SetDamage(fValue, false);
            }
        }
        #endregion
    }

    /// <summary>
    /// Set item content by type
    /// </summary>
    /// <param name="_eItemType">Which type</param>
    /// <param name="_objItem">The item data</param>
    public void SettingLeftCard(CALMENO.ItemType _eItemType, object _objItem)
    {
        // A null item hides the card. Otherwise the object must match the type, or the cast throws
        // InvalidCastException. Types the switch does not list leave the card shown with its
        // previous content.
        if (_objItem == null)
        {
            itemLeftCard.gameObject.SetActive(false);
            return;
        }

        itemLeftCard.gameObject.SetActive(true);

        switch (_eItemType) 
        {
            case CALMENO.ItemType.eRoom:
                itemLeftCard.InitRoomCard(CALMENO.CardCmd.eRoomDetail, (CALMENO.PlayerAreaData)_objItem);
                break;
            case CALMENO.ItemType.eUnit:
                itemLeftCard.InitUnitCard(CALMENO.CardCmd.eUnitDetail, (CALMENO.PlayerMonsterData)_objItem);
                break;
            case CALMENO.ItemType.eRelic:
                itemLeftCard.InitRelicCard(CALMENO.CardCmd.eRelicDetail, (CALMENO.RelicKey)_objItem);
                break;
            case CALMENO.ItemType.ePlayerMonster:
                var playerMonster = (CALMENO.PlayerMonsterData)_objItem;
                long uID = playerMonster.uID;
                // uID 0 stands for MW, so GC.current.dataMW is shown instead of a lookup.
                if (uID == 0)
                {
                    CALMENO.PlayerMonsterData dataPlayerMonster = GC.current.dataMW;
                    itemLeftCard.InitUnitCard(CALMENO.CardCmd.ePlayerMonsterDetail, dataPlayerMonster);
                }
                else
                {
                    CALMENO.PlayerMonsterData dataPlayerMonster = GC.GetPlayerMonster(uID);
                    itemLeftCard.InitUnitCard(CALMENO.CardCmd.ePlayerMonsterDetail, dataPlayerMonster);
                }
                break;
        }
    }
    /// <summary>
    /// Set item content by type
    /// </summary>
    /// <param name="_eItemType">Which type</param>
    /// <param name="_objItem">The item data</param>
    public void SettingRightCard(CALMENO.ItemType _eItemType, object _objItem)
    {
        // Mirrors SettingLeftCard onto itemRightCard; the two switches must be kept in step.
        if (_objItem == null)
        {
            itemRightCard.gameObject.SetActive(false);
            return;
        }

        itemRightCard.gameObject.SetActive(true);

        switch (_eItemType)
        {
            case CALMENO.ItemType.eRoom:
                itemRightCard.InitRoomCard(CALMENO.CardCmd.eRoomDetail, (CALMENO.PlayerAreaData)_objItem );
                break;
            case CALMENO.ItemType.eUnit:
                itemRightCard.InitUnitCard(CALMENO.CardCmd.eUnitDetail, (CALMENO.PlayerMonsterData)_objItem);
                break;
            case CALMENO.ItemType.eRelic:
                itemRightCard.InitRelicCard(CALMENO.CardCmd.eRelicDetail, (CALMENO.RelicKey)_objItem);
                break;
            case CALMENO.ItemType.ePlayerMonster:
                var playerMonster = (CALMENO.PlayerMonsterData)_objItem;
                long uID = playerMonster.uID;
                if (uID == 0)
                {
                    CALMENO.PlayerMonsterData dataPlayerMonster = GC.current.dataMW;
                    itemRightCard.InitUnitCard(CALMENO.CardCmd.ePlayerMonsterDetail, dataPlayerMonster);
                }
                else
                {
                    CALMENO.PlayerMonsterData dataPlayerMonster = GC.GetPlayerMonster(uID);
                    itemRightCard.InitUnitCard(CALMENO.CardCmd.ePlayerMonsterDetail, dataPlayerMonster);
                }
                break;
        }
    }

    #region 戦争準備　モンスター情報ボードの設定
    /// <summary>
    /// Refresh special room board
    /// </summary>
    public void RefreshRoomSpecialModiList()
    {
        // A running loader is stopped first so two loaders never fill the same items at once; the
        // handle is kept in crLoadingRoomSpeList.
        if (crLoadingRoomSpeList != null)
        {
            StopCoroutine(crLoadingRoomSpeList);
        }
        crLoadingRoomSpeList = StartCoroutine(LoadingRoomSpecialModiList());
    }

    /// <summary>
    /// Room board's contain process
    /// </summary>
    /// <returns>animate process steping</returns>
    IEnumerator LoadingRoomSpecialModiList()
    {
        // The loading indicator stays on until the whole list has been processed.
        goRoomSpecialLoading.SetActive(true);

        var list = BData.listSpeialModiRoom;
        var listRoomPoss = new List<string>();
        var listRoomUnPoss = new List<CALMENO.RoomData>();

        #region Board-Room management
        for (int i = 0; i < list.Count; i++)
        {
            var data = list[i];

            // Only unlocked special rooms are checked.
            if (!BData.listUnlockModiRoom.Contains(data)) continue;

            bool bPoss = true;
            // A special room is possible when GC.dictHaveRoom holds every recipe room at its
            // required count in dictRecipe: a recipe needing 2 of a room with 1 owned fails.
            for (int j = 0; j < data.listRecipe.Count; j++)
            {
                if (!GC.dictHaveRoom.ContainsKey(data.listRecipe[j])) { bPoss = false; break; }
                if (GC.dictHaveRoom[data.listRecipe[j]] < data.dictRecipe[data.listRecipe[j]]) { bPoss = false; break; }
            }

            // Keys are stored as strings to match itemMain.strRoomKey below.
            if (bPoss) listRoomPoss.Add(list[i].eRoomKey.ToString());
        }
        #endregion

        // first hide all
        for (int i = 0; i < listSpecialModiList.Count; i++)
        {
            listSpecialModiList[i].gameObject.SetActive(false);
        }

        // Items are processed ten per frame, with yield return null waiting a frame, so 25 items
        // take three frames. Only matching items are initialised; the rest stay hidden by the loop
        // above.
        if (listRoomPoss.Count > 0)
        {
            textRoomSpecialModiListAlert.gameObject.SetActive(false);

            int nIdx = 0;
            while (nIdx < listSpecialModiList.Count)
            {
                for (int i = nIdx; i < nIdx + 10; i++)
                {
                    if (i >= listSpecialModiList.Count) break;
                    if(listRoomPoss.Contains(listSpecialModiList[i].itemMain.strRoomKey))
                        listSpecialModiList[i].InitItem(rtTopBoard);
                }

                nIdx += 10;
                yield return null;
            }
        }
        else
        {
            // With no possible room the alert text replaces the list.
            textRoomSpecialModiListAlert.gameObject.SetActive(true);
            textRoomSpecialModiListAlert.text = BData.GetStrings("ui_none_have_special_room");
        }

        goRoomSpecialLoading.SetActive(false);
    }

    /// <summary>
    /// Refresh monster board
    /// </summary>
    public void RefreshMonsterSpecialModiList()
    {
        // Same stop-then-start rule as the room board, using crLoadingMonsterSpeList.
        if (crLoadingMonsterSpeList != null)
        {
            StopCoroutine(crLoadingMonsterSpeList);
        }
        crLoadingMonsterSpeList = StartCoroutine(LoadingMonsterSpecialModiList());
    }

    /// <summary>
    /// Monster board's contain process
    /// </summary>
    /// <returns>animate process steping</returns>
    IEnumerator LoadingMonsterSpecialModiList()
    {
        // The loading indicator stays on for the whole loop, as on the room board.
        goMonsterSpecialLoading.SetActive(true);

        var list = BData.listSpecialModiMonster;
        var listUnitPoss = new List<short>();
        var listUnitUnPoss = new List<CALMENO.UnitData>();

        #region Board-Monster management
        for (int i = 0; i < list.Count; i++)
        {
            var data = list[i];

            if (!BData.listUnlockModiMonster.Contains(data)) continue;

            bool bPoss = true;
            for (int j = 0; j < data.listRecipe.Count; j++)
            {
                // Recipe checks here use the counts in GC.dictHaveUnitNoTorturing in place of
                // rooms.
                if (!GC.dictHaveUnitNoTorturing.ContainsKey(data.listRecipe[j])) { bPoss = false; break; }
                if (GC.dictHaveUnitNoTorturing[data.listRecipe[j]] < data.dictRecipe[data.listRecipe[j]]) { bPoss = false; break; }
            }

            // sID values are matched against itemMain.sUnitID below.
            if (bPoss) listUnitPoss.Add(list[i].sID);
        }
        #endregion

        // first hide all
        for (int i = 0; i < listSpecialMonsterModiList.Count; i++)
        {
            listSpecialMonsterModiList[i].gameObject.SetActive(false);
        }

        // Same batching of ten items per frame as the room board.
        if (listUnitPoss.Count > 0)
        {
            textMonsterSepcialModiListAlert.gameObject.SetActive(false);

            int nIdx = 0;
            while (nIdx < listSpecialMonsterModiList.Count)
            {
                for (int i = nIdx; i < nIdx + 10; i++)
                {
                    if (i >= listSpecialMonsterModiList.Count) break;
                    if (listUnitPoss.Contains(listSpecialMonsterModiList[i].itemMain.sUnitID))
                        listSpecialMonsterModiList[i].InitItem(rtTopBoard);
                }

                nIdx += 10;
                yield return null;
            }
        }
        else
        {
            // With no possible monster the alert text replaces the list.
            textMonsterSepcialModiListAlert.gameObject.SetActive(true);
            textMonsterSepcialModiListAlert.text = BData.GetStrings("ui_none_have_special_monster");
        }

        goMonsterSpecialLoading.SetActive(false);
    }

    /// <summary>
    /// Consumes one owned room of the key from the caller's dictionary. It removes the first id
    /// from the key's list and deletes the key once the list is empty, then returns true; a missing
    /// key returns false. Example: [7, 9] becomes [9] and returns true, the next call empties the
    /// list, removes the key and returns true, the third call returns false.
    /// </summary>
    public bool CheckSpecialModiAble(CALMENO.RoomKey eKey, Dictionary<CALMENO.RoomKey, List<long>> dicHaveRoom)
    {
        if (dicHaveRoom.ContainsKey(eKey))
        {
            var temp = dicHaveRoom[eKey];
            if (temp.Count > 0 )
            {
                temp.RemoveAt(0);
                dicHaveRoom[eKey] = temp;
            }
            if (temp.Count == 0) dicHaveRoom.Remove(eKey);
            return true;
        }
        else return false;
    }
    #endregion
}
