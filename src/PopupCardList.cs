using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// Read-only list of the player's monsters or prisoners, opened from the menu.
/// </summary>
public class PopupCardList : UIPage {

	public Text					txtTitle;
	public List<ScrollItemCard>	listCard;

	protected override void Awake() {
		base.Awake();
		HideItems( listCard );
	}

	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	/// <summary>With bIncludeMW the dark lord's card comes first, as in the defence page's list.</summary>
	public void Init(List<PlayerMonsterData> list, bool bIncludeMW) {
		txtTitle.text	= BData.GetStrings( "UI0112" );
		if ( bIncludeMW )
			NextItem( listCard ).InitUnitCard( CardCmd.ePlayerMonView, GC.current.dataMW );
		for ( int i = 0 ; i < list.Count ; ++i )
			NextItem( listCard ).InitUnitCard( CardCmd.ePlayerMonView, list[i] );
	}

	public void Init(List<PlayerPrisonerData> list) {
		txtTitle.text	= BData.GetStrings( "ui_have_prisoner" );
		for ( int i = 0 ; i < list.Count ; ++i )
			NextItem( listCard ).InitPrisonerCard( CardCmd.ePlayerPrisonerView, list[i].sID, list[i].uID, 1f, list[i].isTorture );
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
