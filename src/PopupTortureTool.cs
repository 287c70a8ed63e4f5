/*
 * Lists every torture tool the player can use, basic ones plus unlocked ones, as pooled scroll
 * items, with tools that currently have a torture placed shown first. Refresh runs once from Start
 * and takes items through nextItem, which reuses hidden items and clones the first item when none
 * is free.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using CALMENO;

public class PopupTortureTool : UIPage
{
	public static PopupTortureTool single;

	public RectTransform rtBoard;
	public RectTransform rtPopup;
	public Text textTitle;
	public List<ScrollItemTortureTool> listItem;

	/// <summary>
	/// Needs at least one item in listItem to clone; each new clone joins the pool so later calls
	/// can reuse it.
	/// </summary>
	public ScrollItemTortureTool nextItem
	{
		get
		{
			for (int i = 0; i < this.listItem.Count; i++) {
				if (!this.listItem[i].gameObject.activeSelf) {
					return this.listItem[i];
				}
			}

			GameObject goRes = UnityEngine.Object.Instantiate<GameObject>(listItem[0].gameObject);

			goRes.transform.SetParent(this.listItem[0].transform.parent, false);
			goRes.transform.localScale = new Vector2(1f, 1f);
			goRes.transform.localPosition = this.listItem[0].transform.localPosition;

			ScrollItemTortureTool res = goRes.GetComponent<ScrollItemTortureTool>();
			this.listItem.Add(res);

			return res;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		single = this;
		textTitle.text = BData.GetStrings("ui_torturetool");
	}

	protected override void Start()
	{
		base.Start();
		Refresh();
	}

	protected override void Update()
	{
		base.Update();

		// Escape closes the page only while it is the focused UI page.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (UIMgr.focused == this) {
				OnClose();
			}
		}
	}

	void Refresh()
	{
		for (int i = 0; i < listItem.Count; i++) {
			listItem[i].gameObject.SetActive(false);
		}

		List<TortureToolKey> list = new List<TortureToolKey>();
		list.AddRange(BData.listBasicTortureTool);
		list.AddRange(GC.current.listUnlockTortureTool);

		// Dictionary.Add throws on a repeated key, so at most one current torture per tool key is
		// expected.
		Dictionary<TortureToolKey, PlayerTortureData> dictTorture = new Dictionary<TortureToolKey, PlayerTortureData>();
		List<PlayerTortureData> listTorture = new List<PlayerTortureData>(GC.current.dictTorture.Values);
		for (int i = 0; i < listTorture.Count; i++)
		{
			dictTorture.Add(listTorture[i].eTortureKey, listTorture[i]);
		}

		list.Sort((keyX, keyY) =>
		{
			// Comparing Y to X puts tools found in dictTorture before the rest; List.Sort is not
			// stable, so order inside each group may change.
			return dictTorture.ContainsKey(keyY).CompareTo(dictTorture.ContainsKey(keyX));
		});

		for (int i = 0; i < list.Count; i++)
		{
			nextItem.Init(list[i], dictTorture.ContainsKey(list[i]) ? dictTorture[list[i]] : null);
		}
	}

	public void ShowTooltip(string strName, string strDesc, RectTransform rtItem)
	{
		GC.SetSimpleTooltip(strName, strDesc, rtItem, (RectTransform)this.transform, (bool)(this.transform as RectTransform), null, 0f, false);
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}
}
