/*
 * Runs the end-of-battle result screen and the card, particle and mana displays that the defence
 * page shows after game events. InitBattleResult hands out the battle's exp to the main monster
 * (dataMW), every listed player monster and every room with a room ID, fills the result panel, and
 * then starts BattleResultAnimation, which reads the exp bar's starting fill from the image that
 * InitBattleResult has just set. Each Show* method takes cards from NextShowCard, sets them up
 * from the data it is given and hands their RectTransforms to an animation coroutine. The rest
 * handles mana display, power selection and touch rules, and a cache of power descriptions.
 */
using System.Collections;
using System.Collections.Generic;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Callers must not expect exp to be applied twice: each call adds exp to the game data again,
    /// so it should run once per battle result.
    /// </summary>
    public void InitBattleResult()
    {
        nResultTouch = 0;

        SettingUI(UIActionType.eBattleResult, true, string.Empty);
        goBattleResultDecide.SetActive(false);
        // animation
        int nBeforeMWLevel = (int)GC.current.dataMW.nLevel;
        int nAfterMWLevel = 0;
        // Unit exp is scaled by one plus the book bonus, for example 200 exp with a book value of
        // 0.25 gives 250. The cast to long drops any fraction.
        long uUnitExp = (long)(nBattleUnitExp * (1.0f + GC.GetBookReadValue(BookKey.eArtOfWar)));

        // The main monster's share multiplies by fMonsterExpBonus directly, not by one plus it, so
        // 200 with a bonus of 1.5 gives 300.
        long uMonExp = (long)(nBattleUnitExp * GC.fMonsterExpBonus);

        long uRoomExp = (long)(nBattleExp * GC.fFacilityExpBonus);


        // The room keys are copied into a list first, and each room is then looked up through
        // GC.GetPlayerAreaData instead of read from dictRoom's values.
        List<long> listRoom = new List<long>(dictRoom.Keys);

        List<PlayerMonsterData> listMon = GC.GetPlayerMonsterList(true);
        // 대상 exp 증가값 체크
        float fCurMWExpPer = (float)GC.current.dataMW.nNewExp/(float)GC.CalcNeedExpMonster((int)GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);

        // 고유몬스터 경험치 추가
        GC.AddExpPlayerMonster(GC.current.dataMW, uMonExp);

        // fCurMWExpPer was computed before any exp was added, so it holds the pre-battle fill
        // ratio that the bar starts from when no level was gained.
        GC.AutoLevelUpMonster(GC.current.dataMW);
        nAfterMWLevel = (int)GC.current.dataMW.nLevel;

        // 몬스터
        int nLvUp = 0;

        // nLvUp counts monsters that levelled, not levels gained. If three monsters get exp and
        // two of them level up, the panel shows 2.
        for (int i = 0; i < listMon.Count; i++)
        {
            GC.AddExpPlayerMonster(listMon[i], uUnitExp);

            bool bLevelUp = GC.AutoLevelUpMonster(listMon[i]);

            nLvUp += bLevelUp ? 1 : 0;
        }
        // 기지
        int nRoomLvUp = 0;

        for (int i = 0; i < listRoom.Count; i++)
        {
            // 해당 방 데이터
            PlayerAreaData dataRoom = GC.GetPlayerAreaData(listRoom[i]);

            // Rooms with no room ID are skipped, so they get no exp and are not counted.
            if (dataRoom.eRoomID == RoomKey.eNone) continue;

            GC.AddExpPlayerRoom(dataRoom, uRoomExp);

            bool bLevelUp = GC.AutoLevelUpRoom(dataRoom);

            nRoomLvUp += bLevelUp ? 1 : 0;
        }

        // These values are read after the level-ups, so the ratio is measured against the new
        // level's requirement.
        long uNewExp = GC.current.dataMW.nNewExp;
        long uNeedExp = GC.CalcNeedExpMonster((int)GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);
        imgBattleResultMWSym.sprite = ResourceMgr.GetEtcSprite("mi" + GC.current.dataMW.sID);
        textBattleResultMWName.text = BData.GetUnit(GC.current.dataMW.sID).strName;
        textBattleResultMWName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattleResultMWName.preferredWidth);
        textBattleResultMonExp.text = nLvUp.ToString("N0");
        textBattleResultRoomExp.text = nRoomLvUp.ToString("N0");
        // P0 formats the ratio as a whole percent, so 450 of 1000 shows as about 45%.
        textBattleResultMWExp.text = "+" + uMonExp.ToString("N0") + "exp(" + ((float)uNewExp / (float)uNeedExp).ToString("P0") + ")";

        float fCurMWExpIncPer = (float)uNewExp/(float)uNeedExp;
        // After a level-up the old ratio belongs to the previous level, so the bar starts from
        // empty. Otherwise it starts from the pre-battle ratio. For example, 0.30 rising to 0.55
        // animates from 0.30, while a level-up to 0.20 animates from 0.
        if (nAfterMWLevel - nBeforeMWLevel > 0)
            imgBattleResultMWExpFill.fillAmount = imgBattleResultMWExpFillInc.fillAmount = 0.0f;
        else
            imgBattleResultMWExpFill.fillAmount = imgBattleResultMWExpFillInc.fillAmount = (float)fCurMWExpPer;

        // The shown level is nLevel plus one, so nLevel 4 displays as Lv.5. It gets an orange (▲2)
        // when it rose from 2 to 4 and a gray (-) when unchanged.
        textBattleResultMWLevel.text = "Lv." + (nAfterMWLevel + 1).ToString("N0") + (nAfterMWLevel - nBeforeMWLevel > 0 ? "<color=orange>(▲" + (nAfterMWLevel - nBeforeMWLevel) + ")</color>" : "<color=gray>(-)</color>");
        textBattleResultMWLevel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattleResultMWLevel.preferredWidth);

        // 스킨이 있으면..
        if (GC.current.dataMW.eSkinKey == UnitSkinKey.eNone || !GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID))
            aniBattleResultMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnit(GC.current.dataMW.sID).strController + "_UI");
        else
            aniBattleResultMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).strController + "_UI");


        InitBattleRewardUI();

        // Any earlier result animation is stopped first, so two coroutines do not both drive the
        // same fill image.
        if (this.crBattleResultAni != null)
            StopCoroutine(this.crBattleResultAni);
        this.crBattleResultAni = StartCoroutine(BattleResultAnimation(uUnitExp, uRoomExp, fCurMWExpIncPer));
        // The egg is swapped for the broken egg only when the main monster took more than 100
        // hits. Once it is removed, CheckRelic fails on later results.
        if (GC.CheckRelic(RelicKey.eDragonEgg) && (long)uHitMW > 100L)
        {
            GC.RemoveRelic(RelicKey.eDragonEgg);
            GC.AddRelic(RelicKey.eBrokenEgg);
            
            SetMsg(BData.GetStrings("ui_relic_change").Replace("[V1]", "<color=yellow>" + BData.GetRelic(RelicKey.eDragonEgg).strName + "</color>").Replace("[V2]", "<color=yellow>" + BData.GetRelic(RelicKey.eBrokenEgg).strName + "</color>"), true, false, string.Empty);
        }
    }

    /// <summary>
    /// Slides the title in and then grows the exp bar. Both loops step with unscaled delta time, so
    /// they still advance when Time.timeScale is zero. The start fill is whatever InitBattleResult
    /// left in the increase image.
    /// </summary>
    IEnumerator BattleResultAnimation(long uUnitExp, long uRoomExp, float fMWExpInc)
    {
        float fTime      = 0.0F;
        
        float fDefMWExpPer    = imgBattleResultMWExpFillInc.fillAmount;
        // The gain is the distance from the start fill to the target, for example 0.55 − 0.30 =
        // 0.25.
        float fDefMWExpIncPer = fMWExpInc - fDefMWExpPer;
        
        float fRate      = 0.0f;

        fTime = 0.0f;
        txtBattleResultTitle.rectTransform.anchoredPosition = new Vector2(-300.0f, 0.0f);
        while (true)
        {
            // 보상종
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1.0f);
            // At speed 2.5 the step reaches 1 in about 0.4 seconds. Cubic easing out moves the
            // title from x −300 to x 30.
            fRate = Easing.Cubic.Out(fTime); 
            
            txtBattleResultTitle.rectTransform.anchoredPosition = new Vector2(-300.0f + 330.0f * fRate, 0.0f);
            
            // Exact comparison is reliable here because Mathf.Min clamps the step to exactly 1.0.
            if (fTime == 1.0F)
                break;
            
            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.1F);

        // 연출
        fTime = 0.0F;
        while (true)
        {
            // 경험치 상승 연출
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3.0f, 1.0f);
            // At speed 3 this linear fill takes about a third of a second.
            imgBattleResultMWExpFillInc.fillAmount = fDefMWExpPer + fDefMWExpIncPer * fTime;
            
            if (fTime == 1.0F)
                break;
            
            yield return null;
        }

        // The target is set again so the bar ends on the exact value.
        imgBattleResultMWExpFillInc.fillAmount = fMWExpInc;
    }

    #region Card...
    /// <summary>
    /// Room, monster and prisoner removals all pin the card to the top-right anchor with a (0.5, 5)
    /// pivot before DisappearCardAnimaion runs.
    /// </summary>
    public void ShowDisappearRoom(PlayerAreaData data)
    {
        ScrollItemCard card = this.NextShowCard;
        card.InitRoomCard(CardCmd.eRoomDestroy, data, false);

        card.rtTransform.anchorMax = card.rtTransform.anchorMin = new Vector2(1f, 1f);
        card.rtTransform.pivot = new Vector2(0.5f, 5);

        StartCoroutine(this.DisappearCardAnimaion(card.rtTransform));
    }

    public void ShowDisappearMonster(PlayerMonsterData data)
    {
        ScrollItemCard card = this.NextShowCard;
        card.InitUnitCard(CardCmd.eMonDestroy, data, null, false);

        card.rtTransform.anchorMax = card.rtTransform.anchorMin = new Vector2(1f, 1f);
        card.rtTransform.pivot = new Vector2(0.5f, 5);
        StartCoroutine(this.DisappearCardAnimaion(card.rtTransform));
    }

    public void ShowDisappearPrisoner(PlayerPrisonerData data)
    {
        ScrollItemCard card = this.NextShowCard;
        card.InitPrisonerCard(CardCmd.ePrisonerDestroy, data.sID);

        card.rtTransform.anchorMax = card.rtTransform.anchorMin = new Vector2(1f, 1f);
        card.rtTransform.pivot = new Vector2(0.5f, 5);
        StartCoroutine(this.DisappearCardAnimaion(card.rtTransform));
    }

    /// <summary>
    /// Relic removal leaves layout and animation to the card's own ShowDisappearRelic.
    /// </summary>
    public void ShowDisappearRelic(RelicKey eKey)
    {
        ScrollItemCard card = this.NextShowCard;
        card.InitRelicCard(CardCmd.eRelicDestroy, eKey);

        card.ShowDisappearRelic();
    }

    public void ShowAcquireRoom(PlayerAreaData data)
    {
        List<PlayerAreaData> list = new List<PlayerAreaData>();
        list.Add(data);
        
        this.ShowAcquireRoom(list);
    }
    
    /// <summary>
    /// Each card gets its index and the total count, so ShowAcquire can place the cards relative to
    /// each other.
    /// </summary>
    public void ShowAcquireRoom(List<PlayerAreaData> list)
    {
        ScrollItemCard[] cards = new ScrollItemCard[list.Count];

        for (int j = 0; j < list.Count; j++)
        {
            cards[j] = NextShowCard;

            cards[j].InitRoomCard(CardCmd.eRoomDetail, list[j], false);
            cards[j].ShowAcquire(j, list.Count);
        }
    }

    public void ShowAcquireMonster(PlayerMonsterData data)
    {
        List<PlayerMonsterData> list = new List<PlayerMonsterData>();
        list.Add(data);
        
        this.ShowAcquireMonster(list);
    }
    
    public void ShowAcquireMonster(List<PlayerMonsterData> list)
    {
        ScrollItemCard[] cards = new ScrollItemCard[list.Count];

        for (int j = 0; j < list.Count; j++)
        {
            cards[j] = NextShowCard;

            cards[j].InitUnitCard(CardCmd.ePlayerMonsterDetail, list[j], null, false);
            cards[j].ShowAcquire(j, list.Count);
        }
    }

    /// <summary>
    /// Wraps the single pair into lists and uses the same list path.
    /// </summary>
    public void ShowChangeMonster(PlayerMonsterData dataBefore, PlayerMonsterData dataAfter)
    {
        List<PlayerMonsterData> listBefore = new List<PlayerMonsterData>();
        List<PlayerMonsterData> listAfter = new List<PlayerMonsterData>();
        listBefore.Add(dataBefore);
        listAfter.Add(dataAfter);

        ShowChangeMonster(listBefore, listAfter);
    }
    
    /// <summary>
    /// Cards are taken in pairs, before and then after, matched by index. listAfter must have at
    /// least as many entries as listBefore.
    /// </summary>
    public void ShowChangeMonster(List<PlayerMonsterData> listBefore, List<PlayerMonsterData> listAfter)
    {
        List<RectTransform> listRT1 = new List<RectTransform>();
        List<RectTransform> listRT2 = new List<RectTransform>();

        for (int j = 0; j < listBefore.Count; j++)
        {
            ScrollItemCard cardFirst = NextShowCard;
            cardFirst.InitUnitCard(CardCmd.ePlayerMonsterDetail, listBefore[j], null, false);
            listRT1.Add(cardFirst.rtTransform);
            
            ScrollItemCard cardSecond = NextShowCard;
            cardSecond.InitUnitCard(CardCmd.ePlayerMonsterDetail, listAfter[j], null, false);
            listRT2.Add(cardSecond.rtTransform);
        }

        StartCoroutine(this.ChangeCardAnimation(listRT1, listRT2, false));
    }

    /// <summary>
    /// Wraps the single pair into lists and uses the same list path.
    /// </summary>
    public void ShowChangeMonsterFromPrisoner(PlayerPrisonerData dataBefore, PlayerMonsterData dataAfter, bool bShowBG = false)
    {
        List<PlayerPrisonerData> listBefore = new List<PlayerPrisonerData>();
        List<PlayerMonsterData> listAfter = new List<PlayerMonsterData>();
        listBefore.Add(dataBefore);
        listAfter.Add(dataAfter);

        ShowChangeMonsterFromPrisoner(listBefore, listAfter, bShowBG);
    }
    
    public void ShowChangeMonsterFromPrisoner(List<PlayerPrisonerData> listBefore, List<PlayerMonsterData> listAfter, bool bShowBG = false)
    {
        List<RectTransform> listRT1 = new List<RectTransform>();
        List<RectTransform> listRT2 = new List<RectTransform>();

        for (int j = 0; j < listBefore.Count; j++)
        {
            ScrollItemCard cardFirst = NextShowCard;
            // The prisoner card is built from the prisoner's sID only, using the monster-detail
            // command.
            cardFirst.InitPrisonerCard(CardCmd.ePlayerMonsterDetail, listBefore[j].sID);
            listRT1.Add(cardFirst.rtTransform);
            
            ScrollItemCard cardSecond = NextShowCard;
            cardSecond.InitUnitCard(CardCmd.ePlayerMonsterDetail, listAfter[j], null, false);
            listRT2.Add(cardSecond.rtTransform);
        }

        StartCoroutine(this.ChangeCardAnimation(listRT1, listRT2, bShowBG));
    }

    public void ShowChangeMonsterToEquipment(PlayerMonsterData dataBefore, PlayerEquipmentData dataAfter, bool bShowBG = false)
    {
        List<PlayerMonsterData> listBefore = new List<PlayerMonsterData>();
        List<PlayerEquipmentData> listAfter = new List<PlayerEquipmentData>();
        listBefore.Add(dataBefore);
        listAfter.Add(dataAfter);

        ShowChangeMonsterToEquipment(listBefore, listAfter, bShowBG);
    }
    
    /// <summary>
    /// Each monster card is paired with its equipment card by index. listAfter must have at least
    /// as many entries as listBefore.
    /// </summary>
    public void ShowChangeMonsterToEquipment(List<PlayerMonsterData> listBefore, List<PlayerEquipmentData> listAfter, bool bShowBG = false)
    {
        List<RectTransform> listRT1 = new List<RectTransform>();
        List<RectTransform> listRT2 = new List<RectTransform>();
        
        for (int j = 0; j < listBefore.Count; j++)
        {
            ScrollItemCard cardFirst = NextShowCard;
            // The first card also receives the matching equipment entry as its last argument.
            cardFirst.InitUnitCard(CardCmd.ePlayerMonsterDetail, listBefore[j], null, false, 0, 0, 0, 0, -1f, 1f, listAfter[j]);
            listRT1.Add(cardFirst.rtTransform);
            
            ScrollItemCard cardSecond = NextShowCard;
            cardSecond.InitEquipmentCard(CardCmd.eEquipmentDetail, listAfter[j]);
            listRT2.Add(cardSecond.rtTransform);
        }

        StartCoroutine(this.ChangeCardAnimation(listRT1, listRT2, bShowBG));
    }

    public void ShowUpgradeRoom(PlayerAreaData data)
    {
        List<PlayerAreaData> list = new List<PlayerAreaData>();
        list.Add(data);
        
        ShowUpgradeRoom(list);
    }
    
    /// <summary>
    /// Cards are spread 300 units apart around x = 0. With three cards, x is −300, 0 and 300. A
    /// null entry is skipped but still counts in Count and in i, so it leaves a gap.
    /// </summary>
    public void ShowUpgradeRoom(List<PlayerAreaData> list)
    {
        List<RectTransform> lists = new List<RectTransform>();

        // With a single card the formula already gives 0, so both branches place it at the centre.
        bool bCntMoreOne = (list.Count > 1);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;

            ScrollItemCard card = this.NextShowCard;

            card.InitRoomCard(CardCmd.eRoomDetail, list[i], false);
            if (bCntMoreOne)
                card.rtTransform.anchoredPosition = new Vector2(-150 * (list.Count - 1) + 300 * i, 0);
            else
                card.rtTransform.anchoredPosition = Vector2.zero;

            lists.Add(card.rtTransform);
        }

        StartCoroutine(this.UpgradeAnimation(lists));
    }

    public void ShowUpgradeMonster(PlayerMonsterData data)
    {
        List<PlayerMonsterData> list = new List<PlayerMonsterData>();
        list.Add(data);
        
        ShowUpgradeMonster(list);
    }
    
    /// <summary>
    /// Monsters use the same layout and null handling as ShowUpgradeRoom.
    /// </summary>
    public void ShowUpgradeMonster(List<PlayerMonsterData> list)
    {
        List<RectTransform> lists = new List<RectTransform>();

        bool bCntMoreOne = (list.Count > 1);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;

            ScrollItemCard card = this.NextShowCard;

            card.InitUnitCard(CardCmd.ePlayerMonsterDetail, list[i], null, false);
            if (bCntMoreOne)
                card.rtTransform.anchoredPosition = new Vector2(-150 * (list.Count - 1) + 300 * i, 0);
            else
                card.rtTransform.anchoredPosition = Vector2.zero;

            lists.Add(card.rtTransform);
        }

        StartCoroutine(this.UpgradeAnimation(lists));
    }

    /// <summary>
    /// The array is copied into a list. The second argument becomes the separate card that
    /// CombineAnimation receives.
    /// </summary>
    public void ShowCombineRooms(PlayerAreaData[] arrData, PlayerAreaData pBeforeData)
    {
        List<PlayerAreaData> list = new List<PlayerAreaData>();
        for (int k = 0; k < arrData.Length; ++k)
            list.Add(arrData[k]);

        ShowCombineRooms(list, pBeforeData);
    }

    /// <summary>
    /// The combine sound plays before the cards are built. The list cards are shown first, then one
    /// more card for pData.
    /// </summary>
    public void ShowCombineRooms(List<PlayerAreaData> list, PlayerAreaData pData)
    {
        List<RectTransform> lists = new List<RectTransform>();
        
        UIMgr.PlaySoundOneShot("se_051_monCom");

        for (int i = 0; i < list.Count; i++)
        {
            ScrollItemCard card = this.NextShowCard;

            card.InitRoomCard(CardCmd.ePlayerRoomDetail, list[i], false);
            lists.Add(card.rtTransform);
        }

        ScrollItemCard card2 = this.NextShowCard;

        card2.InitRoomCard(CardCmd.ePlayerRoomDetail, pData, false);

        StartCoroutine(this.CombineAnimation(lists, card2.rtTransform, false));
    }

    /// <summary>
    /// The array is copied into a list. The second argument becomes the separate card that
    /// CombineAnimation receives.
    /// </summary>
    public void ShowCombineMonsters(PlayerMonsterData[] arrData, PlayerMonsterData pBeforeData)
    {
        List<PlayerMonsterData> list = new List<PlayerMonsterData>();
        for (int k = 0; k < arrData.Length; ++k)
            list.Add(arrData[k]);

        ShowCombineMonsters(list, pBeforeData);
    }
    
    /// <summary>
    /// Works the same way as ShowCombineRooms, using monster cards.
    /// </summary>
    public void ShowCombineMonsters(List<PlayerMonsterData> list, PlayerMonsterData pData)
    {
        List<RectTransform> lists = new List<RectTransform>();
        
        UIMgr.PlaySoundOneShot("se_051_monCom");

        for (int i = 0; i < list.Count; i++)
        {
            ScrollItemCard card = this.NextShowCard;

            card.InitUnitCard(CardCmd.ePlayerMonsterDetail, list[i], null, false);
            lists.Add(card.rtTransform);
        }

        ScrollItemCard card2 = this.NextShowCard;

        card2.InitUnitCard(CardCmd.ePlayerMonsterDetail, pData, null, false);

        StartCoroutine(this.CombineAnimation(lists, card2.rtTransform, false));
    }
    
    public void ShowUpgradeParticle(Vector2 vPos)
    {
        psUpgrade.Play(vPos);
    }
    #endregion

    /// <summary>
    /// Saves and hides the UI, then plays one build sound per queued area, one frame apart. The
    /// spawn particle plays only while isFocusedMain is set. It waits fWait in scaled time, then
    /// restores the UI or clears bUIActiveSave. The queue is emptied at the end so the next run
    /// starts fresh.
    /// </summary>
    public IEnumerator ViewBatchRoomMonster(bool bRollBack = true, float fWait = 1.5f)
    {
        BackupUI(false);
        AllUIViewOff();

        for (int i = 0; i < listBatchParticleArea.Count; i++)
        {
            UIMgr.PlaySoundOneShot("CraftingWood01_build");
            if (isFocusedMain)
                ParticleMgr.Play("Spawn", dictArea[listBatchParticleArea[i]].transform.position);

            yield return null;
        }

        yield return new WaitForSeconds(fWait);

        if (bRollBack)
            RollbackUI();
        else
            bUIActiveSave = false;

        listBatchParticleArea.Clear();
    }

    /// <summary>
    /// Redraws mana and the cost of each power. For example, 37.8 mana out of 100 shows "37" and a
    /// fill of 0.378.
    /// </summary>
    public void RefreshMana()
    {
        textManaTotalCnt.text = "/" + GC.nMaxMana.ToString("N0");
        textManaCnt.text = Mathf.FloorToInt(GC.fMana).ToString("N0");
        imgMana.fillAmount = GC.fMana / GC.nMaxMana;

        for (int i = 0; i < listPower.Count; i++)
        {
            listPower[i].RefreshManaCost();
        }

        // Auto attack is only switched on here, never off. This needs auto-attack mode, a
        // remembered power, enough mana for that power and at least one hero.
        if (this.bMWAutoAtk && eLastClickPower != PowerKey.eNone && GC.fMana >= GC.GetPowerCost(eLastClickPower) && listAllHero.Count > 0)
            this.bAutoAtk = true;
    }

    /// <summary>
    /// The remembered power prefers GC.eLastPower and falls back to the power just selected.
    /// </summary>
    public void OnReadyPower(PowerKey eID)
    {
        eSelectedPower = eID;

        if(GC.eLastPower != PowerKey.eNone)
            eLastClickPower = GC.eLastPower;
        else
            eLastClickPower = eSelectedPower;
    }

    /// <summary>
    /// Outside the battle UI every unit is touchable. In battle, units are touchable when no power
    /// is selected or when the selected power targets an ally or an enemy.
    /// </summary>
    public bool isUnitTouchable
    {
        get
        {
            // 파워상태가 아니면 단순히 터치처리
            if (!GC.eDungeonUIType.Equals(UIActionType.eBattle)) return true;
            // 파워상태에 따른 처리
            TargetFindType eTarget = TargetFindType.eNone;
            if (eSelectedPower != PowerKey.eNone)
                eTarget = BData.GetPower(eSelectedPower).eTarget;
            
            return (eSelectedPower == PowerKey.eNone || eTarget.Equals(TargetFindType.eAlly) || eTarget.Equals(TargetFindType.eEnemy));
        }
    }

    /// <summary>
    /// Only acts in battle. It fires the selected power at unitCloseMW, then closes the buff
    /// description and clears the picked buff.
    /// </summary>
    public void OnClickBackground()
    {
        if (!GC.eDungeonUIType.Equals(UIActionType.eBattle)) return;

        Unit monster = this.unitCloseMW;
        OnActivePower(this.eSelectedPower, monster);

        if (this.itemBuffDesc.gameObject.activeSelf)
            this.itemBuffDesc.gameObject.SetActive(false);
        if (this.itemSelectBuff != null)
        {
            this.itemSelectBuff.imgPick.gameObject.SetActive(false);
            this.itemSelectBuff = null;
        }
    }

    /// <summary>
    /// Descriptions are cached per power on first request using MWUnit.fFixAtk at that moment.
    /// Later calls return the cached string even if fFixAtk changes.
    /// </summary>
    private string GetPowerDesc(PowerKey eID)
    {
        if (!this.dictPowerDesc.ContainsKey(eID))
            this.dictPowerDesc.Add(eID, GC.GetPowerDesc(eID, this.MWUnit.fFixAtk, false));
        return this.dictPowerDesc[eID];
    }
}
