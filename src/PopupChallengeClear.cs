/*
 * Shows a challenge-clear result with the challenge name, difficulty label and thumbnail, and a
 * pulsing reward button. The reward can be claimed only when the clear count for that difficulty
 * equals 1. Init starts the looping pulse coroutine. GetReward stops it, resets the button,
 * disables it and, on a first clear, shows a message built from the reward type. Escape and
 * GameOver both go through GetReward first, and GameOver opens the game-over popup only once the
 * button is no longer interactable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CALMENO;

public class PopupChallengeClear : UIPage
{
    public Text textNext;
    public Text textName;
    public Text textDiff;
    public Text textClear;
    public Image imgThumb;
    public Button btnReward;

    ChallengeBattleKey eKey;
    int nDiff;
    /// <summary>
    /// Holds the running pulse coroutine, so Init and GetReward can stop it before a new one starts
    /// or before the scale is reset.
    /// </summary>
    Coroutine cr;

    protected override void Awake()
    {
        base.Awake();
        textNext.text = BData.GetStrings("UI0161");
    }

    public void Init(ChallengeBattleKey eKey, int nDiff)
    {
        this.eKey = eKey;
        this.nDiff = nDiff;
        var dataChallenge = BData.GetChallengeBattle(eKey);
        textName.text = dataChallenge.strName;
        if (nDiff == 0)
            textDiff.text = BData.GetStrings("UI0348");
        else if (nDiff == 1)
            textDiff.text = BData.GetStrings("UI0349");
        else if (nDiff == 2)
            textDiff.text = BData.GetStrings("UI0192");
        textClear.text = BData.GetStrings("UI0359");
        imgThumb.sprite = dataChallenge.thumb;
        // The button is interactable only when the clear count is exactly 1, that is, on the first
        // clear of this difficulty.
        btnReward.interactable = GC.GetChallengeBattleClearCnt(eKey, nDiff) == 1;
        
        if (cr != null)
            StopCoroutine(cr);
        cr = StartCoroutine(RewardAnimation());
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            GetReward();
        }
    }

    /// <summary>
    /// Loops without end until stopped. fTime rises by 1.8 per unscaled second, so each cycle lasts
    /// about 0.56 s and keeps running when the time scale is 0. The eased rate drives a scale of 1
    /// + 0.15·sin(rate) on both axes. fTime is clamped at 1 and then wrapped to 0.
    /// </summary>
    IEnumerator RewardAnimation()
    {
        float fTime = 0f;
        float fRate = 0f;
        Vector2 v = new Vector2(0.15f, 0.15f);
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.8f, 1f);
            fRate = Easing.Exponential.Out(fTime);
            btnReward.transform.localScale = Vector2.one + v * Mathf.Sin(fRate);
            if (fTime == 1f)
            {
                fTime = 0f;
            }
            yield return null;
        }
    }

    public void GetReward()
    {
        if (cr != null)
            StopCoroutine(cr);
        btnReward.transform.localScale = Vector2.one;
        btnReward.interactable = false;
        var data = BData.GetChallengeBattle(eKey);
        // A reward message is shown only on the first clear. Stone and rebirth-store items use one
        // template, and every other type, listed or not, uses the other. "[V1]" is replaced by the
        // reward description.
        if (GC.GetChallengeBattleClearCnt(eKey, nDiff) == 1)
        {
            string strText = string.Empty;
            switch (data.listRewardType[nDiff])
            {
                case ItemType.eRebirthStoreItem:
                case ItemType.eMaseog:
                    strText = BData.GetStrings("UI0360");
                    break;
                case ItemType.eEquipment:
                case ItemType.eRelic:
                case ItemType.eMW:
                case ItemType.eMWWake:
                    strText = BData.GetStrings("UI0361");
                    break;
                default:
                    strText = BData.GetStrings("UI0361");
                    break;
            }
            UIMgr.SetMsg(strText.Replace("[V1]", GC.GetChallengeBattleRewardDesc(data, nDiff, true)), true, false, string.Empty);
            btnReward.interactable = false;
        }
    }

    public void GameOver()
    {
        // A reward that has not been claimed is claimed first, and the method returns. The
        // game-over popup opens only on a later call, once the button has been disabled.
        if (btnReward.interactable)
        {
            GetReward();
            return;
        }
        var popup = UIMgr.AddPage("PopupGameOver") as PopupGameOver;
        popup.Init(true);
    }
}
