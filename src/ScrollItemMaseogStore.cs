/*
 * Shows one rebirth store pack with its price, purchase count and lock state, and works out from
 * game state whether it can be bought. InitItem stores the pack data and counts, then reads
 * bBuyAble to enable the button and grey the thumbnail. OnClick clears every other active selected
 * item in the popup's list and then toggles this one. The isClick setter animates the image and
 * reports the selected key, or none, to the popup.
 */
using System;
using System.Collections;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMaseogStore : FontMgr
{
	private bool bClick;

	private Coroutine cr;

	public RectTransform rtImage;

	public Image imgItemThumb;

	public Image imgThumb;

	public Text textPrice;

	public Text textDetail;

	public Text textName;

	public Text textCnt;

	public Button btn;

	public Image imgPriceIcon;

	public GameObject goNew;

	public GameObject goPackLock;

	public Text textPackNeedOpen;

	[HideInInspector]
	public ValueKey eKey;

	private int nTotalItem;

	private int nNowBuyItem;

	private RebirthStorePackData data;

	public bool isClick
	{
		get
		{
			return bClick;
		}
		set
		{
			// Stopping the running animation first lets a quick second click reverse direction; a
			// new animation starts only when the state actually changes.
			if (cr != null)
			{
				StopCoroutine(cr);
			}
			if (value != bClick)
			{
				cr = StartCoroutine(ClickAni(value));
			}
			bClick = value;
			// Reports to the popup on every assignment; a deselection sets the popup's selection
			// to eNone.
			if (bClick)
			{
				PopupRebirthStore.single.SelectItem(eKey);
			}
			else
			{
				PopupRebirthStore.single.SelectItem(ValueKey.eNone);
			}
		}
	}

	private bool bBuyAble
	{
		get
		{
			// Linked items are refused once their counterpart has reached its maximum buy count or
			// the paired item has been bought.
			if (eKey == ValueKey.eOriInheritMonster && GC.GetRebirthStoreTotalBuyCnt(ValueKey.eSuccessionMon) >= BData.GetRebirthStore(ValueKey.eSuccessionMon).nMax)
			{
				return false;
			}
			if (eKey == ValueKey.eAwkMonContainer && GC.GetRebirthStoreTotalBuyCnt(ValueKey.eMonsterContainer) >= BData.GetRebirthStore(ValueKey.eMonsterContainer).nMax)
			{
				return false;
			}
			if (eKey == ValueKey.eAwkRoomContainer && GC.GetRebirthStoreTotalBuyCnt(ValueKey.eRoomContainer) >= BData.GetRebirthStore(ValueKey.eRoomContainer).nMax)
			{
				return false;
			}
			if (eKey == ValueKey.eOriTania && GC.CheckBuyRebirthStoreItem(ValueKey.eMWIfrit))
			{
				return false;
			}
			if (eKey == ValueKey.eOriEmma && GC.CheckBuyRebirthStoreItem(ValueKey.eMWMino))
			{
				return false;
			}
			if (eKey == ValueKey.eOriRebecca && GC.CheckBuyRebirthStoreItem(ValueKey.eMWRich))
			{
				return false;
			}
			if (eKey == ValueKey.eOriFloria && GC.CheckBuyRebirthStoreItem(ValueKey.eMWNymph))
			{
				return false;
			}
			if (eKey == ValueKey.eOriMeriel && GC.CheckBuyRebirthStoreItem(ValueKey.eMWMermaid))
			{
				return false;
			}
			// Maseog packs can be bought while purchases remain and enough packs are opened. With
			// 3 of 5 bought, nTotalPackOpen 4 and nNeedOpen 5, the result is false.
			if (data.eCategory == RebirthStoreCategory.eMaseog)
			{
				if (nTotalItem > nNowBuyItem)
				{
					return GC.nTotalPackOpen >= data.nNeedOpen;
				}
				return false;
			}
			if (data.eCategory == RebirthStoreCategory.eForbidden || data.eCategory == RebirthStoreCategory.eSkinPack)
			{
				// The pack key is mapped to a ShopID by enum name, and the pack can be bought
				// until that shop item is purchased; Enum.Parse throws if no ShopID has that name.
				return !GC.CheckShopPurchase((ShopID)Enum.Parse(typeof(ShopID), data.eKey.ToString()));
			}
			// Any other category is never buyable.
			return false;
		}
	}

	public void Reset()
	{
		rtImage.localScale = new Vector2(1f, 1f);
	}

	public void InitItem(RebirthStorePackData data)
	{
		this.data = data;
		eKey = data.eKey;
		textDetail.text = BData.GetStrings("UI0229");
		textName.text = data.strName;
		goPackLock.SetActive(value: false);
		if (data.eCategory == RebirthStoreCategory.eMaseog)
		{
			nTotalItem = data.nTotalCnt;
			nNowBuyItem = 0;
			// Purchases are summed across every detail key of the pack.
			for (int i = 0; i < data.listDetail.Count; i++)
			{
				nNowBuyItem += GC.GetRebirthStoreTotalBuyCnt(data.listDetail[i]);
			}
			if (GC.nTotalPackOpen < data.nNeedOpen)
			{
				goPackLock.SetActive(value: true);
				textPackNeedOpen.text = data.nNeedOpen.ToString();
			}
			textCnt.text = "(" + nNowBuyItem + "/" + nTotalItem + ")";
			textCnt.gameObject.SetActive(value: true);
		}
		else if (data.eCategory == RebirthStoreCategory.eForbidden || data.eCategory == RebirthStoreCategory.eSkinPack)
		{
			textCnt.gameObject.SetActive(value: false);
		}
		// bBuyAble reads nTotalItem and nNowBuyItem, so it must run after the counts above are
		// set.
		btn.interactable = bBuyAble;
		imgItemThumb.sprite = data.icon;
		imgItemThumb.color = ((!bBuyAble) ? Color.gray : Color.white);
		if (data.eCategory == RebirthStoreCategory.eMaseog)
		{
			imgPriceIcon.sprite = ResourceMgr.GetEtcSprite("maseog");
			textPrice.text = data.nCost.ToString("N0");
			imgPriceIcon.gameObject.SetActive(value: true);
			// The 40-unit left offset leaves room for the price icon.
			textPrice.rectTransform.offsetMin = new Vector2(40f, 0f);
		}
		else if (data.eCategory == RebirthStoreCategory.eForbidden || data.eCategory == RebirthStoreCategory.eSkinPack)
		{
			imgPriceIcon.gameObject.SetActive(value: false);
			textPrice.rectTransform.offsetMin = Vector2.zero;
			ShopID sID = (ShopID)Enum.Parse(typeof(ShopID), data.eKey.ToString());
			textPrice.text = Purchaser.single.GetProductPrice(sID);
		}
		goNew.SetActive(data.bNew);
		base.gameObject.SetActive(value: true);
		rtImage.localScale = Vector2.one;
		// Writing the backing field skips the setter, so no animation plays and the popup gets no
		// report.
		bClick = false;
	}

	public void OnClick()
	{
		// Other items are cleared first, so their eNone reports come before this item reports its
		// key; in the other order the popup would end with nothing selected.
		for (int i = 0; i < PopupRebirthStore.single.listItem.Count; i++)
		{
			if (PopupRebirthStore.single.listItem[i].gameObject.activeSelf && PopupRebirthStore.single.listItem[i].isClick && this != PopupRebirthStore.single.listItem[i])
			{
				PopupRebirthStore.single.listItem[i].isClick = false;
			}
		}
		isClick = ((!isClick) ? true : false);
	}

	public IEnumerator ClickAni(bool bClick)
	{
		float fTime = 0f;
		float fSize = 0f;
		float fPlus = 0.1f;
		while (true)
		{
			// At a rate of 5 per unscaled second the scale change takes about 0.2 seconds, between
			// 1 and 1.1.
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * 5f);
			if (bClick)
			{
				fSize = 1f + fTime * fPlus;
			}
			else
			{
				fSize = 1f + fPlus - fTime * fPlus;
			}
			rtImage.localScale = Vector2.one * fSize;
			if (fTime >= 1f)
			{
				break;
			}
			yield return null;
		}
		if (bClick)
		{
			rtImage.localScale = Vector2.one * (1f + fPlus);
		}
		else
		{
			rtImage.localScale = Vector2.one;
		}
	}
}
