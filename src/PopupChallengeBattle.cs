/*
 * Shows a popup for one challenge battle, where the player picks Easy, Normal or Hard, or just
 * views the difficulty already chosen. Both public entry points, InitSelectChallenge and
 * InitViewChallenge, first call Init, which fills in the name, thumbnail and lock and check-mark
 * state from the player's clear record. The Select methods highlight one difficulty, store it in
 * nSelectDiff and refresh both description texts. SelectChallenge and ViewDifficult then read
 * eChallengeKey and nSelectDiff to hand the choice to the title page or to open the difficulty
 * detail popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class PopupChallengeBattle : UIPage
{
    /// <summary>
    /// Set by Init. The Select methods, SelectChallenge and ViewDifficult use it to look up data
    /// for the current challenge.
    /// </summary>
    ChallengeBattleKey eChallengeKey;
    
    public Text textChallengeName;
    public Image imgChallengeThumb;
    public Text textSelect;
    public RectTransform rtSelect;
    public RectTransform rtCancel;
    public Text textCancel;
    public GameObject goXMark;

    [Header("Easy")]
    public Button btnEasy;
    public Image imgEasyFrame;
    public Image imgEasyBg;
    public RectTransform rtEasy;
    public GameObject goEasyInner;
    public GameObject goEasyChk;
    public Text textEasyTitle;
    public RectTransform rtEasyTitle;
    
    [Header("Normal")]
    public Button btnNormal;
    public Image imgNormalFrame;
    public Image imgNormalBg;
    public RectTransform rtNormal;
    public GameObject goNormalInner;
    public GameObject goNormalChk;
    public Text textNormalTitle;
    public RectTransform rtNormalTitle;
    public Image imgNormalCheckBox;
    public GameObject goNormalLock;

    [Header("Hard")]
    public Button btnHard;
    public Image imgHardFrame;
    public Image imgHardBg;
    public RectTransform rtHard;
    public GameObject goHardInner;
    public GameObject goHardChk;
    public Text textHardTitle;
    public RectTransform rtHardTitle;
    public Image imgHardCheckBox;
    public GameObject goHardLock;

    [Header("Hero Upgrade Card")]
    public GameObject goHeroUpgrade;

    [Header("Desc")]
    public Text textChallengeStatDiff;
    public Text textChallengeStatDesc;

    /// <summary>
    /// 0 = Easy, 1 = Normal, 2 = Hard, -1 = nothing chosen. SelectChallenge and ViewDifficult
    /// return early while it is negative, so the list index in ViewDifficult is never -1.
    /// </summary>
    int nSelectDiff = -1;

    protected override void Awake()
    {
        base.Awake();
        textSelect.text = BData.GetStrings("UI0101");
        textEasyTitle.text = BData.GetStrings("UI0348");
        textNormalTitle.text = BData.GetStrings("UI0349");
        textHardTitle.text = BData.GetStrings("UI0192");
        textCancel.text = BData.GetStrings("UI0333");
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        
        // The focus check keeps Escape from closing this page while another page is stacked above
        // it.
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }

    /// <summary>
    /// Sets up the parts that both modes share. It stores the key and difficulty before anything
    /// reads them, then derives the lock and check-mark state from CheckChallengeBattleClear for
    /// indices 0, 1 and 2.
    /// </summary>
    void Init(ChallengeBattleKey eKey, int nSelectDiff)
    {
        this.eChallengeKey = eKey;
        this.nSelectDiff = nSelectDiff;
        var dataChallenge = BData.GetChallengeBattle(eKey);
        var playerChallenge = GC.GetPlayerChallengeBattle(eKey);
        textChallengeName.text = dataChallenge.strName;
        imgChallengeThumb.sprite = dataChallenge.thumb;
        textChallengeStatDiff.text = GC.GetChallengeBattleDiffiDesc(dataChallenge.eKey, nSelectDiff);
        // Resizes the text's width to fit its new contents, so the layout follows the length of
        // the difficulty description.
        textChallengeStatDiff.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textChallengeStatDiff.preferredWidth);

        // 클리어 횟수 체크
        var bEasyClear = GC.CheckChallengeBattleClear(playerChallenge, 0);
        var bNormalClear = GC.CheckChallengeBattleClear(playerChallenge, 1);
        var bHardClear = GC.CheckChallengeBattleClear(playerChallenge, 2);
        // A difficulty unlocks only when the one below it is cleared. With Easy uncleared, Normal
        // shows its lock and hides its checkbox.
        if (bEasyClear == false)
        {
            goNormalLock.SetActive(true);
            imgNormalCheckBox.enabled = false;
        }
        else
        {
            goNormalLock.SetActive(false);
            imgNormalCheckBox.enabled = true;
        }
        // The same rule one step higher: Hard stays locked until Normal is cleared, whatever the
        // Easy result.
        if (bNormalClear == false)
        {
            goHardLock.SetActive(true);
            imgHardCheckBox.enabled = false;
        }
        else
        {
            goHardLock.SetActive(false);
            imgHardCheckBox.enabled = true;
        }
        
        // The check mark and inner graphic of each difficulty show only when that difficulty has
        // been cleared.
        goEasyChk.SetActive(bEasyClear);
        goEasyInner.SetActive(bEasyClear);
        goNormalChk.SetActive(bNormalClear);
        goNormalInner.SetActive(bNormalClear);
        goHardChk.SetActive(bHardClear);
        goHardInner.SetActive(bHardClear);
    }


    /// <summary>
    /// Selection mode: all three buttons are live and visible, the Select/Cancel pair is shown and
    /// the X mark is hidden. The default of -1 opens the popup with nothing highlighted.
    /// </summary>
    public void InitSelectChallenge(ChallengeBattleKey eKey, int nSelectDiff = -1)
    {
        Init(eKey, nSelectDiff);
        btnEasy.enabled = true;
        btnNormal.enabled = true;
        btnHard.enabled = true;
        rtEasy.gameObject.SetActive(true);
        rtNormal.gameObject.SetActive(true);
        rtHard.gameObject.SetActive(true);
        goHeroUpgrade.gameObject.SetActive(false);
        rtSelect.gameObject.SetActive(true);
        rtCancel.gameObject.SetActive(true);
        goXMark.SetActive(false);

        // A value outside 0–2 leaves every difficulty unhighlighted. SelectNormal and SelectHard
        // may still refuse if the difficulty below is not cleared, and then they only show a
        // message.
        if (nSelectDiff == 0)
            SelectEasy();
        else if (nSelectDiff == 1)
            SelectNormal();
        else if (nSelectDiff == 2)
            SelectHard();

        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eKey, nSelectDiff, true, true, true);
        textChallengeStatDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textChallengeStatDesc.preferredHeight);
    }

    /// <summary>
    /// Read-only mode: the buttons are disabled, and only the close X is offered instead of
    /// Select/Cancel.
    /// </summary>
    public void InitViewChallenge(ChallengeBattleKey eKey, int nSelectDiff)
    {
        Init(eKey, nSelectDiff);
        btnEasy.enabled = false;
        btnNormal.enabled = false;
        btnHard.enabled = false;
        // The hero upgrade card appears only when the current save holds at least one hero upgrade
        // entry.
        goHeroUpgrade.gameObject.SetActive(GC.current.dictHeroUpgrade.Count > 0);
        rtSelect.gameObject.SetActive(false);
        rtCancel.gameObject.SetActive(false);
        goXMark.SetActive(true);

        // Only the chosen difficulty's button stays visible. For example, with nSelectDiff 1, Easy
        // and Hard are hidden and Normal is highlighted.
        if (nSelectDiff == 0)
        {
            SelectEasy();
            btnHard.gameObject.SetActive(false);
            btnNormal.gameObject.SetActive(false);
        }
        else if (nSelectDiff == 1)
        {
            SelectNormal();
            btnHard.gameObject.SetActive(false);
            btnEasy.gameObject.SetActive(false);
        }
        else if (nSelectDiff == 2)
        {
            SelectHard();
            btnNormal.gameObject.SetActive(false);
            btnEasy.gameObject.SetActive(false);
        }

        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eKey, nSelectDiff, true, true, true);
        textChallengeStatDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textChallengeStatDesc.preferredHeight);
    }

    public void SelectEasy()
    {
        // The chosen difficulty gets a tinted background at 0.7 alpha, built from 0–255 RGB values
        // divided by 255. The other two backgrounds become fully transparent.
        imgEasyBg.color     = new Color(1f / 255f * 1f, 153f / 255f * 1f, 70f / 255f * 1f, 0.7f);
        imgNormalBg.color   = new Color(0f, 0f, 0f, 0f);
        imgHardBg.color     = new Color(0f, 0f, 0f, 0f);
        // The chosen frame turns opaque black and the other two turn gray. SelectNormal and
        // SelectHard repeat this pattern with their own tint.
        imgEasyFrame.color  = new Color(0f, 0f, 0f, 1f);
        imgNormalFrame.color= Color.gray;
        imgHardFrame.color  = Color.gray;
        nSelectDiff = 0;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true);
        textChallengeStatDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textChallengeStatDesc.preferredHeight);
    }

    public void SelectNormal()
    {
        // Without an Easy clear, only a message is shown. The highlight and nSelectDiff keep
        // whatever they held before.
        if (GC.CheckChallengeBattleClear(eChallengeKey, 0) == false)
        {
            // 쉬움을 깨지 않았을시 연출
            UIMgr.SetMsg(BData.GetStrings("UI0364"), true, false, string.Empty);
            return;
        }
        imgEasyBg.color     = new Color(0f, 0f, 0f, 0f);
        imgNormalBg.color   = new Color(1f, 174f/255f, 0f, 0.7f);
        imgHardBg.color     = new Color(0f, 0f, 0f, 0f);
        imgEasyFrame.color  = Color.gray;
        imgNormalFrame.color= new Color(0f, 0f, 0f, 1f);
        imgHardFrame.color  = Color.gray;
        nSelectDiff = 1;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true);
        textChallengeStatDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textChallengeStatDesc.preferredHeight);
    }
    public void SelectHard()
    {
        // Hard needs a clear of index 1 (Normal). An Easy clear alone is not enough.
        if (GC.CheckChallengeBattleClear(eChallengeKey, 1) == false)
        {
            // 일반 깨지 않았을시 연출
            UIMgr.SetMsg(BData.GetStrings("UI0364"), true, false, string.Empty);
            return;
        }
        imgEasyBg.color     = new Color(0f, 0f, 0f, 0f);
        imgNormalBg.color   = new Color(0f, 0f, 0f, 0f);
        imgHardBg.color     = new Color(1f, 0f/255f, 36f/255f, 0.7f);
        imgEasyFrame.color  = Color.gray;
        imgNormalFrame.color= Color.gray;
        imgHardFrame.color  = new Color(0f, 0f, 0f, 1f);
        nSelectDiff = 2;
        RefreshDiffDesc();
        textChallengeStatDesc.text = GC.GetChallengeBattleDesc(eChallengeKey, nSelectDiff, true, true, true);
        textChallengeStatDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textChallengeStatDesc.preferredHeight);
    }

    /// <summary>
    /// Refreshes the short difficulty line from the stored key and nSelectDiff and resizes its
    /// width to fit, the same way Init does.
    /// </summary>
    public void RefreshDiffDesc()
    {
        textChallengeStatDiff.text = GC.GetChallengeBattleDiffiDesc(eChallengeKey, nSelectDiff);
        textChallengeStatDiff.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textChallengeStatDiff.preferredWidth);
    }

    public void SelectChallenge()
    {
        if (nSelectDiff < 0)
            return;

        // Nothing happens while the title page instance is absent, so the popup stays open.
        if (pageTitle.obj != null)
        {
            // This popup is removed from the stack before the choice is forwarded, so the title
            // page receives the key and difficulty after it is back on top.
            UIMgr.RemoveTop();
            pageTitle.obj.SelectChallenge(eChallengeKey, nSelectDiff);

        }
    }
    public void OnClose()
    {
        UIMgr.RemoveTop();
    }
    public void ViewDifficult()
    {
        if (nSelectDiff < 0)
            return;
        var popup = UIMgr.AddPage("PopupDifficult") as PopupDifficult;
        // nSelectDiff is used directly as the index into the challenge's difficulty list. The
        // guard above keeps it from being negative.
        popup.Init(BData.GetChallengeBattle(eChallengeKey).listDifficult[nSelectDiff], false);
    }
    public void OnClickHeroUpgrade()
    {
        UIMgr.AddPage("PopupHeroUpgrade");
    }
}
