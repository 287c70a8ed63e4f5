/*
 * Draws one minimap cell for a task and shows a tooltip for it on click. Init adjusts the key,
 * hides empty cells, picks a hidden or real thumbnail, frames the current cell and fades passed
 * ones. OnClick uses the stored key and blind flag to build parallel title and description lists
 * for GC's simple tooltip.
 */
using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMiniMap : MonoBehaviour
{
	public Image imgThumb;

	public Image imgSelectFrame;

	public Button btn;

	public RectTransform rt;

	private TaskKey eKey;

	private bool bBlind;

	public void Init(TaskKey _eKey, bool bBlind, bool bNow, bool bPass)
	{
		// Without GC.bHaveAlter, a dark dealer cell is shown and described as a general battle.
		if (_eKey == TaskKey.eDarkDealer && !GC.bHaveAlter)
		{
			_eKey = TaskKey.eGeneralBattle;
		}
		eKey = _eKey;
		this.bBlind = bBlind;
		// An empty key gives a fully transparent cell that cannot be clicked.
		if (eKey == TaskKey.eNone || eKey == TaskKey.eNull)
		{
			imgThumb.color = new Color(imgThumb.color.r, imgThumb.color.g, imgThumb.color.b, 0f);
			btn.interactable = false;
		}
		else
		{
			if (bBlind)
			{
				imgThumb.sprite = ResourceMgr.GetEtcSprite("Mini_eUnknown");
			}
			else
			{
				imgThumb.sprite = BData.GetAction(eKey).spriteMini;
			}
			imgSelectFrame.gameObject.SetActive(bNow);
			// Passed cells are drawn at 30% alpha; the current cell always stays fully opaque.
			if (bPass && !bNow)
			{
				imgThumb.color = new Color(imgThumb.color.r, imgThumb.color.g, imgThumb.color.b, 0.3f);
			}
			else
			{
				imgThumb.color = new Color(imgThumb.color.r, imgThumb.color.g, imgThumb.color.b, 1f);
			}
			btn.interactable = true;
		}
		base.gameObject.SetActive(value: true);
	}

	public void OnClick()
	{
		List<string> listTitle = new List<string>();
		List<string> listDesc = new List<string>();
		// A key with no action data, such as an empty cell, gives no tooltip.
		if (!BData.dictAction.ContainsKey(eKey))
		{
			return;
		}
		if (!bBlind)
		{
			listTitle.Add(BData.GetAction(eKey).strName);
			listDesc.Add(BData.GetAction(eKey).strDesc);
			switch (eKey)
			{
			// Sub-actions are listed under the main one with a " ~ " prefix; room exchange is
			// included only after that rebirth store item has been bought.
			case TaskKey.eDungeon:
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eRest).strName);
				listDesc.Add(BData.GetAction(TaskKey.eRest).strDesc);
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eRoomUpgrade).strName);
				listDesc.Add(BData.GetAction(TaskKey.eRoomUpgrade).strDesc);
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eMonUpgrade).strName);
				listDesc.Add(BData.GetAction(TaskKey.eMonUpgrade).strDesc);
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eReadBook).strName);
				listDesc.Add(BData.GetAction(TaskKey.eReadBook).strDesc);
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eTorture).strName);
				listDesc.Add(BData.GetAction(TaskKey.eTorture).strDesc);
				if (GC.CheckBuyRebirthStoreItem(ValueKey.eRoomExchange))
				{
					listTitle.Add(" ~ " + BData.GetAction(TaskKey.eRoomExchange).strName);
					listDesc.Add(BData.GetAction(TaskKey.eRoomExchange).strDesc);
				}
				break;
			case TaskKey.eDarkDealer:
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eConsciousness).strName);
				listDesc.Add(BData.GetAction(TaskKey.eConsciousness).strDesc);
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eDecadence).strName);
				listDesc.Add(BData.GetAction(TaskKey.eDecadence).strDesc);
				listTitle.Add(" ~ " + BData.GetAction(TaskKey.eSacrifice).strName);
				listDesc.Add(BData.GetAction(TaskKey.eSacrifice).strDesc);
				break;
			}
		}
		else
		{
			// Blind cells show only "???" with an empty description, so not even the task name is
			// revealed.
			listTitle.Add("???");
			listDesc.Add(string.Empty);
		}
		if (GC.tooltipScroll != null)
		{
			// The scroll tooltip is hidden before the simple one is shown.
			GC.tooltipScroll.gameObject.SetActive(value: false);
		}
		GC.SetSimpleTooltip(listTitle, listDesc, rt, pageDefence.obj.rtTopBoard, false, null, 350f);
	}
}
