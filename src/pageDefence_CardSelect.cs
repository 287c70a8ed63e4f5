/*
 * Applies the player's choice on the defence page's card selection screens and builds the monster
 * lists those screens show. OnSelectCard reads the pending command in eCardSelectCmd and the
 * picked value in objSeleItem, applies the matching change through GC, shows feedback cards or
 * effects, and then moves on to the next scene or opens another UI. Some choices chain into a
 * second pick: an equipment or compose card opens a compare or compose list and sets
 * eCardSelectCmd to the command that the next confirm will run. The list builders hide their
 * pooled ScrollItemCard objects, reuse them, and take their order from SortPlayersMonsters, which
 * stores a sort mode in PlayerPrefs under a key for each list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence
{
    /// <summary>
    /// Confirms the current card pick. objSeleItem is unboxed differently in each case (a long uID,
    /// a short sID, a BookKey, a RelicKey, or a player data object), and C# unboxing needs the
    /// exact boxed type. A case that returns early on a null pick also skips the SaveData check at
    /// the end.
    /// </summary>
    public void OnSelectCard() //카드 선택 확인시
    {
        // With no pending command there is nothing to apply, so even the save panel stays as it
        // is.
        if (eCardSelectCmd == CALMENO.CardCmd.eNone)
            return;
        goCardSelectSave.SetActive(false);
        // Stops the card reveal coroutine so it cannot go on animating cards after the pick is
        // applied.
        if (crShowCardSelect != null)
            StopCoroutine(crShowCardSelect);
        if (goUICardSelect.activeInHierarchy)
        {
            for (int i = 0; i < listCardSelectItem.Count; i++)
            {
                // Plays the pick particle on every selection card whose x scale is not 1, and only
                // while the selection UI is visible.
                if (listCardSelectItem[i].transform.localScale.x != 1)
                    ParticleMgr.Play("UICardSelect", listCardSelectItem[i].transform.position);
            }
        }
        switch (eCardSelectCmd)
        {
            case CALMENO.CardCmd.ePrisonerNowFallen: //전향자 카드를 선택할 때
                // Here objSeleItem holds the prisoner's long uID, not a data object, so the record
                // is looked up through GC.
                CALMENO.PlayerPrisonerData dataF = GC.GetPlayerPrisoner((long)objSeleItem);
                OnDecadence(dataF, true, true);

                NextScene();
                break;
            case CALMENO.CardCmd.eRoomLvUpItem: //룸 레벨업 아이템 카드
                if (objSeleItem == null)
                    return;

                CALMENO.PlayerAreaData dataNewRoom = (CALMENO.PlayerAreaData)objSeleItem;
                // The copy is taken before experience is added, so the "before" card shows the old
                // level and the "after" card shows the result of AddRoomExpFromStore.
                CALMENO.PlayerAreaData roomNow = dataNewRoom.copy;
                CALMENO.PlayerAreaData roomChanged = GC.AddRoomExpFromStore(GC.GetPlayerAreaData(dataNewRoom.uID));

                eNowSceneTypeSub = CALMENO.SceneType.eNone;

                List<RectTransform> listRectRoom = new List<RectTransform>();

                // The before card and the level-up material card go into listRectRoom, and
                // CombineAnimation merges them into the after card, which is passed to it
                // separately.
                ScrollItemCard siBefore = NextShowCard;
                siBefore.InitRoomCard(CALMENO.CardCmd.eRoomDetail, roomNow);
                listRectRoom.Add(siBefore.rtTransform);

                ScrollItemCard siMaterial1 = NextShowCard;
                siMaterial1.InitSimpleCard(CALMENO.CardCmd.eRoomLvUp, BData.GetStrings("ui_room_levelup"),
                    BData.GetAction(CALMENO.TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_levelup_desc"),
                    ResourceMgr.GetEtcSprite("RoomLvUp"), GC.vLevelUpCardSize);
                listRectRoom.Add(siMaterial1.rtTransform);

                ScrollItemCard siAfter = NextShowCard;
                siAfter.InitRoomCard(CALMENO.CardCmd.eRoomDetail, roomChanged);

                StartCoroutine(CombineAnimation(listRectRoom, siAfter.rtTransform, true));

                NextScene();
                break;
            case CALMENO.CardCmd.eMonsterLvUpItem: //몬스터 레벨업 아이템 카드
                if (objSeleItem == null)
                    return;

                CALMENO.PlayerMonsterData dataNewMonster = (CALMENO.PlayerMonsterData)objSeleItem;
                // Same before, material and after sequence as the room case, but using unit cards
                // and monster experience.
                CALMENO.PlayerMonsterData monNow = dataNewMonster.copy;
                CALMENO.PlayerMonsterData monChanged = GC.AddMonsterExpFromStore(GC.GetPlayerMonster(dataNewMonster.uID));

                eNowSceneTypeSub = CALMENO.SceneType.eNone;

                listRectRoom = new List<RectTransform>();
                    
                siBefore = NextShowCard;
                siBefore.InitUnitCard(CALMENO.CardCmd.eUnitDetail, monNow);
                listRectRoom.Add(siBefore.rtTransform);

                siMaterial1 = NextShowCard;
                siMaterial1.InitSimpleCard(CALMENO.CardCmd.eMonsterLvUp, BData.GetStrings("ui_monster_levelup"),
                    BData.GetAction(CALMENO.TaskKey.eMonsterDealer).strName, BData.GetStrings("ui_monster_levelup_desc"),
                    ResourceMgr.GetEtcSprite("MonLevelUpIcon"), GC.vLevelUpCardSize);
                listRectRoom.Add(siMaterial1.rtTransform);

                siAfter = NextShowCard;
                siAfter.InitUnitCard(CALMENO.CardCmd.eUnitDetail, monChanged);

                StartCoroutine(CombineAnimation(listRectRoom, siAfter.rtTransform, true));

                NextScene();
                break;


            case CALMENO.CardCmd.ePrisoner: //전향자 카드를 선택할 때
                if (objSeleItem == null)
                    return;

                // objSeleItem is a short sID here and a new prisoner is created from it.
                GC.CreateNewPlayerPrisoner((short)objSeleItem);
                // Picking the prisoner with sID 10023 while eDragonHunterMark is held uses up that
                // relic.
                if(GC.CheckRelic(CALMENO.RelicKey.eDragonHunterMark) && (short)objSeleItem == 10023)
                {
                    GC.RemoveRelic(CALMENO.RelicKey.eDragonHunterMark);
                }
                NextScene();
                break;
            case CALMENO.CardCmd.eBook: //책 고를 때
                if (objSeleItem == null)
                    return;

                // Adds the chosen book with a second argument of 0.
                GC.AddBook((CALMENO.BookKey)objSeleItem, 0);

                PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

                NextScene();
                break;
            case CALMENO.CardCmd.eSpAstrologerMon:
                if (objSeleItem == null)
                    return;

                // Does not move to the next scene. It opens the unit skill change UI for the
                // chosen monster, and that UI carries the flow on from there.
                SettingUI(CALMENO.UIActionType.eUnitSkillChange);
                InitUnitSkillChangeUI((CALMENO.PlayerMonsterData)objSeleItem);
                break;
            case CALMENO.CardCmd.eMonEquipmentSet://몬스터에 장비 장착
                if (objSeleItem == null)
                    return;

                // Reads the equipment stored by the eEquipment or eRareEquipment case, which ran
                // on the previous confirm.
                CALMENO.PlayerEquipmentData dataEqip = GC.dataTempEquipment;
                // An id of 0 stands for dataMW itself. Any other value is a monster uID that is
                // looked up.
                var _monNow = (long)objSeleItem == 0 ? GC.current.dataMW : GC.GetPlayerMonster((long)objSeleItem);
                CALMENO.PlayerMonsterData monEqip = GC.AddMonsterEquipment(_monNow, GC.dataTempEquipment);

                eNowSceneTypeSub = CALMENO.SceneType.eNone;

                ScrollItemCard siUnit = NextShowCard;
                siUnit.InitUnitCard(CALMENO.CardCmd.ePlayerMonsterDetail, monEqip);

                ScrollItemCard siEquip = NextShowCard;
                siEquip.InitEquipmentCardForDic(BData.GetEquipment(dataEqip.sID));

                // Animates the equipment card onto the unit card's equipment image.
                StartCoroutine(SetEquipmentAnimation(siEquip.rtTransform, siUnit.rtTransform, siUnit.imgMonEquipment));

                // NextScene is reached through WaitAndActionEnter with a delay argument of 0, not
                // called directly as in the other cases.
                WaitAndActionEnter(0, "NextScene");
                break;

            case CALMENO.CardCmd.eEquipment: //장비 고를 때
            case CALMENO.CardCmd.eRareEquipment: //레어 장비 고를 때
                if (objSeleItem == null)
                    return;
                // Equipment is not equipped yet. It is kept in GC.dataTempEquipment, and the
                // compare list switches eCardSelectCmd to eMonEquipmentSet, so the next confirm
                // equips it.
                GC.dataTempEquipment = (CALMENO.PlayerEquipmentData)objSeleItem;

                SettingUI(CALMENO.UIActionType.eCompareAndList);
                // Passing true puts dataMW into the candidate list as well as the player's
                // monsters.
                InitCompareList(CALMENO.CardCmd.eEquipmentDetail, GC.dataTempEquipment, CALMENO.CardCmd.eMonEquipmentSet, true);
                SetTopDesc(true, BData.GetStrings("UI0157"));
                PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                break;

            case CALMENO.CardCmd.eMWComposeItem: //마왕을 대상으로 몬스터 합성
                SetTopDesc(false);

                // Composes the monsters gathered in listComposeMon into dataMW, then refreshes the
                // monsters placed on the map.
                GC.MWCompose(listComposeMon);
                RefreshBatchMonster();

                eNowSceneTypeSub = CALMENO.SceneType.eNone;
                WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, CALMENO.UIActionType.eMonsterSet);
                break;
            case CALMENO.CardCmd.eMWCompose: //마왕을 합성 카드를 고를 때
                // Starts a fresh selection. [V1] in the prompt is the picked count, which is 0
                // right after the clear, and [V2] is the fixed target of 2.
                listComposeMon.Clear();
                PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

                SettingUI(CALMENO.UIActionType.eCompareAndList);
                InitCompareList(CALMENO.CardCmd.eUnitDetail, GC.current.dataMW, CALMENO.CardCmd.eMWComposeItem, false);
                SetTopDesc(true, BData.GetStrings("UI0155").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
                break;

            case CALMENO.CardCmd.eMonComposeItem: //몬스터를 대상으로 몬스터 합성
                // Seeds the compose-skill random stream from the eMonsterCompose counter, so a
                // given compose count leads to the same skill rolls.
                GC.SetRandomSeed(CALMENO.RandomKey.eMonComposeSkill, (int)GC.GetLong(CALMENO.ValueKey.eMonsterCompose));

                // If eChoiceComposeMode was bought in the rebirth store, the player chooses the
                // result in a separate UI. Otherwise the compose happens at once. In both paths
                // invalid materials stop the method here.
                if (GC.CheckBuyRebirthStoreItem(CALMENO.ValueKey.eChoiceComposeMode))
                {
                    if (GC.CheckComposeMaterial(listComposeMon) == false)
                        return;
                    InitChoiceMonCompose(listComposeMon);
                }
                else
                {
                    if (GC.CheckComposeMaterial(listComposeMon) == false)
                        return;
                    SetTopDesc(false);
                    GC.UnitCompose(listComposeMon);
                    RefreshBatchMonster();

                    eNowSceneTypeSub = CALMENO.SceneType.eNone;
                    WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, CALMENO.UIActionType.eMonsterSet);
                }
                break;
            // Clears earlier picks and builds the compose list, which sets eCardSelectCmd to
            // eMonComposeItem for the next confirm.
            case CALMENO.CardCmd.eMonCompose: //몬스터 합성 카드를 고를 때
                listComposeMon.Clear();
                InitMonsterComposeList();

                SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
                break;
            #region SetSelectCard

            case CALMENO.CardCmd.eRoom: //댄전 던전에 카드를 선택할 때
                if (objSeleItem == null)
                    return;

                // Appends the chosen room to the dungeon setup list and goes back to the dungeon
                // setup UI.
                GC.listDungeonSetData.Add((CALMENO.PlayerAreaData)objSeleItem);

                PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                SettingUI(CALMENO.UIActionType.eDungeonSet);
                break;

            case CALMENO.CardCmd.eRelic: //유물 카드를 선택할 때
                if (objSeleItem == null)
                    return;

                GetRelic((CALMENO.RelicKey)objSeleItem);
                break;

            case CALMENO.CardCmd.eEgg: //몬스터 알 카드를 선택할 때
                PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                // Puts "eCulture,3" at the front of the card selector queue, so the selector
                // opened next offers hatch cards instead of moving on.
                GC.listCardSelector.Insert(0, CALMENO.CardCmd.eCulture.ToString() + ",3");
                SettingUI(CALMENO.UIActionType.eCardSelector);

                // Picking an egg fails the eNoCultureSurvival quest.
                GC.SetQuestFail(CALMENO.QuestType.eNoCultureSurvival);
                break;
            case CALMENO.CardCmd.eCulture: //몬스터 알 카드를 선택해서 몬스터가 태어날 때
                if (objSeleItem == null)
                    return;

                List<CALMENO.PlayerMonsterData> listMon = new List<CALMENO.PlayerMonsterData>();

                CALMENO.PlayerMonsterData dataMon = (CALMENO.PlayerMonsterData)objSeleItem;
                GC.CreateNewPlayerMonster(dataMon, false);
                listMon.Add(dataMon);

                // With the eTwinsEgg world active, a second monster is created from a copy of the
                // hatched data, so the player gets two.
                if (GC.CheckPlayerWorld(CALMENO.WorldKey.eTwinsEgg))
                {
                    GC.CreateNewPlayerMonster(dataMon.copy, false);
                    listMon.Add(dataMon.copy);
                }

                ShowAcquireMonster(listMon);
                PlaySoundOneShot("PowerUp04_culture");

                // Hatching deactivates the eBiography relic if the player holds it.
                if (GC.CheckRelic(CALMENO.RelicKey.eBiography))
                {
                    GC.InActiveRelic(CALMENO.RelicKey.eBiography);
                }

                SettingUI(CALMENO.UIActionType.eMonsterSet);
                break;

            #endregion
            #region Promote

            case CALMENO.CardCmd.eRoomUpgradeItem:
                if (objSeleItem == null)
                    return;

                // Upgrades the room, then looks it up again by uID so the upgrade display shows
                // the updated data.
                GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData((long)objSeleItem));
                ShowUpgradeRoom(GC.GetPlayerAreaData((long)objSeleItem));

                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true, CALMENO.UIActionType.eNone);
                break;
            case CALMENO.CardCmd.eMonUpgradeItem:
                if (objSeleItem == null)
                    return;

                SetTopDesc(false);
                GC.UpgradePlayerMonster((long)objSeleItem);
                ShowUpgradeMonster(GC.GetPlayerMonster((long)objSeleItem));

                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true, CALMENO.UIActionType.eNone);
                break;

            case CALMENO.CardCmd.eMonChangeItem:
                if (objSeleItem == null)
                    return;

                List<CALMENO.UnitData> lisMonsters = BData.listUnlockMonster;

                CALMENO.PlayerMonsterData dataMonNew = GC.GetPlayerMonster((long)objSeleItem);

                // Rolls a random unlocked monster id, and the loop below rolls again until it
                // differs from the current one. With only one unlocked monster the loop is skipped
                // and the same id is kept.
                short MonId = lisMonsters[GC.GetRandom(0, lisMonsters.Count)].sID;

                for (; lisMonsters.Count > 1 && MonId == dataMonNew.sID;)
                {
                    MonId = lisMonsters[GC.GetRandom(0, lisMonsters.Count)].sID;
                }

                GC.ChangePlayerMonster(dataMonNew, MonId);
                RefreshBatchMonster();
                NextScene();
                break;

            case CALMENO.CardCmd.eMonPromoteItem:
                if (objSeleItem == null)
                    return;

                CALMENO.PlayerMonsterData dataMonNow = GC.GetPlayerMonster((long)objSeleItem);
                CALMENO.PlayerMonsterData dataMonBefore = dataMonNow.copy;

                int i = 0;
                // A monster below grade 5 is raised to grade 5 and gets 10 level-ups. One already
                // at grade 5 or higher gets 50.
                if (dataMonNow.nGrade < 5)
                {
                    dataMonNow.nGrade = 5;
                    i = 10;
                }
                else
                {
                    i = 50;
                }

                for (int j = 0; j < i; j++)
                {
                    // Each pass adds exactly the experience needed for the current level and
                    // grade, so every LevelUpPlayerMonster call raises one level.
                    dataMonNow.nNewExp += GC.CalcNeedExpMonster((int)dataMonNow.nLevel, dataMonNow.byGrade);
                    GC.LevelUpPlayerMonster(dataMonNow, true);
                }

                ShowChangeMonster(dataMonBefore, dataMonNow);
                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true, CALMENO.UIActionType.eNone);
                break;

            case CALMENO.CardCmd.eRoomPromoteItem:
                if (objSeleItem == null)
                    return;
                CALMENO.PlayerAreaData dataRoomNow = GC.GetPlayerAreaData((long)objSeleItem);
                // Integer division happens before the float cast, so the day count drops in steps
                // of 100. For example, nRefDay 250 gives 250/100 = 2, and 10000 * (1 + 2) = 30000
                // experience.
                long nExp = 10000 * (1 + (Mathf.FloorToInt((float)((int)GC.nRefDay / 100))));
                GC.UpgradePlayerAreaRoom(dataRoomNow);
                // Experience is added after the upgrade, and AutoLevelUpRoom then uses it up in
                // level-ups.
                GC.AddExpPlayerRoom(dataRoomNow, nExp);
                GC.AutoLevelUpRoom(dataRoomNow);

                ShowUpgradeRoom(dataRoomNow);
                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true, CALMENO.UIActionType.eNone);
                break;
            case CALMENO.CardCmd.eRoomChangeItem:
                if (objSeleItem == null)
                    return;

                CALMENO.PlayerAreaData roomChangeNow = GC.GetPlayerAreaData((long)objSeleItem);

                List<CALMENO.RoomKey> listRoomKey = new List<CALMENO.RoomKey>();
                // Candidate rooms leave out altars, prisons, rooms with recipes, and the room's
                // own current type. The outer loop repeats while no candidate has been found.
                for (; listRoomKey.Count == 0; )
                {
                    List<CALMENO.RoomKey> listALlRoom = GC.listRandomRoom;
                    for (int i1 = 0; i1 < listALlRoom.Count; i1++)
                    {
                        CALMENO.RoomData roomRandom = BData.GetRoom(listALlRoom[i1]);
                        if (roomRandom.bAlter)
                            continue;
                        if (roomRandom.bPrison)
                            continue;
                        if (roomRandom.listRecipe.Count > 0)
                            continue;
                        if (roomChangeNow.eRoomID == listALlRoom[i1])
                            continue;
                        listRoomKey.Add(listALlRoom[i1]);
                    }
                }

                // The new room gets all the experience the old room had gathered, is leveled from
                // it, and then replaces the old room under the same uID.
                CALMENO.PlayerAreaData roomConvert = GC.GetNewPlayerRoom(listRoomKey[GC.GetRandom(0, listRoomKey.Count)]);
                roomConvert.nNewExp += GC.GetAccuRoomExp(roomChangeNow);
                GC.AutoLevelUpRoom(roomConvert);

                GC.CreateNewPlayerRoom(roomChangeNow.uID, roomConvert);

                RefreshDungeon(false);

                NextScene();

                // Runs the placed room and monster view after the scene change has been started.
                StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
                break;

            #endregion
            #region Destroy

            case CALMENO.CardCmd.eRoomDestroyItem:
            case CALMENO.CardCmd.eRoomDestroyPromoteFailItem:
                if (objSeleItem == null)
                    return;

                // Handles both the plain destroy item and the destroy given after a failed
                // promotion.
                GC.RemovePlayerArea((long)objSeleItem, true);
                RefreshDungeon(false);
                NextScene();
                break;
            case CALMENO.CardCmd.eRelicDestroyItem:
                if (objSeleItem == null)
                    return;

                GC.RemoveRelic((CALMENO.RelicKey)objSeleItem);
                NextScene();
                break;
            case CALMENO.CardCmd.eMonDestroyItem:
                if (objSeleItem == null)
                    return;

                GC.RemovePlayerMonster((long)objSeleItem, true);
                RefreshBatchMonster();
                NextScene();
                break;

                #endregion
        }
        // Saves only when the last action point is an event task card whose event is not a battle.
        if (GC.current.arrLastActionPoint != null
            && GC.GetTaskCard(GC.current.arrLastActionPoint[0, 0], GC.current.arrLastActionPoint[0, 1]) == CALMENO.TaskKey.eEvent
            && GC.current.eLastActionEventKey != CALMENO.EventKey.eBattle)
            SaveData();
    }

    /// <summary>
    /// Rebuilds the compare list from pooled cards. isInit true keeps the stored sort mode, and
    /// false moves it on to the next mode.
    /// </summary>
    public void SortCompareMonster(bool isInit = true)
    {
        // Hides every pooled card first, so only the cards requested below become visible again.
        for (int i = 0; i < listMWComposeMon.Count; i++)
        {
            listMWComposeMon[i].gameObject.SetActive(false);
        }
        ScrollRectCompareItems.horizontalNormalizedPosition = 0f;
        List<CALMENO.PlayerMonsterData> SortedMons = GC.GetPlayerMonsterList(true);
        List<MonsterDataAddBattleStat> sortedList = null;
        if (eCardSelectCmd.Equals(CALMENO.CardCmd.eMonEquipmentSet))
        {
            // In the equipment flow dataMW is put back ahead of the sorted monsters, because
            // hiding the pool removed it. Equipment and compose lists keep separate sort keys.
            GetMWComposeItem().InitUnitCard(eCardSelectCmd, GC.current.dataMW);
            sortedList = SortPlayersMonsters(BtCompareSortText, isInit, SortedMons, "monsterSortEquipment");
        }
        else
        {
            sortedList = SortPlayersMonsters(BtCompareSortText, isInit, SortedMons, "monsterSortCompose");
        }
        // Clears any earlier pick and hides the confirm button until a new card is chosen.
        SetSelectItem(CALMENO.ItemType.eUnit, null, true);
        goMWComposeConfirm.SetActive(false);

        for (int i = 0; i < sortedList.Count; i++)
        {
            GetMWComposeItem().InitUnitCard(eCardSelectCmd, sortedList[i].data);
        }
        PlaySoundOneShot("DropScroll02");
    }

    /// <summary>
    /// Sets up the compare screen. The fixed card on the left shows dataCompare, and eCardSelectCmd
    /// becomes _listCmd, so later picks and confirms follow that command.
    /// </summary>
    public void InitCompareList(CALMENO.CardCmd _compareCardCmd, System.Object dataCompare, CALMENO.CardCmd _listCmd, bool bIncludeMW = false)
    {
        eCardSelectCmd = _listCmd;
        goMWComposeBack.SetActive(false);
        goMWComposeConfirm.SetActive(false);
        // Only unit and equipment compare commands fill the fixed card. Any other command leaves
        // it unchanged.
        if (_compareCardCmd == CALMENO.CardCmd.eUnitDetail)
        {
            itemMWComposeCard.InitUnitCard(_compareCardCmd, (CALMENO.PlayerMonsterData)dataCompare);
        }
        else if (_compareCardCmd == CALMENO.CardCmd.eEquipmentDetail)
        {
            itemMWComposeCard.InitEquipmentCard(_compareCardCmd, (CALMENO.PlayerEquipmentData)dataCompare);
        }
        if (bIncludeMW)
        {
            GetMWComposeItem().InitUnitCard(eCardSelectCmd, GC.current.dataMW);
        }
        // This sub-scene type decides which skip confirmation NextSceneForCompareList shows.
        if (eCardSelectCmd.Equals(CALMENO.CardCmd.eMonEquipmentSet))
        {
            eNowSceneTypeSub = CALMENO.SceneType.eMonsterEquipmentSetting;
        }
        else if (eCardSelectCmd.Equals(CALMENO.CardCmd.eMWComposeItem))
        {
            eNowSceneTypeSub = CALMENO.SceneType.eMawangCompose;
        }
        SortCompareMonster(true);

    }

    /// <summary>
    /// Leaving equipment or compose selection asks for confirmation under a key. Any other
    /// sub-scene moves on at once.
    /// </summary>
    public void NextSceneForCompareList()
    {
        if (eNowSceneTypeSub == CALMENO.SceneType.eMonsterEquipmentSetting)
        {
            UIMgr.SetYesOrNo("SkipMonEquipSet", BData.GetStrings("UI0170"));
        }
        else if (eNowSceneTypeSub == CALMENO.SceneType.eMawangCompose)
        {
            UIMgr.SetYesOrNo("SkipMWCompose", BData.GetStrings("UI0171"));
        }
        else
        {
            NextScene();
        }
    }
    public void InitMonsterList()
    {
        textMonsterTitle.text = BData.GetStrings("UI0112");
        // Sizes the title image to the text width plus padding. For example, a preferred width of
        // 100 gives (100 + 70) * 1.3 = 221.
        imgMonsterTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (textMonsterTitle.preferredWidth + 70) * 1.3f);

        RectTransform rect = (RectTransform)ScrollRectMonsterLists.transform;
        // Moves the scroll area 350 units in from the left, and MWMonsterLists shows dataMW in
        // that space.
        rect.offsetMin = new Vector2(350, rect.offsetMin.y);
        MWMonsterLists.InitUnitCard(CALMENO.CardCmd.ePlayerMonView, GC.current.dataMW);
        SortMonsterList(true);
        goPlayerMonsterListSort.gameObject.SetActive(true);
    }
    public void SortMonsterList(bool isInit = false)
    {
        for (int i = 0; i < listMonsterLists.Count; i++)
        {
            listMonsterLists[i].gameObject.SetActive(false);
        }
        // Scrolls back to the start after the pool is reset. GC.GetPlayerMonsterList is called
        // with false here, unlike the other lists.
        ScrollRectMonsterLists.horizontalNormalizedPosition = 0f;
        List<CALMENO.PlayerMonsterData> SortedMons = GC.GetPlayerMonsterList(false);

        List<MonsterDataAddBattleStat> sortedList = SortPlayersMonsters(BtTextMonsterList, isInit, SortedMons, "monsterList");
        for (int i = 0; i < sortedList.Count; i++)
        {
            GetMonsterListItem().InitUnitCard(CALMENO.CardCmd.ePlayerMonView, sortedList[i].data);
        }
        PlaySoundOneShot("DropScroll02");
    }

    /// <summary>
    /// Loads the stored mode for SortKey, with 1 as the default. When isInit is false it moves to
    /// the next mode, going from eGrade back to eHP. Each monster is wrapped with its battle stats,
    /// sorted by CompareTo, and reversed to put the order high to low, and the mode used is saved
    /// back.
    /// </summary>
    List<MonsterDataAddBattleStat> SortPlayersMonsters(Text BtSortText, bool isInit, List<CALMENO.PlayerMonsterData> listMon, string SortKey)
    {
        SortType monsterSort = (SortType)PlayerPrefs.GetInt(SortKey, 1);
        if (!isInit)
        {
            if (monsterSort == SortType.eGrade)
            {
                monsterSort = SortType.eHP;
            }
            else
            {
                monsterSort += 1;
            }
        }
        SettingSortText(BtSortText, monsterSort);
        List<MonsterDataAddBattleStat> listSortBattleStat = new List<MonsterDataAddBattleStat>();
        for (int i = 0; i < listMon.Count; i++)
        {
            listSortBattleStat.Add(new MonsterDataAddBattleStat(listMon[i]));
        }
        listSortBattleStat.Sort((x, y) => x.CompareTo(y, monsterSort));
        listSortBattleStat.Reverse();
        PlayerPrefs.SetInt(SortKey, (int)monsterSort);
        return listSortBattleStat;
    }

    /// <summary>
    /// Fills the top bar: dataMW first, then the player's monsters, then all cards are set to
    /// unclicked.
    /// </summary>
    public void InitTopbarPlayerCardList()
    {
        GetTopbarMonViewListItem().InitUnitCard(CALMENO.CardCmd.ePlayerMonView, GC.current.dataMW);
        List<CALMENO.PlayerMonsterData> SortedMons = GC.GetPlayerMonsterList(true);
        for (int i = 0; i < SortedMons.Count; i++)
        {
            GetTopbarMonViewListItem().InitUnitCard(CALMENO.CardCmd.ePlayerMonView, SortedMons[i]);
        }
        AllCardUnClick();
    }

    /// <summary>
    /// Opens the compose UI and routes picks to eMonComposeItem. Both pick slots are hidden until
    /// SortMonsterComposeList fills them from listComposeMon.
    /// </summary>
    public void InitMonsterComposeList()
    {
        SettingUI(CALMENO.UIActionType.eMonsterCompose);
        eCardSelectCmd = CALMENO.CardCmd.eMonComposeItem;
        monsterComposeFirst.gameObject.SetActive(false);
        monsterComposeSecond.gameObject.SetActive(false);
        SortMonsterComposeList(true);
        listComposeMon.Clear();
        goMonsterComposeSelect.SetActive(false);
        goMonsterComposeNext.SetActive(true);

        eNowSceneTypeSub = CALMENO.SceneType.eMonsterCompose;
        SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
    }

    /// <summary>
    /// Asks for confirmation before leaving an unfinished compose. Otherwise it moves straight to
    /// the next scene.
    /// </summary>
    public void NextSceneFroMonsterCompose()
    {
        if (eNowSceneTypeSub == CALMENO.SceneType.eMonsterCompose)// 합성 완료 전까지는 Back이므로 이러한 조건이 필요 없으나일단 추가.
            UIMgr.SetYesOrNo("SkipMonCompose", BData.GetStrings("UI0172"));
        else
            NextScene();
    }
    public void SortMonsterComposeList(bool isInit = false)
    {
        for (int i = 0; i < listMonsterComposeTargetLists.Count; i++)
        {
            listMonsterComposeTargetLists[i].gameObject.SetActive(false);
        }
        ScrollRectMonsterComposeLists.horizontalNormalizedPosition = 0f;
        List<CALMENO.PlayerMonsterData> SortedMons = GC.GetPlayerMonsterList(true);

        var sortedList = SortPlayersMonsters(txtMonsterComposeList, isInit, SortedMons, "monsterComposeList");
        for (int i = 0; i < sortedList.Count; i++)
        {
            // The first picked monster goes into monsterComposeFirst, any other picked monster
            // into monsterComposeSecond, and the rest go into the pooled target list.
            if (listComposeMon.Count > 0 && listComposeMon[0] == sortedList[i].data)
            {
                monsterComposeFirst.InitUnitCard(CALMENO.CardCmd.eMonComposeItem, sortedList[i].data);
                monsterComposeFirst.isClick = true;
            }
            else if (listComposeMon.Contains(sortedList[i].data))
            {
                ScrollItemCard firstCardItem = GetMonsterListItem();
                monsterComposeSecond.InitUnitCard(CALMENO.CardCmd.eMonComposeItem, sortedList[i].data);
                monsterComposeSecond.isClick = true;
            }
            else
            {
                getMonsterComposeTarget().InitUnitCard(CALMENO.CardCmd.eMonComposeItem, sortedList[i].data);
            }
        }
        // Moves the list's left edge past the rightmost visible pick slot. For example, an
        // offsetMax.x of 200 gives 210 when the second slot shows and 220 when only the first
        // does. With no picks it goes back to 0.
        if (monsterComposeSecond.gameObject.activeSelf)
        {
            rtMonsterComposeLists.offsetMin = new Vector2(monsterComposeSecond.rtTransform.offsetMax.x * 1.05f, rtMonsterComposeLists.offsetMin.y);
        }
        else if (monsterComposeFirst.gameObject.activeSelf)
        {
            rtMonsterComposeLists.offsetMin = new Vector2(monsterComposeFirst.rtTransform.offsetMax.x * 1.1f, rtMonsterComposeLists.offsetMin.y);
        }
        else
        {
            rtMonsterComposeLists.offsetMin = new Vector2(0, rtMonsterComposeLists.offsetMin.y);
        }
        // Keeps the pick scroll area lined up with the list.
        rtMonsterComposeScrollPick.offsetMin = rtMonsterComposeLists.offsetMin;

        PlaySoundOneShot("DropScroll02");
    }
    /// <summary>
    /// Returns the first hidden target card. If all are in use, it clones the card at index 0 under
    /// the same parent and adds the clone to the pool, so the list needs at least one template
    /// card.
    /// </summary>
    ScrollItemCard getMonsterComposeTarget()
    {
        for (int i = 0; i < listMonsterComposeTargetLists.Count; i++)
        {
            if (listMonsterComposeTargetLists[i].gameObject.activeSelf == false)
            {
                return listMonsterComposeTargetLists[i];
            }
        }
        ScrollItemCard newTarget = null;
        var obj = GameObject.Instantiate(listMonsterComposeTargetLists[0].gameObject);
        RectTransform rect = obj.transform as RectTransform;
        obj.transform.SetParent(listMonsterComposeTargetLists[0].transform.parent, false);
        obj.transform.localScale = Vector2.one;
        obj.transform.localPosition = listMonsterComposeTargetLists[0].transform.localPosition;

        newTarget = obj.GetComponent<ScrollItemCard>();

        listMonsterComposeTargetLists.Add(newTarget);

        return newTarget;
    }

    public void RefreshMonsterAstrologerList()
    {
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            listPlayerCardItem[i].gameObject.SetActive(false);
        }
        List<CALMENO.PlayerMonsterData> listPlayerMonsters = new List<CALMENO.PlayerMonsterData>();
        // Copies into a new list, so the sort and the insertion of dataMW at index 0 apply only to
        // this list, and dataMW stays first after sorting.
        listPlayerMonsters.AddRange(GC.GetPlayerMonsterList(true));
        mgrSortPlayerCardList.Sort(listPlayerMonsters);
        listPlayerMonsters.Insert(0, GC.current.dataMW);
        for (int i = 0; i < listPlayerMonsters.Count; i++)
        {
            GetListItem().InitUnitCard(CALMENO.CardCmd.eSpAstrologerMon, listPlayerMonsters[i]);
        }
        mgrSortPlayerCardList.gameObject.SetActive(true);
    }

    public void RefreshMonsterLevelUpList()
    {
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            listPlayerCardItem[i].gameObject.SetActive(false);
        }
        // Clears any earlier pick and hides the select panel before the list is refilled.
        SetSelectItem(CALMENO.ItemType.eUnit, null, true);
        goPlayerCardListSelect.SetActive(false);
        List<CALMENO.PlayerMonsterData> listPlayerMonsters = GC.GetPlayerMonsterList(true);
        mgrSortPlayerCardList.Sort(listPlayerMonsters);
        for (int i = 0; i < listPlayerMonsters.Count; i++)
        {
            var item = GetListItem();
            item.InitUnitCard(CALMENO.CardCmd.eMonsterLvUpItem, listPlayerMonsters[i]);
            // The comparison is worked out by passing a copy to AddMonsterExpFromStore, so the
            // card can show the result of a level-up before the player picks.
            item.SetUnitCompareDesc(listPlayerMonsters[i], GC.AddMonsterExpFromStore(listPlayerMonsters[i].copy));
        }
        mgrSortPlayerCardList.gameObject.SetActive(true);

    }
}
