/*
 * The three StartRemove methods each fill one card row per item, reusing hidden rows or cloning
 * the first, and start the same shrink coroutine; StartGetGoodsAni and ExitPopup start their own
 * timed coroutines. These run independently of each other, so the caller's delays set the order in
 * which cards vanish, goods appear and the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// Sale and sacrifice animation: the removed cards shrink away, then the goods earned appear. The
/// callers add the gold or soul themselves; the animation refreshes the top bar when the goods show.
/// </summary>
public class PopupCardAnimation : UIPage {

	public List<ScrollItemCard>	listCard;
	public GameObject			goGoods;
	public Image				imgGoods;
	public Text					txtGoods;

	/// <summary>
	/// Hiding the template rows and the goods panel here means only the cards passed to a
	/// StartRemove call are shown.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		HideItems( listCard );
		goGoods.SetActive( false );
	}

	public void StartRemoveCardAni(List<PlayerMonsterData> list) {
		for ( int i = 0 ; i < list.Count ; ++i )
			NextItem( listCard ).InitUnitCard( CardCmd.eUnitDetail, list[i] );
		StartCoroutine( RemoveCardAni() );
	}

	public void StartRemoveCardAni(List<PlayerPrisonerData> list) {
		for ( int i = 0 ; i < list.Count ; ++i )
			NextItem( listCard ).InitPrisonerCard( CardCmd.ePlayerPrisonerView, list[i].sID );
		StartCoroutine( RemoveCardAni() );
	}

	public void StartRemoveEquipmentCardAni(List<PlayerEquipmentData> list) {
		for ( int i = 0 ; i < list.Count ; ++i )
			NextItem( listCard ).InitEquipmentCard( CardCmd.eEquipmentDetail, list[i] );
		StartCoroutine( RemoveCardAni() );
	}

	public void StartGetGoodsAni(ItemType eType, int nValue, float fDelay) {
		StartCoroutine( GetGoodsAni( eType, nValue, fDelay ) );
	}

	public void ExitPopup(float fDelay) {
		StartCoroutine( WaitAndExit( fDelay ) );
	}

	/// <summary>
	/// After a half-second pause the scale falls linearly from 1 to 0 over one second of scaled
	/// time; for example, at fTimer 0.25 every card is at scale 0.75.
	/// </summary>
	IEnumerator RemoveCardAni() {
		yield return new WaitForSeconds( 0.5f );
		float	fTimer	= 0f;
		while ( fTimer < 1f ) {
			// The clamp makes the last frame land on exactly 1, so every card ends at scale 0
			// before the rows are hidden.
			fTimer	= Mathf.Min( fTimer + Time.deltaTime, 1f );
			for ( int i = 0 ; i < listCard.Count ; ++i )
				listCard[i].transform.localScale	= Vector3.one * ( 1f - fTimer );
			yield return null;
		}
		HideItems( listCard );
	}

	IEnumerator GetGoodsAni(ItemType eType, int nValue, float fDelay) {
		yield return new WaitForSeconds( fDelay );
		// Soul shows the "soul" sprite and any other type shows "reward1"; only gold adds the
		// UI0092 suffix, so 1500 gold reads "+1,500" followed by that string, with the separator
		// set by the current culture.
		imgGoods.sprite	= ResourceMgr.GetEtcSprite( eType == ItemType.eSoul ? "soul" : "reward1" );
		txtGoods.text	= "+" + nValue.ToString( "N0" ) + ( eType == ItemType.eGold ? BData.GetStrings( "UI0092" ) : string.Empty );
		goGoods.SetActive( true );
		UIMgr.PlaySoundOneShot( "se_108_gold" );
		// The defence page is absent outside its scene; the flag asks it to redraw the top bar.
		if ( pageDefence.obj != null )
			pageDefence.obj.bRefreshTopbar	= true;
	}

	IEnumerator WaitAndExit(float fDelay) {
		yield return new WaitForSeconds( fDelay );
		UIMgr.RemovePopup( this );
	}
}
