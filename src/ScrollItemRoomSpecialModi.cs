/*
 * Shows one row of a special room modification: a main room slot (itemMain) and the material room
 * slots its recipe needs. The row also works out whether the modification can currently be made.
 * It can be set up in two ways. One uses material slots already placed under the row, each with
 * its own room key. The other builds the material slots from a RoomData recipe, reusing pooled
 * slots through NextItem. OnClick clears the highlight on every row in pageDefence's list and
 * highlights this one. It then hands a new player room to the page, flagged as unavailable when
 * materials, unlock state or gold fall short.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemRoomSpecialModi : MonoBehaviour
{
	public ScrollItemRoomSpecialModiItem itemMain;
	public List<ScrollItemRoomSpecialModiItem> listMaterialItem;

	private RoomKey eModiKey;
    public Button btn;
    public Image imgSelect;
    public RectTransform rt;

    /// <summary>
    /// Returns the first inactive pooled slot, or clones listMaterialItem[0] under the same parent.
    /// The list must therefore hold at least one slot. A reused slot is still inactive when
    /// returned and becomes visible only when its InitItem activates it.
    /// </summary>
    public ScrollItemRoomSpecialModiItem NextItem
	{
		get
		{
			for (int i = 0; i < listMaterialItem.Count; i++)
			{
				if (listMaterialItem[i].gameObject.activeSelf == false)
					return listMaterialItem[i];
			}

			// create new scroll item
			GameObject go;
			// The clone copies the template's current state, so position, scale and rotation are
			// reset right after.
			go = GameObject.Instantiate(listMaterialItem[0].gameObject);
			go.transform.SetParent(listMaterialItem[0].transform.parent);
			go.transform.localScale = new Vector2(1f, 1f);
			go.transform.localPosition = new Vector2(0f, 0f);
			go.transform.localRotation = Quaternion.Euler(Vector2.zero);

			ScrollItemRoomSpecialModiItem item;
			item = go.GetComponent<ScrollItemRoomSpecialModiItem>();
			listMaterialItem.Add(item);
			return item;
		}
	}

	private bool bPossible = true;

	/// <summary>
	/// Set-up for rows whose material slots are already placed. A nViewRecipeGradeRoom below 100
	/// acts as a grade filter: for example, 2 hides a row whose main room has grade 3. A value of
	/// 200 hides rows whose main room is locked. A hidden row returns before any material is
	/// checked.
	/// </summary>
	public void InitItem(RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false, bool bSort = true)
	{
        itemMain.InitItem(this, rtToolTip, bSetting, rtPopup);
        itemMain.InitHave(true);
        eModiKey = itemMain.eRoomKey;

        if (bSort)
        {
            if (GC.option.nViewRecipeGradeRoom < 100 &&
                GC.option.nViewRecipeGradeRoom != BData.GetRoom(itemMain.eRoomKey).byGrade)
            {
                gameObject.SetActive(false);
                return;
            }

            if (GC.option.nViewRecipeGradeRoom == 200 && itemMain.bLock)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(true);
        }


        bool bFinalPossible = true;
        // Counts repeated material keys. The first slot for a key stores 0 and each later slot
        // increments it, giving that slot's index among slots with the same key.
        Dictionary<RoomKey, int> dictShop = new Dictionary<RoomKey, int> ();


        for (int i = 0; i < listMaterialItem.Count; i ++)            
        {
            if (listMaterialItem[i].gameObject.activeSelf == false)
                continue;

            if (listMaterialItem[i] == null)                
            {
                continue;
            }

            listMaterialItem[i].InitItem (this, rtToolTip, bSetting, rtPopup);

            if (dictShop.ContainsKey (listMaterialItem[i].eRoomKey))
            {
                dictShop[listMaterialItem[i].eRoomKey]++;
            }
            else
            {
                dictShop.Add (listMaterialItem[i].eRoomKey, 0);
            }

            if (GC.dictHaveRoom.ContainsKey (listMaterialItem[i].eRoomKey))
            {
                // A slot counts as owned while owned count minus its index stays above zero. For
                // example, owning 2 of a key across three slots gives true, true, false.
                listMaterialItem[i].InitHave (GC.dictHaveRoom[listMaterialItem[i].eRoomKey] - dictShop[listMaterialItem[i].eRoomKey] > 0);

            }
            else
            {
                listMaterialItem[i].InitHave (false);
            }

            // Once any material slot is not possible, bFinalPossible stays false for the rest of
            // the loop.
            if (listMaterialItem[i].bPossible == false && bFinalPossible)
                bFinalPossible = listMaterialItem[i].bPossible;
        }

		bPossible = itemMain.bPossible && bFinalPossible;
        imgSelect.enabled = false;
    }

	/// <summary>
	/// Set-up from RoomData. It first resets and hides every pooled slot so nothing from a previous
	/// recipe stays visible. The main slot is marked locked unless the room is in
	/// listUnlockModiRoom.
	/// </summary>
	public void InitItem(RoomData data, RectTransform rtToolTip, RectTransform rtPopup = null, bool bSetting = false)
	{		
		for(int i = 0; i < listMaterialItem.Count; i++)
		{
            listMaterialItem[i].uSelectID = 0;
			listMaterialItem[i].gameObject.SetActive(false);
        }
        imgSelect.enabled = false;
        bPossible = true;

		eModiKey = data.eRoomKey;		

        itemMain.InitItem(this, data.eRoomKey, rtToolTip, true, BData.listUnlockModiRoom.Contains(data) == false, bSetting, rtPopup);

        foreach (var recipe in data.dictRecipe)
		{
			RoomData recipeRoomData;
			recipeRoomData = BData.GetRoom(recipe.Key);

            bool bLock;
            // Rooms that have a recipe are checked against the modification unlock list; all other
            // rooms are checked against the base unlock list.
            bLock = recipeRoomData.listRecipe.Count > 0 ? BData.listUnlockModiRoom.Contains(recipeRoomData) == false : BData.listUnlockRoom.Contains(recipeRoomData) == false;

            // Adds one slot per required unit. Copy i is owned only if the owned count minus i is
            // above zero, so needing 3 while owning 1 marks two copies missing.
            for (int i = 0; i < recipe.Value; i++)
            {
                bool bChk = false;
                if (GC.dictHaveRoom.ContainsKey(recipe.Key))
                {
                    bChk = GC.dictHaveRoom[recipe.Key] - i > 0;
                }

                NextItem.InitItem(this, recipeRoomData.eRoomKey, rtToolTip, bChk, bLock, bSetting, rtPopup);

                // Only ownership affects bPossible here; a locked material does not clear it.
                if (bPossible && !bChk)
                {
                    bPossible = false;
                }
            }
		}
	}

    public void OnClick()
    {
        for (int i = 0; i < pageDefence.obj.listSpecialModiList.Count; i++)
        {
            pageDefence.obj.listSpecialModiList[i].imgSelect.enabled = false;
        }

        imgSelect.enabled = true;

        // The modification is possible only if every material is owned, the main room is not
        // locked, and the gold on hand covers the eRoomModi store price.
        bool bPosibleCheck = bPossible;
        bPosibleCheck = itemMain.bLock ? false : bPosibleCheck;

        if (GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eRoomModi))
            bPosibleCheck = false;

        if (bPosibleCheck)
        {
            // The third argument is false when possible and true otherwise. The page's select
            // button is then enabled to match.
            pageDefence.obj.SetSelectItem(ItemType.eRoom, GC.GetNewPlayerRoom(eModiKey, -1, -1), false);
        }
        else
        {
            pageDefence.obj.SetSelectItem(ItemType.eRoom, GC.GetNewPlayerRoom(eModiKey, -1, -1), true);
        }

        pageDefence.obj.btnSpecialModiSelect.interactable = bPosibleCheck;
    }
}
