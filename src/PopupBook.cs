using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

/// <summary>
/// The player's books. Opened by the read-book card (bRead) the detail offers a read, which spends
/// the day; opened from the menu it only shows them.
/// </summary>
public class PopupBook : UIPage {

	public static PopupBook single;

	public List<ScrollItemBook>	listBook;

	public GameObject		goDetail;
	public ScrollItemBook	itemDetail;
	public GameObject		goRead;

	bool	bRead = false;
	BookKey	eSelectKey = BookKey.eNone;

	protected override void Awake() {
		base.Awake();
		single = this;
	}

	protected override void Update() {
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	public void Init(bool bRead) {
		this.bRead = bRead;
		goDetail.SetActive( false );
		HideItems( listBook );
		foreach ( BookKey eKey in GC.current.dictBook.Keys )
			NextItem( listBook ).Init( eKey );
	}

	public void OpenDetail(BookKey eKey) {
		eSelectKey = eKey;
		itemDetail.Init( eKey );
		goRead.SetActive( bRead );
		goDetail.SetActive( true );
		UIMgr.PlaySoundOneShot( "DropBones01_selectCard" );
	}

	public void CloseDetail() {
		goDetail.SetActive( false );
	}

	/// <summary>Reads the open book, then the day moves on as after any dungeon card.</summary>
	public void OnRead() {
		GC.ReadBook( eSelectKey );
		UIMgr.RemovePopup( this );
		pageDefence.obj.NextScene();
	}

	public void OnClose() {
		UIMgr.RemoveTop();
	}
}
