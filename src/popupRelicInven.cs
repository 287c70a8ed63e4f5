/*
 * Shows one pooled TopRelicElt per entry of GC.current.dictRelic; Start hides every pooled element
 * first, then fills one per entry. Escape, handled only while the page is focused, and OnClose
 * both remove the page from UIMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;

public class popupRelicInven : UIPage {

	public static popupRelicInven single;
	
	/// <summary>
	/// True while UIMgr reports this page as focused, the same test that gates Escape.
	/// </summary>
	public bool isFocusedMain
	{
		get { return UIMgr.focused == this; }
	}

	public RectTransform		rt;

	public List< TopRelicElt >	listRelicItem;
	
	// Relic Scrollview 
	public Text		txtTitle;

	/// <summary>
	/// The free-slot test uses activeInHierarchy, so an element under an inactive parent also
	/// counts as free. New clones copy element 0 under the same parent at local origin and unit
	/// scale, and the result is activated before it is returned.
	/// </summary>
	public TopRelicElt nextTopRelic
	{
		get {
			TopRelicElt		myComponents	= null;
			for ( int i = 0 ; i < listRelicItem.Count ; ++i )	{
				if ( listRelicItem[i].gameObject.activeInHierarchy == false )	{
					myComponents	= listRelicItem[i];
					break;
				}
			}
			
			if ( myComponents == null )	{
				GameObject	goNew	= GameObject.Instantiate( listRelicItem[0].gameObject ) as GameObject;
				RectTransform rtNew	= goNew.transform as RectTransform;
				rtNew.SetParent( listRelicItem[0].transform.parent, false );
				rtNew.localPosition	= Vector3.zero;
				rtNew.localScale	= Vector3.one;
				myComponents	= goNew.GetComponent< TopRelicElt >();
				listRelicItem.Add( myComponents );
			}
			myComponents.gameObject.SetActive( true );
			return		myComponents;
		}
	}

	/// <summary>
	/// Clears isClick on every pooled element, hidden ones included.
	/// </summary>
	public void resetRelicList()
	{
		for ( int i = 0; i < listRelicItem.Count; ++i ) 
		{
			listRelicItem [i].isClick = false;
		}
	}
	
	protected override void Awake() {
		base.Awake();
		single = this;
		txtTitle.text		= BData.GetStrings( "UI0200" );
	}

	protected override void Start() {
		base.Start();
		for ( int i = 0 ; i < listRelicItem.Count ; ++i )	{
			listRelicItem[i].gameObject.SetActive( false );
		}
		foreach ( KeyValuePair<RelicKey, ObscuredInt> data in GC.current.dictRelic ) {
			// Each ObscuredInt count is cast to a plain int before it is passed to SetRelic.
			nextTopRelic.SetRelic( data.Key, (int)data.Value, false );
		}
	}
	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}
}
