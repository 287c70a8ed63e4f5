using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// Quest list, one ScrollItemQuest row per quest in the data.
/// </summary>
public class PopupQuest : UIPage {

	public static PopupQuest single;

	public Text						txtTitle;
	public List<ScrollItemQuest>	listQuest;

	/// <summary>
	/// First inactive row, or a clone of listQuest[0] under the same parent.
	/// </summary>
	ScrollItemQuest nextQuest {
		get {
			for ( int i = 0 ; i < listQuest.Count ; ++i )	{
				if ( listQuest[i].gameObject.activeSelf == false )
					return listQuest[i];
			}
			GameObject	goNew	= GameObject.Instantiate( listQuest[0].gameObject ) as GameObject;
			goNew.transform.SetParent( listQuest[0].transform.parent, false );
			goNew.transform.localScale	= Vector3.one;
			ScrollItemQuest	item	= goNew.GetComponent< ScrollItemQuest >();
			listQuest.Add( item );
			return item;
		}
	}

	protected override void Awake() {
		base.Awake();
		single = this;
		txtTitle.text	= BData.GetStrings( "UI0047" );
	}

	protected override void Start() {
		base.Start();
		RefreshQuestList();
	}

	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	public void RefreshQuestList() {
		for ( int i = 0 ; i < listQuest.Count ; ++i )
			listQuest[i].gameObject.SetActive( false );
		foreach ( QuestData data in BData.dictQuest.Values )
			nextQuest.InitItem( data );
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
