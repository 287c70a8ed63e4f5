/*
 * Runs the defence page's between-battle action flow: a chosen action card goes through
 * LoadActionCard, which dispatches to astrologer skill rerolls, hero upgrades, battles, dealers,
 * events, dungeon or treasure selectors. Skill rerolls keep their picks in listSeleCngItem and
 * listSeleRemoveItem until ChangeSkillAni applies them, charges gold, saves and rebuilds the
 * panel. Random picks are reseeded per RandomKey before rolling, and InitAstrologer resets the
 * skill seed to 0. Screen switches either go through SettingUI directly or are delayed behind a
 * fade overlay or Shutter fade. Battle rewards, store cards, events and card selectors are each
 * rebuilt from GC state by hiding every pooled item first and then filling in fresh ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using System;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    #region UnitExchange(Unit Skill)

    /// <summary>
    /// Exchanges equipment between the first two entries of dataEquipChangeMonster and plays the
    /// swap animation. It needs at least two entries, and at least one of the pair must hold new
    /// equipment, or it shows a message instead.
    /// </summary>
    public void ChangeUnitEquipment()
    {
        if (dataEquipChangeMonster.Count < 2)
            return;

        if (dataEquipChangeMonster[0].listNewEquipment.Count == 0 && dataEquipChangeMonster[1].listNewEquipment.Count == 0)
        {
            SetMsg(BData.GetStrings("ui_anyone_no_equip"));
            return;
        }


        // Read before GC.ChangeEquipmentUnit runs, so these drive the "before" cards, while the
        // list entries drive the "after" cards.
        PlayerMonsterData copyLeft = dataEquipChangeMonster[0].copy;
        PlayerMonsterData copyRight = dataEquipChangeMonster[1].copy;

        GC.ChangeEquipmentUnit(dataEquipChangeMonster[0], dataEquipChangeMonster[1]);


        
        // Each NextShowCard read hands out a card, so the four unit cards and up to two equipment
        // cards are taken in this order.
        ScrollItemCard leftCard = NextShowCard;
        leftCard.InitUnitCard(CardCmd.eUnitDetail, copyLeft);
        ScrollItemCard rightCard = NextShowCard;
        rightCard.InitUnitCard(CardCmd.eUnitDetail, copyRight);

        ScrollItemCard leftCardChanged = NextShowCard;
        leftCardChanged.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[0]);
        ScrollItemCard rightCardChanged = NextShowCard;
        rightCardChanged.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[1]);



        ScrollItemCard lhsEquipCard = null;
        ScrollItemCard rhsEquipCard = null;

        // Only the first item in each unit's pre-swap equipment list gets a card. A side with none
        // passes a null transform to the animation.
        if(copyLeft.listNewEquipment.Count > 0)
        {
            lhsEquipCard = NextShowCard;
            lhsEquipCard.InitEquipmentCard(CardCmd.eEquipmentDetail, copyLeft.listNewEquipment[0]);
        }
        if(copyRight.listNewEquipment.Count > 0)
        {
            rhsEquipCard = NextShowCard;
            rhsEquipCard.InitEquipmentCard(CardCmd.eEquipmentDetail, copyRight.listNewEquipment[0]);
        }



        // The sub-scene is cleared before NextScene(true) runs, and the coroutine runs alongside
        // the scene change.
        eNowSceneTypeSub = SceneType.eNone;
        StartCoroutine(ChangeEquipment(leftCard.rtTransform, leftCard.imgMonEquipment, lhsEquipCard == null ? null : lhsEquipCard.rtTransform, leftCardChanged.rtTransform, leftCardChanged.imgMonEquipment, rightCardChanged.rtTransform, rightCardChanged.imgMonEquipment, rhsEquipCard == null ? null : rhsEquipCard.rtTransform, rightCard.rtTransform, rightCard.imgMonEquipment));
        NextScene(true);
    }
	/// <summary>
	/// Rebuilds the astrologer skill panel for one unit and clears both selection lists, so any
	/// pending picks are dropped. listLastChange marks the skills that the previous reroll just
	/// rolled.
	/// </summary>
	public void InitUnitSkillChangeUI(PlayerMonsterData data, List<SkillKey> listLastChange = null)
    {
        SetTopDesc(true, BData.GetStrings("UI0270"));

        listSeleCngItem.Clear();
        listSeleRemoveItem.Clear();
        dataSkillCngMon = data;
        itemSkillCngUnit.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataSkillCngMon);

        textChangeUnitSkillPrice.text = "0";
        goSkillCng.SetActive(false);

        List<SkillKey> defaultSkill = new List<SkillKey>();
        // Skills that appear in the unit's start list are flagged as default on their slot.
        defaultSkill.AddRange(BData.GetUnit(data.sID).listStartSkill);

        List<SkillKey> listSkill = new List<SkillKey>();
        listSkill.AddRange(data.listSkill);

        bool isLast = false;
        for (int i = 0; i < listSkillCngItem.Count; i++)
        {
            if (i < listSkill.Count)
            {
                isLast = false;
                if(listLastChange != null)
                {
                    // Each match is removed from the caller's list, so a duplicate key is marked
                    // only as often as it was rolled. For example, with listLastChange {A} and
                    // skills [A, A], only slot 0 is marked.
                    isLast = listLastChange.Contains(listSkill[i]);
                    if (isLast)
                        listLastChange.Remove(listSkill[i]);
                }
                listSkillCngItem[i].InitItem(listSkill[i], i, defaultSkill.Contains(listSkill[i]), isLast);
            }
            else
                listSkillCngItem[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Adds or removes a slot from the reroll picks, then reprices. The price counts reroll and
    /// remove picks together, so one of each is priced as 2.
    /// </summary>
    public void SelectChnageSkill(ScrollItemSkill item, bool bRemove = false)
    {
        if (bRemove)
            listSeleCngItem.Remove(item);
        else
            listSeleCngItem.Add(item);

        int nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);
        textChangeUnitSkillPrice.text = (listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) ? nPrice.ToString() : "0";
        // The confirm button shows only when something is picked and nRefGold covers the price.
        goSkillCng.SetActive((listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) && (GC.nRefGold >= nPrice));
    }
    /// <summary>
    /// Same pricing as SelectChnageSkill, but for the slots marked for removal.
    /// </summary>
    public void SelectRemoveSkill(ScrollItemSkill item, bool bRemove = false)
    {
        if (bRemove)
            listSeleRemoveItem.Remove(item);
        else
            listSeleRemoveItem.Add(item);

        int nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);
        textChangeUnitSkillPrice.text = (listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) ? nPrice.ToString() : "0";
        goSkillCng.SetActive((listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) && (GC.nRefGold >= nPrice));
    }
    /// <summary>
    /// Checks gold again against the current picks, then locks every slot's buttons so the picks
    /// can't change while the animation runs.
    /// </summary>
    public void OnChangeSkill()
    {
        if (GC.nRefGold < GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count))
            return;

        for (int i = 0; i < listSkillCngItem.Count; i++)
            listSkillCngItem[i].AllButtonOff();

        StartCoroutine(ChangeSkillAni());
    }
    /// <summary>
    /// Applies the rerolls and removals, animates them, charges gold and rebuilds the panel. The
    /// seed comes from the eChangeUnitSkill counter, so the same counter value with the same picks
    /// gives the same results.
    /// </summary>
    IEnumerator ChangeSkillAni()
    {
        goSkillCng.SetActive(false);

        List<SkillKey> listLearable = GC.listPossibleSkill;

        GC.SetRandomSeed(RandomKey.eChangeSkill, GC.GetInt(ValueKey.eChangeUnitSkill));
        List<SkillKey> listLast = new List<SkillKey>();
        for (int i = 0; i < listSeleCngItem.Count; i++)
        {
            // Each picked slot draws independently from GC.listPossibleSkill, so two slots can get
            // the same key or keep their old one.
            int nRndIndex = GC.GetRandom(0, listLearable.Count);
            SkillKey key = listLearable[nRndIndex];
            dataSkillCngMon.listSkill[listSeleCngItem[i].nIdx] = key;
            listSeleCngItem[i].SetChange(key);

            listLast.Add(key);
        }
        // The price is taken before AddInt bumps the counter, so the gold deducted below is the
        // value computed ahead of that change.
        int nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);
        GC.AddInt(ValueKey.eChangeUnitSkill, listSeleCngItem.Count + listSeleRemoveItem.Count);
        for (int i = 0; i < listSeleRemoveItem.Count; i++)
            listSeleRemoveItem[i].gameObject.SetActive(false);

        itemSkillCngUnit.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataSkillCngMon);

        for (int i = 0; i < listSeleCngItem.Count; i++)
        {
            listSeleCngItem[i].Changing();
            yield return new WaitForSeconds(0.1f);
        }

        // The one-second wait only runs when some slot was rerolled.
        if (listSeleCngItem.Count > 0)
            yield return new WaitForSeconds(1);//교체 애니 끝나기 기다림

        //remove
        listSeleRemoveItem.Sort((x, y) =>
        {
            return y.nIdx.CompareTo(x.nIdx);
        });
        for (int i = 0; i < listSeleRemoveItem.Count; i++)
        {
            Debug.Log(listSeleRemoveItem[i].nIdx);
            dataSkillCngMon.listSkill.RemoveAt(listSeleRemoveItem[i].nIdx);
        }
        
        GC.nGold -= nPrice;
        textChangeUnitSkillPrice.text = "0";


		eNowSceneTypeSub = SceneType.eNone;
        SaveData();
        // The rebuild passes listLast so the freshly rolled skills are highlighted.
        InitUnitSkillChangeUI(dataSkillCngMon, listLast);
    }
    public void CancelChangeUnitSkill()
    {
        InitAstrologer();
    }
    #endregion

    /// <summary>
    /// Opens the astrologer unit list with the skill seed reset to 0 and the current selection
    /// cleared.
    /// </summary>
    public void InitAstrologer()
    {
        GC.SetRandomSeed(RandomKey.eChangeSkill, 0);
        SetSelectItem(ItemType.eUnit, null, true);
        SettingUI(UIActionType.eViewCardList);
        InitPlayerCardList(CardCmd.eSpAstrologerMon);
    }

    #region Normal action event init & check
    /// <summary>
    /// Hides every upgrade card, then deals exactly three from GC.listRandomHeroUpgrade, which must
    /// hold at least three entries. The confirm stays hidden until one is chosen.
    /// </summary>
    public void InitHeroUpgradeCard()
    {
        for (int i = 0; i < listHeroUpgradeItem.Count; i++)
            listHeroUpgradeItem[i].gameObject.SetActive(false);

        List<HeroUpgradeKey> listHero = GC.listRandomHeroUpgrade;
        for (int i = 0; i < 3; i++)
            nextHeroUpgradeItem.InitHeroUpgradeCard(listHero[i], rtTopBoard, null);

        goHeroUpgradeConfirm.SetActive(false);
    }
    /// <summary>
    /// Previews the task-tree cell at (nIdxX, nIdxY) as a selectable action card and animates the
    /// tree toward it. Any of the four dealer keys fails the no-dealer quest as soon as it is
    /// previewed.
    /// </summary>
    public void selectActionTree(TaskKey eKey, int nIdxX, int nIdxY, int loc){
        grTopbar.enabled = false;
        selectActionCard.InitActionCard(CardCmd.eActionSelect, BData.GetAction(GC.current.eTaskTree[nIdxX, nIdxY]), nIdxX, nIdxY, -1, 1, false);
        actionTreeCanvas.SelectActionCard();
        actionTreeCanvas.moveCards(eKey, nIdxX, nIdxY, loc, selectActionCard);
        if(eKey == TaskKey.eDealer || eKey == TaskKey.eMonsterDealer || eKey == TaskKey.eRoomDealer || eKey == TaskKey.eEquipmentDealer)
            GC.SetQuestFail(QuestType.eNoDearlerSurvival);
    }

    /// <summary>
    /// Commits a chosen tree cell: records it as the last action point, advances the day, loads the
    /// action, then applies dungeon gold and the relic heal before saving.
    /// </summary>
    public void SelectActionCard(TaskKey eKey, int nIdxX, int nIdxY)
    {


        GC.SetTaskTreePoint(nIdxX, nIdxY);
        GC.current.arrLastActionPoint = new int[,] { { nIdxX, nIdxY } };


        GC.nDay++;
        // With N0 formatting, day 1234 reads "D+1,234", using the current culture's separator.
        textDay.text = "D+" + GC.nDay.ToString("N0");
        LoadActionCard(eKey);


        if (eKey.Equals(TaskKey.eDungeon))
        {
            // The cast binds to nDungeonVisitGold before the multiply. For example, 10 per
            // prisoner with 3 prisoners adds 30.
            GC.nGold += (int)GC.nDungeonVisitGold * GC.current.dictPrisoner.Count;
        }
        else if (eKey.Equals(TaskKey.eSpecialBattle))
            GC.SetQuestFail(QuestType.eSurvivalNoSpecial);

        if (GC.CheckRelic(RelicKey.eMassageParlor))
        {
            // The monster count uses integer division before FloorToInt. For example, 12 monsters
            // give 2, times the rounded relic value.
            GC.HealMawangByNumber(Mathf.FloorToInt(GC.GetPlayerMonsterList().Count / 5) * Mathf.RoundToInt(GC.GetRelicValue01(RelicKey.eMassageParlor)));
        }

        SettingActionMiniMap();

        SaveData();
    }

    /// <summary>
    /// Sets the battle type and UI type. With bSceneChange it loads the "2_Defence" scene through a
    /// black fade; otherwise it only swaps the UI in place.
    /// </summary>
    public void LoadActionBattle(TaskKey eKey, bool bSceneChange = false, float fFadeIn = 1, float fFadeOut = 1)
    {
        GC.eBattleType = eKey;
        GC.eDungeonUIType = UIActionType.eBattle;
        if (bSceneChange)
            StartCoroutine(WaitAndChangeScene(0, "2_Defence", fFadeIn, fFadeOut, Color.black));
        else
            SettingUI(GC.eDungeonUIType);
    }
    public void LoadActionCard(TaskKey eKey, float fFadeIn = 1, float fFadeOut = 1)
    {

        // Without an altar, the dark dealer falls back to a general battle before the battle type
        // is recorded.
        if (eKey == TaskKey.eDarkDealer && !GC.bHaveAlter)
            eKey = TaskKey.eGeneralBattle;


        GC.eBattleType = eKey;

        switch (eKey)
        {
            case TaskKey.eHeroUpgrade:
                GC.SetRandomSeed(RandomKey.eHeroUpgrade, 0);
                SettingUI(UIActionType.eHeroUpgrade);
                InitHeroUpgradeCard();
                break;
            case TaskKey.eAstrologer:
                eNowSceneTypeSub = SceneType.eMonsterSkillChange;
                InitAstrologer();
                break;
            case TaskKey.eGeneralBattle:
            case TaskKey.eSpecialBattle:
            case TaskKey.eBossBattle:
                LoadActionBattle(eKey, true);
                break;
            case TaskKey.eDarkDealer:
                SettingUI(UIActionType.eDarkDealer);
                SetDarkDealerAction();
                break;
            case TaskKey.eDungeon:
                // The dungeon selector gets its card count through a "type,count" string entry.
                // Because the list is cleared after the switch, the entry only lives through this
                // SettingUI call.
                int nDungeonRooms = 3;
                GC.listCardSelector.Add("eDungeon,"+nDungeonRooms);
                SettingUI(UIActionType.eCardSelector);
                break;
            case TaskKey.eEvent://randomly event appears
                GC.SetQuestFail(QuestType.eSurvivalNoEvent);
                // The roll is drawn even when the relic blocks battles, so the random stream
                // advances the same way either way.
                int nEventSelect = GC.GetRandom(0, 100);
                if (!GC.CheckRelic(RelicKey.eUnknowRelic6))
                {
                    // A saved eBattle key resumes the battle. Otherwise, only a fresh event
                    // (eNone) with a roll under 15 becomes a battle.
                    if (GC.current.eLastActionEventKey == EventKey.eBattle || (GC.current.eLastActionEventKey == EventKey.eNone && nEventSelect < 15))//15% rate for battle
                    {
                        GC.current.eLastActionEventKey = EventKey.eBattle;
                        LoadActionBattle(TaskKey.eGeneralBattle, true);
                        break;
                    }
                }
                WaitAndSettingUI(0, fFadeOut, fFadeIn, UIActionType.eActionEvent);
                GC.listCardSelector.Clear();
                // A saved event key reopens the same event; with none, a random event is used.
                InitActionEvent(GC.current.eLastActionEventKey == EventKey.eNone ? BData.GetRandomEvent() : BData.GetEvent(GC.current.eLastActionEventKey));
                break;
            case TaskKey.eTreasure:
                GC.SetRandomSeed(RandomKey.eTreasure, 0);
                GC.listCardSelector.Add("eRelic,3");
                SettingUI(UIActionType.eCardSelector);
                break;
            case TaskKey.eDealer:
            case TaskKey.eMonsterDealer:
            case TaskKey.eRoomDealer:
            case TaskKey.eEquipmentDealer:
                eNowSceneTypeMain = SceneType.eDealers;
                InitStoreList(eKey);
                // If a store item was in progress, the dealer UI opens at once with that item
                // reloaded; otherwise it fades in.
                if (GC.current.eLastActionStoreItem != ActionStoreKey.eNone)
                {
                    SettingUI(UIActionType.eActionDealer);
                    LoadActionCardStore(GC.current.eLastActionStoreItem);
                }
                else
                    WaitAndSettingUI(0, fFadeOut, fFadeIn, UIActionType.eActionDealer);
                break;
        }

        // This runs after every case, so any selector entry added above is dropped once the switch
        // finishes.
        bRefreshTopbar = true;
        GC.listCardSelector.Clear();
    }

	/// <summary>
	/// Starts SettingUIUnder and returns its Coroutine, so a caller can yield until the overlay
	/// sequence ends.
	/// </summary>
	public Coroutine WaitAndSettingUIUnder(float fDelay, float fFadeOut, float fWait, float fFadeIn, bool bNextScene, UIActionType eType = UIActionType.eNone)
	{
        Coroutine co = StartCoroutine(SettingUIUnder(fDelay, fFadeOut, fWait, fFadeIn, bNextScene, eType));
		return co;
    }
	/// <summary>
	/// Covers the screen with imgTopUnderScreen, fading alpha from 0 to 1 over fFadeOut. After
	/// fWait it switches the scene or UI, then fades the overlay back out over fFadeIn. If fWait is
	/// shorter than fFadeOut, the switch happens before the overlay is fully opaque.
	/// </summary>
	public IEnumerator SettingUIUnder(float fDelay, float fFadeOut, float fWait, float fFadeIn, bool bNextScene, UIActionType eType)
    {
        grTopbar.enabled = false;
		if(fDelay > 0)
			yield return new WaitForSeconds(fDelay);

        imgTopUnderScreen.gameObject.SetActive(true);
		imgTopUnderScreen.canvasRenderer.SetAlpha(0f);
		imgTopUnderScreen.CrossFadeAlpha(1f, fFadeOut, false);
		if(fWait > 0)
			yield return new WaitForSeconds(fWait);


		if (bNextScene)
			NextScene(false);
        else
            SettingUI(eType);


		// Alpha is forced to 1 before the fade-out, so it starts fully covered even if the first
		// fade had not finished.
		imgTopUnderScreen.canvasRenderer.SetAlpha(1.0f);
		imgTopUnderScreen.CrossFadeAlpha(0f, fFadeIn, false);
        grTopbar.enabled = true;
		if(fFadeIn > 0)
			yield return new WaitForSeconds(fFadeIn);


        imgTopUnderScreen.gameObject.SetActive(false);
        // The flag is cleared only after the overlay is hidden, at the very end of the sequence.
        bGetRelicAni = false;
	}
	/// <summary>
	/// The UI switch is delayed by fDelay + fFadeOut while Shutter fades at the same time. For
	/// example, with delay 0 and fade-out 1, the switch lands after one second.
	/// </summary>
	public void WaitAndSettingUI(float fDelay, float fFadeOut, float fFadeIn, UIActionType eType)
	{
		StartCoroutine(WaitAndSettingUI(fDelay + fFadeOut, eType));

		Shutter.single.Fade("", fDelay, fFadeIn, fFadeOut);
	}

    /// <summary>
    /// Stores the current selection as a type tag plus a boxed value. Each unboxing cast needs the
    /// exact boxed type, so an int passed for eHero throws. Types not listed here update eSeleType
    /// but leave objSeleItem unchanged.
    /// </summary>
    public void SetSelectItem(ItemType eType, object objItem, bool bNull = false)
    {
        if (bNull)
        {
            eSeleType = ItemType.eNone;
            objSeleItem = null;
            return;
        }

        eSeleType = eType;
        switch (eType)
        {
            case ItemType.eHero:
                objSeleItem = (short)objItem;
                break;
            case ItemType.eMW:
                objSeleItem = (PlayerMonsterData)objItem;
                break;
            case ItemType.eRoom:
                objSeleItem = (PlayerAreaData)objItem;
                break;
            case ItemType.eUnit:
                objSeleItem = (PlayerMonsterData)objItem;
                break;
            case ItemType.eEgg:
                objSeleItem = (short)objItem;
                break;
            case ItemType.eRelic:
                objSeleItem = (RelicKey)objItem;
                break;
            case ItemType.eUID:
                objSeleItem = (long)objItem;
                break;
            case ItemType.eEquipment:
                objSeleItem = (PlayerEquipmentData)objItem;
                break;
            case ItemType.eStoreItem:
                objSeleItem = (ScrollItemActionStore)objItem;
                break;
            case ItemType.eBook:
                objSeleItem = (BookKey)objItem;
                break;
        }
    }

    /// <summary>
    /// Keeps a single upgrade selected by clearing isClick on every other card, then records the
    /// key and shows the confirm button.
    /// </summary>
    public void SetSelectHeroUpgrade(ScrollItemHeroUpgrade item)
    {
        for (int i = 0; i < listHeroUpgradeItem.Count; i++)
        {
            if (item == listHeroUpgradeItem[i])
                continue;
            if (listHeroUpgradeItem[i].isClick)
                listHeroUpgradeItem[i].isClick = false;
        }

        eHeroUpgradeKey = item.eKey;
        goHeroUpgradeConfirm.SetActive(true);
    }

    public void OnSaveHeroUpgrade()
    {
        int nResult = GC.AddHeroUpgrade(eHeroUpgradeKey);
        goHeroUpgradeConfirm.SetActive(false);

        // GC.AddHeroUpgrade's result picks the follow-up. 1 refreshes the dungeon and shows room
        // monsters, then moves on after 1.5 seconds; 2 opens monster placement; any other value
        // moves on right away.
        if (nResult == 1)
        {
            RefreshDungeon(false);
            StartCoroutine(ViewBatchRoomMonster(false, 1.5f));
            WaitAndActionEnter(1.5f, "NextScene", null, true);
        }
        else if (nResult == 2)
            SettingUI(UIActionType.eMonsterSet);
        else
            WaitAndActionEnter(0, "NextScene", null, true);
    }
    #endregion

    #region Battle Reward
  
    /// <summary>
    /// Builds the battle reward cards from GC.listBattleReward. Gold and soul can be auto-granted,
    /// and unavailable relic rewards are dropped or swapped before any card is shown.
    /// </summary>
    public void InitBattleRewardUI()
    {
        //아이템 셋팅
        for (int i = 0; i < listBattleRewardItem.Count; i++)
            listBattleRewardItem[i].gameObject.SetActive(false);

        bBattleRewardEnd = false;

        List<RelicKey> listRndRelic = GC.listRandomRelic;

        var countRelicOne = 0;
        for (int i = 0; i < GC.listBattleReward.Count; i++)
            if (GC.listBattleReward[i] == ItemType.eRelicOne)
                countRelicOne++;
        List<RelicKey> listCanGetRelic = new List<RelicKey>();
        if (countRelicOne > 0)
        {
            // List.Remove drops only the first eRelicOne. Any others are removed in the loop below
            // once listCanGetRelic is empty.
            if (listRndRelic.Count == 0)
                GC.listBattleReward.Remove(ItemType.eRelicOne);
            else
            {
                GC.SetRandomSeed(RandomKey.eBattleRewardRelicOne, 0);
                // The relic list is read again after reseeding, and at most one relic per
                // eRelicOne entry is taken. For example, two entries and [A, B, C] give A and B.
                listRndRelic = GC.listRandomRelic;
                for (int i = 0; i < countRelicOne; i++)
                {
                    if (i >= listRndRelic.Count)
                        break;
                    listCanGetRelic.Add(listRndRelic[i]);
                }
            }
        }

        // Auto-collected gold and soul are granted here, their counters are zeroed, and they get
        // no card.
        if (GC.option.bAutoGold && GC.listBattleReward.Contains(ItemType.eGold))
        {
            AddGold(nBattleGold);
            nBattleGold = 0;
            GC.listBattleReward.Remove(ItemType.eGold);
        }
        if (GC.option.bAutoSoul && GC.listBattleReward.Contains(ItemType.eSoul))
        {
            AddSoul((int)uBattleSoul);
            uBattleSoul = 0;
            GC.listBattleReward.Remove(ItemType.eSoul);
        }
       
        int index = 0;
     
        // index advances only when a card is created. Each removal path uses continue so the list
        // is re-read after it shifts.
        while (index < GC.listBattleReward.Count)
        {
            object value = null;

            if(GC.listBattleReward[index].Equals(ItemType.eGold))
            {
                value = (int)nBattleGold;
            }
            else if (GC.listBattleReward[index].Equals(ItemType.eSoul))
            {
                value = (int)uBattleSoul;
            }
            else if (GC.listBattleReward[index].Equals(ItemType.eRelicOne))
            {
                if (listCanGetRelic.Count == 0)
                {
                    GC.listBattleReward.Remove(ItemType.eRelicOne);
                    continue;
                }
                // Relics are handed out in order and removed as used, so each eRelicOne entry gets
                // a different relic.
                RelicKey tempKey = listCanGetRelic[0];
                if (listCanGetRelic.Contains(tempKey))
                    listCanGetRelic.Remove(tempKey);
                value = tempKey;
                if(tempKey == RelicKey.eNone)
                {
                    GC.listBattleReward.Remove(ItemType.eRelicOne);
                    continue;
                }
            }
            else if (GC.listBattleReward[index].Equals(ItemType.eRareRelics))
            {
                if (GC.listRandomBossRelic.Count <= 0)
                {
                    // With no boss relics left, the rare-relic reward is replaced by an
                    // eBattleReward appended to the end, which this loop later reaches and shows.
                    GC.listBattleReward.Add(ItemType.eBattleReward);
                    GC.listBattleReward.Remove(ItemType.eRareRelics);
                    continue;
                }
            }
            nextBattleReward.InitItem(GC.listBattleReward[index], value);
            index++;
        }
    }
    #endregion

    #region Card Store
    /// <summary>
    /// Refills the dealer's store cards from BData.dictActionStore in dictionary order, after
    /// resetting scale, disabling buttons and hiding every pooled card.
    /// </summary>
    public void InitStoreList(TaskKey eType)
    {
        srStoreScroll.horizontalNormalizedPosition = 0f;
        itemSpecialModiStore = null;
        for (int i = 0; i < listStoreCard.Count; i++)
        {
            listStoreCard[i].itemCard.rtTransform.localScale = Vector2.one;
            listStoreCard[i].itemCard.btnCard.interactable = false;
            listStoreCard[i].gameObject.SetActive(false);
        }

        List<ActionStoreData> listStore = new List<ActionStoreData>(BData.dictActionStore.Values);
        for (int i = 0; i < listStore.Count; i++)
        {
            // A specific dealer shows only its own type's entries. The general eDealer shows
            // entries of any type whose bActive is false.
            if (eType != TaskKey.eDealer && listStore[i].eType != eType)
                continue;
            if (eType == TaskKey.eDealer && listStore[i].bActive)
                continue;
            // In that world, the entry whose key is the enum's default value is left out.
            if (GC.CheckPlayerWorld(WorldKey.eZeroBattleEgg) && listStore[i].eKey == default(ActionStoreKey))
                continue;

            ScrollItemActionStore item = GetStoreItem();
            item.InitStoreItem(listStore[i].eKey);
            // The room and monster modifier cards are kept for later use.
            if (listStore[i].eKey == ActionStoreKey.eRoomModi)
                itemSpecialModiStore = item;
            else if (listStore[i].eKey == ActionStoreKey.eMonModi)
                itemSpecialMonModiStore = item;
        }
    }
    #endregion

    #region Event Init
    /// <summary>
    /// Fills the event panel with one choice per start option under a fixed sprite. The description
    /// is overwritten for each entry, so the last entry decides between the two texts.
    /// </summary>
    public void InitStartOptionEvnet(List<StartOptionData> _data)
    {
        for (int i = 0; i < listEventItem.Count; i++)
        {
            listEventItem[i].goItem.SetActive(false);
            listEventItem[i].btnDist.enabled = false;
        }
        Sprite sprite = ResourceMgr.GetEventSprite("eMonsterGate");
        imgEventImage.sprite = imgActionEventBG.sprite = sprite;

        eNowSceneTypeMain = SceneType.eStartOption;

        for (int i = 0; i < _data.Count; i++)
        {
            if (_data[i].eKey.Equals(EventKey.eStartOptionEnd))
            {
                txtEventDesc.text = BData.GetStrings("UI0129");
            }
            else
            {
                txtEventDesc.text = BData.GetStrings("UI0128");
            }
            GetActionEventItem().InitDist("", _data[i].arrCmd, _data[i].arrSubDist, null, null);
        }
    }

    /// <summary>
    /// Opens an event, choosing a random one when _data is null. The key is recorded in the event
    /// history and as the last event, which LoadActionCard uses to reopen it.
    /// </summary>
    public void InitActionEvent(EventData _data = null)
    {
        for (int i = 0; i < listEventItem.Count; i++)
        {
            listEventItem[i].goItem.SetActive(false);
            listEventItem[i].btnDist.enabled = false;
        }

        aryNextEventKeys = null;
        nTempEventSuccess = -1;
        eNowSceneTypeMain = SceneType.eEvent;
        isInitEvent = true;
        if (_data != null)
        {
            dataActionEvent = _data;
        }
        else
            dataActionEvent = BData.GetRandomEvent();

        GC.current.listEvent.Add(dataActionEvent.eKey);

        GC.current.eLastActionEventKey = dataActionEvent.eKey;

        txtEventDesc.text = dataActionEvent.strMsg;
        imgEventImage.sprite = imgActionEventBG.sprite = dataActionEvent.sprite;

        // An option text of "-" marks an unused slot, so an event shows up to three choices.
        if (!dataActionEvent.strDist01.Equals("-"))
            GetActionEventItem().InitDist(dataActionEvent.strDist01, dataActionEvent.arrCmd01, dataActionEvent.arrSubDist01, dataActionEvent.arrCmdTerms01, dataActionEvent.arrCmdTermsValue01);
        if (!dataActionEvent.strDist02.Equals("-"))
            GetActionEventItem().InitDist(dataActionEvent.strDist02, dataActionEvent.arrCmd02, dataActionEvent.arrSubDist02, dataActionEvent.arrCmdTerms02, dataActionEvent.arrCmdTermsValue02);
        if (!dataActionEvent.strDist03.Equals("-"))
            GetActionEventItem().InitDist(dataActionEvent.strDist03, dataActionEvent.arrCmd03, dataActionEvent.arrSubDist03, dataActionEvent.arrCmdTerms03, dataActionEvent.arrCmdTermsValue03);

        // If card selector entries are pending, the selector UI opens over the event.
        if(GC.listCardSelector.Count != 0)
            SettingUI(UIActionType.eCardSelector);

        SaveData();
    }
    #endregion

    #region Card Selector

    /// <summary>
    /// Deals the card selector for one command. Save starts hidden and Skip shown, and the dungeon
    /// case hides Skip. Each tutorial auto-plays once, tracked by a PlayerPrefs flag.
    /// </summary>
    public void InitSelector(CardCmd _eCmd, int _nCardCnt)
    {
        eCardSelectCmd = _eCmd;
        nCardSelectCnt = _nCardCnt;

        goCardSelectSave.SetActive(false);
        goCardSkip.SetActive(true);

        RemoveSelectItemCards();
        switch (eCardSelectCmd)
        {
            case CardCmd.eRoom:
                SetRandomRoomCard();
                SetTopDesc(true, BData.GetStrings("UI0258"));
                break;
            case CardCmd.eRelic:
            case CardCmd.eRareRelic:
                SetRandomRelic(_eCmd);
                break;
            case CardCmd.eBattleReward:
                SetRandomBattleReward();
                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eBattleReward;
                if (PlayerPrefs.GetInt("TutorialBattleReward", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eBattleReward);
                    PlayerPrefs.SetInt("TutorialBattleReward", 1);
                }
                break;
            case CardCmd.eCulture:
                SetCultureMonster();
                SetTopDesc(true, BData.GetStrings("UI0257"));
                break;
            case CardCmd.eDungeon:
                goCardSkip.SetActive(false);
                goCardSelectSave.SetActive(false);
                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eDungeon;
                if (PlayerPrefs.GetInt("TutorialDungeon", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eDungeon);
                    PlayerPrefs.SetInt("TutorialDungeon", 1);
                }
                SetDungeonAction();
                break;
            case CardCmd.eEgg:
                SetRandomEgg();
                break;
            case CardCmd.eEquipment:
                List<short> listIgnoredIDs = new List<short>();
                // Each new item's sID is added to the ignore list, which is passed to the next
                // CreateNewPlayerEquipment call.
                for (int i = 0; i < 3; ++i)
                {
                    var newEquipment = GC.CreateNewPlayerEquipment(false, listIgnoredIDs);

                    GetCardSelectItem().InitEquipmentCard(eCardSelectCmd, newEquipment);
                    listIgnoredIDs.Add(newEquipment.sID);
                }
                break;
            case CardCmd.eRareEquipment:
                for (int i = 0; i < 3; ++i)
                {
                    // Rare equipment passes null instead of an ignore list, so no sIDs are
                    // excluded.
                    var newEquipment = GC.CreateNewPlayerEquipment(true, null);
                    GetCardSelectItem().InitEquipmentCard(eCardSelectCmd, newEquipment);
                }
                break;
            // An unhandled command shows a message and deals no cards.
            default:
                SetMsg(BData.GetStrings("UI0072"));
                break;
        }
    }

    #endregion
}
