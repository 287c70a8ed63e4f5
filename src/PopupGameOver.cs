/*
 * Runs the end-of-run result screen. Init is called when a run ends: it totals the score, adds it
 * as experience to the mawang rebirth track and the user rebirth track, completes quests, saves,
 * and then shows the first panel. A StateManager steps through three panels: battle results, an
 * animated player/mawang info panel, and a rebirth step that cleans up and loads the title scene.
 * GoToTitle (button or Escape) moves to the next state, but in ePlayerInfo it first skips a
 * running level-up animation; OnBack moves back. The coroutines only replay values that Init
 * already computed and stored in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;
public class PopupGameOver : UIPage
{
    /// <summary>
    /// Panel order handed to the StateManager in InitState; the manager's nowState, nextState and
    /// backState are cast back to this enum.
    /// </summary>
    public enum State
    {
        eBattleInfo,
        ePlayerInfo,
        eRebirth,
    }
    /// <summary>
    /// Created in Awake but only initialised by the first GoToTitle or OnBack call, so isInit tells
    /// that first press apart from later ones.
    /// </summary>
    StateManager stateMgr;

    public static PopupGameOver single;
    public RectTransform rt;
    public RectTransform rtPopup;
    public GameObject goBattleInfo;
    public GameObject goMWInfo;
    public Text txtBtn;
    public Text textBack;
    [Header("Game Result")]
    public List<ScrollItemGameOver> listItem;
    public Text txtTotalDesc;
    public Text txtTotalPt;

    /// <summary>
    /// Final score after the challenge bonus and the int cap. It is the experience added to both
    /// rebirth tracks and the +N shown on the player panel.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredLong uTotalPt;

    [Header("Player Rebirth")]
    bool bPlayerLevelUpAniEnd;
    public Text txtUserRebirthTitle;
    private bool bUserRebirthLvUp { get { return nUserRebirthLvUp > 0; } }
    /// <summary>
    /// How far the user rebirth bar is toward the next level after Init, as current exp over the
    /// next requirement.
    /// </summary>
    float fUserRebirthExpCalc;
    /// <summary>
    /// Number of user rebirth levels gained in Init; the bar animation fills one full bar per level
    /// before the final fraction.
    /// </summary>
    int nUserRebirthLvUp;


    #region -- Player Rebirth --
    public Text textPlayerRebirthExp;
    public Image imgPlayerRebirthExp;
    public ScrollRect srMaseog;
    public ScrollItemMaseog itemTotalMaseog;
    public List<ScrollItemMaseog> listMaseog;
    /// <summary>
    /// Maseog gained during the user level-ups in Init, shown in items of at most 10 each, e.g. 23
    /// becomes 10, 10 and 3.
    /// </summary>
    int uDifMaseog;

    /// <summary>
    /// Pooled item getter: returns the first inactive entry, otherwise clones listMaseog[0] under
    /// the same parent with a reset transform and adds it to the pool. The list must hold at least
    /// one item.
    /// </summary>
    ScrollItemMaseog nextMaseog
    {
        get
        {
            for(int n = 0; n < listMaseog.Count; ++n)
            {
                if(!listMaseog[n].gameObject.activeSelf) return listMaseog[n];
            }
            GameObject obj = Instantiate(listMaseog[0].gameObject);
            obj.transform.SetParent(listMaseog[0].transform.parent);
            obj.transform.localScale = Vector2.one;
            obj.transform.localPosition = Vector2.zero;
            obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            ScrollItemMaseog item = obj.GetComponent<ScrollItemMaseog>();
            listMaseog.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Each key is used both as a score category for GC.GetPt and as a string key for the row
    /// label; Init's loop stops before the last entry.
    /// </summary>
    public static readonly string[] aryPtDesc = new string[]
    {
        "UI0107", "UI0108", "UI0109", "UI0110",
        "UI0111", "UI0112", "UI0113", "UI0164", "UI0165", "UI0166", "UI0167", "UI0307" , "UI0168" ,
    };

    public Text txtName;

    /// <summary>
    /// Maseog items shown so far, in display order; Rebirth plays their animation from the last one
    /// back to the first.
    /// </summary>
    List<ScrollItemMaseog> listOpenMaseog = new List<ScrollItemMaseog>();
    /// <summary>
    /// One entry per mawang rebirth level gained, filled in Init and passed to the congratulation
    /// popup.
    /// </summary>
    List<string> listUnlockStr = new List<string>();
    #endregion

    #region -- Mawang Rebirth--
    [Header("Mawang Rebirth")]
    public Image imgMW;
    public Animator aniMW;
    public Text textMWExp;
    public Image imgMWExp;

    public Button btnReirth;
    public GameObject goBack;
    public Text textMWRebirthDesc;

    /// <summary>
    /// Mawang rebirth level before this run's experience was added; bCongra compares it with
    /// nMWCalcLv.
    /// </summary>
    int nMWDefLv;
    int nMWCalcLv;
    long nMWCalcExp;
    /// <summary>
    /// Bar fill for the mawang exp image after level-ups, 0 to 1, read by MWRebirthLevelUp.
    /// </summary>
    float fCalcPer;
    bool bCongra { get { return nMWCalcLv - nMWDefLv > 0; } }

    int nTouchCnt = -1;
    float fMaseogTime;

    Vector2 vMaseogAni = new Vector2(0.1f, 0.1f);
    Vector2 vMaseogAni2 = new Vector2(0.3f, 0.3f);

    /// <summary>
    /// Handles kept so that SetPanel and GoToTitle can stop these animations early.
    /// </summary>
    Coroutine crPlayerRebirthLevelUp;
    Coroutine crMWRebirthLevelUp;
    #endregion

    public void Init(bool bChallengeClear = false)
    {
        // Reset because the result animations advance with Time.deltaTime, which is zero at
        // timeScale 0.
        Time.timeScale = 1;
        bPlayerLevelUpAniEnd = false;

        UIMgr.PlaySoundOneShot("mawangDead");
        UIMgr.StopMusic();
        GC.current.bActive = false;

        // Falls back to the base unit's sprite and "_UI" controller when no skin is set or the
        // skin does not match the unit; otherwise both come from the skin data.
        if(GC.current.dataMW.eSkinKey == CALMENO.UnitSkinKey.eNone || !GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID))
        {
            imgMW.sprite = BData.GetUnit(GC.current.dataMW.sID).imgIdle;
            aniMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnit(GC.current.dataMW.sID).strController + "_UI");
        }
        else
        {
            imgMW.sprite = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).imgIdle;
            CALMENO.UnitSkinData skinData = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey);
            aniMW.runtimeAnimatorController = ResourceMgr.GetUnitController(skinData.strController + "_UI");
        }

        // Adds one result row for each category with a positive score; categories at 0 or below
        // get no row.
        for(int n = 0; n < aryPtDesc.Length - 1; ++n)
        {
            long pt = GC.GetPt(aryPtDesc[n]);
            if(pt <= 0) continue;
            ScrollItemGameOver item = GetItem();
            item.InitItem(BData.GetStrings(aryPtDesc[n]), pt);
        }

        nTouchCnt = -1;

        uTotalPt = GC.uGameOverPT;
        // The challenge bonus applies only when the caller passes bChallengeClear and the current
        // challenge and difficulty count as cleared. For example, 1,000 points with fExpBonus 1.5
        // become 1,500; otherwise the factor is 1.
        uTotalPt = (long)((long)uTotalPt * (bChallengeClear && GC.CheckChallengeBattleClear(GC.current.eChallengeBatteKey, GC.current.nChallengeBattleDiff) ? BData.GetChallengeBattle(GC.current.eChallengeBatteKey).fExpBonus : 1d));

        // Unless the unlimited-score flag is set, the total is capped at int.MaxValue before it is
        // shown, reported and turned into experience.
        if(!GC.GetBool(CALMENO.ValueKey.eScoreUnlimitFromIntMaximum) && uTotalPt > int.MaxValue)
        {
            uTotalPt = int.MaxValue;
        }


        txtTotalDesc.text = BData.GetStrings("UI0114");
        txtTotalPt.text = uTotalPt.ToString("N0");

        GPGSMgr.single.ReportLeaderBoard(GC.current.eMawang, GC.current.eChallengeBatteKey, GC.nDifficult, uTotalPt);

        // Raises the cleared difficulty by one when this run was at or above it and lasted at
        // least 100 days.
        if(GC.nDifficult >= GC.nClearDiff && GC.current.nDay >= 100)
        {
            GC.nClearDiff = GC.nDifficult + 1;
        }

        #region -- Mawang Rebirth --

		nMWDefLv = GC.dataRebirth.nRebirthLv;
        // Builds the bonus key name from the mawang's sID; Enum.Parse throws if no ValueKey member
        // has that name.
        ValueKey rebirthConstKey = (ValueKey)Enum.Parse(typeof(ValueKey), "eMWBonusExp" + GC.current.dataMW.sID);

        // From rebirth level 14 up, the bonus is a fixed 10%. Below that, it is 1 plus the store
        // factor, e.g. 1,000 points with factor 0.2 add 1,200 exp.
        GC.dataRebirth.nExp += GC.dataRebirth.nRebirthLv >= 14 ? (long)(uTotalPt * 1.1) : (long)(uTotalPt * (1 + GC.GetRebirthStoreFactor(rebirthConstKey)));

        // Levels up while the stored exp covers the current requirement. At the mawang's max
        // level, exp is pinned to exactly the requirement, so the bar shows full and the loop
        // ends.
        while(GC.dataRebirth.nExp >= GC.CalcNeedExpMawangRebirth(GC.dataRebirth.nRebirthLv))
        {
            if(GC.dataRebirth.nRebirthLv >= GC.GetMawangMaxLevel(GC.current.eMawang))
            {
                GC.dataRebirth.nExp = GC.CalcNeedExpMawangRebirth(GC.dataRebirth.nRebirthLv);
                break;
            }
            GC.LevelUpMawangRebirth(GC.dataRebirth);
        }

        nMWCalcLv = GC.dataRebirth.nRebirthLv;
        nMWCalcExp = GC.dataRebirth.nExp;
        fCalcPer = nMWCalcExp / (float)GC.CalcNeedExpMawangRebirth(nMWCalcLv);

        // Levels are stored from 0 and shown plus one: going from 3 to 5 displays "Lv.6 (+2)".
        txtName.text = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).strName + " Lv." + (nMWCalcLv + 1).ToString("N0") + " <color=orange>(+" + (nMWCalcLv - nMWDefLv).ToString("N0") + ")</color>";

        textMWExp.text = "(" + (nMWCalcExp*1.0f / GC.CalcNeedExpMawangRebirth(nMWCalcLv)).ToString("P0") + ")";

        #region -- Init MW Rebirth Description --
        List<MWRebirthKey> listMWRebirthChar = new List<MWRebirthKey>();
        listMWRebirthChar.AddRange(BData.GetMWRebirthChar(GC.current.eMawang));
        // The description list is indexed by level, so it needs more than nMWCalcLv entries, and
        // again for each level in the loop below.
        textMWRebirthDesc.text = "<color='orange'>" + BData.GetMWRebirthChar(listMWRebirthChar[nMWCalcLv]).strName + "</color>" + "\n" + GC.GetMWRebirthDesc(listMWRebirthChar[nMWCalcLv]);

        if(bCongra)
        {
            // Walks from the level after the old one up to the new level inclusive, so gaining two
            // levels adds two unlock texts.
            for(int n = nMWDefLv + 1; n <= nMWCalcLv; ++n)
            {
                string str = "<color='orange'>" + BData.GetMWRebirthChar(listMWRebirthChar[n]).strName + "</color>" + "\n" + GC.GetMWRebirthDesc(listMWRebirthChar[n]);
                listUnlockStr.Add(str);
            }
        }
        #endregion

        GC.CompleteQuest(QuestType.eLilithRebirthLv);
        GC.CompleteQuest(QuestType.eElizabethRebirthLv);
        GC.CompleteQuest(QuestType.eRebeccaRebirthLv);
        GC.CompleteQuest(QuestType.eEmmaRebirthLv);
        GC.CompleteQuest(QuestType.eTaniaRebirthLv);
        GC.CompleteQuest(QuestType.eFloriaRebirthLv);
        GC.CompleteQuest(QuestType.eMaryElleRebirthLv);

        #endregion

        #region -- User Rebirth --
        int nBeforeUserLv = GC.nUserRebirthLv;
        long uBeforeMaseog = GC.uMaseog;

        // The user rebirth track receives the same capped total as experience, without the mawang
        // bonus.
        GC.nUserRebirthExp += (long)uTotalPt;

        while(GC.nUserRebirthExp >= GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv))
        {
            // Levelling stops once the locked relic, room and monster lists are all empty. The exp
            // stays banked without a level-up.
            if(!(BData.listLockRelic.Count > 0 || BData.listLockRoom.Count > 0 || BData.listLockMonster.Count > 0)) break;
            if(GC.nUserRebirthLv >= GC.nMaxRebirthLv)
            {
                GC.nUserRebirthExp = GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
                break;
            }
            GC.LevelUpUserRebirth();
        }


        for(int n = 0; n < listMaseog.Count; ++n)
        {
            listMaseog[n].gameObject.SetActive(false);
        }

        // Maseog earned by the level-ups, measured as the change in GC.uMaseog across the loop.
        uDifMaseog = (int)(GC.uMaseog - uBeforeMaseog);
        itemTotalMaseog.Init(0, true);

        
        nUserRebirthLvUp = GC.nUserRebirthLv - nBeforeUserLv;

        // The title starts at +0; PlayerRebirthLevelUp counts it up, or GoToTitle sets the final
        // value when the animation is skipped.
        txtUserRebirthTitle.text = BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1).ToString("N0") + " <color=orange>(+0)</color>";
        fUserRebirthExpCalc = GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
        textPlayerRebirthExp.text = "+" + uTotalPt.ToString("N0") + " (" + (GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv)).ToString("P0") + ")";

        #endregion

        #region -- Quest Complete Check --
        // Completes every quest that has not reached its last step and whose check returns at
        // least 1.
        List<QuestData> list = new List<QuestData>(BData.dictQuest.Values);
        for(int n = 0; n < list.Count; ++n)
        {
            int step = GC.GetPlayerQuestCompleteStep(list[n].eType);
            if(step >= list[n].listMax.Count) continue;
            if(GC.CheckQuest(list[n]) >= 1) GC.CompleteQuest(list[n]);
        }
        SaveManager.PlayerDataSave();
        GPGSMgr.single.CloudSave();
		#endregion

		// With the state manager still uninitialised, this sets it up and shows the first panel
		// instead of advancing.
		GoToTitle();
    }
    /// <summary>
    /// Registers the instance in single, sets the localized button texts and hides the back button
    /// until a later panel is shown.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        single = this;

        txtBtn.text = BData.GetStrings("UI0161");
        textBack.text = BData.GetStrings("UI0203");
        goBack.SetActive(false);

        stateMgr = new StateManager();
    }
    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Escape acts like the main button, but only while this page has focus.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            GoToTitle();
        }
    }

    /// <summary>
    /// Same pooling as nextMaseog, for result rows: reuses an inactive row, otherwise clones
    /// listItem[0] into the same parent.
    /// </summary>
    ScrollItemGameOver GetItem()
    {
        for(int n = 0; n < listItem.Count; ++n)
        {
            if(!listItem[n].gameObject.activeSelf) return listItem[n];
        }
        GameObject obj = Instantiate(listItem[0].gameObject);
        obj.transform.SetParent(listItem[0].transform.parent);
        obj.transform.localScale = Vector2.one;
        obj.transform.localPosition = Vector2.zero;
        obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        ScrollItemGameOver item = obj.GetComponent<ScrollItemGameOver>();
        listItem.Add(item);
        return item;
    }


    #region State
    public void InitState()
    {
        List<State> list = new List<State>();
        list.Add(State.eBattleInfo);
        list.Add(State.ePlayerInfo);
        list.Add(State.eRebirth);

        stateMgr.Init(list);
    }
    /// <summary>
    /// Mirrors GoToTitle: the first call initialises the states and shows the current one; later
    /// calls move to the manager's previous state.
    /// </summary>
    public void OnBack()
    {
        if(!stateMgr.isInit)
        {
            InitState();
            SetPanel((State)stateMgr.nowState);
        }
        else
        {
            SetPanel((State)stateMgr.backState);
        }
    }
    public void SetPanel(State state)
    {
        goMWInfo.SetActive(false);
        goBattleInfo.SetActive(false);
        // Visibility depends on the manager's current state, not on the state argument.
        goBack.SetActive(stateMgr.nowState != (int)State.eBattleInfo);

        switch(state)
        {
            case State.eBattleInfo:
                txtBtn.text = BData.GetStrings("UI0161");
                goBattleInfo.SetActive(true);
                // Going back to the results stops both animations, so they restart from zero if
                // the info panel is opened again.
                if(crPlayerRebirthLevelUp != null) StopCoroutine(crPlayerRebirthLevelUp);
                if(crMWRebirthLevelUp != null) StopCoroutine(crMWRebirthLevelUp);
                break;
            case State.ePlayerInfo:
                UIMgr.PlaySoundOneShot("Pickup&Clicks114_btClick");
                goMWInfo.SetActive(true);
                // Both coroutines reset their bars to 0 and replay the values from Init each time
                // this panel is entered.
                crPlayerRebirthLevelUp = StartCoroutine(PlayerRebirthLevelUp());
                crMWRebirthLevelUp = StartCoroutine(MWRebirthLevelUp());
                txtBtn.text = BData.GetStrings("UI0019");
                break;
            case State.eRebirth:
                goMWInfo.SetActive(true);

                // The rebirth coroutine ends by changing scene, so this panel is not left by
                // normal state changes.
                StartCoroutine(Rebirth());
                break;
        }
    }
    #endregion


    /// <summary>
    /// Advances the panels. The first call only initialises them. On the info panel with its
    /// animation still running, the first press jumps to the final state and returns without
    /// advancing.
    /// </summary>
    public void GoToTitle()
    {
        if(!stateMgr.isInit)
        {
            InitState();
            SetPanel((State)stateMgr.nowState);
        }
        else
        {
            State state = (State)stateMgr.nowState;
            switch(state)
            {
                case State.ePlayerInfo:
                    if(!bPlayerLevelUpAniEnd)
                    {
                        if(crPlayerRebirthLevelUp != null) StopCoroutine(crPlayerRebirthLevelUp);
                        // Skips to the end state: final title with the full level gain, final bar
                        // fill, and maseog rebuilt in chunks of 10.
                        srMaseog.horizontalNormalizedPosition = 1;

                        txtUserRebirthTitle.text = BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1).ToString("N0") + " <color=orange>(+" + nUserRebirthLvUp.ToString("N0") + ")</color>";
                        imgPlayerRebirthExp.fillAmount = fUserRebirthExpCalc;

                        for(int n = 0; n < listMaseog.Count; ++n)
                        {
                            listMaseog[n].gameObject.SetActive(false);
                        }

                        listOpenMaseog.Clear();
                        long uCalc = uDifMaseog;

                        // Splits the gain into items of at most 10, e.g. 23 becomes 10, 10, 3 with
                        // a total of 23.
                        for(long q = uCalc; q > 0; )
                        {
                            ScrollItemMaseog item = nextMaseog;

                            int cnt = q >= 10 ? 10 : (int)q;
                            item.Init(cnt, true);
                            q -= cnt;
                            listOpenMaseog.Add(item);
                        }

                        itemTotalMaseog.Init((int)uCalc, true);

                        UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                        
                        bPlayerLevelUpAniEnd = true;

                        return;
                    }
                    break;
            }

            // Any other case moves to the manager's next state.
            SetPanel((State)stateMgr.nextState);
        }
    }

    /// <summary>
    /// Plays each opened maseog item's animation in reverse order, 0.15 s apart, with a count of at
    /// least 1. It then trims duplicate monsters, clears challenge and event state, saves and loads
    /// the title scene.
    /// </summary>
    IEnumerator Rebirth()
    {
        btnReirth.gameObject.SetActive(false);
        srMaseog.horizontalNormalizedPosition = 1;

        for(int n = listOpenMaseog.Count - 1; n >= 0; --n)
        {
            if(n < 0 || listOpenMaseog.Count == 0) break;
            listOpenMaseog[n].GetAnimation(Mathf.Max(nUserRebirthLvUp, 1));
            yield return new WaitForSeconds(0.15f);
        }
        // The extra one-second pause happens only when some maseog items were shown.
        if(listOpenMaseog.Count > 0) yield return new WaitForSeconds(1f);


        txtBtn.text = BData.GetStrings("UI0019");

        // Groups owned monsters that have at least one recipe by sID, then removes all but the
        // first of each group.
        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList();
        Dictionary<short, List<PlayerMonsterData>> dicMonster = new Dictionary<short, List<PlayerMonsterData>>();
        for(int n = 0; n < listMonster.Count; ++n)
        {
            if(BData.GetUnit(listMonster[n].sID).listRecipe.Count > 0)
            {
                List<PlayerMonsterData> list;
                if(dicMonster.ContainsKey(listMonster[n].sID))
                {
                    list = dicMonster[listMonster[n].sID];
                }
                else
                {
                    list = new List<PlayerMonsterData>();
                    dicMonster.Add(listMonster[n].sID, list);
                }
                list.Add(listMonster[n]);
                dicMonster[listMonster[n].sID] = list;
            }
        }

        foreach(KeyValuePair<short, List<PlayerMonsterData>> data in dicMonster)
        {
            if(data.Value.Count > 1)
            {
                for(int n = 1; n < data.Value.Count; ++n)
                {
                    GC.RemovePlayerMonster(data.Value[n].uID, false);
                }
            }
        }


        GC.current.eChallengeBatteKey = ChallengeBattleKey.eNone;
        GC.current.nChallengeBattleDiff = -1;
        GC.current.listUnlockRoomForEvent.Clear();
        GC.current.listUnlockUnitForEvent.Clear();

        SaveManager.PlayerDataSave();
        GPGSMgr.single.CloudSave();
        // The save and cloud save run before the scene change, so the trimmed monsters and cleared
        // challenge state are stored.
        UIMgr.ChangeScene("1_Title", 1.0f, 0.5f, Color.black);
        UIMgr.PlaySoundOneShot("se_111_rebirth");
    }

    /// <summary>
    /// Fills the user rebirth bar once for each gained level, then up to the final fraction. For
    /// example, 2 levels plus 0.4 fills 1, 1, then 0.4. Each full bar updates the +N title, plays a
    /// sound and opens a maseog item of up to 10.
    /// </summary>
    IEnumerator PlayerRebirthLevelUp()
    {
        float fTime = 0;
        float fRate = 0f;
        imgPlayerRebirthExp.fillAmount = 0f;

        float fPer = nUserRebirthLvUp + fUserRebirthExpCalc;
        float fAccVal = 0f;

        int nAccMaseog = 0;

        listOpenMaseog.Clear();

        for(int n = 0; n < listMaseog.Count; ++n)
        {
            listMaseog[n].gameObject.SetActive(false);
        }

        long uCalc = uDifMaseog;


        // A higher level gain speeds up each fill: the speed is half the gain rounded down, at
        // least 1, so 5 levels make each bar take 0.5 s.
        int nSpd = Mathf.Max((int)(nUserRebirthLvUp*0.5f), 1);
        while(fPer > 0f)
        {
            float fVal = fPer >= 1f ? 1f : fPer;

            while(true)
            {
                // fTime is clamped to 1 so the exact equality below always ends the fill.
                fTime = Mathf.Min(Time.deltaTime * nSpd + fTime, 1f);
                fRate = Easing.Quartic.Out(fTime);

                imgPlayerRebirthExp.fillAmount = fVal * fRate;
                if(fTime == 1f) break;
                yield return null;
            }
            fTime = 0f;
            fPer -= fVal;
            fAccVal += fVal;


            // Only full bars add maseog; the closing partial fill does not.
            if(fVal == 1f)
            {
                txtUserRebirthTitle.text = BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1).ToString("N0") + " <color=orange>(+" + Mathf.FloorToInt(fAccVal) + ")</color>";

                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

                ScrollItemMaseog item = nextMaseog;

                int cnt = uCalc >= 10 ? 10 : (int)uCalc;

                item.Init(cnt, true);
                
                uCalc -= cnt;
                nAccMaseog += cnt;

                itemTotalMaseog.Init(nAccMaseog, true);

                listOpenMaseog.Add(item);
                srMaseog.horizontalNormalizedPosition = 1;
            }
        }

        // Marks the animation done, so the next GoToTitle advances the panel instead of skipping.
        bPlayerLevelUpAniEnd = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Eases the mawang exp bar from 0 to fCalcPer over one second, then opens the congratulation
    /// popup with the unlock texts if any level was gained.
    /// </summary>
    IEnumerator MWRebirthLevelUp()
    {
        float fTime = 0;
        float fRate = 0f;
        imgMWExp.fillAmount = 0f;
        while(true)
        {
            fTime = Mathf.Min(Time.deltaTime + fTime, 1f);
            fRate = Easing.Quartic.Out(fTime);

            imgMWExp.fillAmount = fCalcPer * fRate;
            if(fTime == 1f) break;
            yield return null;
        }

        if(bCongra)
        {
            popupCongratulation congratulation = UIMgr.AddPage("PopupCongratulation") as popupCongratulation;
            congratulation.InitPopup(BData.GetStrings("UI0211").Replace("[V1]", BData.GetMawang(GC.current.eMawang).strName),
              BData.GetStrings("UI0212"), listUnlockStr);
        }
    }
}
