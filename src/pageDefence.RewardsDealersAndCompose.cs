using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageDefence : UIMgr 
{
    /// <summary>
    /// Hands out a pooled monster item: the first one whose GameObject is inactive is returned as
    /// it is, still inactive. Only when every pooled item is active is a new one cloned.
    /// listBatchMonItem must hold at least one item, because element 0 is the template.
    /// </summary>
    ScrollItemPlayerMonster GetBatchMon()
    {
        ScrollItemPlayerMonster item = null;

        for (int i = 0; i < listBatchMonItem.Count; i++)
        {
            if (listBatchMonItem[i].gameObject.activeSelf == false)
            {
                return listBatchMonItem[i];
            }
        }

        // Element 0 is active at this point, since no inactive item was found, so the clone
        // Instantiate returns starts active too.
        GameObject go  = Instantiate<GameObject>(listBatchMonItem[0].gameObject);
        RectTransform rectTran = go.transform as RectTransform;
        // worldPositionStays is false, so the clone keeps its local layout values under the shared
        // parent. Copying element 0's localPosition then stacks it on the template.
        rectTran.SetParent(listBatchMonItem[0].transform.parent , false);
        rectTran.localScale = Vector2.one;
        rectTran.localPosition = listBatchMonItem[0].transform.localPosition;
        
        item = go.GetComponent<ScrollItemPlayerMonster>();
        // The clone joins the pool, so later calls can reuse it once it has been deactivated.
        listBatchMonItem.Add(item);

        return item;
    }

    public void SetRandomEgg()
    {
        // Deals nCardSelectCnt identical egg cards. Each one takes its name, title and description
        // from egg entry 1 and uses the "MonsterDeck" sprite.
        for (int i = 0; i < nCardSelectCnt; i++)
        {
            GetCardSelectItem().InitSimpleCard(CardCmd.eEgg, BData.GetEgg(1).strName, BData.GetEgg(1).strName, BData.GetEgg(1).strDesc, ResourceMgr.GetEtcSprite("MonsterDeck"), GC.vBuildDeckCardSize, 1f);
        }
    }

    public void SetRandomRelic(CardCmd eCmd)
    {
        // A command other than eRelic or eRareRelic leaves this list empty, so the loop returns
        // before dealing any card.
        List<RelicKey> listrandomRlic = new List<RelicKey>();

        if (eCmd == CardCmd.eRelic)
        {
            listrandomRlic = GC.listRandomRelic;
        }
        else if (eCmd == CardCmd.eRareRelic)
        {
            listrandomRlic = GC.listRandomBossRelic;
        }

        // Deals from the front of the chosen list and stops early when it runs out. A short list
        // therefore yields fewer than nCardSelectCnt cards. Every card is initialised as eRelic,
        // even when it comes from the boss relic list.
        for (int i = 0; i < nCardSelectCnt; i++)
        {
            if (listrandomRlic.Count < 1)
            {
                return;
            }

            GetCardSelectItem().InitRelicCard(CardCmd.eRelic, listrandomRlic[0]);
            listrandomRlic.RemoveAt(0);
        }
    }

    public void SetRandomRoomCard()
    {
        // GC.listRandomRoom builds a new offer of up to five rooms on each read; the rooms dealt
        // here are taken from this one.
        List<RoomKey> listRandomRoom = GC.listRandomRoom;

        // Each card wraps a fresh player room made by GC.GetNewPlayerRoom from the key at the
        // front of the offer. The key is then dropped, so no key is dealt twice in one call.
        for (int i = 0; i < nCardSelectCnt; i++)
        {
            if (listRandomRoom.Count < 1)
            {
                return;
            }
            GetCardSelectItem().InitRoomCard(CardCmd.eRoom, GC.GetNewPlayerRoom(listRandomRoom[0]));
            listRandomRoom.RemoveAt(0);
        }
    }

    public void SetRandomBattleReward()
    {
        // Builds a pool of reward kinds in which repeated entries act as weights. With neither
        // world flag set and the prison not full, the pool holds 4 eRoom, 3 eEgg and one each of
        // eMonCompose, eMWCompose, eEquipment, eBook and ePrisoner: 12 entries. The first draw is
        // therefore a room with odds 4/12 and an egg with odds 3/12.
        List<RoomKey> listRandomRoom                        = new List<RoomKey>();
        List<CardCmd> listRandomPrice                       = new List<CardCmd>();

        // When this world flag is set, no eRoom entries are added and listRandomRoom stays empty.
        if(!GC.CheckPlayerWorld(WorldKey.eZeroBattleRoom))
        {
            listRandomPrice.Add(CardCmd.eRoom);
            listRandomPrice.Add(CardCmd.eRoom);

            listRandomPrice.Add(CardCmd.eRoom);
            listRandomPrice.Add(CardCmd.eRoom);

            listRandomRoom = GC.listRandomRoom;
        }

        if(!GC.CheckPlayerWorld(WorldKey.eZeroBattleEgg))
        {
            listRandomPrice.Add(CardCmd.eEgg);
            listRandomPrice.Add(CardCmd.eEgg);
            listRandomPrice.Add(CardCmd.eEgg);
        }

        listRandomPrice.Add(CardCmd.eMonCompose);
        listRandomPrice.Add(CardCmd.eMWCompose);

        listRandomPrice.Add(CardCmd.eEquipment);
        listRandomPrice.Add(CardCmd.eBook);
        if (bFullPrison == false)
        {
            listRandomPrice.Add(CardCmd.ePrisoner);
        }
        // The book list is read once, and picked books are removed from this reference, so one
        // deal never shows the same book twice.
        List<BookKey> listRandomBook = GC.listRandomBook;

        // Prisoners are picked from a sorted copy, which leaves listTempPrisoner itself in its
        // original order.
        List<short> listTempPrisoner2 = new List<short>();
        listTempPrisoner2.AddRange(listTempPrisoner);
        listTempPrisoner2.Sort();

        // Kinds with nothing to offer are withdrawn before the first draw, so eBook and eRoom can
        // only be drawn while they have stock.
        if(listRandomBook.Count == 0)
        {
            listRandomPrice.Remove(CardCmd.eBook);
        }

        if(listRandomRoom.Count == 0)
        {
            listRandomPrice.RemoveAll(c => c == CardCmd.eRoom);
        }

        for (int i = 0; i < nCardSelectCnt; i++)
        {
            // Every draw is weighted by how many entries of each kind are still in the pool.
            CardCmd card = listRandomPrice[GC.GetRandom(0, listRandomPrice.Count)];

            switch(card)
            {
                case CardCmd.ePrisoner:
                    short sprisoner = listTempPrisoner2[GC.GetRandom(0,listTempPrisoner2.Count)];
                    GetCardSelectItem().InitPrisonerCard(card, sprisoner);

                    // The single prisoner entry is removed here. The Remove at the end of the loop
                    // then finds nothing more to drop, so at most one prisoner card is dealt.
                    listRandomPrice.Remove(CardCmd.ePrisoner);
                    break;
                case CardCmd.eRoom:
                    // Each room dealt is taken from this deal's offer. Four eRoom entries allow up
                    // to four room cards, and eRoom is withdrawn once the offer runs dry.
                    GetCardSelectItem().InitRoomCard(card, GC.GetNewPlayerRoom(listRandomRoom[0]));
                    listRandomRoom.RemoveAt(0);
                    if(listRandomRoom.Count == 0)
                    {
                        listRandomPrice.RemoveAll(c => c == CardCmd.eRoom);
                    }
                    break;
                case CardCmd.eEgg:
                    GetCardSelectItem().InitSimpleCard(card, BData.GetEgg(1).strName, BData.GetEgg(1).strName, BData.GetEgg(1).strDesc, ResourceMgr.GetEtcSprite("MonsterDeck"), GC.vBuildDeckCardSize, 1f);

                    // Every egg entry is dropped, so at most one egg card appears per deal. The
                    // three entries only raise its odds of being first.
                    while (listRandomPrice.Contains(card))
                    {
                        listRandomPrice.Remove(card);
                    }
                    break;
                case CardCmd.eMonCompose:
                    GetCardSelectItem().InitSimpleCard(card, BData.GetStrings("UI0144"), BData.GetStrings("UI0145"), BData.GetStrings("UI0146"), ResourceMgr.GetEtcSprite("MonCompose"), GC.vComposeCardSize, 1f);
                    break;
                case CardCmd.eMWCompose:
                    GetCardSelectItem().InitSimpleCard(card, BData.GetStrings("UI0152"), BData.GetStrings("UI0153"), BData.GetStrings("UI0154"), ResourceMgr.GetEtcSprite("MWLevelUpIcon"), GC.vComposeCardSize, 1f);
                    break;
                case CardCmd.eEquipment:
                    GetCardSelectItem().InitEquipmentCard(card, GC.CreateNewPlayerEquipment());
                    break;
                case CardCmd.eBook:
                    BookKey key = listRandomBook[GC.GetRandom(0, listRandomBook.Count)];
                    GetCardSelectItem().InitBookCard(card, key);

                    // The picked book is dropped from the list. eBook is withdrawn once no books
                    // are left.
                    if(listRandomBook.Contains(key))
                    {
                        listRandomBook.Remove(key);
                    }
                    if(listRandomBook.Count == 0)
                    {
                        listRandomPrice.Remove(CardCmd.eBook);
                    }
                    break;
                default:
                    break;
            }

            // Removes one entry of the drawn kind. Kinds with a single entry therefore appear at
            // most once, and each room drawn lowers the room weight by one. Example: after one
            // room from the 12-entry pool, 11 entries remain and 3 of them are eRoom.
            listRandomPrice.Remove(card);
        }

        // Holding this relic adds gold on every battle reward deal. The amount is
        // GC.GetRelicValue01 for the relic, cast to long.
        if(GC.CheckRelic(RelicKey.eUnknowRelic20))
        {
            AddGold((long)GC.GetRelicValue01(RelicKey.eUnknowRelic20));
        }
    }

    public void SetCultureMonster()
    {
        // Deals nCardSelectCnt culture cards, each showing a newly made monster from a random unit
        // id.
        for (int i = 0; i < nCardSelectCnt; i++)
        {
            short sID = GC.sRandomMonster;

            // With this relic, ids are redrawn until the unit type is eMonGirl. The loop ends only
            // when a read of GC.sRandomMonster yields such a unit. GC.InActiveRelic is then called
            // on the relic.
            if (GC.CheckRelic(RelicKey.eGirlPanties))
            {
                while (BData.GetUnit(sID).eUnitType != UnitType.eMonGirl)
                {
                    sID = GC.sRandomMonster;
                }

                GC.InActiveRelic(RelicKey.eGirlPanties);
            }

            UnitData ud = BData.GetUnit(sID);
            PlayerMonsterData pMonMini = GC.GetNewPlayerMonsterData(ud.sID, 0L, -1, null, -1L, true);
            // The preview monster is marked upgraded only when the eBiography relic is held.
            pMonMini.bUpgrade = GC.CheckRelic(RelicKey.eBiography);

            GetCardSelectItem().InitUnitCard(CardCmd.eCulture, pMonMini);
        }
    }

    void RemoveSelectItemCards()
    {

        // The tracking list is emptied first, so AllCardUnClick cannot reach the objects being
        // destroyed below.
        listCardSelectItem.Clear();

        // Passing true includes inactive children. Every descendant except the container itself is
        // destroyed, and Unity defers the actual destruction to the end of the frame.
        Transform[] tfs = glgCardSelect.GetComponentsInChildren<Transform>(true);
        if (tfs != null)
        {
            for (int i = 0; i < tfs.Length; i++)
            {
                if (tfs[i] != glgCardSelect.transform)
                {
                    Destroy(tfs[i].gameObject);
                }
            }
        }
    }

    
    public void SetDarkDealerAction()
    {
        // Clears the end flag that NextScene sets to true when it returns to the action tree, then
        // hides every dark dealer action card before setting up the next one.
        bDarkDealerEnd = false;

        for (int i =0; i < listDarkDealerActionCard.Count; i++)
        {
            listDarkDealerActionCard[i].gameObject.SetActive(false);
        }
        
        nextDarkDealerActionCard.InitActionCard(CardCmd.eConsciousness, BData.GetAction(TaskKey.eConsciousness), -1 , -1, -1, 1);

        nextDarkDealerActionCard.InitActionCard(CardCmd.eDecadence, BData.GetAction(TaskKey.eDecadence), -1, -1, -1, 1);
        nextDarkDealerActionCard.InitActionCard(CardCmd.eSacrifice, BData.GetAction(TaskKey.eSacrifice), -1, -1, -1, 1);
    }
    public void SetDungeonAction()
    {
        // Appends five fixed dungeon action cards to the selection grid in this order. Each call
        // creates a new card instance.
        GetDungeonCardItem().InitActionCard(CardCmd.eRest, BData.GetAction(TaskKey.eRest), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eRoomUpgrade, BData.GetAction(TaskKey.eRoomUpgrade), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eMonUpgrade, BData.GetAction(TaskKey.eMonUpgrade), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eReadBook, BData.GetAction(TaskKey.eReadBook), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eTorture, BData.GetAction(TaskKey.eTorture), -1, -1, -1, 1);

        // Room exchange becomes a sixth card only once that rebirth store item has been bought.
        if(GC.CheckBuyRebirthStoreItem(ValueKey.eRoomExchange))
        {
            GetDungeonCardItem().InitActionCard(CardCmd.eRoomExchange, BData.GetAction(TaskKey.eRoomExchange), -1, -1, -1, 1);
        }
    }
    /// <summary>
    /// Creates a new action card from the prefab on every call, with no pooling. It is parented
    /// under glgCardSelect and tracked in listCardSelectItem, so RemoveSelectItemCards destroys it
    /// later.
    /// </summary>
    ActionCard GetDungeonCardItem()
    {
        ActionCard ItemInfo = null;

        GameObject go = Instantiate(ResourceMgr.GetEtcPrefab("ActionCardItem"));
        RectTransform rectTran = go.transform as RectTransform;
        rectTran.SetParent(glgCardSelect.transform, false);
        rectTran.localScale = Vector2.one;

        ItemInfo = go.GetComponent<ActionCard>();

        listCardSelectItem.Add(go);
        return ItemInfo;
    }

    /// <summary>
    /// Same as GetDungeonCardItem but for the "CardItem" prefab. Both kinds of card share
    /// listCardSelectItem and the glgCardSelect grid.
    /// </summary>
    ScrollItemCard GetCardSelectItem()
    {
        ScrollItemCard ItemInfo = null;

        GameObject go = Instantiate(ResourceMgr.GetEtcPrefab("CardItem"));
        RectTransform rectTran = go.transform as RectTransform;
        rectTran.SetParent(glgCardSelect.transform, false);
        rectTran.localScale = Vector2.one;

        ItemInfo = go.GetComponent<ScrollItemCard>();

        listCardSelectItem.Add(go);
        return ItemInfo;
    }

    /// <summary>
    /// Resets selection across every card group on the page. Items that are inactive in the
    /// hierarchy are skipped.
    /// </summary>
    public void AllCardUnClick()
    {
        MWMonsterLists.OnUnClick();

        for (int i = 0; i < listCardSelectItem.Count; i++)
        {
            // listCardSelectItem also holds ActionCard objects from GetDungeonCardItem, so only
            // entries that carry a ScrollItemCard are reset here.
            if (listCardSelectItem[i].gameObject.activeInHierarchy && listCardSelectItem[i].GetComponent<ScrollItemCard>() != null)
            {
                listCardSelectItem[i].GetComponent<ScrollItemCard>().OnUnClick();
            }
        }

        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            if (listPlayerCardItem[i].gameObject.activeInHierarchy && listPlayerCardItem[i].isClick)
            {
                listPlayerCardItem[i].OnUnClick();
            }
        }
        for(int i = 0; i < listStoreCard.Count; i++)
        {
            if(listStoreCard[i].gameObject.activeInHierarchy && listStoreCard[i].isClick)
            {
                listStoreCard[i].OnUnClick();
            }
        }
        
        for (int i = 0; i < listTopbarMonViewItem.Count; i++)
        {
            if (listTopbarMonViewItem[i].gameObject.activeInHierarchy && listTopbarMonViewItem[i].isClick)
            {
                listTopbarMonViewItem[i].OnUnClick();
            }
        }


        for (int i = 0; i < listMonsterLists.Count; i++)
        {
            if (listMonsterLists[i].gameObject.activeInHierarchy && listMonsterLists[i].isClick)
            {
                listMonsterLists[i].OnUnClick();
            }
        }

        for (int i = 0; i < listMWComposeMon.Count; i++)
        {
            if (listMWComposeMon[i].gameObject.activeInHierarchy && listMWComposeMon[i].isClick)
            {
                listMWComposeMon[i].OnClick();
            }
        }

        for (int i = 0; i < listChoiceMonCom.Count; i++)
        {
            if (listChoiceMonCom[i].gameObject.activeInHierarchy && listChoiceMonCom[i].isClick)
            {
                listChoiceMonCom[i].OnUnClick();
            }
        }
    }

    public void StoreBuyEnd()
    {
        // Clearing both scene types sends NextScene to its default branch, unless card selectors
        // are still pending.
        eNowSceneTypeMain = SceneType.eNone;
        eNowSceneTypeSub = SceneType.eNone;
        NextScene(true);
    }

    public void NextSceneForEquipmentChange()
    {
        SetYesOrNo("NoneMonEquipChange", BData.GetStrings("ui_skip_mon_equip_change"), false);
    }

    /// <summary>
    /// Pending card selectors come first: while GC.listCardSelector has entries, only the card
    /// selector UI is shown. Otherwise NextScene returns without doing anything while an editing
    /// sub-scene is open. When neither applies, it dispatches on the main scene type.
    /// </summary>
    public void NextScene(bool bShutPlay = true)
    {
        if (GC.listCardSelector.Count == 0)
        {
            switch(eNowSceneTypeSub)
            {
                case SceneType.eMonsterEquipmentSetting:
                case SceneType.eMawangCompose:
                case SceneType.eMonsterCompose:
                case SceneType.eMonsterSkillChange:
                case SceneType.eMonsterLevelUp:
                case SceneType.eRoomLevelUp:
                case SceneType.eMonsterEquipmentChange:
                    return;
            }
            switch (eNowSceneTypeMain)
            {
                case SceneType.eEvent:
                {
                    //수행하지 못한 행동이 있다요?
                    if (listAfterEventCmd.Count > 0)
                    {
                        // nTempEventSuccess is recorded once, while it is still -1, and only for a
                        // reward of zero or more. The branch then follows the reward: 0 or below
                        // picks key 0, above 0 picks key 1. Example: a reward of 0 picks key 0 and
                        // stores 0 if nothing was stored yet. A reward of -1 picks key 0 and
                        // stores nothing. A reward of 3 picks key 1.
                        int nReward = CalcActionEvent(listAfterEventCmd.ToArray());

                        if (nTempEventSuccess == -1 && nReward > -1)
                        {
                            nTempEventSuccess = nReward;
                        }

                        eNextEventKey = nReward <= 0 ? aryNextEventKeys[0] : aryNextEventKeys[1];

                        if (bAfterCmdIsNotAction == false)
                        {
                            // Re-enters NextScene with the chosen key. When bAfterCmdIsNotAction
                            // is true, the page stays where it is instead.
                            NextScene();
                        }
                    }
                    else
                    {
                        SaveData();

                        // eNone ends the event chain. Clearing the main scene makes the recursive
                        // call fall through to the default branch.
                        if (eNextEventKey.Equals(EventKey.eNone))
                        {
                            eNowSceneTypeMain = SceneType.eNone;
                            NextScene();
                            return;
                        }

                        obj.bRefreshTopbar = true;
                        // The event is initialised only when isInitEvent is false. Otherwise the
                        // UI is reopened on the state that is already set up.
                        if(this.isInitEvent == false)
                        {
                            InitActionEvent(BData.GetEvent(eNextEventKey));
                        }
                        
                        SettingUI(UIActionType.eActionEvent, true);
                    }
                    break;
                }
                case SceneType.eStartOption:
                {
                    //수행하지 못한 행동이 있다요?
                    if (listAfterEventCmd.Count > 0)
                    {
                        int nReward = CalcActionEvent(listAfterEventCmd.ToArray());

                        if (nTempEventSuccess == -1 && nReward > -1)
                        {
                            nTempEventSuccess = nReward;
                        }

                        eNextEventKey = nReward <= 0 ? aryNextEventKeys[0] : aryNextEventKeys[1];

                        // Works like the event branch, but the page advances only while the
                        // dungeon UI type is still eStartOption.
                        if (bAfterCmdIsNotAction == false && GC.eDungeonUIType == UIActionType.eStartOption)
                        {
                            NextScene();
                        }
                    }
                    else
                    {
                        SaveData();

                        // The final start option switches the dungeon UI to the action card tree.
                        // It then loads the "2_Defence" scene after a delay with a black fade, and
                        // nothing else on this page runs.
                        if (eNextEventKey.Equals(EventKey.eStartOptionEnd))
                        {
                            eNowSceneTypeMain = SceneType.eNone;
                            GC.eDungeonUIType = UIActionType.eActionCardTree;
                            StartCoroutine(UIMgr.WaitAndChangeScene(1.1f, "2_Defence", 1f, 2f, Color.black));
                            return;
                        }

                        obj.bRefreshTopbar = true;

                        List<StartOptionData> dataStartOption = new List<StartOptionData>();
                        dataStartOption.Add(BData.GetStartOption(eNextEventKey));
                        InitStartOptionEvnet(dataStartOption);

                        // The batch room monster view is played only when batch particle areas
                        // exist.
                        if (listBatchParticleArea.Count > 0)
                        {
                            StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
                        }
                        

                        SettingUI(UIActionType.eStartOption, true);
                    }
                    break;
                }
                case SceneType.eDealers:
                    {
                        SettingUI(UIActionType.eActionDealer, true);
                        break;
                    }
                default:
                {
                    // Checked in priority order: unclaimed battle rewards first, then a boss
                    // battle that entered night, then monster set mode, and last the return to the
                    // action tree.
                    if (bBattleRewardEnd == false && GC.listBattleReward.Count > 0)
                    {
                        SettingUI(UIActionType.eBattleResult, true);
                    }
                    else
                    {
                        if (eBattleKind.Equals(TaskKey.eBossBattle) && bEnterNight)
                        {
                            SettingUI(UIActionType.eEndBossBattle, true);
                        }
                        else
                        {
                            if (GC.bDungeonSetToMonSet)
                            {
                                SettingUI(UIActionType.eMonsterSet, true);
                            }
                            else
                            {
                                eCardSelectCmd = CardCmd.eNone;

                                // Clears the record of the last action, store item and event
                                // before returning to the action tree.
                                GC.current.arrLastActionPoint = null;
                                GC.current.eLastActionStoreItem = ActionStoreKey.eNone;
                                GC.current.eLastActionEventKey = EventKey.eNone;

                                bDarkDealerEnd = true;

                                // 포로가 없을 때 포로 리스트 세팅
                                if (GC.nDungeonPrisoner == 0)
                                {
                                    GC.ResetPrisoner();
                                }

                                SaveData();

                                // When bShutPlay is false, both numeric shutter arguments are 0
                                // instead of 1.
                                Shutter.single.Fade("InitActionTree", 0f, (bShutPlay == true) ? 1 : 0, (bShutPlay == true) ? 1 : 0);
                            }
                        }
                    }
                }
                break;
            }
        }
        else
        {
            SettingUI(UIActionType.eCardSelector, true);
        }
    }

    public void GetRelic(RelicKey eKey)
    {
        // eNone grants nothing and just advances the page.
        if (eKey.Equals(RelicKey.eNone))
        {
            NextScene();
            return;
        }

        // A relic that is not marked bLoop and is already held is skipped, so it is not added
        // twice. eLifePotion bypasses this check and is added every time.
        if(eKey.Equals(RelicKey.eLifePotion) == false)
        {
            if (BData.GetRelic(eKey).bLoop == false)
            {
                if (GC.CheckRelic(eKey))
                {
                    NextScene();
                    return;
                }
            }
        }

        GC.AddRelic(eKey);

        UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

        // The value WaitAndSettingUIUnder returns is kept in crGetRelicAni, and bGetRelicAni marks
        // the relic animation as running.
        crGetRelicAni = WaitAndSettingUIUnder(0, 0.5f, 2f, 0.5f, true);
        bGetRelicAni = true;
    }

    public void OnClickMonCompose()
    {
        // Invalid materials leave everything unchanged, including the top description and the
        // sub-scene.
        if (!GC.CheckComposeMaterial(listComposeMon))
            return;

        SetTopDesc(false);
        
        GC.UnitCompose(listComposeMon);
        RefreshBatchMonster();
        // Clearing the sub-scene lifts the block at the top of NextScene that holds back an open
        // compose screen.
        eNowSceneTypeSub = SceneType.eNone;
        WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
    }
    /// <summary>
    /// Previews two outcomes, one with material 0 as the base and one with material 1. Both run on
    /// copies, so no player data changes here. At least two materials are needed.
    /// </summary>
    public void InitChoiceMonCompose(List<PlayerMonsterData> listMaterial)
    {
        SetTopDesc(true, BData.GetStrings("UI0264"));
        goUIChoiceMonCompose.SetActive(true);
        goUIMonsterComposeList.SetActive(false);
        btnChoiceConfirm.gameObject.SetActive(false);
        //합성하기 전 목록
        listChoiceMaterial = listMaterial;
        for(int i = 0; i < listChoiceMonCom.Count; i++)
        {
            listChoiceMonCom[i].gameObject.SetActive(false);
        }
        List<PlayerMonsterData> listSimul = new List<PlayerMonsterData>();
        for (int i = 0; i< listMaterial.Count; i++)
        {
            PlayerMonsterData pMon = listMaterial[i];
            listSimul.Add(pMon.copy);
        }
        // pd1 is copied before UnitNewCompose runs. The baseline stats therefore reflect the state
        // before composing, whatever that call does to listSimul[0].
        PlayerMonsterData pd1 = listSimul[0].copy;
        PlayerMonsterData newCompose01 = GC.UnitNewCompose(listSimul[0], listSimul);
        // Rate of the new experience against the experience needed at the new level and grade. It
        // falls back to 0 when either value is not positive, which avoids dividing by zero.
        // Example: 30 out of a need of 120 gives 0.25.
        float fNewExpRate01 = newCompose01.nNewExp > 0 && GC.CalcNeedExpMonster((int)newCompose01.nLevel, newCompose01.byGrade) > 0 ? (float)newCompose01.nNewExp / (float)GC.CalcNeedExpMonster((int)newCompose01.nLevel, newCompose01.byGrade) : (0);

        BattleStat baseStat01 = GC.CalcBaseStat(pd1.sID, pd1.bUpgrade, pd1.nUpgrade, false, false, (int)pd1.nLevel, pd1.byGrade, pd1.listSkill, pd1.dictLevelUp, pd1.listNewEquipment, 0L);
        BattleStat newStat01 = GC.CalcBaseStat(newCompose01.sID, newCompose01.bUpgrade, newCompose01.nUpgrade, false, false, (int)newCompose01.nLevel, newCompose01.byGrade, newCompose01.listSkill, newCompose01.dictLevelUp, newCompose01.listNewEquipment, 0L);
        
        PlayerMonsterData pd2 = listSimul[1].copy;
        PlayerMonsterData newCompose02 = GC.UnitNewCompose(listSimul[1], listSimul);
        float fNewExpRate02 = newCompose02.nNewExp > 0 && GC.CalcNeedExpMonster((int)newCompose02.nLevel, newCompose02.byGrade) > 0 ? (float)newCompose02.nNewExp / (float)GC.CalcNeedExpMonster((int)newCompose02.nLevel, newCompose02.byGrade) : (0);

        BattleStat baseStat02 = GC.CalcBaseStat(pd2.sID, pd2.bUpgrade, pd2.nUpgrade, false, false, (int)pd2.nLevel, pd2.byGrade, pd2.listSkill, pd2.dictLevelUp, pd2.listNewEquipment, 0L);
        BattleStat newStat02 = GC.CalcBaseStat(newCompose02.sID, newCompose02.bUpgrade, newCompose02.nUpgrade, false, false, (int)newCompose02.nLevel, newCompose02.byGrade, newCompose02.listSkill, newCompose02.dictLevelUp, newCompose02.listNewEquipment, 0L);

        // The card shows gains as differences truncated to int. Example: HP 250.7 against 200.2
        // gives (int)50.5 = 50. The level gain is the new level minus the old level.
        itemChoiceMonCom.InitUnitCard(CardCmd.eMonComposeChoice, pd1, null,  true, (int)newCompose01.nLevel - (int)pd1.nLevel, (int)(newStat01.fCalcHP - baseStat01.fCalcHP), (int)(newStat01.fCalcAtk - baseStat01.fCalcAtk), (int)(newStat01.fCalcDef - baseStat01.fCalcDef), fNewExpRate01, 1, null, newCompose01.listSkill);
        itemChoiceMonCom.InitUnitCard(CardCmd.eMonComposeChoice, pd2, null,  true, (int)newCompose02.nLevel - (int)pd2.nLevel, (int)(newStat02.fCalcHP - baseStat02.fCalcHP), (int)(newStat02.fCalcAtk - baseStat02.fCalcAtk), (int)(newStat02.fCalcDef - baseStat02.fCalcDef), fNewExpRate02, 1, null, newCompose02.listSkill);
        itemChoiceMonCom.InitMonComposeCard(CardCmd.eMonComposeChoice);
    }
    public void SelectMonComposeChoice(PlayerMonsterData data, bool bClick)
    {
        // The chosen base is stored, and the confirm button shows only while bClick is true.
        dataChoiceMon = data;
        btnChoiceConfirm.gameObject.SetActive(bClick);
    }
    public void OnChoiceMonCompose()
    {
        SetTopDesc(false);

        // With no base chosen, this is the same plain compose that OnClickMonCompose performs.
        if (dataChoiceMon == null)
        {
            if (!GC.CheckComposeMaterial(listChoiceMaterial))
                return;

            GC.UnitCompose(listChoiceMaterial);
        }
        else
        {
            //합성 선택
            List<PlayerMonsterData> listSimul = new List<PlayerMonsterData>();
            for (int i = 0; i < listChoiceMaterial.Count; i++)
            {
                PlayerMonsterData pMon = listChoiceMaterial[i];
                listSimul.Add(pMon.copy);
            }
            
            // The chosen monster becomes the base, and the rest is built from copies of the
            // materials. The result is added as a new player monster.
            PlayerMonsterData newCompose = GC.UnitNewCompose(dataChoiceMon, listSimul);
            GC.CreateNewPlayerMonster(newCompose);

            // The first two materials go to the combine display before the loop below removes
            // every material by uID.
            ShowCombineMonsters(new PlayerMonsterData[2] { listChoiceMaterial[0], listChoiceMaterial[1] }, newCompose);
            // 재료는 삭제
            for (int i = 0; i < listChoiceMaterial.Count; i++)
            {
                GC.RemovePlayerMonster(listChoiceMaterial[i].uID);
            }
        }
        eNowSceneTypeSub = SceneType.eNone;
        RefreshBatchMonster();
        WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
    }
    public void CancleMonComposeChoice()
    {
        goUIChoiceMonCompose.SetActive(false);
        // Clearing listComposeMon restarts material selection from nothing when the compose list
        // is rebuilt.
        listComposeMon.Clear();
        SettingUI(UIActionType.eMonsterCompose, true);
        InitMonsterComposeList();
    }

    #region 흑신상점 임시 구입 몬스터

    public void OnConsciousness(PlayerMonsterData data)
    {
        // The price check reads GC.uRefSoul. When it is short, a message is shown and nothing
        // changes.
        if (GC.uRefSoul < GC.GetConsciousnessPrice(data.sID))
        {
            SetMsg("ui_scarce_soul", true);
            return;
        }

        // The copy is taken before the monster is removed. It is used afterwards for the display
        // and for the grade tally.
        PlayerMonsterData copyMonster = data.copy;

        if(BData.GetUnit(data.sID).eUnitType == UnitType.eHeroFallen)
        {
            // Fallen hero ids map to equipment as sID - 20000 + 2000, for example 20015 becomes
            // 2015. Other units use 1000 + sID, for example 150 becomes 1150.
            GC.dataTempEquipment = GC.GetNewPlayerEquipmentData((short)((data.sID - 20000) + 2000));
        }
        else
        {
            GC.dataTempEquipment = GC.GetNewPlayerEquipmentData((short)(1000 + data.sID));
        }

        GC.RemovePlayerMonster(data.uID, true);

        GC.uSoul -= GC.GetConsciousnessPrice(data.sID);
        // Each converted monster adds its grade plus one to the tally, so grade 2 adds 3.
        GC.nTotalConsMonsterGrade += (copyMonster.byGrade + 1);

        ShowChangeMonsterToEquipment(copyMonster, GC.dataTempEquipment, true);
        SettingUI(UIActionType.eCompareAndList, true);
        InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet, true);

        SetTopDesc(true, BData.GetStrings("UI0157"));
        UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

        // The dark dealer selection is cleared once the conversion is shown.
        itemSelectDarkDealerItem = null;
        listSelectDarkDealerItem.Clear();
    }
    #endregion
}
