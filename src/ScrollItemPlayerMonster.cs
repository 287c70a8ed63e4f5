/*
 * Shows one monster slot on the defence page: ItemActive shows an empty placeholder, and InitItem
 * shows the monster's icon and keeps its list position. SetBattleDisposition stores that position
 * on the page and sets isClick, whose setter sends the monster to the page's left card and plays a
 * scale-up animation; clearing it resets the scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemPlayerMonster : MonoBehaviour
{
    public Text txtMonName;
    public Text txtMonDesc;
    public Text txtRecoverCost;
    public Text txtBattleSet;
    public Image imgMonIcon;
    public Image imgChk;
    public Image imgFrame;
    public Button btnRecover;
    public Button btnSetBattle;
    public PlayerMonsterData data;
    public RectTransform rtTransform;
    public int pos;
    bool bClickFlag;
    Coroutine cr = null;

    public void ItemActive()
    {
        this.gameObject.SetActive(true);
        imgMonIcon.gameObject.SetActive(false);
        imgFrame.gameObject.SetActive(false);
    }

    public void InitItem(PlayerMonsterData _data, int _pos)
    {
        this.pos = _pos;
        data = _data;

        imgMonIcon.gameObject.SetActive(true);
        if (imgFrame != null)
        {
            imgFrame.gameObject.SetActive(true);
        }
        imgMonIcon.sprite = BData.GetUnit(data.sID).imgIcon;
        this.gameObject.SetActive(true);
    }

    public void SetBattleDisposition(bool bRefresh)
    {
        pageDefence.obj.nSelectBatchMonsterPos = pos;

        isClick = true;

        if (bRefresh)
            pageDefence.obj.RefreshBatchMonsterListSort(true);
    }

    public bool isClick
    {
        get { return bClickFlag; }
        set
        {
            // True when the value does not change; the animation starts only on a change to true.
            var clickFlag = bClickFlag == value;

            bClickFlag = value;

            // Any running animation is stopped first so two coroutines never drive the scale at
            // once.
            if (cr != null)
                StopCoroutine(cr);

            if (bClickFlag)
            {
                pageDefence.obj.SettingLeftCard(ItemType.ePlayerMonster, data);

                // StartCoroutine needs an object that is active in the hierarchy, so inactive
                // slots skip the animation.
                if (this.gameObject.activeInHierarchy && clickFlag == false)
                {
                    cr = StartCoroutine(ClickAni(value));
                }
            }

            else
                rtTransform.localScale = Vector2.one;
        }
    }

    /// <summary>
    /// fTime grows by ten times the frame time, so the ease lasts about 0.1 seconds, and the scale
    /// eases from 1 to 1.2, or from 1.2 back to 1 for false.
    /// </summary>
    IEnumerator ClickAni(bool bClick)
    {
        float fTime = 0.0f;
        float fSize = 0;
        float fPlus = 0.2f;
        while (true)
        {
            fTime = Mathf.Min(1f, fTime + Time.deltaTime * 10f);
            if (bClick)
                fSize = 1 + Easing.Exponential.Out(fTime) * fPlus;
            else
                fSize = 1 + fPlus - Easing.Exponential.Out(fTime) * fPlus;

            rtTransform.localScale = Vector2.one * fSize;

            if (fTime >= 1f) break;
            yield return null;
        }
        // The final assignment sets the exact end scale once the loop finishes.
        if (bClick)
            rtTransform.localScale = (Vector2.one * (1 + fPlus));
        else
            rtTransform.localScale = Vector2.one;
        yield break;
    }
}
