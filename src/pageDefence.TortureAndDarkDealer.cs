/*
 * Runs several parts of the defence page: picking a free reward, cycling sort orders, drawing the
 * task-tree mini map, claiming a battle-reward relic, the three-step torture setup and the dark
 * dealer's consciousness, decadence and sacrifice actions, plus the card animations they use. The
 * torture steps share nTortureProcessIdx and dataTempTorture, and each selection rebuilds the
 * current step through InitTorture. The dark dealer flow runs InitDarkDealer, then
 * SelectDarkDealerItem, then OnConfirmDarkDealerItem. These share eNowDarkDealerAction,
 * itemSelectDarkDealerItem and listSelectDarkDealerItem, which decide what the confirm button
 * does.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.Purchasing;


public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Grants the picked free item by its kind and switches the UI to the screen for that kind.
    /// With nothing picked, it only hides the detail panel. Kinds other than monster, room and
    /// equipment do nothing.
    /// </summary>
    public void GetFreeSelectItem()
    {
        if (itemSelectFreeItem == null)
        {
            goFreeSelectDetail.SetActive(false);
            return;
        }    

        switch(itemSelectFreeItem.DicKind)
        {
            case CALMENO.DicKinds.eMonster:
                GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(itemSelectFreeItem.unitData.sID), true);

                SettingUI(CALMENO.UIActionType.eMonsterSet);
                
                break;
            case CALMENO.DicKinds.eRoom:
                // The new room is only appended to the dungeon set list here. The eDungeonSet
                // screen below handles placing it.
                GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(itemSelectFreeItem.roomData.eRoomKey));
                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

                SettingUI(CALMENO.UIActionType.eDungeonSet);

                break;
            case CALMENO.DicKinds.eEquipment:
                // Equipment is not given straight away. It is parked in GC.dataTempEquipment, and
                // the compare list lets the player choose where it goes.
                GC.dataTempEquipment = GC.GetNewPlayerEquipmentData(itemSelectFreeItem.equipmentData.sID);
                
                SettingUI(CALMENO.UIActionType.eCompareAndList);
                InitCompareList(CALMENO.CardCmd.eEquipmentDetail, GC.dataTempEquipment, CALMENO.CardCmd.eMonEquipmentSet, true);
                SetTopDesc(true, BData.GetStrings("UI0157"));

                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                break;
        }
    }

    /// <summary>
    /// Moves the free-select sort to the next type allowed for the current kind, wrapping at the
    /// end. For a monster with eDef it goes to eGrade, and from eGrade (index 3, then 4 &gt;= Count
    /// 4) it wraps back to eHP.
    /// </summary>
    public void SortFreeSelectItem()
    {
        if (eFreeSelectKind == CALMENO.DicKinds.eNone)
                return;

        List<SortType> listSortType = new List<SortType>();

        if (eFreeSelectKind == CALMENO.DicKinds.eMonster)
        {
            listSortType.Add(SortType.eHP);
            listSortType.Add(SortType.eAtk);
            listSortType.Add(SortType.eDef);
            listSortType.Add(SortType.eGrade);
                
        }
        else if(eFreeSelectKind == CALMENO.DicKinds.eRoom)
        {            
            listSortType.Add(SortType.eGrade);
        }
        else if (eFreeSelectKind == CALMENO.DicKinds.eEquipment)
        {
            listSortType.Add(SortType.eHP);
            listSortType.Add(SortType.eAtk);
            listSortType.Add(SortType.eDef);
            listSortType.Add(SortType.eGrade);
        }

        // If the current sort type is not allowed for this kind, for example eLv, nothing changes
        // and the list is not refreshed. Rooms only have eGrade, so they keep eGrade and simply
        // refresh.
        if(listSortType.Contains(eFreeSelectSortType))
        {
            int nIndex = listSortType.IndexOf(eFreeSelectSortType);
            nIndex += 1;
            if (nIndex >= listSortType.Count)
                nIndex = 0;

            eFreeSelectSortType = listSortType[nIndex];

            RefreshFreeSelectItemList(eFreeSelectKind);
        }
    }

    /// <summary>
    /// Moves to the next sort order and rebuilds the monster sale list in that order.
    /// </summary>
    public void SortMonsterSale()
    {
        mgrSortMonsterSale.Next();
        InitMonsterSale();
    }

    /// <summary>
    /// Does the same for the equipment sale list.
    /// </summary>
    public void SortEquipmentSale()
    {
        mgrSortEquipmentSale.Next();
        InitEquipmentSale();
    }

    /// <summary>
    /// Puts the localized label for a sort type into the given text. Any type without its own case
    /// uses the same string as eHP.
    /// </summary>
    public void SettingSortText(Text text, SortType eType)
    {
        switch(eType)
        {
            case SortType.eAtk:
                text.text = BData.GetStrings("UI0150");
                break;
            case SortType.eHP:
                text.text = BData.GetStrings("UI0149");
                break;
            case SortType.eDef:
                text.text = BData.GetStrings("UI0151");
                break;
            case SortType.eLv:
                text.text = BData.GetStrings("UI0173");
                break;
            case SortType.eGet:
                text.text = BData.GetStrings("UI0174");
                break;
            case SortType.eGrade:
                text.text = BData.GetStrings("UI0175");
                break;
            default:
                text.text = BData.GetStrings("UI0149");
                break;
        }
    }

    /// <summary>
    /// Rebuilds the mini map from the current task tree and scrolls it to the player's row. It
    /// hides every image first, so rows from an earlier, larger tree don't stay visible.
    /// </summary>
    public void SettingActionMiniMap()
    {
        for (int i = 0; i < listMiniMapImg.Count; i++)
            listMiniMapImg[i].gameObject.SetActive(false);
       
        int nX = GC.current.eTaskTree.GetLength(0);
        int nY = GC.current.eTaskTree.GetLength(1);
        // This is the grid height without the 200 px padding added below. For example, a cell
        // height of 100, spacing of 10 and 5 rows give 110 * 4 = 440.
        float nMiniMapSizeY = (glgMiniMapScroll.cellSize.y * (nY - 1)) + (glgMiniMapScroll.spacing.y * (nY - 1));

        int nNowY = GC.nNowTaskTreeY;
        int nNowX = GC.nNowTaskTreeX;

        // Rows and columns are visited from the last to the first, so row 0 is added last.
        // Boss-battle cells are skipped and get no mini-map item.
        for (int j = nY - 1; j >= 0; j--)
        {
            for (int i = nX - 1; i >= 0; i--)
            {
                CALMENO.TaskKey currTask = GC.GetTaskCard(i, j);
                if (currTask == CALMENO.TaskKey.eBossBattle)
                    continue;
         
                // The flags are: hidden, set only in the eUnknownFate challenge for rows more than
                // one above the current row; current, for the player's own cell; and reached, for
                // rows up to and including the current row.
                nextMiniMapItem.Init(currTask, 
                    (GC.current.eChallengeBatteKey == CALMENO.ChallengeBattleKey.eUnknownFate && (j > (nNowY + 1))),
                    (j == nNowY && i == nNowX),
                    (j < (nNowY + 1)));
            }
        }

        rtMiniMapContent.sizeDelta = new Vector2(rtMiniMapContent.sizeDelta.x, 200 + nMiniMapSizeY);
        float fViewH = srMiniMap.viewport.rect.height;
        // Unity's verticalNormalizedPosition runs from 0 at the bottom to 1 at the top. The scroll
        // value is the current row's offset over the scrollable range. Example: cell 100, spacing
        // 10, nNowY 2 gives 210; with content 640 and a viewport of 300, the value is 210 / 340 ≈
        // 0.62.
        float fOrigin = (glgMiniMapScroll.cellSize.y * nNowY) + (glgMiniMapScroll.spacing.y * (nNowY - 1));
        miniMapPos = fOrigin / ((nMiniMapSizeY + 200) - fViewH);

        srMiniMap.verticalNormalizedPosition = miniMapPos;     
    }

    /// <summary>
    /// Remembers the relic the player picked and opens the confirm panel. GetBattleRewardRelic
    /// later acts on this stored key, so this call must come first.
    /// </summary>
    public void SelectBattleRewardRelic(CALMENO.RelicKey eKey)
    {
        eSelectBattleResultRelicKey = eKey;
        itemBattleResultDecideCard.InitRelicCard(CALMENO.CardCmd.eRelicDetail, eKey);
        goBattleResultDecide.SetActive(true);
    }

    /// <summary>
    /// Confirming grants the stored relic. Giving up removes the single-relic entry from the battle
    /// rewards. The confirm panel closes in both cases.
    /// </summary>
    public void GetBattleRewardRelic(bool bGiveUp = false)
    {
        if (!bGiveUp)
        {
            GetRelic(eSelectBattleResultRelicKey);

            // 선택된 유일 유물이 있다면 
            if (GC.listCardSelector.Count > 0)
                SettingUI(CALMENO.UIActionType.eCardSelector);
        }
        else
        {
            GC.listBattleReward.Remove(CALMENO.ItemType.eRelicOne);
        }

        goBattleResultDecide.SetActive(false);
    }

    /// <summary>
    /// Opens the battle info popup page.
    /// </summary>
    public void ShowBattleInfo()
    {
        UIMgr.AddPage("PopupBattleInfo");
    }
    #region 고문
    /// <summary>
    /// Reuses the monster list panel to show prisoners. It sets the title, hides the sort control
    /// and the other list, and resets the scroll to its start before adding one card per prisoner.
    /// </summary>
    public void InitPrisonerList()
    {
        textMonsterTitle.text = BData.GetStrings("ui_have_prisoner");
        // The title background is sized to the text width plus 70, scaled by 1.3. A 100 px title
        // gives a background 221 px wide.
        imgMonsterTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (textMonsterTitle.preferredWidth + 70) * 1.3f);

        goPlayerMonsterListSort.gameObject.SetActive(false);

        RectTransform rt = (RectTransform)ScrollRectMonsterLists.transform;
        // Sets the list's left offset to 0, keeping the current bottom offset.
        rt.offsetMin = new Vector2(0, rt.offsetMin.y);

        MWMonsterLists.gameObject.SetActive(false);
        
        for (int i = 0; i < listMonsterLists.Count; i++)
            listMonsterLists[i].gameObject.SetActive(false);

        ScrollRectMonsterLists.horizontalNormalizedPosition = 0f;

        // 포로 목록을 가져오고. 
        List<CALMENO.PlayerPrisonerData> listPrisoner = GC.GetPlayerPrisonerList();
        for (int i = 0;  i < listPrisoner.Count; i++)
        {
            ScrollItemCard item = GetMonsterListItem();

            CALMENO.CardCmd eCmd = CALMENO.CardCmd.ePlayerPrisonerView;
            short sID = listPrisoner[i].sID;
            long uID = listPrisoner[i].uID;
            bool bTorture = listPrisoner[i].isTorture;

            item.InitPrisonerCard(eCmd, sID, uID, 1f, bTorture);
        }

        UIMgr.PlaySoundOneShot("DropScroll02");      
    }

    

    /// <summary>
    /// Builds the torture step given by nTortureProcessIdx: 0 picks a prisoner, 1 picks a tool and
    /// 2 picks the monster doing the torture. It reads dataTempTorture without a null check, so
    /// dataTempTorture must exist before this is called.
    /// </summary>
    public void InitTorture()
    {
        for(int i = 0; i < listTortureMaterialCard.Count; i++)
            listTortureMaterialCard[i].gameObject.SetActive(false);


        mgrSortTorture.gameObject.SetActive(false);

        // Steps 0 and 1 show the Next button. Only step 2 shows the Start button.
        goNextTorture.SetActive(nTortureProcessIdx == 0 || nTortureProcessIdx == 1);
        goStartTorture.SetActive(nTortureProcessIdx == 2);

        // Until a tool is chosen, the expected duration shows "???" in place of the tool's day
        // count.
        textTortureExpectDay.text = "D-\n" + (dataTempTorture.eTortureKey == CALMENO.TortureToolKey.eNone ? "???" : BData.GetTortureToolData(dataTempTorture.eTortureKey).nDay.ToString("N0"));
                
        // Each empty slot (ID 0 or eNone) shows a placeholder sprite. Otherwise it shows the icon
        // of the chosen prisoner, tool or monster.
        imgTorturePrisoner.sprite = (dataTempTorture.uPrisonerID == 0L) ? ResourceMgr.GetEtcSprite("slot_h") : BData.GetUnit(GC.GetPlayerPrisoner(dataTempTorture.uPrisonerID).sID).imgIcon;
        imgTortureTool.sprite = (dataTempTorture.eTortureKey == CALMENO.TortureToolKey.eNone) ? ResourceMgr.GetEtcSprite("slot_t") : BData.GetTortureToolData(dataTempTorture.eTortureKey).icon;
        imgTorturer.sprite = (dataTempTorture.uTortureMonsterID == 0L) ? ResourceMgr.GetEtcSprite("slot_m") : BData.GetUnit(GC.GetPlayerMonster(dataTempTorture.uTortureMonsterID).sID).imgIcon;


        imgTortureDefMental.fillAmount = 0;

        if (nTortureProcessIdx == 0)
        {
            List<SortMgr.SortType> listType = new List<SortMgr.SortType>();
            listType.AddRange(mgrSortTorture.listPrisonerSrotStan);
            // Step 0 sorts prisoners with the prisoner criteria under the "TorturePrisoner" key.
            mgrSortTorture.Init(listType, SortMgr.SortType.eNone, "TorturePrisoner");

            mgrSortTorture.gameObject.SetActive(true);
            RefreshTorturePrisonerList();
        }
        else if (nTortureProcessIdx == 1)
        {
            // The tool choices are the basic tools followed by the unlocked ones. Any tool already
            // in listUseTortureTool is left out.
            List<CALMENO.TortureToolKey> listTool = new List<CALMENO.TortureToolKey>();
            listTool.AddRange(BData.listBasicTortureTool);
            listTool.AddRange(GC.current.listUnlockTortureTool);

            for(int i = 0; i < listTool.Count; i++)
            {
                if (GC.current.listUseTortureTool.Contains(listTool[i]))
                    continue;

                CALMENO.TortureToolData tortureData = BData.GetTortureToolData(listTool[i]);
                ScrollItemCard item = itemTortureMaterial;
                item.InitSimpleCard(CALMENO.CardCmd.eMaterialTortureTool, tortureData.strName, BData.GetStrings("ui_torturetool"), tortureData.strDesc, tortureData.icon, GC.vComposeCardSize, 0.8f, listTool[i]);
                // Marks the card as selected when it holds the tool already stored in
                // dataTempTorture. The other lists do the same.
                item.isClick = dataTempTorture.eTortureKey == listTool[i];
            }
        }
        else if (nTortureProcessIdx == 2)
        {
            List<SortMgr.SortType> listType = new List<SortMgr.SortType>();
            listType.AddRange(mgrSortTorture.listMonsterSortStan);
            // The monster step adds eNonBatch to the usual monster sort criteria.
            listType.Add(SortMgr.SortType.eNonBatch);
            mgrSortTorture.Init(listType, SortMgr.SortType.eNone, "TortureMonster");

            mgrSortTorture.gameObject.SetActive(true);

            RefreshTortureMonsterList();
        }

        // The mental gauges are refreshed at every step, so they match whatever prisoner and tool
        // are chosen at the time.
        RefreshTortureExpectMental(dataTempTorture);
    }

    /// <summary>
    /// Cycles the torture sort and rebuilds the list. Step 1, the tools, has no sort control, so
    /// only steps 0 and 2 refresh.
    /// </summary>
    public void SortTortureMonsterList()
    {
        mgrSortTorture.Next();

        if (nTortureProcessIdx == 0)
            RefreshTorturePrisonerList();
        else if (nTortureProcessIdx == 2)
            RefreshTortureMonsterList();
    }

    /// <summary>
    /// Hides the cards left from the last build, then lists the sorted prisoners as material cards
    /// at 0.8 scale.
    /// </summary>
    public void RefreshTorturePrisonerList()
    {
        for(int i = 0; i < listTortureMaterialCard.Count; i++)
        {
            if (listTortureMaterialCard[i].gameObject.activeSelf)
                listTortureMaterialCard[i].gameObject.SetActive(false);
        }

        List<CALMENO.PlayerPrisonerData> listPrisoner = GC.GetPlayerPrisonerList(true);
        mgrSortTorture.Sort(listPrisoner);

        for (int i = 0; i < listPrisoner.Count; i++)
        {
            ScrollItemCard item = itemTortureMaterial;
            item.InitPrisonerCard(CALMENO.CardCmd.eMaterialPrisoner, listPrisoner[i].sID, listPrisoner[i].uID, 0.8f);
            item.isClick = dataTempTorture.uPrisonerID == listPrisoner[i].uID;
        }
    }

    /// <summary>
    /// Does the same as the prisoner list, but for the player's monsters, used to pick who performs
    /// the torture.
    /// </summary>
    public void RefreshTortureMonsterList()
    {
        for (int i = 0; i < listTortureMaterialCard.Count; i++)
        {
            if (listTortureMaterialCard[i].gameObject.activeSelf)
                listTortureMaterialCard[i].gameObject.SetActive(false);
        }

        List<CALMENO.PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
        mgrSortTorture.Sort(listMonster);

        for(int i = 0; i < listMonster.Count; i++)
        {
            ScrollItemCard item = itemTortureMaterial;
            item.InitUnitCard(CALMENO.CardCmd.eMaterialTortureMonster, listMonster[i], null, false, 0, 0, 0, 0, -1f, 0.8f);
            item.isClick = dataTempTorture.uTortureMonsterID == listMonster[i].uID;
        }
    }

    /// <summary>
    /// Goes back one step. From the first step it leaves torture and returns to the dungeon card
    /// selector.
    /// </summary>
    public void BackTorture()
    {
        if(nTortureProcessIdx == 0)
        {
            ReturnToDungeonCardSelector();
            return;
        }

        nTortureProcessIdx--;
        InitTorture();
    }

    /// <summary>
    /// Moves forward one step, but only once the current step has its choice. Because of this,
    /// reaching step 2 means a prisoner and a tool are both set.
    /// </summary>
    public void NextTorture()
    {
        // 다음은 고문 도구 선택 준비 과정
        if (nTortureProcessIdx == 2)
            return;

        // 고문 선택 과정에서는 포로가 선택되지 않았을 경우 다음 수행하지 않음. 
        if (nTortureProcessIdx == 0 && dataTempTorture.uPrisonerID <= 0)
            return;

        // The tool step needs a chosen tool before it can move on.
        if (nTortureProcessIdx == 1 && dataTempTorture.eTortureKey == CALMENO.TortureToolKey.eNone)
            return;
        
        nTortureProcessIdx++;
        InitTorture();
    }

    /// <summary>
    /// Sets or clears (bNull) the chosen prisoner. It creates the working torture data on first
    /// use, then redraws the step so the selection and gauges update.
    /// </summary>
    public void SelectTorturePrisoner(long uID, bool bNull = false)
    {
        if(dataTempTorture == null)
        {
            dataTempTorture = new CALMENO.PlayerTortureData();
        }

        if (bNull)
            dataTempTorture.uPrisonerID = 0L;
        else
            dataTempTorture.uPrisonerID = uID;

        InitTorture();
    }

    /// <summary>
    /// Sets or clears the chosen tool, following the same pattern as the prisoner selection.
    /// </summary>
    public void SelectTortureTool(CALMENO.TortureToolKey eKey, bool bNull = false)
    {
        if (dataTempTorture == null)
        {
            dataTempTorture = new CALMENO.PlayerTortureData();
        }

        if (bNull)
            dataTempTorture.eTortureKey = CALMENO.TortureToolKey.eNone;
        else
            dataTempTorture.eTortureKey = eKey;

        InitTorture();
    }

    /// <summary>
    /// Fills the mental gauges for the chosen prisoner and tool. Every gauge is zeroed and the
    /// effect icon hidden first, so with no data or no prisoner everything stays empty.
    /// </summary>
    public void RefreshTortureExpectMental(CALMENO.PlayerTortureData data)
    {
        imgTortureExpectMental.fillAmount = 0f;
        imgTortureDefMental.fillAmount = 0f;
        imgTortureExpectEffect.gameObject.SetActive(false);

        if (data == null)
            return;
     
        int nHP = 0, nMental = 0, nDmgMental = 0, nEffect = -1;
        float fMentalRate = 0, fExpectMentalRate = 0;
        CALMENO.PlayerPrisonerData player = null;
        bool bExperienceing = false;

        if (data.uPrisonerID > 0L)
        {
            player = GC.GetPlayerPrisoner(data.uPrisonerID);

            if(player != null)
            {
                // Note the mapping: nDmgMental here holds the prisoner's nMaxMental, and nHP holds
                // its nDmgMental. The rate is current mental over maximum, so 80 of 100 gives 0.8.
                nMental = player.nMental;
                nDmgMental = player.nMaxMental;
                nHP = player.nDmgMental;

                fMentalRate = (float)nMental / (float)nDmgMental;
            }
        }

        if (data.eTortureKey != CALMENO.TortureToolKey.eNone && player != null)
        {
            // The effect index depends on both the prisoner's unit ID and the tool. A prediction
            // is only made when GC reports that pair as already experienced.
            nEffect = BData.GetTortureEffect(player.sID, data.eTortureKey);

            bExperienceing = GC.GetExperienceTorture(player.sID, nEffect);

            if (bExperienceing)
            {
                // Expected mental is current mental minus the existing damage and the tool damage
                // scaled by (1 + bonus), never below 0. For example, 80 − (5 + round(20 * 1.25)) =
                // 50, which gives 0.5 of a 100 maximum.
                int nExpectMental = nMental - (nHP + Mathf.RoundToInt(GC.GetTortureDmgValue(data.eTortureKey, nEffect) * (1f + GC.GetTortureDmgBonus(data.eTortureKey))));
                nExpectMental = (nExpectMental < 0) ? 0 : nExpectMental;
                fExpectMentalRate = (float)nExpectMental / (float)nDmgMental;
            }
        }

        if(data.uPrisonerID > 0L && data.eTortureKey != CALMENO.TortureToolKey.eNone)
        {
            // If the pair has not been experienced, the front gauge shows only the current level
            // and the icon is "tl_0". If it has, the back gauge shows the current level, the front
            // gauge shows the predicted level, and the icon is chosen by the effect index.
            if (!bExperienceing)
            {
                imgTortureExpectMental.fillAmount = fMentalRate;
                imgTortureDefMental.fillAmount = 0f;
            }
            else
            {
                imgTortureDefMental.fillAmount = fMentalRate;
                imgTortureExpectMental.fillAmount = fExpectMentalRate;
            }

            imgTortureExpectEffect.gameObject.SetActive(true);
            imgTortureExpectEffect.sprite = bExperienceing ? ResourceMgr.GetEtcSprite("tl_" + nEffect) : ResourceMgr.GetEtcSprite("tl_0");
        }
        else if (data.uPrisonerID > 0L)
        {
            imgTortureExpectMental.fillAmount = fMentalRate;
            imgTortureDefMental.fillAmount = 0f;
        }
    }

    /// <summary>
    /// Sets or clears the monster that performs the torture, then redraws the step.
    /// </summary>
    public void SelectTortureMosnter(long uID, bool bNull = false)
    {
        if (dataTempTorture == null)
        {
            dataTempTorture = new CALMENO.PlayerTortureData();
        }

        if (bNull)
            dataTempTorture.uTortureMonsterID = 0L;
        else
            dataTempTorture.uTortureMonsterID = uID;

        InitTorture();
    }

    /// <summary>
    /// Opens the torture popup only when a prisoner, a tool and a monster are all set. The working
    /// data is passed on as it is and not cleared here.
    /// </summary>
    public void StartTorture()
    {
        if (dataTempTorture == null || dataTempTorture.uPrisonerID <= 0L
            || dataTempTorture.eTortureKey == CALMENO.TortureToolKey.eNone
            || dataTempTorture.uTortureMonsterID <= 0L)
            return;

        PopupTorture page = (PopupTorture)UIMgr.AddPage("PopupTorture");
        page.InitStart(dataTempTorture);
    }
    #endregion

    /// <summary>
    /// Enters a dark dealer action. It stores the action, shows its description and sets up the
    /// sort with monster or prisoner criteria under that action's key. Any other command skips this
    /// setup, and the refresh then shows no cards.
    /// </summary>
    public void InitDarkDealer(CALMENO.CardCmd cardcmd)
    {
        eNowDarkDealerAction = cardcmd;
        
        List<SortMgr.SortType> listSort = new List<SortMgr.SortType>();

        if(cardcmd == CALMENO.CardCmd.eMonConsciousness)
        {
            SetTopDesc(true, BData.GetStrings("ui_consciousness_action_desc"));
            listSort.AddRange(mgrSortDarkDealer.listMonsterSortStan);
            mgrSortDarkDealer.Init(listSort, SortMgr.SortType.eNone, "DDConsciousness");
        }
        else if (cardcmd == CALMENO.CardCmd.ePrisonerDeca)
        {
            SetTopDesc(true, BData.GetStrings("ui_decadence_action_desc"));
            listSort.AddRange(mgrSortDarkDealer.listPrisonerSrotStan);
            mgrSortDarkDealer.Init(listSort, SortMgr.SortType.eNone, "DDDecadence");
        }
        else if(cardcmd == CALMENO.CardCmd.ePrisonerSacrifice)
        {
            SetTopDesc(true, BData.GetStrings("ui_sacrifice_action_desc"));
            listSort.AddRange(mgrSortDarkDealer.listPrisonerSrotStan);
            mgrSortDarkDealer.Init(listSort, SortMgr.SortType.eNone, "DDSacrifice");
        }

        RefreshDarkDealerItem();
    }

    /// <summary>
    /// Rebuilds the dealer cards for the current action, each with its price. Any earlier sacrifice
    /// selection is cleared and confirming is turned off, because the cards are recreated.
    /// </summary>
    public void RefreshDarkDealerItem()
    {
        listSelectDarkDealerItem.Clear();
        btnDarkDealerSelect.interactable = false;

        for (int i = 0; i < listDarkStoreCard.Count; i++)
            listDarkStoreCard[i].gameObject.SetActive(false);
    
        if (eNowDarkDealerAction == CALMENO.CardCmd.eMonConsciousness)
        {
            List<CALMENO.PlayerMonsterData> listMonster = new List<CALMENO.PlayerMonsterData>();
            // The monsters are copied into a new list, so sorting reorders that list and not the
            // one GC returned.
            listMonster.AddRange(GC.GetPlayerMonsterList(true));

            mgrSortDarkDealer.Sort(listMonster);

            for (int i = 0; i < listMonster.Count; i++)
            {
                nextDarkStoreCard.InitStoreItem(eNowDarkDealerAction, listMonster[i], GC.GetConsciousnessPrice(listMonster[i].sID));
            }
        }
        else if (eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerDeca)
        {
            List<CALMENO.PlayerPrisonerData> listPrisoner = GC.GetPlayerPrisonerList(true);

            mgrSortDarkDealer.Sort(listPrisoner);

            for (int i = 0; i < listPrisoner.Count; i++)
            {
                nextDarkStoreCard.InitStoreItem(eNowDarkDealerAction, listPrisoner[i], GC.GetDecadencePrice(listPrisoner[i].sID));
            }
        }
        else if (eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerSacrifice)
        {
            List<CALMENO.PlayerPrisonerData> listPrisoner = GC.GetPlayerPrisonerList(true);

            mgrSortDarkDealer.Sort(listPrisoner);

            for (int i = 0; i < listPrisoner.Count; i++)
            {
                nextDarkStoreCard.InitStoreItem(eNowDarkDealerAction, listPrisoner[i], GC.GetSacrificePrice(listPrisoner[i].sID));
            }
        }
    }

    public void SortDarkDealerItem()
    {
        mgrSortDarkDealer.Next();
        RefreshDarkDealerItem();
    }
    /// <summary>
    /// Handles a card click. Consciousness and decadence allow one pick: other visible cards are
    /// unclicked, and confirming needs GC.uSoul to be at least the price. Sacrifice allows many
    /// picks and can be confirmed as soon as one is chosen.
    /// </summary>
    public void SelectDarkDealerItem(ScrollItemDarkStore item, bool bNull = false)
    {
        btnDarkDealerSelect.interactable = false;

        if (eNowDarkDealerAction == CALMENO.CardCmd.eMonConsciousness || eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerDeca)
        {
            if(bNull)
            {
                // Clearing the single pick leaves the confirm button off.
                itemSelectDarkDealerItem = null;
            }
            else
            {
                itemSelectDarkDealerItem = item;

                for(int i = 0; i < listDarkStoreCard.Count; i++)
                {
                    if (!listDarkStoreCard[i].gameObject.activeSelf)
                        continue;

                    if(itemSelectDarkDealerItem != listDarkStoreCard[i])
                        listDarkStoreCard[i].OnUnClick();
                }

                int nPrice = 0;
                if(eNowDarkDealerAction == CALMENO.CardCmd.eMonConsciousness)
                    nPrice = GC.GetConsciousnessPrice(itemSelectDarkDealerItem.dataMonster.sID);
                else if (eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerDeca)
                    nPrice = GC.GetDecadencePrice(itemSelectDarkDealerItem.dataPrisoner.sID);

                btnDarkDealerSelect.interactable = GC.uSoul >= nPrice;
            }
        }
        else if(eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerSacrifice)
        {
            if (bNull)
            {
                listSelectDarkDealerItem.Remove(item);
            }
            else
            {
                listSelectDarkDealerItem.Add(item);
            }

            btnDarkDealerSelect.interactable = listSelectDarkDealerItem.Count > 0;
        }
    }

    /// <summary>
    /// Turns the button off first, so a second press can't run the action twice. Then it runs the
    /// current action if something is selected.
    /// </summary>
    public void OnConfirmDarkDealerItem()
    {
        btnDarkDealerSelect.interactable = false;

        if (eNowDarkDealerAction == CALMENO.CardCmd.eMonConsciousness)
        {
            if (itemSelectDarkDealerItem == null)
                return;

            OnConsciousness(itemSelectDarkDealerItem.dataMonster);
        }
        else if(eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerDeca)
        {
            if (itemSelectDarkDealerItem == null)
                return;
            OnDecadence(itemSelectDarkDealerItem.dataPrisoner);
        }
        else if(eNowDarkDealerAction == CALMENO.CardCmd.ePrisonerSacrifice)
        {
            if (listSelectDarkDealerItem.Count <= 0)
                return;
            OnSacrifice();
        }
    }
    

    /// <summary>
    /// Turns a prisoner into a monster. The soul check is made against GC.uRefSoul, but the price
    /// is taken from GC.uSoul unless bFreeDecadence is set. isNow skips both the check and the
    /// roll, and always uses the prisoner's own monster form.
    /// </summary>
    public void OnDecadence(CALMENO.PlayerPrisonerData data, bool isNow = false, bool bFreeDecadence = false)
    {
        if(isNow == false && (long)GC.uRefSoul < GC.GetDecadencePrice(data.sID))
        {
            SetMsg("ui_scarce_soul");
            return;
        }

        float nResultRandom = 0;

        if(!isNow)
        {
            // The decadence seed is set just before the roll, so the draw uses the eDecadence
            // random stream.
            GC.SetRandomSeed(CALMENO.RandomKey.eDecadence);
            nResultRandom = GC.GetRandom(0, 1f);
        }

        short sMonsterID = 0;

        // The roll succeeds when (1 − fMentalPer) is at least the random value. For example,
        // fMentalPer 0.3 gives a 0.7 chance. Success uses the prisoner's unit ID plus 10000.
        if (isNow || (1f - data.fMentalPer) >= nResultRandom)
        {
            sMonsterID = (short)(data.sID + 10000);
        }
        else
        {
            int nGrade = BData.GetUnit(data.sID).byGrade;
            List<CALMENO.UnitData> listMonster = BData.GetMonsterByGrade((byte)nGrade, BData.GetUnit(data.sID).byGrade);

            // On failure, a random monster is drawn from the prisoner's grade. If that grade has
            // none, the grade is lowered one step at a time until some grade has monsters.
            while (listMonster.Count == 0)
            {
                nGrade = nGrade - 1;
                listMonster = BData.GetMonsterByGrade((byte)nGrade, BData.GetUnit(data.sID).byGrade);
            }

            sMonsterID = listMonster[GC.GetRandom(0, listMonster.Count)].sID;
        }

        long uID = GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(sMonsterID), false);

        // A copy is kept before the prisoner is removed, because its grade and the change
        // animation are needed afterwards.
        CALMENO.PlayerPrisonerData copy = data.copy;
        GC.RemovePlayerPrisoner(data.uID, false);

        if (!bFreeDecadence)
            GC.uSoul -= GC.GetDecadencePrice(data.sID);

        // 등급 점수 갱신 
        GC.nTotalFalledHeroGrade += BData.GetUnit(copy.sID).byGrade + 1;

        // The new monster is selected so the monster set screen opens on it.
        nSelectBatchMonsterUID = uID;

        ShowChangeMonsterFromPrisoner(copy, GC.GetPlayerMonster(uID), true);

        itemSelectDarkDealerItem = null;
        listSelectDarkDealerItem.Clear();

        RefreshDungeon(false);
        SettingUI(CALMENO.UIActionType.eMonsterSet);
    }

    /// <summary>
    /// Sacrifices every selected prisoner for souls equal to the sum of their prices. The total is
    /// a long, and it is cast to int when the souls are added.
    /// </summary>
    public void OnSacrifice(bool bSkip = false)
    {
        long nPrice = 0;

        for (int i = 0; i < listSelectDarkDealerItem.Count; i++)
            nPrice += GC.GetSacrificePrice(listSelectDarkDealerItem[i].dataPrisoner.sID); 

        // If the souls would go over the dungeon cap, a yes/no prompt shows the remaining room
        // (never below 0) and the overflow, and nothing is sacrificed. For example, a cap of 1000,
        // 900 held and a price of 250 give 100 and 150. bSkip bypasses this check.
        if(!bSkip && (nPrice + (long)GC.uRefSoul) > GC.nDungeonMaxSoul)
        {
            long nRemain = (GC.nDungeonMaxSoul - (long)GC.uRefSoul) < 0 ? 0 : (GC.nDungeonMaxSoul - (long)GC.uRefSoul);
            UIMgr.SetYesOrNo("EnoughSoul", BData.GetStrings("ui_enough_soul_msg").Replace("[V1]", "<color=yellow>" + nRemain.ToString("N0") + "</color>").Replace("[V2]", "<color=red>" + (nPrice - nRemain).ToString() + "</color>"));
            return;
        }

        List<CALMENO.PlayerPrisonerData> listRemoved = new List<CALMENO.PlayerPrisonerData>();

        for (int i = 0; i < listSelectDarkDealerItem.Count; i++)
        {
            // Copies are kept for the removal animation before the prisoners are deleted.
            listRemoved.Add(listSelectDarkDealerItem[i].dataPrisoner.copy);
            GC.RemovePlayerPrisoner(listSelectDarkDealerItem[i].dataPrisoner.uID, false);
        }

        AddSoul((int)nPrice);

        // The popup plays the removal, then the soul gain at 2 s, and closes at 4 s. "NextScene"
        // runs at 4.1 s, just after it closes.
        PopupCardAnimation page = (PopupCardAnimation)UIMgr.AddPage("PopupCardAnimation");
        page.StartRemoveCardAni(listRemoved);
        page.StartGetGoodsAni(CALMENO.ItemType.eSoul, (int)nPrice, 2f);
        page.ExitPopup(4f);
        
        WaitAndActionEnter(4.1f, "NextScene");

        itemSelectDarkDealerItem = null;
        listSelectDarkDealerItem.Clear();
    }

    /// <summary>
    /// Plays a change: the before-cards fly out together, then each after-card grows in turn. It
    /// waits one frame first. If bShowBG is set, it also waits until the background material's
    /// _Radius reaches 0.
    /// </summary>
    IEnumerator ChangeCardAnimation(List<RectTransform> rtBefore, List<RectTransform> rtAfter, bool bShowBG = false)
    {
        // 다음 씬이 정확히 계산되기까지 기다린다. 
        yield return null;

        RectTransform rtStart = btnTopBarDungeon.transform as RectTransform;
        Vector2 vStart = rtStart.anchoredPosition;

        if(bShowBG)
        {
            goChangeCardBG.SetActive(true);
       
            while (true)
            {
                if (imgChangeCardBG.material.GetFloat("_Radius") <= 0f)
                    break;

                yield return null;
            }
        }
        
        for (int i = 0; i < rtBefore.Count; i++)
        {
            rtBefore[i].gameObject.SetActive(true);
            StartCoroutine(DisappearCardAnimaion(rtBefore[i]));
        }

        for (int i = 0; i < rtAfter.Count; i++)
        {
            RectTransform rt = rtAfter[i];
            // Each after-card starts at (800, 800) before its upgrade animation.
            rt.anchoredPosition = Vector2.one * 800;

            rt.gameObject.SetActive(true);
            StartCoroutine(UpgradeAnimation(new List<RectTransform> { rt }));            

            // The next card only starts once every card in rtAfter is inactive. Later cards must
            // therefore start inactive, and each needs a CanvasGroup, because UpgradeAnimation
            // only deactivates cards that have one.
            while (true)
            {
                bool bFinish = true;

                foreach (RectTransform rectTrans in rtAfter)
                    if (rectTrans.gameObject.activeSelf)
                        bFinish = false;

                if (bFinish)
                    break;
                else
                    yield return null;
            }
        }
        
        goChangeCardBG.SetActive(false);
    }

    /// <summary>
    /// Flies a card from the top-bar dungeon button to a random point down and to the left,
    /// shrinking and fading it. It adds a CanvasGroup that ignores input if the card has none, and
    /// deactivates the card at the end.
    /// </summary>
    IEnumerator DisappearCardAnimaion(RectTransform rt)
    {
        RectTransform rtStart = btnTopBarDungeon.transform as RectTransform;
        Vector2 vStart = rtStart.anchoredPosition;

        rt.anchoredPosition = vStart;

        Vector2 vMovePos = new Vector2(-100 - GC.GetRandom(0, 200), -250 - GC.GetRandom(0, 150));

        CanvasGroup cg = rt.GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = rt.gameObject.AddComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.interactable = false;
        }

        rt.pivot = Vector2.one * 0.5f;
        cg.alpha = 1f;

        float fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            // Unscaled time at 0.7 per second makes the flight last about 1.43 s, even while the
            // game's time scale is 0. Alpha falls linearly, while scale (up to 0.8) and position
            // follow the eased value.
            fTime += Time.unscaledDeltaTime * 0.7f;
            fRate = Easing.Exponential.Out(fTime);

            cg.alpha = 1f - fTime;            
            rt.transform.localScale = Vector3.one * 0.8f * fRate;
            rt.anchoredPosition = vStart + vMovePos * fRate;

            if(fTime >= 1f)
            {
                rt.gameObject.SetActive(false);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Grows each card from zero scale to full over about 0.5 s of unscaled time and starts a
    /// particle effect at its position. After a 1 s wait it fades the cards out over 1 s and
    /// deactivates them.
    /// </summary>
    IEnumerator UpgradeAnimation(List<RectTransform> listRT)
    {
        UIMgr.PlaySoundOneShot("se_110_lvup");

        List<CanvasGroup> listCG = new List<CanvasGroup>();

        for (int i = 0; i < listRT.Count; i++)
        {
            CanvasGroup cg = listRT[i].GetComponent<CanvasGroup>();
            // Cards without a CanvasGroup still grow, but they are never faded or deactivated
            // below.
            if (cg != null)
            {
                cg.blocksRaycasts = false;
                cg.interactable = false;
                cg.alpha = 1f;
                listCG.Add(cg);
            } 

            listRT[i].transform.localScale = Vector3.zero;

            ShowUpgradeParticle(listRT[i].anchoredPosition);
        }

        float fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            fTime += Time.unscaledDeltaTime * 2f;
            fRate = Easing.Exponential.Out(fTime);

            for (int i = 0; i < listRT.Count; i++)
                listRT[i].transform.localScale = Vector3.one * fRate;

            if (fTime >= 1f)
                break;

            yield return null;
        }

        // WaitForSeconds uses scaled time, so this pause stops while the time scale is 0, unlike
        // the unscaled phases around it.
        yield return new WaitForSeconds(1f);

        fTime = 0f;

        for (int i = 0; i < listCG.Count; i++)
            listCG[i].alpha = 1f;
        
        while (true)
        {
            fTime += Time.unscaledDeltaTime;

            for (int i = 0; i < listCG.Count; i++)
            {
                listCG[i].alpha = 1f - fTime;

                if (fTime >= 1f)                
                    listCG[i].gameObject.SetActive(false);                                    
            }

            if (fTime >= 1f)                 
                break;            

            yield return null;
        }          
    }
};
