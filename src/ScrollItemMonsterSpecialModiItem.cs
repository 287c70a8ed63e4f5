/*
 * Shows one monster slot in a modification row, used both for the main monster and for each
 * material. The overload taking a unit id sets the icon, lock, owned and already-made overlays and
 * the grade stars, then activates the slot. The short overload only resets state and leaves the
 * unit, so InitHave must follow it to recompute lock and ownership from the unlock tables and set
 * bPossible. OnClick either clears a chosen unit in setting mode or shows a tooltip and forwards
 * the click to the parent row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMonsterSpecialModiItem : MonoBehaviour
{
    public Image imgMonster;
    public short sUnitID;
    public Image imgLock;
    [HideInInspector]
    public bool bLock;
    public Image imgHave;
    public Image imgAlready;
    public RectTransform rt;
    public Button btn;
    private bool bSetting;

    [HideInInspector]
    public bool bHave;
    private ScrollItemMonsterSpecialModi itemParent;
    private RectTransform rtToolTip;

    public Image imgGrade;

    private long uUnitID;
    /// <summary>
    /// Setting the id also toggles imgHave, which is shown whenever no unit is chosen (0).
    /// </summary>
    public long uSelectID
    {
        get { return uUnitID; }
        set
        {
            uUnitID = value;
            imgHave.gameObject.SetActive(uUnitID == 0);
        }
    }

    public List<GameObject> listGradeStar;
    public Image img6Star;
    private RectTransform rtPopup;

    public bool bPossible;

    /// <summary>
    /// Resets bPossible to false, clears the chosen unit and hides the lock and already-made
    /// overlays; the icon and sUnitID keep their earlier values.
    /// </summary>
    public void InitItem(ScrollItemMonsterSpecialModi _itemParent, RectTransform _rtToolTip, bool bChk = false, bool _bLock = false, bool _bSetting = false, RectTransform _rtPopup = null)
    {
        bPossible = false;
        uSelectID = 0;
        bSetting = _bSetting;
        rtToolTip = _rtToolTip;
        rtPopup = _rtPopup;
        itemParent = _itemParent;
        imgAlready.gameObject.SetActive(false);
        imgLock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Branches take precedence in order: locked shows the lock overlay, and an already-made main
    /// monster shows the already overlay while no title page object exists. Only the last branch
    /// sets bPossible, to bChk, so the earlier branches rely on the reset to false done by
    /// InitItem.
    /// </summary>
    public void InitHave(bool bChk, bool bMain = false)
    {
        /// 잠겼는지 체크는 몬스터 해제테이블로 한다, 변형재료인데 해금되어있지 않으면 잠긴처리한다
        var data = BData.GetUnit(sUnitID);
        if (data.listRecipe.Count > 0)// 변형재료가 아니면
            bLock = !BData.listUnlockModiMonster.Contains(data);
        else
            bLock = !BData.listUnlockMonster.Contains(data);

        if (bLock)
        {
            imgLock.gameObject.SetActive(bLock);
            imgHave.gameObject.SetActive(true);
        }
        else if (BData.GetUnit(sUnitID).listRecipe.Count > 0 && GC.CheckSpecialModiMonster(sUnitID) && bMain && pageTitle.obj == null)
        {
            imgAlready.gameObject.SetActive(true);
            imgHave.gameObject.SetActive(true);
        }
        else
        {
            imgLock.gameObject.SetActive(false);
            imgHave.gameObject.SetActive(!bChk);
            bPossible = bChk;
        }
    }

    /// <summary>
    /// 몬스터는 해제여부, 변형재료는 보유여부가 체크
    /// </summary>
    /// <param name="bChk">변형재료의 경우 보유 여부 체크러 true,false 별모양</param>
    /// <param name="_bLock">몬스터해제를 체크 잠김모양</param>
    public void InitItem(ScrollItemMonsterSpecialModi _itemParent, short sID, RectTransform _rtToolTip, bool bChk = false, bool _bLock = false, bool _bSetting = false, RectTransform _rtPopup = null, bool bMain = false)
    {
        uUnitID = 0;
        bSetting = _bSetting;
        uSelectID = 0;
        sUnitID = sID;
        // Lock comes from the caller here, not from the unlock tables, and bPossible is left
        // untouched.
        bLock = _bLock;
        bHave = bChk;
        rtToolTip = _rtToolTip;
        rtPopup = _rtPopup;
        itemParent = _itemParent;
        imgMonster.sprite = BData.GetUnit(sUnitID).imgIcon;
        imgMonster.rectTransform.offsetMax = new Vector2(-10, -10);
        imgMonster.rectTransform.offsetMin = new Vector2(10, 10);
        imgAlready.gameObject.SetActive(false);
        imgLock.gameObject.SetActive(false);

        if (_bLock)
        {
            imgLock.gameObject.SetActive(bLock);
            imgHave.gameObject.SetActive(true);
        }
        else if (BData.GetUnit(sUnitID).listRecipe.Count > 0 && GC.CheckSpecialModiMonster(sUnitID) && bMain && pageTitle.obj == null)
        {
            imgAlready.gameObject.SetActive(true);
            imgHave.gameObject.SetActive(true);
        }
        else
        {
            imgLock.gameObject.SetActive(false);
            imgHave.gameObject.SetActive(!bChk);
        }

        img6Star.gameObject.SetActive(false);
        int nGrade = BData.GetUnit(sID).byGrade;
        // Grades 0 to 4 show the stars whose index is at most the grade, so grade 2 shows three
        // stars; grade 5 hides every star and shows img6Star; any other grade leaves the stars as
        // they were.
        if (nGrade < 5)
        {
            if (img6Star != null)
                img6Star.gameObject.SetActive(false);
            for (int i = 0; i < listGradeStar.Count; i++)
            {
                if (i <= nGrade)
                    listGradeStar[i].gameObject.SetActive(true);
                else
                    listGradeStar[i].gameObject.SetActive(false);
            }
        }
        else if (nGrade == 5)
        {
            for (int i = 0; i < listGradeStar.Count; i++)
                listGradeStar[i].gameObject.SetActive(false);

            img6Star.gameObject.SetActive(true);
        }
        this.gameObject.SetActive(true);
    }

    public void OnClick()
    {
        // In setting mode a tap clears a chosen unit and asks the defence page to refresh
        // materials; a slot with nothing chosen ignores the tap.
        if (bSetting)
        {
            if (uSelectID == 0)
                return;
            uSelectID = 0;

            if (pageDefence.obj != null)
                pageDefence.obj.RefreshSpecialMonsterModiMaterial();
        }
        else
        {
            GC.SetSimpleTooltip(
                BData.GetStrings("UI0012") + " : " + BData.GetUnit(sUnitID).strName,
                BData.GetUnit(sUnitID).bEvent ? BData.GetStrings("ui_get_recipe_possible_event") : string.Empty, rt, rtToolTip, false, rtPopup);

            // The click reaches the parent row only while the parent's button exists and is
            // enabled.
            if (itemParent.btn != null && itemParent.btn.enabled)
                itemParent.OnClick();
        }
    }
}
