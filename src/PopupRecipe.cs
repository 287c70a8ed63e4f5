/*
 * Shows recipe lists for two tabs, monster and room, in one popup, switching panels and
 * remembering the last tab in PlayerPrefs under "PopupRecipeCate". Start restores the saved tab.
 * Each SelectCategory call lights its tab, swaps panels, saves the choice and repaints the grade
 * radio buttons. The first time a tab is shown, a coroutine initializes its pooled list items ten
 * per frame behind a loading overlay and then marks the tab loaded. ChangeViewGrade stores the
 * chosen grade filter in GC.option, clears that tab's loaded flag and reselects the tab so its
 * list is initialized again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CALMENO;

public class PopupRecipe : UIPage {

	/// <summary>
	/// Set to the most recent instance whose Awake ran, so other code can reach the open popup.
	/// </summary>
	public static PopupRecipe single;

	/// <summary>
	/// Loading overlay, shown while a refresh coroutine runs and hidden when one finishes.
	/// </summary>
	public GameObject	goLoading;
	// Title.
	public Text			textTitle;
	/// <summary>
	/// Passed as both of the first two arguments to every list item's InitItem during a refresh.
	/// </summary>
	public RectTransform rt;
	public RectTransform rtInven;

	// Grade.
	[Header("Grade")]
	public Image	imgGrade6;
	public Image	imgGrade5;
	public Image	imgGrade4;
	public Image	imgGrade3;
	public Image	imgGrade2;
	public Image	imgGradeAll;
	public Image	imgGradeUnlock;
	public GameObject goGrade6;
	public GameObject goGrade5;
	public GameObject goGrade4;
	public GameObject goGrade3;
	public GameObject goGrade2;

	// Category.
	[Header("Category")]
	string		strDefCate;
	public Text	textCateMon;
	public Image imgCateMon;
	public Image imgCateMonTab;
	public Text textCateRoom;
	public Image imgCateRoom;
	public Image imgCateRoomTab;

	[Header("Monster Recipe")]
	List<UnitData> 	listSpecialMon;
	public GameObject		goMonRecipePanel;
	public List<ScrollItemMonsterSpecialModi>	listMonsterRecipeItem;

	[Header("Room Recipe")]
	List<RoomData> 		listSpeicalRoom;
	Dictionary<RoomKey, List<RoomKey>>	dictChkRoom;
	Dictionary<RoomKey, List<int>>	dictChkRoomCnt;
	public GameObject		goRoomRecipePanel;
	public List<ScrollItemRoomSpecialModi>	listRoomRecipeItem;
	bool bSetting = false;

	/// <summary>
	/// Handles of the running refresh coroutines are kept so a new refresh can stop the old one;
	/// each flag is set only when its tab's refresh completes.
	/// </summary>
	Coroutine crMonster;
	bool bMonsterLoad = false;
	Coroutine crRoom;
	bool bRoomLoad = false;

	/// <summary>
	/// Pool getter: takes the first inactive monster item, or clones list entry 0 under the same
	/// parent at local origin and unit scale and appends it, so the list must hold at least one
	/// template item. Every material slot on the result is hidden before it is activated, so
	/// callers show only the materials they fill in.
	/// </summary>
	public ScrollItemMonsterSpecialModi nextSpecialMonsterModiListItem	{
		get {
			ScrollItemMonsterSpecialModi		myComponents	= null;
			for ( int i = 0 ; i < listMonsterRecipeItem.Count ; ++i )	{
				if ( listMonsterRecipeItem[i].gameObject.activeSelf == false )	{
					myComponents	= listMonsterRecipeItem[i];
					break;
				}
			}
			
			if ( myComponents == null )	{
				GameObject	goNew	= GameObject.Instantiate( listMonsterRecipeItem[0].gameObject ) as GameObject;
				RectTransform rtNew	= goNew.transform as RectTransform;
				rtNew.SetParent( listMonsterRecipeItem[0].transform.parent, false );
				rtNew.localPosition	= Vector3.zero;
				rtNew.localScale	= Vector3.one;
				myComponents	= goNew.GetComponent< ScrollItemMonsterSpecialModi >();
				listMonsterRecipeItem.Add( myComponents );
			}
			for (int i = 0; i < myComponents.listMaterialItem.Count; i++) {
				myComponents.listMaterialItem [i].gameObject.SetActive (false);
			}
			myComponents.gameObject.SetActive( true );
			return		myComponents;
		}
	}

	/// <summary>
	/// Same pooling as the monster getter, applied to room recipe items and their material slots.
	/// </summary>
	public ScrollItemRoomSpecialModi nextSpecialModiListItem	{
		get {
			ScrollItemRoomSpecialModi		myComponents	= null;
			for ( int i = 0 ; i < listRoomRecipeItem.Count ; ++i )	{
				if ( listRoomRecipeItem[i].gameObject.activeSelf == false )	{
					myComponents	= listRoomRecipeItem[i];
					break;
				}
			}
			
			if ( myComponents == null )	{
				GameObject	goNew	= GameObject.Instantiate( listRoomRecipeItem[0].gameObject ) as GameObject;
				RectTransform rtNew	= goNew.transform as RectTransform;
				rtNew.SetParent( listRoomRecipeItem[0].transform.parent, false );
				rtNew.localPosition	= Vector3.zero;
				rtNew.localScale	= Vector3.one;
				myComponents	= goNew.GetComponent< ScrollItemRoomSpecialModi >();
				listRoomRecipeItem.Add( myComponents );
			}
			for ( int i = 0 ; i < myComponents.listMaterialItem.Count ; ++i )	{
				myComponents.listMaterialItem[i].gameObject.SetActive ( false );
			}
			myComponents.gameObject.SetActive( true );
			return		myComponents;
		}
	}

    /// <summary>
    /// Runs before Start picks a tab, so the static instance and the localized title and tab texts
    /// are ready by then.
    /// </summary>
    protected override void Awake() {
		base.Awake ();
		single = this;
		goLoading.SetActive (false);
		textTitle.text = BData.GetStrings ("UI0294");
		textCateMon.text = BData.GetStrings ("UI0012");
		textCateRoom.text = BData.GetStrings ("UI0065");
		GC.RefreshHaveUnit ();
		listSpecialMon = BData.listSpecialModiMonster;
    }

	protected override void Start () {
		base.Start ();
		bSetting = false;
		if(!bSetting) {
			// The saved tab decides the first view: missing or "Monster" opens monsters, "Room"
			// opens rooms, and any other stored text selects neither tab.
			strDefCate = PlayerPrefs.GetString("PopupRecipeCate", string.Empty);
			if(strDefCate == string.Empty || strDefCate == "Monster") {
				SelectCategoryMonster();
			}
			else if(strDefCate == "Room") {
				SelectCategoryRoom();
			}
			bSetting = true;
		}
	}

	/// <summary>
	/// Stopping the previous coroutine first keeps two refreshes from initializing the same items
	/// at once; the new one starts from index 0 again.
	/// </summary>
	public void RefreshMonster() {
		if (crMonster != null) StopCoroutine (crMonster);
		crMonster = StartCoroutine (RefreshMonsterSpecialModiList ());
	}
	IEnumerator RefreshMonsterSpecialModiList() {
		goLoading.SetActive (true);
		// Items are initialized in batches of ten with a frame between batches; with 25 items the
		// batches cover indexes 0-9, 10-19 and 20-24 over three frames, then the tab is marked
		// loaded and the overlay hidden.
		int nIdx = 0;
		while (nIdx < listMonsterRecipeItem.Count) {
			for (int j = nIdx; j < nIdx + 10; j++) {
				if (j >= listMonsterRecipeItem.Count) break;
				listMonsterRecipeItem [j].InitItem (this.rt, this.rt, false, true);
				listMonsterRecipeItem [j].btn.enabled = false;
			}
			nIdx += 10;
			yield return null;
		}
		bMonsterLoad = true;
		goLoading.SetActive (false);
	}

	public void RefreshRoom() {
		if (crRoom != null) StopCoroutine (crRoom);
		crRoom = StartCoroutine (RefreshRoomSpecialModiList ());
	}
	/// <summary>
	/// Room counterpart of the monster refresh, with the same ten-per-frame batching and its own
	/// loaded flag.
	/// </summary>
	IEnumerator RefreshRoomSpecialModiList() {
		goLoading.SetActive (true);
		int nIdx = 0;
		while (nIdx < listRoomRecipeItem.Count) {
			for (int j = nIdx; j < nIdx + 10; j++) {
				if (j >= listRoomRecipeItem.Count) break;
				listRoomRecipeItem [j].InitItem (this.rt, this.rt, false, true);
				listRoomRecipeItem [j].btn.enabled = false;
			}
			nIdx += 10;
			yield return null;
		}
		bRoomLoad = true;
		goLoading.SetActive (false);
	}

	protected override void Update () {
		base.Update ();

		// Escape closes the popup only while UIMgr reports it as the focused page.
		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}

	public void SelectCategoryMonster() {
		// Refreshes only when the tab is not loaded yet; because bMonsterLoad is set only at the
		// end of a refresh, selecting the tab again mid-refresh restarts it.
		if (!bMonsterLoad) RefreshMonster ();

		imgCateMon.enabled = true;
		imgCateRoom.enabled = false;

		// Tab images copy the category images so each pair always matches.
		imgCateMonTab.enabled = imgCateMon.enabled;
		imgCateRoomTab.enabled = imgCateRoom.enabled;

		goMonRecipePanel.SetActive (true);
		goRoomRecipePanel.SetActive (false);
		strDefCate = "Monster";
		PlayerPrefs.SetString("PopupRecipeCate", strDefCate);

		// The five numbered grade groups are hidden on the monster tab and shown on the room tab.
		goGrade2.gameObject.SetActive (false);
		goGrade3.gameObject.SetActive (false);
		goGrade4.gameObject.SetActive (false);
		goGrade5.gameObject.SetActive (false);
		goGrade6.gameObject.SetActive (false);

		RefreshGradeView ();
	}

	public void SelectCategoryRoom() {

		// Same steps as the monster tab, using the room panel and room loaded flag, and showing
		// all five numbered grade groups.
		if (!bRoomLoad) RefreshRoom ();

		imgCateMon.enabled = false;
		imgCateRoom.enabled = true;

		imgCateMonTab.enabled = imgCateMon.enabled;
		imgCateRoomTab.enabled = imgCateRoom.enabled;

		goMonRecipePanel.SetActive (false);
		goRoomRecipePanel.SetActive (true);
		strDefCate = "Room";
		PlayerPrefs.SetString ("PopupRecipeCate", strDefCate);

		goGrade2.gameObject.SetActive (true);
		goGrade3.gameObject.SetActive (true);
		goGrade4.gameObject.SetActive (true);
		goGrade5.gameObject.SetActive (true);
		goGrade6.gameObject.SetActive (true);

		RefreshGradeView ();
	}

	public void OnClose() {
		// Saves option data before popping the page; ChangeViewGrade itself only writes to
		// GC.option.
		SaveManager.OptionDataSave();
		UIMgr.RemoveTop();
	}

	/// <summary>
	/// Paints the grade buttons as a radio group for the current tab: the button matching the tab's
	/// stored filter gets the radio02 sprite and the highlight color, every other button gets
	/// radio01 and gray. Values 1 to 5 map to imgGrade2 to imgGrade6, 100 to imgGradeAll and 200 to
	/// imgGradeUnlock. For example, a filter of 3 lights only imgGrade4, and a value outside these
	/// lights none.
	/// </summary>
	public void RefreshGradeView(){
		if(strDefCate == string.Empty || strDefCate == "Monster") {
			imgGrade6.color = (GC.option.nViewRecipeGradeMon == 5) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade6.sprite = (GC.option.nViewRecipeGradeMon == 5) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade5.color = (GC.option.nViewRecipeGradeMon == 4) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade5.sprite = (GC.option.nViewRecipeGradeMon == 4) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade4.color = (GC.option.nViewRecipeGradeMon == 3) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade4.sprite = (GC.option.nViewRecipeGradeMon == 3) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade3.color = (GC.option.nViewRecipeGradeMon == 2) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade3.sprite = (GC.option.nViewRecipeGradeMon == 2) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade2.color = (GC.option.nViewRecipeGradeMon == 1) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade2.sprite = (GC.option.nViewRecipeGradeMon == 1) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGradeAll.color = (GC.option.nViewRecipeGradeMon == 100) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGradeAll.sprite = (GC.option.nViewRecipeGradeMon == 100) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGradeUnlock.color = (GC.option.nViewRecipeGradeMon == 200) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGradeUnlock.sprite = (GC.option.nViewRecipeGradeMon == 200) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
		}
		else if(strDefCate == "Room") {
			// Same mapping, read from the room filter instead of the monster filter.
			imgGrade6.color = (GC.option.nViewRecipeGradeRoom == 5) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade6.sprite = (GC.option.nViewRecipeGradeRoom == 5) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade5.color = (GC.option.nViewRecipeGradeRoom == 4) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade5.sprite = (GC.option.nViewRecipeGradeRoom == 4) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade4.color = (GC.option.nViewRecipeGradeRoom == 3) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade4.sprite = (GC.option.nViewRecipeGradeRoom == 3) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade3.color = (GC.option.nViewRecipeGradeRoom == 2) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade3.sprite = (GC.option.nViewRecipeGradeRoom == 2) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGrade2.color = (GC.option.nViewRecipeGradeRoom == 1) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGrade2.sprite = (GC.option.nViewRecipeGradeRoom == 1) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGradeAll.color = (GC.option.nViewRecipeGradeRoom == 100) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGradeAll.sprite = (GC.option.nViewRecipeGradeRoom == 100) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
			imgGradeUnlock.color = (GC.option.nViewRecipeGradeRoom == 200) ? new Color(0, 0.6f, 0.26666668f, 1) : Color.gray;
			imgGradeUnlock.sprite = (GC.option.nViewRecipeGradeRoom == 200) ? ResourceMgr.GetEtcSprite("radio02") : ResourceMgr.GetEtcSprite("radio01");
		}
	}

	/// <summary>
	/// nGrade is the value RefreshGradeView compares against, such as 3 to light imgGrade4.
	/// Clearing the loaded flag before reselecting makes SelectCategory refresh the list again,
	/// restarting any refresh already running.
	/// </summary>
	public void ChangeViewGrade(int nGrade) {
		if(strDefCate == string.Empty || strDefCate == "Monster") {
			GC.option.nViewRecipeGradeMon = nGrade;
			bMonsterLoad = false;
			SelectCategoryMonster ();
		}
		else if(strDefCate == "Room") {
			GC.option.nViewRecipeGradeRoom = nGrade;
			bRoomLoad = false;
			SelectCategoryRoom ();
		}
	}
}
