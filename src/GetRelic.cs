/*
 * Shows a popup with an icon, a bracketed name and a description for a relic or a book, then
 * animates the popup away and deactivates its own object. Both public entry points hand their data
 * to ShowAnimation, which resets the visuals and restarts the single ShowAcquireAnimation
 * coroutine held in cr. That coroutine fades in, waits, fades the text out, then eases the icon
 * out and disables the object. All timing uses unscaled time, so the popup still runs when
 * Time.timeScale is 0.
 */
using System.Collections;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 실제로 얻지는 않는 심볼 아이콘 보여주기
/// </summary>
public class GetRelic : MonoBehaviour
{
    #region Global
    public static GetRelic single;
    public Text txtDesc;
    public Image imgBG;
    public Image imgIcon;
    RectTransform rtBg;

    RectTransform rt;
    float fStartX;
    float fLastX;
    float fStartY;
    float fLastY;
    Vector2 vDefIconPos;
    Coroutine cr = null;
    #endregion


    /// <summary>
    /// Records the starting state: the icon becomes transparent, the text is hidden, and the icon's
    /// anchored position is saved for later resets. The background's position becomes the slide's
    /// start, and its end x is fixed at 0.
    /// </summary>
    void Awake()
    {
        imgIcon.color = new Color(0, 0, 0, 0);
        rtBg = imgBG.transform as RectTransform;
        txtDesc.gameObject.SetActive(false);
        vDefIconPos = imgIcon.rectTransform.anchoredPosition;
        fStartX = rtBg.anchoredPosition.x;
        fLastX = 0;
        fStartY = fLastY = rtBg.anchoredPosition.y;
    }


    public void ShowRelicAcquired(RelicKey _eKey)
    {
        ShowAnimation(BData.GetRelic(_eKey).sprite, BData.GetRelic(_eKey).strName, GC.GetRelicDesc(_eKey));
    }

    public void ShowBookAcquired(BookKey eKey)
    {
        ShowAnimation(BData.GetBook(eKey).icon, GC.GetBookName(eKey, true), GC.GetBookDesc(eKey) + "\n" +
                    "<color='red'>" + BData.GetStrings("ui_book_warning_read") + "</color>");
    }

    /// <summary>
    /// The object is activated first because Unity cannot start a coroutine on an inactive
    /// GameObject. Any running animation is then stopped, so a second call restarts the popup from
    /// the beginning.
    /// </summary>
    void ShowAnimation(Sprite sprite, string strName, string strDesc)
    {
        gameObject.SetActive(true);

        if (cr != null) StopCoroutine(cr);
        imgIcon.sprite = sprite;
        rtBg.gameObject.SetActive(true);
        txtDesc.gameObject.SetActive(true);

        txtDesc.text = "<" + strName + ">\n" + strDesc;

        // Fits the background to the text plus 20 units of padding; for example, a preferred
        // height of 80 gives 100.
        rtBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, txtDesc.preferredHeight + 20);
        imgIcon.rectTransform.anchoredPosition = vDefIconPos;
        imgIcon.rectTransform.localScale = new Vector2(1, 1);
        imgIcon.color = new Color(0, 0, 0, 0);

        cr = StartCoroutine(ShowAcquireAnimation());
    }

    void OnDisable()
    {
        if (cr != null)
            StopCoroutine(cr);
    }

    IEnumerator ShowAcquireAnimation()
    {
        float fTime = 0;
        float fRate = 0;
        float fMoveX = fLastX - fStartX;
        float fMoveY = fLastY - fStartY;

        fTime = 0;
        Color color = txtDesc.color;
        Color whiteColor = Color.white;
        color.a = 0;
        whiteColor.a = 0;
        txtDesc.gameObject.SetActive(true);
        txtDesc.color = color;
        while (true)
        {
            // Advances by three times the real elapsed time and clamps at 1, so the fade lasts
            // about a third of a second and the exact equality check below ends it.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3, 1);
            color.a = fTime;
            whiteColor.a = fTime;
            imgIcon.color = whiteColor;
            txtDesc.color = color;
            if (fTime == 1) break;
            yield return null;
        }

        yield return new WaitForSecondsRealtime(2.0f);

        fTime = 0;
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3, 1);
            color.a = 1 - fTime;
            whiteColor.a = 1 - fTime;

            txtDesc.color = color;
            if (fTime == 1) break;
            yield return null;
        }

        fMoveX = fStartX - fLastX;
        fMoveY = fStartY - fLastY;
        fTime = 0;
        rtBg.gameObject.SetActive(false);
        while (true)
        {
            // Runs at half the speed of the fades, so this stage takes about two thirds of a
            // second, shaped by an exponential ease-out.
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * 1.5f, 0, 1);
            fRate = Easing.Exponential.Out(fTime);
            color.a = 1 - fRate;
            whiteColor.a = 1 - fRate;
            imgIcon.color = whiteColor;

            rtBg.anchoredPosition = new Vector2(fLastX + fMoveX * fRate, fStartY + fMoveY * fRate);
            if (fRate == 1) break;
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
