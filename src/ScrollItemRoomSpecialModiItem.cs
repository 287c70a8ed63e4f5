/*
 * One room slot inside a special modification row. It shows the room image, a lock overlay, an
 * imgHave overlay for rooms not owned, and grade stars. The two InitItem overloads match the
 * parent row's two set-up paths, and InitHave decides the lock and ownership state afterwards. In
 * setting mode a click clears the slot's selection id and asks the page to refresh its materials.
 * Otherwise a click opens a tooltip and forwards the click to the parent row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class ScrollItemRoomSpecialModiItem : MonoBehaviour
{
	public string strRoomKey;

	public Image imgRoom;

	[HideInInspector]
	public RoomKey eRoomKey;
	public Image imgLock;
	public bool bLock;
	public Image imgHave;
    public RectTransform rt;
    public Button btn;

	private bool bSetting;

	public bool bHave;
	private ScrollItemRoomSpecialModi itemParent;

	private RectTransform rtToolTip;
    private RectTransform rtPopup;
    public bool bPossible;
	

	private long uAreaID;
    /// <summary>
    /// Setting this shows imgHave when the id is 0 and hides it otherwise. Writing uAreaID
    /// directly, as the first InitItem does, leaves the overlay untouched.
    /// </summary>
    public long uSelectID
    {
        get
        {
            return uAreaID;
        }
        set
        {
            uAreaID = value;
            imgHave.gameObject.SetActive(uAreaID == 0);
        }
    }

	
	public void InitItem (ScrollItemRoomSpecialModi _itemParent, RectTransform _rtToolTip, bool _bSetting = false, RectTransform _rtPopup = null)
    {
        uAreaID = 0;
        bSetting = _bSetting;
        // Enum.Parse throws if strRoomKey is not the name of a RoomKey member.
        eRoomKey = (RoomKey)System.Enum.Parse (typeof (RoomKey), strRoomKey);
        itemParent = _itemParent;
        rtToolTip = _rtToolTip;
        rtPopup = _rtPopup;                
	}

    /// <summary>
    /// A locked slot shows both overlays and returns early, so bPossible keeps whatever value it
    /// had before. An unlocked slot sets bPossible from bChk.
    /// </summary>
    public void InitHave(bool bChk)
    {
        RoomData roomData;
        roomData = BData.GetRoom(eRoomKey);

        bLock = roomData.listRecipe.Count > 0 ? BData.listUnlockModiRoom.Contains(roomData) == false : BData.listUnlockRoom.Contains(roomData) == false;

        bHave = bChk;
        if (bLock)
        {
            imgLock.gameObject.SetActive(bLock);
            imgHave.gameObject.SetActive(true);
            return;
        }

        imgLock.gameObject.SetActive(false);
        imgHave.gameObject.SetActive(bChk == false);
        bPossible = bChk;
    }

	/// <summary>
	/// This overload never sets bPossible. The imgHave overlay shown by resetting uSelectID is
	/// corrected by the lock branch below.
	/// </summary>
	public void InitItem (ScrollItemRoomSpecialModi _itemParent, RoomKey eKey, RectTransform _rtToolTip, bool bChk = false, bool _bLock = false, bool _bSetting = false, RectTransform _rtPopup = null)
	{
        uSelectID = 0;
        uAreaID = 0;

        bSetting = _bSetting;
        eRoomKey = eKey;
        bLock = _bLock;
        bHave = bChk;
        itemParent = _itemParent;
        rtToolTip = _rtToolTip;
        rtPopup = _rtPopup;        

        imgRoom.sprite = BData.GetRoom (eKey).imgRoom;
        // Insets the room image by 10 units from each edge of its rect.
        imgRoom.rectTransform.offsetMax = new Vector2 (-10f, -10f);
        imgRoom.rectTransform.offsetMin = new Vector2 (10f, 10f);
        uAreaID = 0;

        if (_bLock)
        {
            imgLock.gameObject.SetActive(bLock);
            imgHave.gameObject.SetActive(true);
        }
        else
        {
            imgLock.gameObject.SetActive(false);
            imgHave.gameObject.SetActive(bChk == false);
        }
        
        // Below grade 5, stars 0 through the grade value are shown, so grade 2 lights three stars.
        // Grade 5 hides every star and shows img6Star instead. Grades above 5 leave the stars
        // unchanged.
        var recipe = BData.GetRoom(eRoomKey).byGrade;
        if (recipe < 5)
        {
            if (img6Star != null)
            {
                img6Star.gameObject.SetActive(false);
            }

            for (int star = 0; star < listGradeStar.Count; star++)
            {
                if (star <= recipe)
                {
                    listGradeStar[star].gameObject.SetActive(true);
                }
                else
                {
                    listGradeStar[star].gameObject.SetActive(false);
                }
            }
        }
        else if (recipe == 5)
        {
            for (int star = 0; star < listGradeStar.Count; star++)
            {
                listGradeStar[star].gameObject.SetActive(false);
            }

            img6Star.gameObject.SetActive(true);
        }

        // Activating here is what makes slots reused through NextItem visible.
        gameObject.SetActive(true);

    }

	

	public void OnClick()		
	{
        // In setting mode a click only clears an existing selection and never opens a tooltip.
        if (bSetting)
        {
            if (uSelectID == 0)
                return;

            uSelectID = 0;
            if (pageDefence.obj != null)
            {
                pageDefence.obj.RefreshSpecialModiMaterial();
            }
            return;
        }

        GC.SetTooltip("[Room" + eRoomKey + "]", rt, rtToolTip, false, rtPopup);

        // The click is forwarded only when the parent row's button exists and is enabled.
        if (itemParent.btn != null && itemParent.btn.enabled == true)
        {
            itemParent.OnClick();
        }
    }

    public List<GameObject> listGradeStar;
    public Image img6Star;
    public Image imgGrade;
}
