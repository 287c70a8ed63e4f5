/*
 * Drives one power icon in the defence UI: sprite, mana cost, frame colour, lock mark, an
 * auto-attack spinner and a short scale pulse. SetPower prepares an icon for battle use and stores
 * the cost and base scale; InitView shows a power for display only, with the mana cost hidden.
 * Clicks go to pageDefence.obj, and RefreshManaCost greys the icon when GC.fMana is below the
 * cost.
 */
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerElt : MonoBehaviour
{
    public PowerKey eID;        // 어떤 파워인가. 
    public Image imgPower;      // 아이콘
    public Text textMana;       // 소모돼는 마나 수치
    public RectTransform rtAuto;
    public Image imgFrame;      // 아이템 획득시 체크되는 프레임
    public GameObject goMana;   
    public Button bt;
    public Image imgLock;
    Coroutine crAuto;
    Coroutine cr;                   // 실행중인 코루틴
    Vector3 initScale;              // 초기사이즈 백업
    /// <summary>
    /// Stays 1 until SetPower reads the real cost; InitView leaves it unchanged.
    /// </summary>
    int nPowerCost = 1;
    /// <summary>
    /// Used as a speed factor, not a duration: 20 per second of unscaled time makes the pulse last
    /// 0.05 s.
    /// </summary>
    float showAniTime = 20f;        // 애니 시간

    public bool isUsable
    {
        get { return GC.fMana >= nPowerCost; }
    }

    /// <summary>
    /// Frame tint chosen by the power's sUserID; ids 1001 to 1008 each have their own colour and
    /// any other id is white.
    /// </summary>
    public Color coFrame
    {
        get
        {
            PowerData data = BData.GetPower(eID);
            if (data.sUserID == 1001) {
                return new Color(1f, 0.19607843137254902f, 0.7019607843137254f);
            } else if (data.sUserID == 1002) {
                return new Color(1f, 0.08627450980392157f, 0.09019607843137255f);
            } else if (data.sUserID == 1003) {
                return new Color(0.4627450980392157f, 0.43137254901960786f, 1f);
            } else if (data.sUserID == 1004) {
                return new Color(1f, 0.5686274509803921f, 0.5647058823529412f);
            } else if (data.sUserID == 1005) {
                return new Color(1f, 0.6431372549019608f, 0.22745098039215686f);
            } else if (data.sUserID == 1006) {
                return new Color(0.5019607843137255f, 0.792156862745098f, 0.1686274509803922f);
            } else if (data.sUserID == 1007) {
                return new Color(0.4392156862745098f, 0.8392156862745098f, 1f);
            } else if (data.sUserID == 1008) {
                return new Color(0.996078431372549f, 0.8901960784313725f, 0.3058823529411765f);
            } else {
                return Color.white;
            }
        }
    }

    public void SetPower(CALMENO.PowerKey _eID, bool bRefreshCost = true)
    {
        eID = _eID;
        CALMENO.PowerData data = BData.GetPower(eID);
        imgPower.sprite = data.sprite;
        imgFrame.color = coFrame;
        nPowerCost = GC.GetPowerCost(eID);
        if (textMana != null) textMana.text = nPowerCost.ToString();
        if (rtAuto != null) rtAuto.gameObject.SetActive(false);
        if (bt != null) bt.enabled = true;
        if (goMana != null) goMana.SetActive(true);
        if (imgLock != null) imgLock.gameObject.SetActive(false);

        // 초기 대입
        initScale = this.transform.localScale;
        // With bRefreshCost false the text and icon keep their previous affordability colours.
        if (bRefreshCost) RefreshManaCost();
    }

    public void InitView(PowerKey _eID, bool bLock = false, bool bClick = false)
    {
        this.eID = _eID;
        CALMENO.PowerData data = BData.GetPower(eID);
        imgPower.sprite = data.sprite;
        if (textMana != null) textMana.text = GC.GetPowerCost(eID).ToString();
        if (goMana != null) goMana.SetActive(false);
        if (imgLock != null) imgLock.gameObject.SetActive(bLock);
        imgFrame.color = coFrame;

        // The button is enabled only when bClick is set, so display icons ignore taps by default.
        if (bt != null) bt.enabled = bClick;

        rtAuto.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    public void OnClick()
    {
        pageDefence.obj.OnActivePower(eID, null);

        // In auto-attack mode the auto setting is refreshed for this power after it is activated.
        if (pageDefence.obj.bMWAutoAtk) {
            pageDefence.obj.RefreshPowerAuto(eID);
        }
    }

    public void SetAuto(bool bAct)
    {
        if (crAuto != null) {
            StopCoroutine(crAuto);
        }
        // The spinner shows only when auto-attack mode is on and bAct is true; otherwise it stays
        // hidden and no rotation runs.
        rtAuto.gameObject.SetActive(pageDefence.obj.bMWAutoAtk && bAct);
        if (pageDefence.obj.bMWAutoAtk && bAct) {
            crAuto = StartCoroutine(AutoAniAtk());
        }
    }

    void OnDisable()
    {
        if (crAuto != null) StopCoroutine(crAuto);
        if (cr != null) StopCoroutine(cr);
    }

    IEnumerator AutoAniAtk() {
        float fTime = 0;

        while (true)
        {
            // Rate 0.5 gives one clockwise turn every 2 s of unscaled time; fTime wraps to 0 at 1,
            // so the loop runs until stopped.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 0.5f, 1f);
            this.rtAuto.localRotation = Quaternion.Euler(0f, 0f, -360f * fTime);

            if (fTime == 1f) fTime = 0f;
            yield return null; 
        }
    }

    public void SetHighlight(bool bEnable)
    {
        if (cr != null) StopCoroutine(cr);
        this.imgPower.rectTransform.anchoredPosition = Vector2.zero;

        if (bEnable) {
            cr = StartCoroutine(ShowHighlight());
        } else {
            // Turning the highlight off sets the scale to one, not to initScale.
            this.transform.localScale = Vector3.one;
        }
    }

    public void RefreshManaCost()
    {
        textMana.color = isUsable ? Color.white : Color.red;
        imgPower.color = isUsable ? Color.white : Color.gray;
    }

    IEnumerator ShowHighlight() 
    {
        float fTime = 0;
        float fRate = 0;

        while (fTime < 1f)
        {
            fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * showAniTime);
            // Back easing leaves 0..1 briefly, so the pulse slightly undershoots and overshoots
            // around its 10 percent growth before the scale is reset.
            fRate = Easing.Back.InOut(fTime);
            this.transform.localScale = initScale * (1 + fRate * 0.1f);

            yield return null;
        }
        this.transform.localScale = initScale;
    }
}
