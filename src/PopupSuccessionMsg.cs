/*
 * Lists the monsters and rooms from GC.listSuccMonster and GC.listSuccRoom with pooled item views,
 * then calls Succession on pageDefence.obj when closed. Awake hides every pooled item. Start shows
 * each section only when its list has entries and fills one item per entry. The button and Escape
 * both go through OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

public class PopupSuccessionMsg : UIPage {

	public Text	textMsg;
	public Text	textMonTitle;
	public Text	textRoomTitle;
	public GameObject goMon;
	public GameObject goRoom;
	public List< ScrollItemPlayerMonster > 		listSuccMonster;
	public List< ScrollItemPlayerRoom > 		listSuccRoom;

	/// <summary>
	/// Returns the first inactive monster item without activating it. If none is free, it clones
	/// item 0 under the same parent at item 0's local position and unit scale and adds the clone to
	/// the pool, so the list needs one template item.
	/// </summary>
	ScrollItemPlayerMonster nextSucctMon {
		get {
			for ( int i = 0 ; i < listSuccMonster.Count ; ++i )	{
				if ( listSuccMonster[i].gameObject.activeSelf == false )	{
					return listSuccMonster[i];
				}
			}
			
			GameObject	goNew	= GameObject.Instantiate( listSuccMonster[0].gameObject ) as GameObject;
			RectTransform rtNew	= goNew.transform as RectTransform;
			goNew.transform.SetParent (listSuccMonster [0].transform.parent, false);
			goNew.transform.localScale = new Vector2 (1,1);
			goNew.transform.localPosition = listSuccMonster [0].transform.localPosition;
			ScrollItemPlayerMonster		myComponents	= goNew.GetComponent< ScrollItemPlayerMonster >();
			listSuccMonster.Add( myComponents );
			return		myComponents;
		}
	}
	/// <summary>
	/// Room counterpart of the monster pool getter, with the same template and placement rules.
	/// </summary>
	ScrollItemPlayerRoom nextSuccRoom {
		get {
			for ( int i = 0 ; i < listSuccRoom.Count ; ++i )	{
				if ( listSuccRoom[i].gameObject.activeSelf == false )	{
					return listSuccRoom[i];
				}
			}

			GameObject	goNew	= GameObject.Instantiate( listSuccRoom[0].gameObject ) as GameObject;
			RectTransform rtNew	= goNew.transform as RectTransform;
			goNew.transform.SetParent (listSuccRoom [0].transform.parent, false);
			goNew.transform.localScale = new Vector2 (1,1);
			goNew.transform.localPosition = listSuccRoom [0].transform.localPosition;
			ScrollItemPlayerRoom		myComponents	= goNew.GetComponent< ScrollItemPlayerRoom >();
			listSuccRoom.Add( myComponents );
			return		myComponents;
		}
	}

	protected override void Awake() {
		base.Awake();
		for ( int i = 0 ; i < listSuccRoom.Count ; ++i )	{
			listSuccRoom[i].gameObject.SetActive( false );
		}
		for ( int i = 0 ; i < listSuccMonster.Count ; ++i )	{
			listSuccMonster[i].gameObject.SetActive( false );
		}

		textMsg.text = BData.GetStrings ("UI0262");
		textMonTitle.text = BData.GetStrings ("UI0022");
		textRoomTitle.text = BData.GetStrings ("UI0261");
	}

	protected override void Start() {
		base.Start();

		// This local shadows the pool field of the same name: here listSuccRoom holds
		// PlayerAreaData from GC, not the item views.
		List<PlayerAreaData> listSuccRoom = GC.listSuccRoom;
		List<PlayerMonsterData> listSuccMon = GC.listSuccMonster;

		goMon.SetActive (listSuccMon.Count > 0);
		goRoom.SetActive (listSuccRoom.Count > 0);
		for (int i = 0; i < listSuccMon.Count; i++) {
			nextSucctMon.InitItem (listSuccMon [i], 0);
		}
		for (int i = 0; i < listSuccRoom.Count; i++) {
			nextSuccRoom.InitItem (listSuccRoom [i]);
		}
	}

	protected override void Update() {
		base.Update();
		
		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClick ();
		}
	}

	public void OnClick() {
		// The page is removed from UIMgr before Succession runs.
		UIMgr.RemoveTop ();
		pageDefence.obj.Succession ();
	}
}
