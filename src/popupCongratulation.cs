/*
 * Shows a congratulation popup with a title, a message and any number of lines, each line placed
 * in a pooled Text entry. Entries that are not in use are hidden, and new ones are cloned from the
 * first entry when the pool runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class popupCongratulation : UIPage {

	public List<Text> listText;
	public Text textMsg;
	public Text textTitle;

	/// <summary>
	/// Returns the first hidden entry after activating it. When every entry is in use, it clones
	/// listText[0] under the same parent, resets its local scale and position, and adds it to the
	/// list. listText must therefore hold at least one entry.
	/// </summary>
	private Text nextText {
		get {
			for (int i = 0; i < listText.Count; i++) {
				if (!listText [i].gameObject.activeSelf) {
					listText [i].gameObject.SetActive (true);
					return listText [i];
				}
			}


			var obj = GameObject.Instantiate (listText [0].gameObject);
			obj.transform.SetParent (listText [0].transform.parent);
			obj.transform.localScale = new Vector2 (1f, 1f);
			obj.transform.localPosition = new Vector2 (0f, 0f);

			var txt = obj.GetComponent<Text> ();

			listText.Add (txt);
			txt.gameObject.SetActive (true);

			return txt;

		}
	}


	protected override void Awake()
	{
		base.Awake();
	}



	public void InitPopup(string strTitle,string strMsg, List<string> listStr){
		// Hiding every entry first lets the loop below reuse them in list order. The pool grows
		// only when a call needs more lines than any earlier call.
		for (int i = 0; i < listText.Count; i++) {
			listText [i].gameObject.SetActive (false);
		}
		textTitle.text = strTitle;
		textMsg.text = strMsg;
		for (int i = 0; i < listStr.Count; i++) {
			nextText.text = listStr[i];
		}
	}



	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			OnClose();
		}
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}

}
