using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The run's score rows so far, one ScrollItemGameOver row for each that earned points, as the
/// game-over popup's battle info shows them.
/// </summary>
public class PopupBattleInfo : UIPage {

	public List<ScrollItemGameOver>	listItem;

	protected override void Start() {
		base.Start();
		HideItems( listItem );
		for ( int n = 0 ; n < PopupGameOver.aryPtDesc.Length - 1 ; ++n ) {
			long pt = GC.GetPt( PopupGameOver.aryPtDesc[n] );
			if ( pt <= 0 ) continue;
			NextItem( listItem ).InitItem( BData.GetStrings( PopupGameOver.aryPtDesc[n] ), pt );
		}
	}

	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
