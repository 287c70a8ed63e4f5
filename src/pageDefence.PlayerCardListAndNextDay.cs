/*
 * Builds the defence page's pick-a-card list, runs the action store purchase flow, and handles the
 * end-of-day and boss-end transitions and the two-slot equipment change picker. InitPlayerCardList
 * hides every pooled card and then fills the list for one command, taking cards from GetListItem,
 * which reuses an inactive card or clones the first one. BuyStoreItem checks and charges gold,
 * bumps a per-item purchase counter and calls LoadActionCardStore, which opens the matching UI and
 * for level-up items calls InitPlayerCardList. The fields eCardSelectCmd and eNowSceneTypeSub are
 * shared between these methods and decide later sorting and leave-scene confirmations. The
 * equipment picker keeps up to two chosen units in dataEquipChangeMonster and redraws through
 * InitEquipmentChangeUI after every change.
 */
using CALMENO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr {
    /// <summary>
    /// 지원자 생성(InitCardList, PutMonsterInList)
    /// </summary>
    public void InitPlayerCardList(CardCmd eCmd)
    {
        // Stored before the switch because SortPlayerCardList later branches on it; the monster
        // compose case overwrites it with the item command once the list is built.
        eCardSelectCmd = eCmd;
        // Resets the scroll so a freshly built list opens at its first card.
        srPlayerCardListScroll.horizontalNormalizedPosition = 0;

        // Hiding every pooled card makes GetListItem hand them out again from the start; cards
        // from the previous list would otherwise stay on screen.
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            listPlayerCardItem[i].gameObject.SetActive(false);
        }

        // All footer buttons and the sort bar start hidden, and each case turns on only the ones
        // it needs.
        goPlayerCardListSelect.SetActive(false);
        goPlayerCardListSkip.SetActive(false);
        goPlayerCardListNext.SetActive(false);
        mgrSortPlayerCardList.gameObject.SetActive(false);

        switch (eCardSelectCmd)
        {
            case CardCmd.ePrisonerNowFallen:
                // One prisoner card per entry, built from its sID and uID at scale 1.0.
                List<PlayerPrisonerData> list = GC.GetPlayerPrisonerList();
                for (int i = 0; i < list.Count; i++)
                {
                    GetListItem().InitPrisonerCard(CardCmd.ePrisonerNowFallen, list[i].sID, list[i].uID, 1.0f, false);
                }
                break;
            case CardCmd.eRoomLvUpItem:
                // Clears any earlier selection, tagged as a room selection, before the room cards
                // are built.
                obj.SetSelectItem(ItemType.eRoom, null);
                // Copies the blueprint values into a list so they can be walked by index.
                List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                for (int i = 0; i < listArea.Count; i++)
                {
                    // Empty slots and the dark road are never offered; the same filter appears in
                    // every room case below.
                    if (listArea[i].eRoomID == RoomKey.eNone || listArea[i].eRoomID == RoomKey.eDarkRoad)
                        continue;

                    // Shrine rooms are also left out of store level-ups.
                    if (BData.GetRoom(listArea[i].eRoomID).eRoomType == RoomType.eShrine)
                        continue;

                    ScrollItemCard sicard = GetListItem();
                    sicard.InitRoomCard(CardCmd.eRoomLvUpItem, listArea[i]);
                    // Shows the area next to the result of AddRoomExpFromStore applied to its copy
                    // member, giving the player a before and after view of the level-up.
                    sicard.SetRoomCompareDesc(listArea[i], GC.AddRoomExpFromStore(listArea[i].copy));
                }
                // Next lets the player leave without choosing; the sub-scene set below makes
                // NextSceneForPlayerCardList ask for confirmation first.
                goPlayerCardListNext.SetActive(true);
                eNowSceneTypeSub = SceneType.eRoomLevelUp;
                break;
            case CardCmd.eMonsterLvUpItem:
                // The monster sort types are copied into a new list, and the sort bar is started
                // with no active sort under the key "MonsterLevelUp".
                List<SortMgr.SortType> stMnLvUp = new List<SortMgr.SortType>();
                stMnLvUp.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
                mgrSortPlayerCardList.Init(stMnLvUp, SortMgr.SortType.eNone, "MonsterLevelUp");
                // Builds the cards; SortPlayerCardList calls the same method again after each sort
                // change.
                RefreshMonsterLevelUpList();
				goPlayerCardListNext.SetActive(true);
                eNowSceneTypeSub = SceneType.eMonsterLevelUp;
                break;
            case CardCmd.eSpAstrologerMon:
                List<SortMgr.SortType> stSpAs = new List<SortMgr.SortType>();
                stSpAs.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
                mgrSortPlayerCardList.Init(stSpAs, SortMgr.SortType.eNone, "MonsterAstrologer");
                RefreshMonsterAstrologerList();
                goPlayerCardListNext.SetActive(true);
                SetTopDesc(true, BData.GetStrings("UI0269"));
                break;
            case CardCmd.eRoomUpgrade:
                List<PlayerAreaData> ltArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);

                // Counts the cards actually added so an empty result can be reported.
                int nCount = 0;
                for (int i = 0; i < ltArea.Count; i++)
                {

                    if (ltArea[i].eRoomID.Equals(RoomKey.eNone) || ltArea[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        continue;
                    /// <summary>  대상 제신전 제외  </summary>
                    if (BData.GetRoom(ltArea[i].eRoomID).eRoomType.Equals(RoomType.eShrine))
                        continue;

                    // Only areas flagged upgradable get a card.
                    if (!ltArea[i].isUpgradable)
                        continue;

                    // The cards carry eRoomUpgradeItem, not the list command eRoomUpgrade.
                    GetListItem().InitRoomCard(CardCmd.eRoomUpgradeItem, ltArea[i]);
                    nCount++;
                }

                goPlayerCardListSkip.SetActive(true);
                // With nothing to upgrade, a middle message appears and Select is hidden, leaving
                // Skip as the way on.
                if (nCount == 0) {
                    SetMiddleDesc(true, BData.GetStrings("UI0181"));
                    goPlayerCardListSelect.SetActive(false);
                }
                SetTopDesc(true, BData.GetStrings("UI0051"));
                break;
            case CardCmd.eMonUpgrade:
                List<SortMgr.SortType> stMnUp = new List<SortMgr.SortType>();
                stMnUp.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
                mgrSortPlayerCardList.Init(stMnUp, SortMgr.SortType.eNone, "MonsterUpgrade");
                // The refresh also shows Skip and the sort bar and handles the empty case itself.
                RefreshTrainingMonsterList();
                SetTopDesc(true, BData.GetStrings("UI0050"));
                break;
            case CardCmd.eRoomChangeItem:
                List<PlayerAreaData> listChangeRoom = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);

                for (int i = 0; i < listChangeRoom.Count; i++)
                {
                    if (listChangeRoom[i].eRoomID.Equals(RoomKey.eNone) || listChangeRoom[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        continue;

                    GetListItem().InitRoomCard(CardCmd.eRoomChangeItem, listChangeRoom[i]);
                }
                break;
            case CardCmd.eRoomDestroy:
                List<PlayerAreaData> listDestroyRoom = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                for (int i = 0; i < listDestroyRoom.Count; i++)
                {
                    if (listDestroyRoom[i].eRoomID.Equals(RoomKey.eNone) || listDestroyRoom[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        continue;

                    GetListItem().InitRoomCard(CardCmd.eRoomDestroyItem, listDestroyRoom[i]);
                }
                break;
            case CardCmd.eRelicDestroy:
                // Only relics that pass CheckRelic get a card.
                List<RelicKey> listRel = new List<RelicKey>(GC.current.dictRelic.Keys);
                for (int i = 0; i < listRel.Count; i++)
                {
                    if (GC.CheckRelic(listRel[i]))
                    {
                        // 웨이브 클리어로 제거 불가한 유일 유물은 제외
                        if (listRel[i] == RelicKey.eDragonHunterMark)
                            continue;

                        // Cards carry eRelicDestroyItem so a click acts on the relic item command.
                        GetListItem().InitRelicCard(CardCmd.eRelicDestroyItem, listRel[i]);
                    }
                }
                break;
            case CardCmd.eMonCompose:
                // The same GetPlayerMonsterList(true) call feeds the destroy, change and promote
                // lists below.
                List<PlayerMonsterData> listMonComposeMon = GC.GetPlayerMonsterList(true);
                for (int i = 0; i < listMonComposeMon.Count; i++)
                {
                    GetListItem().InitUnitCard(CardCmd.eMonComposeItem, listMonComposeMon[i]);
                }
                goPlayerCardListNext.SetActive(true);
                // Select stays hidden for compose; the Next button moves the flow on instead.
                goPlayerCardListSelect.SetActive(false);
                eNowSceneTypeSub = SceneType.eMonsterCompose;
                // From here on the list counts as the item command, so sorting and clicks see
                // eMonComposeItem.
                eCardSelectCmd = CardCmd.eMonComposeItem;
                break;
            case CardCmd.eMonDestroy:
            case CardCmd.eMonChange:
            case CardCmd.eMonPromote:
				// Three commands share one list and differ only in the item command on the cards:
				// eMonDestroy becomes eMonDestroyItem, eMonChange becomes eMonChangeItem,
				// eMonPromote becomes eMonPromoteItem.
				CardCmd cmdChange = eCardSelectCmd;
                {
                    if (eCardSelectCmd == CardCmd.eMonDestroy) {
                        cmdChange = CardCmd.eMonDestroyItem;
                    } else if (eCardSelectCmd == CardCmd.eMonChange) {
                        cmdChange = CardCmd.eMonChangeItem;
                    } else if(eCardSelectCmd == CardCmd.eMonPromote) {
                        cmdChange = CardCmd.eMonPromoteItem;
                    }

                    /// <summary>대상 마을 인원 리스트 (모닝웨이 제외)</summary>
                    List<PlayerMonsterData> listMonDestroyMon = GC.GetPlayerMonsterList(true);
                    for (int i = 0; i < listMonDestroyMon.Count; i++) {
                        GetListItem().InitUnitCard(cmdChange, listMonDestroyMon[i]);
                    }
                }
				break;
            case CardCmd.eRoomPromote:
                List<PlayerAreaData> listPromoteRoom = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                for (int i = 0; i < listPromoteRoom.Count; i++)
                {
                    if (listPromoteRoom[i].eRoomID.Equals(RoomKey.eNone) || listPromoteRoom[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        continue;

                    GetListItem().InitRoomCard(CardCmd.eRoomPromoteItem, listPromoteRoom[i]);
                }
                break;
            case CardCmd.eRoomDestroyPromoteFail:
                List<PlayerAreaData> listRoomPromoteFail = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                for (int i = 0; i < listRoomPromoteFail.Count; i++)
                {
                    if (listRoomPromoteFail[i].eRoomID.Equals(RoomKey.eNone) || listRoomPromoteFail[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        continue;

                    // Cards carry eRoomDestroyPromoteFailItem, the item form of this command.
                    GetListItem().InitRoomCard(CardCmd.eRoomDestroyPromoteFailItem, listRoomPromoteFail[i]);
                }
                break;
        }
        // Runs after every case so no freshly built card starts out selected.
        AllCardUnClick();
    }
    /// <summary>
    /// 다음 씬으로 이동
    /// </summary>
    public void NextSceneForPlayerCardList()
    {
        // In level-up and skill-change sub-scenes leaving asks a yes/no question under its own key
        // and returns, so NextScene is not called here for them.
        if (eNowSceneTypeSub == SceneType.eMonsterLevelUp)
        {
            SetYesOrNo("NoneMonsterLvUp", BData.GetStrings("ui_none_monster_levelup"));
            return;
        }
        if (eNowSceneTypeSub == SceneType.eRoomLevelUp)
        {
            SetYesOrNo("NoneRoomLvUp", BData.GetStrings("ui_none_room_levelup"));
            return;
        }
        if (eNowSceneTypeSub == SceneType.eMonsterSkillChange)
        {
            SetYesOrNo("SkipUnitSkillChange", BData.GetStrings("UI0268"));
			return;
        }
        // Any other sub-scene, including eNone, moves on at once.
        NextScene();
    }
    public void SortPlayerCardList()
    {
        // Advances the sort bar, then rebuilds the list for the commands that have a refresh
        // method; both the upgrade list and its item command map to the training refresh.
        mgrSortPlayerCardList.Next();
        if (eCardSelectCmd == CardCmd.eMonUpgrade || eCardSelectCmd == CardCmd.eMonUpgradeItem)
        {
            RefreshTrainingMonsterList();
        }
        else if (eCardSelectCmd == CardCmd.eMonsterLvUpItem)
        {
            RefreshMonsterLevelUpList();
        }
        else if (eCardSelectCmd == CardCmd.eSpAstrologerMon)
        {
            RefreshMonsterAstrologerList();
        }
    }
    public void RefreshTrainingMonsterList()
    {
        // Clears click state and the selected item first, so no stale selection points at a card
        // about to be reused.
        AllCardUnClick();
        SetSelectItem(ItemType.eNone, null);
        // Only active cards need hiding; inactive ones are already free in the pool.
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            if (listPlayerCardItem[i].gameObject.activeSelf)
            {
                listPlayerCardItem[i].gameObject.SetActive(false);
            }
        }
        List<PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);
        // Cards are handed out in the order listMon has after this call, so the list follows the
        // chosen sort.
        mgrSortPlayerCardList.Sort(listMon);
        int nCnt = 0;
        for (int i = 0; i < listMon.Count; i++)
        {
            // Only upgradable monsters get a card; nCnt counts them for the empty message.
            if (listMon[i].isUpgradable)
            {
                GetListItem().InitUnitCard(CardCmd.eMonUpgradeItem, listMon[i]);
                nCnt++;
            }
        }

        goPlayerCardListSkip.SetActive(true);
        mgrSortPlayerCardList.gameObject.SetActive(true);
        // With no upgradable monster the middle message UI0182 shows and Select is hidden, leaving
        // Skip.
        if (nCnt == 0) {
            SetMiddleDesc(true, BData.GetStrings("UI0182"));
            goPlayerCardListSelect.SetActive(false);
        }
    }

    /// <summary>
    /// Pool for the monster list: returns the first inactive card, otherwise clones element 0, so
    /// the list must hold at least one template card.
    /// </summary>
    ScrollItemCard GetMonsterListItem()
    {
        for (int i = 0; i < listMonsterLists.Count; i++)
        {
            if (!listMonsterLists[i].gameObject.activeSelf)
                return listMonsterLists[i];
        }
        GameObject goCard = Instantiate(listMonsterLists[0].gameObject);
        RectTransform goRect = goCard.transform as RectTransform;
        // Passing false keeps the clone's local layout values instead of preserving its world
        // position, then scale and position are copied from the template.
        goCard.transform.SetParent(listMonsterLists[0].transform.parent, false);
        goCard.transform.localScale = Vector2.one;
        goCard.transform.localPosition = listMonsterLists[0].transform.localPosition;

        ScrollItemCard sic = goCard.GetComponent<ScrollItemCard>();
        // The clone joins the pool, so later calls can reuse it once it is hidden.
        listMonsterLists.Add(sic);
        return sic;
    }
    /// <summary>
    /// Same pooling as GetMonsterListItem, over listMWComposeMon.
    /// </summary>
    ScrollItemCard GetMWComposeItem()
    {
        for (int i = 0; i < listMWComposeMon.Count; i++)
        {
            if (!listMWComposeMon[i].gameObject.activeSelf)
                return listMWComposeMon[i];
        }
        GameObject goCard = Instantiate(listMWComposeMon[0].gameObject);
        RectTransform goRect = goCard.transform as RectTransform;
        goCard.transform.SetParent(listMWComposeMon[0].transform.parent, false);
        goCard.transform.localScale = Vector2.one;
        goCard.transform.localPosition = listMWComposeMon[0].transform.localPosition;

        ScrollItemCard sic = goCard.GetComponent<ScrollItemCard>();
        listMWComposeMon.Add(sic);
        return sic;
    }

    /// <summary>
    /// 대상 리스트 항목
    /// </summary>
    /// <returns></returns>
    ScrollItemCard GetListItem()
    {
        // Main pool behind InitPlayerCardList and the refresh methods: an inactive card is
        // returned as it is, and callers initialise it.
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            if (!listPlayerCardItem[i].gameObject.activeSelf)
                return listPlayerCardItem[i];
        }

        // When every card is in use, element 0 is cloned under the same parent, so the pool grows
        // by one per extra card and never shrinks.
        GameObject goCard = Instantiate(listPlayerCardItem[0].gameObject);
        RectTransform goRect = goCard.transform as RectTransform;
        goCard.transform.SetParent(listPlayerCardItem[0].transform.parent, false);
        goCard.transform.localScale = Vector2.one;
        goCard.transform.localPosition = listPlayerCardItem[0].transform.localPosition;

        ScrollItemCard sic = goCard.GetComponent<ScrollItemCard>();
        listPlayerCardItem.Add(sic);
        return sic;
    }
    /// <summary>
    /// 액션 상점 리스트 항목
    /// </summary>
    /// <returns></returns>
    ScrollItemActionStore GetStoreItem()
    {
        // Same pooling for store entries, which use ScrollItemActionStore instead of
        // ScrollItemCard.
        for (int i = 0; i < listStoreCard.Count; i++)
        {
            if (!listStoreCard[i].gameObject.activeSelf)
                return listStoreCard[i];
        }

        GameObject goCard = Instantiate(listStoreCard[0].gameObject);
        RectTransform goRect = goCard.transform as RectTransform;
        goRect.SetParent(listStoreCard[0].transform.parent, false);
        goRect.localScale = new Vector2(1.0f, 1.0f);
        goRect.localPosition = listStoreCard[0].transform.localPosition;

        ScrollItemActionStore sia = goCard.GetComponent<ScrollItemActionStore>();
        listStoreCard.Add(sia);
        return sia;
    }

    public void NextDay()
    {
        // The day may end freely only when no battle reward is left; otherwise the player is asked
        // to confirm with UI0115 under the key "NextDay".
        bBattleRewardEnd = (GC.listBattleReward.Count == 0);
        if (!bBattleRewardEnd)
        {
            SetYesOrNo("NextDay", BData.GetStrings("UI0115"));
        }
        else
        {
            UIMgr.PlaySoundOneShot("Sword confirm");
            NextScene();
        }
    }

    IEnumerator EndBossBattle(float fFadeIn)
    {
        // The boss count and score are read before nBossBattle is incremented, so the title shows
        // the finished boss's number: with nBossBattle 0 the text gets "1" and the counter becomes
        // 1.
        int nBossCnt = GC.nBossBattle;
        long uPT = GC.uGameOverPT;
        GC.nBossBattle++;

        // PlayGames Achievement 체크
        GPGSMgr.single.CheckAchievement();

        /// <summary>몬스터 행동 추가 출력 기능</summary>
        GC.SetActionTree(true);
        txtGoddess.gameObject.SetActive(false);
        // N0 adds group separators and no decimals, for example 1234567 becomes "1,234,567" under
        // an English culture.
        textBossEndScore.text = BData.GetStrings("ui_expect_score") + " : " + uPT.ToString("N0");
        // The next-world panel appears only when a world is set; [V1] becomes the world name in
        // yellow, followed by the world description on a new line.
        if (GC.current.eNowWorld != WorldKey.eNone)
        {
            goBossEndNextWorld.SetActive(true);
            textBossEndNextWrold.text = BData.GetStrings("ui_move_world").Replace("[V1]", "<color=yellow>" + BData.GetWorld(GC.current.eNowWorld).strName + "</color>") + "\n" + GC.GetWorldDesc(GC.current.eNowWorld);
            imgBossEndNextWorld.sprite = BData.GetWorld(GC.current.eNowWorld).sprite;
        }
        else
        {
            goBossEndNextWorld.SetActive(false);
        }
        txtTempBossEnd.text = BData.GetStrings("UI0097").Replace("[1]", (nBossCnt + 1).ToString());

        float fTimer = 0;
        float fRate = 0;

        Color clTemp = imgTempBossEndBlack.color;
        clTemp.a = 1.0f;
        Vector2 vBigSize = new Vector2(0.5f, 0.5f);
        while (true)
        {
            // Unscaled time keeps the animation running even when Time.timeScale is 0; the clamp
            // makes fTimer land exactly on fFadeIn.
            fTimer = Mathf.Min(fTimer + Time.unscaledDeltaTime, fFadeIn);
            // fRate is the quintic ease-in of the elapsed seconds, and it drives fade, spin and
            // growth together.
            fRate = Easing.Quintic.In(fTimer);

            // At fRate 0.5 the black image is half transparent, turned 180 degrees and scaled to
            // 1.25.
            clTemp.a = 1 - fRate;
            imgTempBossEndBlack.color = clTemp;
            imgTempBossEndBlack.rectTransform.localRotation = Quaternion.Euler(0, 0, 360 * fRate);
            imgTempBossEndBlack.rectTransform.localScale = Vector2.one + (vBigSize * fRate);
            // Exact equality holds because Mathf.Min returns fFadeIn itself once it is reached,
            // and a zero or negative fFadeIn ends the loop on the first pass.
            if (fTimer == fFadeIn)
                break;
            yield return null;
        }
        // Holds half a second after the animation, then reloads the "2_Defence" scene with a black
        // transition.
        yield return new WaitForSeconds(0.5f);
        UIMgr.ChangeScene("2_Defence", 1.0f, 2.0f, Color.black);
    }

    public void SkipCardSelect()
    {
        // Skipping only opens a confirmation under the key "SkipRewardSelect"; nothing is skipped
        // here.
        PlaySoundOneShot("Pickup&Clicks114_btClick");
        SetYesOrNo("SkipRewardSelect", BData.GetStrings("UI0176"));
    }

    public void BuyStoreItem()
    {
        // Assumes the current selection is a store entry; the cast throws if objSeleItem holds
        // another item type.
        ScrollItemActionStore item = (ScrollItemActionStore)objSeleItem;
        long uPrice = item.uPrice;
        // The sale, change and remove entries cost nothing, whatever price is shown.
        if (item.data.eKey == ActionStoreKey.eRoomModi || item.data.eKey == ActionStoreKey.eMonModi || item.data.eKey == ActionStoreKey.eMonSale || item.data.eKey == ActionStoreKey.eEquipRemove)
            uPrice = 0;
        // The price is checked against nRefGold, and the purchase quietly does nothing when it is
        // short.
        if (GC.nRefGold < uPrice)
            return;
        /// <summary>  장비 교체 선택시 장비 가진 캐릭터가 한명도 없을 경우 메시지 팝업  </summary>
        if (item.data.eKey == ActionStoreKey.eEquipChange)
        {
            // Equipment change needs at least one unit with equipment, counting dataMW and the
            // monsters from GetPlayerMonsterList(false); otherwise a message shows and nothing is
            // charged.
            List<PlayerMonsterData> ltBuyMon = new List<PlayerMonsterData>();
            ltBuyMon.Add(GC.current.dataMW);
            ltBuyMon.AddRange(GC.GetPlayerMonsterList(false));
            bool bMsg = false;
            for (int i=0;i< ltBuyMon.Count; i++)
            {
                if (ltBuyMon[i].listNewEquipment.Count > 0)
                {
                    bMsg = true;
                    break;
                }
            }
            if (bMsg == false)
            {
                SetMsg(BData.GetStrings("ui_anyone_no_equip"));
                return;
            }
        }
        // Each paid entry increments its own purchase counter before LoadActionCardStore runs, so
        // the counter used as a random seed there already includes this purchase.
        switch (item.data.eKey)
        {
            case ActionStoreKey.eEquipChange:
                GC.AddInt(ValueKey.eStoreBuyEquipChange, 1);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eEquipPack:
                GC.AddInt(ValueKey.eStoreBuyEquipPack, 1);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eRoomLvUp:
                GC.AddInt(ValueKey.eStoreBuyRoomLvUp, 1);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eMonLvUp:
                GC.AddInt(ValueKey.eStoreBuyMonLvUp, 1);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eBuildPack:
                GC.AddInt(ValueKey.eStoreBuyBuild, 1);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eEgg:
                GC.AddInt(ValueKey.eStoreBuyEgg, 1);
                // Buying an egg also fails the eNoCultureSurvival quest.
                GC.SetQuestFail(QuestType.eNoCultureSurvival);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eMonCompose:
                GC.AddInt(ValueKey.eStoreBuyMonCompose, 1);
                PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eMWCompose:
                GC.AddInt(ValueKey.eStoreBuyMWCompose, 1);
                PlaySoundOneShot("se_108_gold");
                break;
        }
        // Order matters: the item is recorded and its UI opened, then gold is taken, the store is
        // rebuilt and the game is saved.
        GC.current.eLastActionStoreItem = item.data.eKey;
        LoadActionCardStore(item.data.eKey);
        GC.nGold -= uPrice;
        InitStoreList(GC.eBattleType);
        SaveData();
    }

    public void LoadActionCardStore(ActionStoreKey eKey)
    {
        // Clears the sub-scene so a stale level-up value cannot trigger a leave confirmation; the
        // level-up entries set it again through InitPlayerCardList.
        eNowSceneTypeSub = SceneType.eNone;
        switch (eKey)
        {
            case ActionStoreKey.eEquipRemove:
                SettingUI(UIActionType.eEquipmentSale, true);
                break;
            case ActionStoreKey.eEquipChange:
                SettingUI(UIActionType.eEquipmentChange, true);
                dataEquipChangeMonster = new List<PlayerMonsterData>();
                InitEquipmentChangeUI();
                break;
            case ActionStoreKey.eEquipPack:
                {
                    // Seeding from the purchase count gives each pack number its own repeatable
                    // draw, for example the third pack uses count 3.
                    GC.SetRandomSeed(RandomKey.eActionStoreEquip, GC.GetInt(ValueKey.eStoreBuyEquipPack));
                    // The pack's selector goes to the front of any queued selectors so it is shown
                    // first.
                    if (GC.listCardSelector.Count == 0)
                        GC.listCardSelector.Add("eEquipment,3");
                    else
                        GC.listCardSelector.Insert(0, "eEquipment,3");
                    SettingUI(UIActionType.eCardSelector, true);
                }
                break;
            case ActionStoreKey.eRoomLvUp:
                // The card list UI is shown before the list is filled, and the top text then
                // replaces the text set inside InitPlayerCardList.
                SettingUI(UIActionType.eViewCardList, true);
                InitPlayerCardList(CardCmd.eRoomLvUpItem);
                SetTopDesc(true, BData.GetStrings("ui_room_lvup_desc"));
                break;
            case ActionStoreKey.eMonLvUp:
                SettingUI(UIActionType.eViewCardList, true);
                InitPlayerCardList(CardCmd.eMonsterLvUpItem);
                SetTopDesc(true, BData.GetStrings("ui_mon_lvup_desc"));
                break;
            case ActionStoreKey.eMonSale:
                SettingUI(UIActionType.eMonsterSale, true);
                break;
            case ActionStoreKey.eMonModi:
                // The selection is cleared and Select disabled until the player picks an entry.
                SetSelectItem(ItemType.eNone, null);
                btnSpecialMonsterModiSelect.interactable = false;
                // Refreshes owned units before the modification list is built from them.
                GC.RefreshHaveUnit();
                RefreshMonsterSpecialModiList();
                SettingUI(UIActionType.eMonsterSpeicalModiList, true);
                break;
            case ActionStoreKey.eRoomModi:
                SetSelectItem(ItemType.eNone, null);
                btnSpecialModiSelect.interactable = false;
                RefreshRoomSpecialModiList();
                SettingUI(UIActionType.eRoomSpecialModiList, true);
                break;
            case ActionStoreKey.eBuildPack:
                {
                    GC.SetRandomSeed(RandomKey.eActionStoreBuildPack, GC.GetInt(ValueKey.eStoreBuyBuild));
                    // Unlike the equipment and egg packs, the build pack selector is added at the
                    // end of the queue.
                    GC.listCardSelector.Add("eRoom,3");
                    SettingUI(UIActionType.eCardSelector, true);
                }
                break;
            case ActionStoreKey.eEgg:
                GC.SetRandomSeed(RandomKey.eActionStoreEgg, GC.GetInt(ValueKey.eStoreBuyEgg));
                if (GC.listCardSelector.Count == 0)
                    GC.listCardSelector.Add("eCulture,3");
                else
                    GC.listCardSelector.Insert(0, "eCulture,3");
                SettingUI(UIActionType.eCardSelector, true);
                break;
            case ActionStoreKey.eMonCompose:
                {
                    listComposeMon.Clear();
                    // Once compose is finished, the monster set UI opens instead of the compose
                    // list.
                    if (GC.current.bFinishMonsterCompose) {
                        SettingUI(UIActionType.eMonsterSet, true);
                    } else {
                        SettingUI(UIActionType.eMonsterCompose, true);
                        InitMonsterComposeList();
                    }
                }
                break;
            case ActionStoreKey.eMWCompose:
                {
                    // The compose list is cleared first, so the top text shows 0 of 2 chosen when
                    // [V1] and [V2] are filled in.
                    listComposeMon.Clear();
                    SettingUI(UIActionType.eCompareAndList, true);
                    InitCompareList(CardCmd.eUnitDetail, GC.current.dataMW, CardCmd.eMWComposeItem);
                    SetTopDesc(true, BData.GetStrings("UI0155").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2.ToString()));
                }
                    break;
        }
    }

    public void InitEquipmentChangeUI(PlayerMonsterData dataTooltip = null)
    {
        // Every candidate card is hidden and both slots emptied before redrawing from
        // dataEquipChangeMonster.
        for (int i = 0; i < listEquipChangeList.Count; i++)
        {
            listEquipChangeList[i].gameObject.SetActive(false);
        }
        itemEquipChangeFirst.gameObject.SetActive(false);
        itemEquipChangeSecond.gameObject.SetActive(false);
        // The slots show the first and second chosen units, marked as clicked; the tooltip opens
        // only for the unit just added.
        if (dataEquipChangeMonster.Count >= 1)
        {
            itemEquipChangeFirst.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[0]);
            itemEquipChangeFirst.isClick = true;
            if (dataTooltip == dataEquipChangeMonster[0])
                itemEquipChangeFirst.ShowTooltip();
        }
        if (dataEquipChangeMonster.Count >= 2)
        {
            itemEquipChangeSecond.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[1]);
            itemEquipChangeSecond.isClick = true;
            if (dataTooltip == dataEquipChangeMonster[1])
                itemEquipChangeSecond.ShowTooltip();
        }

        // Candidates are dataMW plus the monsters from GetPlayerMonsterList(false).
        List<PlayerMonsterData> listAll = new List<PlayerMonsterData>();
        listAll.Add(GC.current.dataMW);
        listAll.AddRange(GC.GetPlayerMonsterList(false));

        for (int i = 0; i < listAll.Count; i++)
        {
            // Units already in a slot are not offered again.
            if (dataEquipChangeMonster.Contains(listAll[i]))
                continue;
            ScrollItemCard item = itemEquipChange;
            item.InitUnitCard(CardCmd.eEquipChangeItem, listAll[i]);
            item.isClick = false;
        }

        // The list's left edge moves past the last filled slot, for example with offsetMax.x 200
        // it becomes 210 with two slots and 220 with one, and 0 with none.
        if (itemEquipChangeSecond.gameObject.activeSelf)
        {
            rtEquipChangeList.offsetMin = new Vector2(itemEquipChangeSecond.rtTransform.offsetMax.x * 1.05f, rtEquipChangeList.offsetMin.y);
        }
        else if (itemEquipChangeFirst.gameObject.activeSelf)
        {
            rtEquipChangeList.offsetMin = new Vector2(itemEquipChangeFirst.rtTransform.offsetMax.x * 1.1f, rtEquipChangeList.offsetMin.y);
        }
        else
        {
            rtEquipChangeList.offsetMin = new Vector2(0, rtEquipChangeList.offsetMin.y);
        }

        // The scroll pick area keeps the same left edge as the list.
        rtEquipChangeListScrollPick.offsetMin = rtEquipChangeList.offsetMin;
        // Select appears only when exactly two units are chosen.
        goEquipChangeSelect.SetActive(dataEquipChangeMonster.Count == 2);
        eNowSceneTypeSub = SceneType.eNone;
    }

    public bool SelectEquipmentChangeUnit(PlayerMonsterData data)
    {
        // Refuses a third unit and returns false; a repeated unit is not added again, but the UI
        // still redraws and true is returned.
        if (dataEquipChangeMonster.Count >= 2)
            return false;

        if(!dataEquipChangeMonster.Contains(data))
        {
            dataEquipChangeMonster.Add(data);
        }
        InitEquipmentChangeUI(data);
        return true;
    }

    public void RemoveEquipmentChangeUnit(ScrollItemCard item)
    {
        // Removes the unit shown on the clicked slot card and redraws with no tooltip.
        dataEquipChangeMonster.Remove(item.dataPlayerMonster);
        InitEquipmentChangeUI();
    }
}
