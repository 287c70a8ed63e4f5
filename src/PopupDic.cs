/*
 * Start opens the monster tab, and each tab switch hides every row and the detail panel before
 * refilling rows from the static BData tables in their enumeration order. Each Show*Detail method
 * fills the single shared itemDetail card for its kind and then calls ShowDetail, which opens the
 * panel and any tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// Encyclopedia. One tab per kind lists a DicItem for every entry the data marks for the
/// dictionary, locked ones shown locked; a tap on an open entry shows its card and tooltip.
/// </summary>
public class PopupDic : UIPage {

	/// <summary>
	/// Holds the instance that most recently ran Awake.
	/// </summary>
	public static PopupDic obj;

	/// <summary>
	/// The area the tooltip is placed within.
	/// </summary>
	public RectTransform	rt;
	public List<DicItem>	listItem;

	public GameObject		goDetail;
	public ScrollItemCard	itemDetail;

	protected override void Awake() {
		base.Awake();
		obj = this;
	}

	protected override void Start() {
		base.Start();
		SelectKind( (int)DicKinds.eMonster );
	}

	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	/// <summary>Tab buttons pass a DicKinds value: monster, hero, relic, room or equipment.</summary>
	public void SelectKind(int nKind) {
		// The cast is not checked, so a number outside DicKinds matches no case and leaves the
		// list empty.
		DicKinds	eKind	= (DicKinds)nKind;
		goDetail.SetActive( false );
		HideItems( listItem );

		switch ( eKind ) {
			// The monster and hero tabs both read dictUnit and split it by flag; a unit flagged
			// neither way appears on neither tab.
			case DicKinds.eMonster:
				foreach ( UnitData data in BData.dictUnit.Values )
					if ( data.bShowDic && data.isMonster ) NextItem( listItem ).InitMonster( eKind, data );
				break;
			case DicKinds.eHero:
				foreach ( UnitData data in BData.dictUnit.Values )
					if ( data.bShowDic && data.isHero ) NextItem( listItem ).InitHero( eKind, data );
				break;
			case DicKinds.eRelic:
				foreach ( RelicData data in BData.dictRelic.Values )
					if ( data.bShowDic ) NextItem( listItem ).InitRelic( eKind, data );
				break;
			case DicKinds.eRoom:
				foreach ( RoomData data in BData.dictRoomKind.Values )
					if ( data.bShowDic ) NextItem( listItem ).InitRoom( eKind, data );
				break;
			case DicKinds.eEquipment:
				foreach ( EquipmentData data in BData.dictEquipment.Values )
					if ( data.bShowDic ) NextItem( listItem ).InitEquipment( eKind, data );
				break;
		}
		UIMgr.PlaySoundOneShot( "DropScroll02" );
	}

	public void ShowUnitDetail(UnitData data) {
		itemDetail.InitUnitCardForDic( data, 1f, data.isHero, true );
		ShowDetail();
	}

	public void ShowRelicDetail(RelicData data) {
		itemDetail.InitRelicCardForDic( data.eKey );
		// Only the relic detail sets the tooltip string here, in the "RelicKey<key>" form that
		// TooltipScroll parses.
		itemDetail.strTooltip	= "RelicKey" + data.eKey;
		ShowDetail();
	}

	public void ShowRoomDetail(RoomData data) {
		itemDetail.InitRoomCardForDic( data.eRoomKey );
		ShowDetail();
	}

	public void ShowEquipmentDetail(EquipmentData data) {
		itemDetail.InitEquipmentCardForDic( data );
		ShowDetail();
	}

	void ShowDetail() {
		goDetail.SetActive( true );
		// A detail whose tooltip string is empty opens without a tooltip.
		if ( itemDetail.strTooltip.Length > 0 )
			GC.SetTooltip( itemDetail.strTooltip, itemDetail.rtTransform, rt );
	}

	public void CloseDetail() {
		goDetail.SetActive( false );
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
