/*
 * Builds one row of the monster modification list: a main monster slot plus a pool of material
 * slots that grows on demand. The overload taking UnitData builds the row from the unit's recipe,
 * hiding every pooled slot and then taking one slot per required material copy through NextItem.
 * The shorter overload re-checks the slots that are already shown, optionally hides the whole row
 * by the grade filter, and recomputes ownership. Both set bPossible, which OnClick combines with
 * the main slot's lock and the player's gold to decide whether the defence page's select button is
 * enabled.
 */
using CALMENO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMonsterSpecialModi : MonoBehaviour
{
    /// <summary>
    /// Unit id of the main monster, copied during init and used by OnClick to build the monster
    /// data passed to the defence page.
    /// </summary>
    private short sModiUnitID;
    public Button btn;
    public Image imgSelect;
    public RectTransform rt;

    /// <summary>
    /// True only when the main slot and every shown material slot count as available; both InitItem
    /// overloads recompute it.
    /// </summary>
    public bool bPossible;

    public ScrollItemMonsterSpecialModiItem itemMain;
    public List<ScrollItemMonsterSpecialModiItem> listMaterialItem;

    public ScrollItemMonsterSpecialModiItem NextItem
    {
        // Returns the first inactive slot; a returned slot stays inactive until its InitItem with
        // a unit id activates it, so two calls without that init return the same slot. Needs at
        // least one entry to clone from when all slots are in use.
        get
        {
            for (int i = 0; i < listMaterialItem.Count; i++)
            {
                if (!listMaterialItem[i].gameObject.activeSelf)
                    return listMaterialItem[i];
            }

            // The clone is parented beside the template and its local scale, position and rotation
            // are reset before it joins the pool.
            GameObject obj = Instantiate(listMaterialItem[0].gameObject);
            obj.transform.SetParent(listMaterialItem[0].transform.parent);
            obj.transform.localScale = new Vector2(1f, 1f);
            obj.transform.localPosition = new Vector2(0f, 0f);
            obj.transform.localRotation = Quaternion.Euler(Vector2.zero);

            ScrollItemMonsterSpecialModiItem item = obj.GetComponent<ScrollItemMonsterSpecialModiItem>();
            listMaterialItem.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Re-checks a row already built by the recipe overload, reusing only the active slots. With
    /// bSort, nViewRecipeGradeMon below 100 shows only rows whose main grade equals it (filter 2
    /// with grade 3 hides the row), and 200 hides rows with a locked main slot. A hidden row
    /// returns early with bPossible and imgSelect unchanged.
    /// </summary>
    public void InitItem(RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false, bool bSort = true)
    {
        itemMain.InitItem(this, rtToolTip, bSetting, rtPopup);
        itemMain.InitHave(true, true);
        // Takes the id from itemMain, so the main slot must already carry a unit id from an
        // earlier recipe init.
        sModiUnitID = itemMain.sUnitID;

        if (bSort)
        {
            if (GC.option.nViewRecipeGradeMon < 100 && (GC.option.nViewRecipeGradeMon != BData.GetUnit(itemMain.sUnitID).byGrade))
            {
                this.gameObject.SetActive(false);
                return;
            }
            else if (GC.option.nViewRecipeGradeMon == 200 && itemMain.bLock)
            {
                this.gameObject.SetActive(false);
                return;
            }
            else
            {
                this.gameObject.SetActive(true);
            }
        }
        else
        {
            this.gameObject.SetActive(true);
        }

        bool bMaterialPossible = true;
        // Counts earlier slots of the same unit: the first copy stores 0, the next 1, and so on.
        // With 2 owned and three slots needing that unit, the checks are 2-0>0, 2-1>0 and 2-2>0,
        // so only the third slot shows as not owned.
        Dictionary<short, int> dictTemp = new Dictionary<short, int>();
        for (int i = 0; i < listMaterialItem.Count; i++)
        {
            if (!listMaterialItem[i].gameObject.activeSelf)
                continue;

            // GC.dictHaveUnitNoTorturing 고문 관련 몬스터를 제외한 딕셔너리 ==> 변형몬스터에 고문몬스터가 필요한 경우
            if (listMaterialItem[i] != null)
            {
                listMaterialItem[i].InitItem(this, rtToolTip, bSetting, rtPopup);
                if (!dictTemp.ContainsKey(listMaterialItem[i].sUnitID))
                    dictTemp.Add(listMaterialItem[i].sUnitID, 0);
                else
                    dictTemp[listMaterialItem[i].sUnitID]++;

                if (GC.dictHaveUnitNoTorturing.ContainsKey(listMaterialItem[i].sUnitID))
                    listMaterialItem[i].InitHave(GC.dictHaveUnitNoTorturing[listMaterialItem[i].sUnitID] - dictTemp[listMaterialItem[i].sUnitID] > 0);
                else
                    listMaterialItem[i].InitHave(false);

                // Turns false at the first unavailable material and then stays false.
                if (!listMaterialItem[i].bPossible && bMaterialPossible)
                    bMaterialPossible = listMaterialItem[i].bPossible;

            }
        }
        bPossible = itemMain.bPossible && bMaterialPossible;

        imgSelect.enabled = false;
    }

    /// <summary>
    /// Builds the row from data.dictRecipe, which maps a material unit id to a count, adding that
    /// many slots per entry. A material that has its own recipe is locked unless it is in
    /// listUnlockModiMonster; any other material uses listUnlockMonster.
    /// </summary>
    public void InitItem(CALMENO.UnitData data, RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false)
    {
        for (int i = 0; i < listMaterialItem.Count; i++)
        {
            listMaterialItem[i].uSelectID = 0;
            listMaterialItem[i].gameObject.SetActive(false);
        }
        bPossible = true;

        sModiUnitID = data.sID;
        itemMain.InitItem(this, data.sID, rtToolTip, true,
            !BData.listUnlockModiMonster.Contains(data), bSetting, rtPopup, true);

        var enumerator = data.dictRecipe.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current;
            int nInputCnt = item.Value;

            UnitData data2 = BData.GetUnit(item.Key);

            bool bRecipeLock;
            if (data2.listRecipe.Count > 0)
                bRecipeLock = !BData.listUnlockModiMonster.Contains(data2);
            else
                bRecipeLock = !BData.listUnlockMonster.Contains(data2);

            // Copy k counts as owned only while owned minus k stays above 0; 3 owned and 4 needed
            // marks the fourth copy as missing and clears bPossible.
            for (int k = 0; k < nInputCnt; k++)
            {
                bool bChk = false;
                if (GC.dictHaveUnitNoTorturing.ContainsKey(item.Key))
                {
                    bChk = (GC.dictHaveUnitNoTorturing[item.Key] - k) > 0;
                }
                NextItem.InitItem(this, data2.sID, rtToolTip, bChk, bRecipeLock, bSetting, rtPopup);
                if (bPossible && !bChk)
                    bPossible = false;
            }
        }
        // bPossible here reflects only material ownership; the main slot's lock is checked
        // separately in OnClick.
        imgSelect.enabled = false;
    }

    /// <summary>
    /// Clears the highlight on every row in the defence page's list, then highlights this row.
    /// </summary>
    public void OnClick()
    {
        for (int i = 0; i < pageDefence.obj.listSpecialMonsterModiList.Count; i++)
        {
            pageDefence.obj.listSpecialMonsterModiList[i].imgSelect.enabled = false;
        }
        imgSelect.enabled = true;
        // The button is enabled only if bPossible holds, the main slot is unlocked and GC.nRefGold
        // covers the eMonModi store price; the monster is shown either way, with an extra true
        // argument when disabled.
        bool bButtonEnable = bPossible;
        if (itemMain.bLock)
        {
            bButtonEnable = false;
        }
        if (GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eMonModi))
        {
            bButtonEnable = false;
        }

        if (bButtonEnable)
            pageDefence.obj.SetSelectItem(CALMENO.ItemType.eUnit, GC.GetNewPlayerMonsterData(sModiUnitID, 0, -1, null, -1, false, -1, 0));
        else
            pageDefence.obj.SetSelectItem(CALMENO.ItemType.eUnit, GC.GetNewPlayerMonsterData(sModiUnitID, 0, -1, null, -1, false, -1, 0), true);
        pageDefence.obj.btnSpecialMonsterModiSelect.interactable = bButtonEnable;
    }
}
