/*
 * Fills one battle result section, for units or for rooms, with one pooled icon per entry that
 * applies that entry's experience gain, then sizes the section to fit its rows. Each InitItem
 * first hides every pooled icon through ResetItem and then takes icons back from the pool through
 * GetBattleResultItem.
 */
using CALMENO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollItemBattleResult : MonoBehaviour
{
	public Text txtTitle;

	public RectTransform rtTitle;
	public RectTransform rtIcons;
	public RectTransform rtItem;

	public List<ScrollItemBattleResultItem> listIcons;

	private void ResetItem(ItemType eType)
	{
		for (int i = 0; i < listIcons.Count; i++)
		{
			listIcons[i].gameObject.SetActive(false);
		}

		// Other item types keep the previous title.
		switch (eType)
		{
			case ItemType.eUnit:
				txtTitle.text = BData.GetStrings("UI0012");
				break;

			case ItemType.eRoom:
				txtTitle.text = BData.GetStrings("UI0065");
				break;
		}
	}

	public void InitItem(ItemType eType, List<PlayerMonsterData> listExpUnit, int nIndi)
	{
		ResetItem(eType);

		// The gain is nIndi scaled by 1 plus the book value when that book is read, then truncated
		// to long. Example: nIndi 100 with a value of 0.2 gives 120. The unit that matches
		// GC.current.dataMW by reference uses the second book instead.
		long nUnitExp = (long)(nIndi * (1f + (GC.isBookRead(BookKey.eArtOfWar) ? GC.GetBookReadValue(BookKey.eArtOfWar) : 0f)));
		long nMWUnitExp = (long)(nIndi * (1f + (GC.isBookRead(BookKey.eRealization) ? GC.GetBookReadValue(BookKey.eRealization) : 0f)));

		for (int i = 0; i < listExpUnit.Count; i++)
		{
			long nBonusExp = (listExpUnit[i] == GC.current.dataMW) ? nMWUnitExp : nUnitExp;

            GetBattleResultItem().InitUnit(listExpUnit[i], nBonusExp);
		}

		// Rows hold eight icons at 100 units each, plus the title height and 2. Example: nine
		// units need two rows, giving 200 plus the title plus 2.
		float nY = 100 * Mathf.CeilToInt(listExpUnit.Count / 8.0f) + rtTitle.sizeDelta.y + 2.0f;
		rtItem.sizeDelta = new Vector2(rtItem.sizeDelta.x, nY);
	}

	public void InitItem(ItemType eType, List<long> listExpRoom, int nIndi)
	{
		ResetItem(eType);

		long nRoomExp = (long)(nIndi * (1f + (GC.isBookRead(BookKey.eArchitecture) ? GC.GetBookReadValue(BookKey.eArchitecture) : 0f)));

		for (int i = 0; i < listExpRoom.Count; i++)
		{
			// eDarkRoad areas get no icon.
			if (GC.GetPlayerAreaData(listExpRoom[i]).eRoomID.Equals(RoomKey.eDarkRoad))
				continue;

			GetBattleResultItem().InitRoom(GC.GetPlayerAreaData(listExpRoom[i]), nRoomExp);
		}

		// Room rows hold six icons.
		float nY = 100 * Mathf.CeilToInt(listExpRoom.Count / 6.0f) + rtTitle.sizeDelta.y + 2.0f;
		rtItem.sizeDelta = new Vector2(rtItem.sizeDelta.x, nY);
	}

	/// <summary>
	/// Reuses the first inactive icon. When all are in use, it clones listIcons[0] under the same
	/// parent and adds the clone to the pool, so the list needs at least one element to begin with.
	/// </summary>
	private ScrollItemBattleResultItem GetBattleResultItem()
	{
		for (int i = 0; i < listIcons.Count; i++)
		{
			if (!listIcons[i].gameObject.activeSelf)
			{
				listIcons[i].gameObject.SetActive(true);
				return listIcons[i];
			}
		}

		GameObject goItem = Instantiate(listIcons[0].gameObject);

		RectTransform rtItem = goItem.transform as RectTransform;
		// false keeps the clone's local layout rather than its world position.
		rtItem.SetParent(listIcons[0].transform.parent, false);
		rtItem.localScale = new Vector2(1, 1);

		ScrollItemBattleResultItem item = goItem.GetComponent<ScrollItemBattleResultItem>();
		listIcons.Add(item);
		goItem.SetActive(true);

		return item;
	}
}
