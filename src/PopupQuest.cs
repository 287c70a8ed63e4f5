/*
 * Rows are rebuilt from BData.dictQuest when the popup starts and whenever RefreshQuestList is
 * called through single; each rebuild hides all rows and refills them, cloning rows when there are
 * more quests than rows.
 */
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
		HideItems( listQuest );
		foreach ( QuestData data in BData.dictQuest.Values )
			NextItem( listQuest ).InitItem( data );
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
