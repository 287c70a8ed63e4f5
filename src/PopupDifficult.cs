using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// The difficulty rules in force at one level: those of the same type at or below it, the rule
/// GC.CheckDifficult applies.
/// </summary>
public class PopupDifficult : UIPage {

	public Text			txtTitle;
	public List<Text>	listDesc;
	public GameObject	goHeroUpgrade;

	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	/// <summary>bHeroUpgrade shows the button to the heroes' upgrades.</summary>
	public void Init(int nDifficult, bool bHeroUpgrade) {
		txtTitle.text	= GC.GetDifficultName( nDifficult );
		goHeroUpgrade.SetActive( bHeroUpgrade );
		HideItems( listDesc );

		DifficultType	eType	= BData.GetDifficultData( nDifficult ).eType;
		List<int>	listLevel	= new List<int>( BData.dictDifficult.Keys );
		listLevel.Sort();
		for ( int i = 0 ; i < listLevel.Count ; ++i ) {
			DifficultData	data	= BData.GetDifficultData( listLevel[i] );
			if ( data.eType != eType || data.nLevel > nDifficult )
				continue;
			Text	txt	= NextItem( listDesc );
			txt.text	= data.strDesc;
			txt.gameObject.SetActive( true );
		}
	}

	public void OnClickHeroUpgrade() {
		UIMgr.AddPage( "PopupHeroUpgrade" );
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
