using CALMENO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    public TaskKey eBattleKind;

    // Header Topbar Skip == "UI0100" 
    public Text textBuildSkip;

    [Header("Setting UI")]
    public GameObject goUIBattle;
    public GameObject goUICardSelect;
    public GameObject goUIPlayerCardList;
    public GameObject goUIDealerStore;
    public GameObject goUIActionEvent;
    public GameObject goUIMonsterSet;
    public GameObject goUIDungeonSet;
    public GameObject goUIBattleResult;
    public GameObject goUIQuest;
    public GameObject goUITopbarMonView;
    public GameObject goUIMWCompose;
    public GameObject goUIRoomSpecialModiList;
    public GameObject goUIRoomSpecialModi;
    public GameObject goUIMonsterSpecialModiList;
    public GameObject goUIMonsterSpecialModi;
    public GameObject goUIMonsterList;
    public GameObject goUIMonsterComposeList;
    public GameObject goUIChoiceMonCompose;
    public GameObject goUIUnitSkillChange;
    public GameObject goUIRoomExchange;
    public GameObject goUIHeroUpgrade;
    public GameObject goUIRoomUpgrade;
    public GameObject goUIMonsterSale;
    public GameObject goUIFreeSelectItem;
    public GameObject goUIMiniMap;
    public GameObject goUITorture;
    public GameObject goUIDarkDealer;
    public GameObject goUIDarkDealerMain;
    public GameObject goAttend;
    public GameObject goUIEquipmentChange;
    public GameObject goUIEquipmentSale;
    Dictionary<GameObject, bool> dictUIActive;

    public GameObject goMenuTitle;
    public GameObject goTopDesc;
    public GameObject goMiddleDesc;
    public GameObject goTopWorldDesc;

    public SortMgr mgrSortEquipmentSale;

    PlayerTortureData dataTempTorture;
    int nTortureProcessIdx;
    public ScrollRect srMiniMap;
    public GameObject goFreeSelectDetail;
    public SortMgr mgrSortMonsterSale;
    [Header("Room Upgrade")]
    public Text textRoomUpgradeBack;
    public GameObject goRoomUpgradeConfirm;
    public GameObject goRoomUpgradeBack;

    [Header("DungeonSet")]
    public ScrollItemCard itemDungeonChn;
    public ScrollItemCard itemDungeonUpg;
    public ScrollItemCard itemDungeonSet;
    public Button btnDungeonChn;
    public Button btnDungeonUpg;
    public Button btnDungeonSet;

    [Header("Topbar Mon View")]
    public List<ScrollItemCard> listTopbarMonViewItem;

    [Header("TopBarIcons")]
    public Button btnTopBarActionCard;
    public Button btnTopBarDungeon;
    public GraphicRaycaster grTopbar;

    public GameObject goEventSelectForDEV;

    [Header("ActionEvent")]
    public List<EventDistItem> listEventItem;
    public GridLayoutGroup glgCardSelect;
    public Button btnActionStoreSelect;

    [Header("RoomBuild")]
    public ScrollItemCard itemLeftCard;
    public ScrollItemCard itemRightCard;
    [HideInInspector]
    public bool bMWAutoAtk;

    // 엔드보스 파트
    public GameObject goEndBossBattle;

    public List<PowerElt> listPower;

    // 일차
    public GameObject goDay;
    public Text textDay;

    // actionTreeCanvas
    public ActionTreeCanvas actionTreeCanvas;
    public SortMgr mgrSortMonsterSet;
    public Coroutine crShowCardSelect;
    Coroutine crMainPanel;
    EventKey[] aryNextEventKeys;
    bool isInitEvent = false;
    public ActionCard selectActionCard;
    ScrollItemActionStore itemSpecialModiStore;
    ScrollItemActionStore itemSpecialMonModiStore;

    [Header("Tutorial")]
    public GameObject goTutorial;
    public GameObject goTutorialButton;
    TutorialKinds nowTutorialKind;
    float miniMapPos = 1;
    public bool CheckSpecialModiAble(short sID, Dictionary<short, List<long>> dictHaveUnit)
    {
        if (dictHaveUnit.ContainsKey(sID))
        {
            List<long> v = dictHaveUnit[sID];
            if (v.Count > 0)
            {
                v.RemoveAt(0);
                dictHaveUnit[sID] = v;
            }

            if (v.Count == 0)
            {
                dictHaveUnit.Remove(sID);
            }
            return true;
        }
        return false;

    }

    public void AllUIViewOff()
    {
        if (dictUIActive == null)
        {
            dictUIActive = new Dictionary<GameObject, bool>();
            dictUIActive.Add(goUIBattle, false);
            dictUIActive.Add(actionTreeCanvas.gameObject, false);
            dictUIActive.Add(goUICardSelect, false);
            dictUIActive.Add(goUIPlayerCardList, false);
            dictUIActive.Add(goUIDealerStore, false);
            dictUIActive.Add(goUIActionEvent, false);
            dictUIActive.Add(goUIMonsterSet, false);
            dictUIActive.Add(goUIDungeonSet, false);
            dictUIActive.Add(itemLeftCard.gameObject, false);
            dictUIActive.Add(itemRightCard.gameObject, false);
            dictUIActive.Add(goUIBattleResult, false);
            dictUIActive.Add(goUIQuest, false);
            dictUIActive.Add(goMenuTitle, false);
            dictUIActive.Add(goTopDesc, false);
            dictUIActive.Add(goMiddleDesc, false);
            dictUIActive.Add(goUITopbarMonView, false);
            dictUIActive.Add(goUIMWCompose, false);
            dictUIActive.Add(goUIMonsterList, false);
            dictUIActive.Add(goUIRoomSpecialModiList, false);
            dictUIActive.Add(goUIRoomSpecialModi, false);
            dictUIActive.Add(goUIMonsterComposeList, false);
            dictUIActive.Add(goUIMonsterSpecialModiList, false);
            dictUIActive.Add(goUIMonsterSpecialModi, false);
            dictUIActive.Add(goTutorial, false);
            dictUIActive.Add(goTutorialButton, false);
            dictUIActive.Add(goUIChoiceMonCompose, false);
            dictUIActive.Add(goUIUnitSkillChange, false);
            dictUIActive.Add(goUIRoomExchange, false);
            dictUIActive.Add(goUIHeroUpgrade, false);
            dictUIActive.Add(goUIRoomUpgrade, false);
            dictUIActive.Add(goUIMonsterSale, false);
            dictUIActive.Add(goUIFreeSelectItem, false);
            dictUIActive.Add(goFreeSelectDetail, false);
            dictUIActive.Add(goUIMiniMap, false);
            dictUIActive.Add(goUITorture, false);
            dictUIActive.Add(goUIDarkDealer, false);
            dictUIActive.Add(goUIDarkDealerMain, false);
            dictUIActive.Add(goAttend, false);
            dictUIActive.Add(goUIEquipmentChange, false);
            dictUIActive.Add(goUIEquipmentSale, false);
            dictUIActive.Add(goTopWorldDesc, false);
            dictUIActive.Add(goEventSelectForDEV, false);
        }
        List<GameObject> listUI = new List<GameObject>(dictUIActive.Keys);
        for (int i = 0; i < listUI.Count; i++)
        {
            if (listUI[i] == null) continue;
            listUI[i].SetActive(false);
        }
        actionTreeCanvas.actionTreertTransform.localPosition = Vector3.zero;
        selectActionCard.gameObject.SetActive(false);
    }

    public IEnumerator WaitAndSettingUI(float fWait, UIActionType eType, PlayerAreaData _dataRoom = null, bool bSound = true)
    {
        yield return new WaitForSeconds(fWait);
        if (_dataRoom != null)
        {
            GC.listDungeonSetData.Add(_dataRoom);
        }
        SettingUI(eType, bSound);
    }

    public void WaitAndActionEnter(float fWait, string strCmd, PlayerAreaData dataArea = null, bool bShutPlay = true)
    {
        StartCoroutine(WaitAndAction(fWait, strCmd, dataArea, bShutPlay));
    }

    public IEnumerator WaitAndAction(float fWait, string strCmd, PlayerAreaData dataArea = null, bool bShutPlay = true)
    {
        yield return new WaitForSeconds(fWait);
        switch (strCmd)
        {
            case "NextScene":
                NextScene(bShutPlay);
                break;
            case "RemoveRoom":
                if (dataArea == null)
                    break;
                ShowDisappearRoom(dataArea);
                break;
        }
    }

    public void SettingUI(UIActionType eType, bool bSound = true, string strFixText = "")
    {
        grTopbar.enabled = true;
        AllUIViewOff();
        GC.eDungeonUIType = eType;


        if (GC.nGold < 0)
        {
            GC.SetVIP(true);
        }
        if (GC.uSoul < 0)
        {
            GC.SetVIP(true);
        }
        if (GC.nDay != (int)GC.nRefDay)
        {
            GC.SetVIP(true);
        }
        if (crShowCardSelect != null)
            StopCoroutine(crShowCardSelect);

        string strMusic = string.Empty;
        if (eType == UIActionType.eNone)
            return;

        if (eType != UIActionType.eBattle)
        {
            OnReadyPower(PowerKey.eNone);
        }

        switch (eType)
        {
            case UIActionType.eEquipmentSale:
                goUIEquipmentSale.SetActive(true);
                SetTopDesc(true, BData.GetStrings("ui_sale_equipment_desc"));
                mgrSortEquipmentSale.Init(mgrSortMonsterSale.listMonsterSortStan, SortMgr.SortType.eNone, "EquipmentSale");
                InitEquipmentSale();
                break;
            case UIActionType.eEquipmentChange:
                goUIEquipmentChange.SetActive(true);
                UIMgr.PlaySoundOneShot("DropScroll02");
                break;
            case UIActionType.eDarkDealer:
                goUIDarkDealerMain.SetActive(true);
                break;
            case UIActionType.eDarkDealerSub:
                goUIDarkDealer.SetActive(true);
                break;
            case UIActionType.eTorture:
                nTortureProcessIdx = 0;
                goUITorture.SetActive(true);
                dataTempTorture = new PlayerTortureData();
                InitTorture();
                break;
            case UIActionType.eMiniMap:
                srMiniMap.verticalNormalizedPosition = miniMapPos;
                goUIMiniMap.SetActive(true);
                break;
            case UIActionType.eFreeSelectItem:
                goUIFreeSelectItem.SetActive(true);
                break;
            case UIActionType.eMonsterSale:
                goUIMonsterSale.SetActive(true);
                SetTopDesc(true, BData.GetStrings("UI0331"));
                mgrSortMonsterSale.Init(mgrSortMonsterSale.listMonsterSortStan, SortMgr.SortType.eNone, "MonsterSale");
                InitMonsterSale();
                break;
            case UIActionType.eRoomUpgrade:
                goRoomUpgradeConfirm.SetActive(false);
                SetTopDesc(true, BData.GetStrings("UI0051"));
                textRoomUpgradeBack.text = strFixText;
                List<Room> listValue = new List<Room>(dictRoom.Values);
                for (int i = 0; i < listValue.Count; i++)
                {
                    listValue[i].scArea.srBuildChk.color = new Color(0.44705883f, 0f, 0f);

                    if (listValue[i].eRoom == RoomKey.eNone || BData.GetRoom(listValue[i].eRoom).eRoomType == RoomType.eShrine)
                        continue;

                    if (!GC.GetPlayerAreaData(listValue[i].scArea.uAreaUID).isUpgradable)
                    {
                        listValue[i].scArea.goBuildChk.SetActive(false);
                    }
                    else
                    {
                        listValue[i].scArea.goBuildChk.SetActive(true);
                    }
                }
                goRoomUpgradeBack.SetActive(true);
                goUIRoomUpgrade.SetActive(true);
                break;
            case UIActionType.eHeroUpgrade:
                SetTopDesc(true, BData.GetStrings("UI0306"));
                goUIHeroUpgrade.SetActive(true);
                break;
            case UIActionType.eRoomExchange:
                goUIRoomExchange.SetActive(true);
                break;
            case UIActionType.eUnitSkillChange:
                goUIUnitSkillChange.SetActive(true);
                break;
            case UIActionType.eMonsterSpeicalModi:
                goUIMonsterSpecialModi.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eMonsterSpeicalModi;
                if (PlayerPrefs.GetInt("TutorialMonsterSpeicalModi", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eMonsterSpeicalModi);
                    PlayerPrefs.SetInt("TutorialMonsterSpeicalModi", 1);
                }
                break;
            case UIActionType.eMonsterSpeicalModiList:
                goUIMonsterSpecialModiList.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eMonsterSpeicalModiList;
                if (PlayerPrefs.GetInt("TutorialMonsterSpeicalModiList", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eMonsterSpeicalModiList);
                    PlayerPrefs.SetInt("TutorialMonsterSpeicalModiList", 1);
                }
                break;
            case UIActionType.eRoomSpecialModi:
                goUIRoomSpecialModi.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eRoomSpecialModi;
                if (PlayerPrefs.GetInt("TutorialRoomSpecialModi", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eRoomSpecialModi);
                    PlayerPrefs.SetInt("TutorialRoomSpecialModi", 1);
                }
                break;
            case UIActionType.eRoomSpecialModiList:
                goUIRoomSpecialModiList.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eRoomSpecialModiList;
                if (PlayerPrefs.GetInt("TutorialRoomSpecialModiList", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eRoomSpecialModiList);
                    PlayerPrefs.SetInt("TutorialRoomSpecialModiList", 1);
                }
                break;
            case UIActionType.eCompareAndList:
                goUIMWCompose.SetActive(true);

                break;
            case UIActionType.eStartOption:
                strMusic = "bgm_event";
                goUIActionEvent.SetActive(true);
                break;
            case UIActionType.eQuest:
                goUIQuest.SetActive(true);
                SetMenuTitle(true, "UI0106");
                break;
            case UIActionType.eBattleResult:
                goUIBattleResult.SetActive(true);
                btnTopBarActionCard.interactable = true;
                btnTopBarDungeon.interactable = true;

                strMusic = "readyForBattle2";
                break;
            case UIActionType.eBattle:
                goUIBattle.SetActive(true);

                btnTopBarActionCard.interactable = false;
                btnTopBarDungeon.interactable = false;

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eBattle;
                if (PlayerPrefs.GetInt("TutorialBattle", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eBattle);
                    PlayerPrefs.SetInt("TutorialBattle", 1);
                }

                eBattleKind = GC.eBattleType;
#if !UNITY_ANDROID && !UNITY_IOS
                _uiCamera.orthographicSize = 225;
#endif

                if (GC.GetRandom(0, 1) == 0)
                {
                    strMusic = "battle03";
                }
                else
                {
                    strMusic = "battle04";
                }
                {
                    SetDay(true);
                }
                break;
            case UIActionType.eActionCardTree:
                goEventSelectForDEV.SetActive(false);
                strMusic = "intro";
                {
                    goDay.SetActive(true);
                    textDay.text = "D+" + GC.nDay.ToString("N0");
                    if (GC.nDifficult > 0 && GC.nRefDay >= 20 && GC.current.eNowWorld != WorldKey.eNone)
                    {
                        SetTopWorldDesc(true, BData.GetWorld(GC.current.eNowWorld).strName, BData.GetWorld(GC.current.eNowWorld).sprite);
                    }                    
                    else
                    {
                        SetTopWorldDesc(false);
                    }
                    {
                        actionTreeCanvas.gameObject.SetActive(true);
                    }
                    btnTopBarActionCard.interactable = true;
                    btnTopBarDungeon.interactable = true;

                    if (GC.current.listAttend.Count > 0 && GC.current.listAttend.Count < 14)
                    {
                        System.DateTime baseDateTime = GC.ConvertStringToDateTime((string)GC.current.listAttend[GC.current.listAttend.Count - 1]);
                        baseDateTime = GC.GetNextAttendDateTime(baseDateTime);
                        if (GC.dateServerTime >= baseDateTime)
                        {
                            goAttend.SetActive(true);
                        }
                        else
                        {
                            goAttend.SetActive(false);
                        }
                    }
                    if (GC.dictCompleteTorture.Count > 0)
                    {
                        PopupTorture popupTorture = AddPage("PopupTorture") as PopupTorture;
                        popupTorture.InitEnd(new List<PlayerTortureData>(GC.dictCompleteTorture.Values)[0]);
                    }

                    goTutorialButton.SetActive(true);
                    nowTutorialKind = TutorialKinds.eActionCard;
                    if (PlayerPrefs.GetInt("TutorialActionCard", 0) == 0)
                    {
                        ShowTutorial(TutorialKinds.eActionCard);
                        PlayerPrefs.SetInt("TutorialActionCard", 1);
                    }
                }
                break;
            case UIActionType.eCardSelector:
                goUICardSelect.SetActive(true);
                crShowCardSelect = StartCoroutine(ShowCardSelect());
                string[] aryCard = GC.listCardSelector[0].Split(',');
                int nCardCount = int.Parse(aryCard[1]);
                CardCmd eCardCmd = (CardCmd)System.Enum.Parse(typeof(CardCmd), aryCard[0]);
                if (GC.isPlayingChallenge(ChallengeBattleKey.eChoiceAB) && eCardCmd != CardCmd.eDungeon)
                {
                    nCardCount = 2;
                }
                InitSelector(eCardCmd, nCardCount);
                GC.listCardSelector.RemoveAt(0);

                break;
            case UIActionType.eMonsterSet:
                List<SortMgr.SortType> listSort = new List<SortMgr.SortType>();
                listSort.AddRange(mgrSortMonsterSet.listMonsterSortStan);
                mgrSortMonsterSet.Init(listSort, SortMgr.SortType.eNone, "MonsterSet");
                nSelectBatchMonsterPos = 0;
                GC.bDungeonSetToMonSet = false;

                goUIMonsterSet.SetActive(true);
                strMusic = "readyForBattle2";

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eMonsterSet;
                if (PlayerPrefs.GetInt("TutorialMonsterSet", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eMonsterSet);
                    PlayerPrefs.SetInt("TutorialMonsterSet", 1);
                }

                SetTopDesc(true, BData.GetStrings("UI0039"));
                RefreshBatchMonsterListSort();
                break;
            case UIActionType.eActionDealer:
                SetTopDesc(true, BData.GetStrings("UI0180"));
                goUIDealerStore.SetActive(true);

                btnActionStoreSelect.gameObject.SetActive(false);
                if (itemSpecialModiStore != null)
                {
                    itemSpecialModiStore.Refresh();
                }
                if (itemSpecialMonModiStore != null)
                {
                    itemSpecialMonModiStore.Refresh();
                }
                break;
            case UIActionType.eDungeonSet:
                strMusic = "readyForBattle2";

                goUIDungeonSet.SetActive(true);

                btnDungeonSet.gameObject.SetActive(false);
                btnDungeonUpg.gameObject.SetActive(false);
                btnDungeonChn.gameObject.SetActive(false);

                itemDungeonSet.gameObject.SetActive(false);
                itemDungeonUpg.gameObject.SetActive(false);
                itemDungeonChn.gameObject.SetActive(false);
                
                itemLeftCard.gameObject.SetActive(false);
                itemRightCard.gameObject.SetActive(false);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eDungeonSet;
                if (PlayerPrefs.GetInt("TutorialDungeonSet", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eDungeonSet);
                    PlayerPrefs.SetInt("TutorialDungeonSet", 1);
                }

                textBuildSkip.text = BData.GetStrings("UI0100");
                if (GC.listDungeonSetData.Count > 0)
                {
                    SettingLeftCard(ItemType.eRoom, GC.listDungeonSetData[0]);
                }

                break;
            case UIActionType.eActionEvent:
                btnTopBarActionCard.interactable = true;
                btnTopBarDungeon.interactable = true;

                strMusic = "bgm_event";
                goUIActionEvent.SetActive(true);
                break;
            case UIActionType.eViewCardList:
                goUIPlayerCardList.SetActive(true);
                break;
            case UIActionType.eEndBossBattle:
                goUIBattle.SetActive(true);
                goEndBossBattle.SetActive(true);

                strMusic = "boss_battle";
                eBattleKind = TaskKey.eBossBattle;

                StartCoroutine(EndBossBattle(1.5f));
                break;
            case UIActionType.eTopbarViewCard:
                goUIMonsterList.SetActive(true);
                break;
            case UIActionType.eMonsterCompose:
                goUIMonsterComposeList.SetActive(true);
                break;
        }
        if (strMusic.Length > 0)
        {
            if (bSound == true)
            {
                UIMgr.PlayMusic(strMusic);
            }
        }
    }
    public void ShowMainPanel(RectTransform rtPanel)
    {
        if (crMainPanel != null)
        {
            StopCoroutine(crMainPanel);
        }
        crMainPanel = StartCoroutine(StartShowMainPanel(rtPanel));
    }
    IEnumerator StartShowMainPanel(RectTransform rtPanel)
    {
        CanvasGroup cg = ((Transform)rtPanel).GetComponent<CanvasGroup>();
        if (cg == null) cg = ((Transform)rtPanel).gameObject.AddComponent<CanvasGroup>();
        cg.alpha = 0;
        float fTime = 0;
        float fRate = 0;
        while (fTime < 1)
        {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime, 0, 1);
            fRate = Easing.Exponential.Out(fTime);
            rtPanel.anchoredPosition = new Vector2(0f, -100f + (100f * fRate));
            cg.alpha = fRate;
            yield return null;
        }
    }
    IEnumerator ShowAnyButton(RectTransform rtButton, float fStartX, float fMoveX, float fStartY, float fMoveY, float fSpeed)
    {

        float fTime = 0;
        float fRate = 0;
        while (fTime < 1)
        {
            fTime = Mathf.Clamp(fTime + (Time.unscaledDeltaTime * fSpeed), 0, 1);
            fRate = Easing.Exponential.Out(fTime);
            rtButton.anchoredPosition = new Vector2(fStartX + fMoveX, fStartY + fMoveY);
            yield return null;
        }
    }

    ScrollItemCard GetTopbarMonViewListItem()
    {
        ScrollItemCard itemResult = null;
        for (int i = 0; i < listTopbarMonViewItem.Count; i++)
        {
            if (listTopbarMonViewItem[i].gameObject.activeSelf == false)
            {
                return listTopbarMonViewItem[i];
            }
        }
        GameObject goItem = (GameObject)Instantiate(listTopbarMonViewItem[0].gameObject);
        RectTransform rectItem = goItem.transform as RectTransform;
        rectItem.SetParent(listTopbarMonViewItem[0].transform.parent, false);
        rectItem.localScale = Vector2.one;
        rectItem.localPosition = listTopbarMonViewItem[0].transform.localPosition;

        itemResult = goItem.GetComponent<ScrollItemCard>();
        listTopbarMonViewItem.Add(itemResult);

        return itemResult;
    }

    IEnumerator ShowCardSelect()
    {
        Vector2 vSpacing = new Vector2(0, 0);
        float fTime = 0;
        float fRate = 0;
        while (true)
        {
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * 1f);
            fRate = Easing.Exponential.Out(fTime);
            vSpacing.x = 35 * fRate;
            glgCardSelect.spacing = vSpacing;

            if (fTime >= 1f)
            {
                break;
            }
            yield return null;
        }
    }

    public void RefreshPowerAuto(PowerKey eKey)
    {
        GC.eLastPower = eLastClickPower = eKey;
        for (int i = 0; i < listPower.Count; i++)
        {
            if (listPower[i].gameObject.activeSelf == false || listPower[i].gameObject.activeInHierarchy == false) continue;

            listPower[i].SetAuto(bMWAutoAtk && listPower[i].eID == eLastClickPower);
        }
    }

    public void RefreshPower()
    {
        MawangData dataMW = BData.GetMawang(GC.current.eMawang);
        for (int i = 0; i < listPower.Count; i++)
        {
            listPower[i].gameObject.SetActive(i < dataMW.listPower.Count);
            if (i < dataMW.listPower.Count == true)
            {
                if (GC.GetMWRebirthData(dataMW.eID).nRebirthLv >= BData.GetPower(dataMW.listPower[i]).nMinLevel)
                {
                    listPower[i].SetPower(dataMW.listPower[i]);
                }
                else
                {
                    listPower[i].gameObject.SetActive(false);
                }
            }
        }

        RectTransform gotf = listPower[0].gameObject.transform as RectTransform;
        if (dataMW.listPower.Count == 1)
        {
            gotf.anchoredPosition = new Vector2(-90f, 0);
        }
        else
        {
            gotf.anchoredPosition = new Vector2(-20f, 0);
        }
    }

    // 또 선택하는 상황
    public void ReturnToDungeonCardSelector()
    {
        SettingLeftCard(ItemType.eRoom, null);
        SettingRightCard(ItemType.eRoom, null);

        if (!bDarkDealerEnd)
        {
            SettingUI(UIActionType.eDarkDealer);
            SetDarkDealerAction();
        }
        else
        {
            int nRoomRandomIndex = 3;
            GC.listCardSelector.Clear();
            GC.listCardSelector.Add("eDungeon," + nRoomRandomIndex);
            SettingUI(UIActionType.eCardSelector);
        }
        PlaySoundOneShot("Pickup&Clicks114_btClick");
    }

    #region ### ActionEvent ###
    EventDistItem GetActionEventItem()
    {
        for (int i = 0; i < listEventItem.Count; i++)
        {
            if (!listEventItem[i].goItem.activeSelf)
            {
                return listEventItem[i];
            }
        }

        GameObject goItem = (GameObject)Instantiate(listEventItem[0].gameObject);
        RectTransform rectItem = goItem.transform as RectTransform;
        rectItem.SetParent(listEventItem[0].transform.parent);
        rectItem.transform.localPosition = Vector2.zero;
        rectItem.transform.localScale = Vector2.one;

        EventDistItem itemResult = goItem.GetComponent<EventDistItem>();
        listEventItem.Add(itemResult);

        return itemResult;
    }

    public void OnSelectEventDist(EventKey[] _eSubDist, string[] _aryCmd)
    {
        for (int i = 0; i < listEventItem.Count; i++)
        {
            if (listEventItem[i].gameObject.activeSelf)
            {
                listEventItem[i].btnDist.interactable = false;
            }
        }
        aryNextEventKeys = _eSubDist;
        eNextEventKey = aryNextEventKeys[0];

        if (_aryCmd != null)
        {
            listAfterEventCmd = new List<string>(_aryCmd);
        }
        isInitEvent = false;
        NextScene();
    }
    #endregion
}
