using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every page and popup. UIMgr.Register reads the Canvas, GraphicRaycaster and CanvasScaler
/// of each page, so every page carries all three.
/// </summary>
[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(CanvasScaler))]
public class UIPage : MonoBehaviour
{
	public bool registered = false;
	protected Canvas canvas;

	protected virtual void Awake()
	{
		canvas = GetComponent<Canvas>();
	}

	protected virtual void Start()
	{
		// A page not opened through UIMgr.AddPage (and not a base page) joins the stack here.
		if (!registered)
			UIMgr.Register(this);
	}

	protected virtual void Update()
	{
	}

	/// <summary>Called when the page becomes the top page again.</summary>
	public virtual void Focused()
	{
	}

	/// <summary>The close button of a page with no class of its own (PopupDungeonInfo).</summary>
	public void OnClickClose()
	{
		UIMgr.RemovePopup(this);
	}

	public static void HideItems<T>(List<T> list) where T : Component
	{
		for (int i = 0; i < list.Count; i++)
			list[i].gameObject.SetActive(false);
	}

	/// <summary>The first hidden row of a list, else a clone of list[0] under the same parent.</summary>
	public static T NextItem<T>(List<T> list) where T : Component
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].gameObject.activeSelf)
				return list[i];
		}

		GameObject goItem = Instantiate(list[0].gameObject);
		goItem.transform.SetParent(list[0].transform.parent, false);
		T item = goItem.GetComponent<T>();
		list.Add(item);
		return item;
	}
}
