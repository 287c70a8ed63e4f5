/*
 * Draws one cell of a collection grid for a monster, hero, skill, relic, room or equipment entry,
 * and opens that entry's detail popup when clicked. Each Init method first calls ResetItem and
 * then stores the data object and DicKind. It decides whether the cell shows a lock, a question
 * mark or the real icon, using the unlock lists in BData and the encounter logs in GC.current. It
 * then sets a frame sprite, grade stars and the name label. OnClick relies on the isUnock and
 * isShown flags and the stored data that the last Init call left behind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class DicItem : FontMgr
{
	public Image Frame;
	public Image ImgItem;
	public Image ImgLock;
	public Image ImgQM;
	public List<Image> listGradeStar;
	public Image sixGradeStar;
    public Image ImgBg;

    /// <summary>
    /// Each Init method fills only the data field of its own kind, and earlier fields are not
    /// cleared, so OnClick reads just the field that DicKind selects.
    /// </summary>
    [HideInInspector]
	public SkillData skillData;
	[HideInInspector]
	public UnitData unitData;
	[HideInInspector]
	public RelicData relicData;
	[HideInInspector]
	public RoomData roomData;
	[HideInInspector]
	public EquipmentData equipmentData;
	[HideInInspector]
	public DicKinds DicKind;
	public Text textName;
    [HideInInspector]
    public string strTooltip;
    /// <summary>
    /// False once an Init method puts up the lock; OnClick then does nothing.
    /// </summary>
    [HideInInspector]
	public bool isUnock = true;
	/// <summary>
	/// False while the question mark hides an unlocked but unseen entry; OnClick then does nothing
	/// as well.
	/// </summary>
	[HideInInspector]
	public bool isShown = true;

    void Awake()
    {
        // Adds the name label to the inherited listText, so a FontConvert call also restyles it.
        listText.Add(textName);
    }


    /// <summary>
    /// Returns the cell to a blank, visible default before each Init call fills it in. It clears
    /// the flags, sets a black background and white frame, and hides the icon, stars and name. The
    /// optional images are null-checked here.
    /// </summary>
    void ResetItem()
	{
		isUnock = true;
		isShown = true;
        ImgBg.color = Color.black;
        Frame.color = Color.white;
        ImgItem.gameObject.SetActive(false);
		if (ImgLock != null) ImgLock.gameObject.SetActive(false);
		if (ImgQM != null) ImgQM.gameObject.SetActive(false);
		if (sixGradeStar != null) sixGradeStar.gameObject.SetActive(false);
		for (int i = 0; i < listGradeStar.Count; ++i) listGradeStar[i].gameObject.SetActive(false);
		if (textName != null) textName.gameObject.SetActive(false);
        gameObject.SetActive(true);
	}


	/// <summary>
	/// Fills the cell from ready-made sprites with no data object or flags. A null icon leaves the
	/// icon hidden.
	/// </summary>
	public void InitSimple(DicKinds eKind, Sprite spIcon, Sprite spFrame, string strFrameColor = "white", bool bLock = false)
	{
		ResetItem();
        if(eKind == DicKinds.eRoom)
        {
            // Rooms get a fixed background tint instead of ResetItem's black.
            ImgBg.color = new Color(1f, .929411781f, .776470602f);
        }
		if (spIcon == null) ImgItem.gameObject.SetActive(false);
		else
		{
			ImgItem.gameObject.SetActive(true);
			ImgItem.sprite = spIcon;
		}
		Frame.sprite = spFrame;
		// Any other colour string keeps the white that ResetItem set.
		switch (strFrameColor)
		{
			case "white": Frame.color = Color.white; break;
			case "gray": Frame.color = Color.gray; break;
		}
		if (ImgLock != null) ImgLock.gameObject.SetActive(bLock);
        gameObject.SetActive(true);
    }

    public void InitMonster(DicKinds kind, UnitData _unitData, bool bBlind = true, bool bShowName = false)
    {
	DicKind = kind;
	unitData = _unitData;
	ResetItem();

        // True when the monster counts as unlocked or already logged. Fallen heroes always count,
        // and monsters with recipes are checked against the modified-monster list.
        bool a = false;
		if (_unitData.eUnitType == UnitType.eHeroFallen)
		{
			a = true;
		}
		else
		{
			a = unitData.listRecipe.Count > 0 ? BData.listUnlockModiMonster.Contains(_unitData) : BData.listUnlockMonster.Contains(_unitData);
		}

        // Any monster already in the unit log counts as known, whatever the unlock lists say.
        if (GC.current.listLogUnit != null && GC.current.listLogUnit.Contains(_unitData.sID))
        {
            a = true;
        }

        // Three outcomes with blinding on: not known gives a lock, known but not logged gives a
        // question mark, and logged shows the icon. With bBlind false the icon always shows when
        // it exists.
        if (bBlind && !a)
        {
            isUnock = false;
			ImgLock.gameObject.SetActive(true);
        }
        else
        {
            if (bBlind && (GC.current.listLogUnit == null || !GC.current.listLogUnit.Contains(_unitData.sID)))
            {
                isShown = false;
                ImgQM.gameObject.SetActive(true);
            }
            else if (unitData.imgIcon != null)
            {
                ImgItem.sprite = unitData.imgIcon;
                ImgItem.gameObject.SetActive(true);
            }
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_gold");
        // Grades above 4 show the single special star. Otherwise stars 0 through byGrade light up,
        // so byGrade 2 lights three stars, capped at the list length.
        if (unitData.byGrade > 4) sixGradeStar.gameObject.SetActive(true);
        else
        {
            sixGradeStar.gameObject.SetActive(false);
            for (int i = 0; i <= unitData.byGrade; ++i)
            {
                if (i >= listGradeStar.Count) break;
                listGradeStar[i].gameObject.SetActive(true);
            }
        }
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = unitData.strName;
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Always shows the shared CardSkill sprite and sets neither a lock nor a question mark. Stars
    /// follow the same grade rule as the other kinds.
    /// </summary>
    public void InitSkill(DicKinds kind, SkillData _skillData, bool bBlind = true, bool bShowName = false)
	{
		DicKind = kind;
		skillData = _skillData;
		ResetItem();

		ImgItem.sprite = ResourceMgr.GetEtcSprite("CardSkill");
		ImgItem.gameObject.SetActive(true);
		Frame.sprite = ResourceMgr.GetEtcSprite("frame_white");
		if (skillData.nGrade > 4) sixGradeStar.gameObject.SetActive(true);
		else
		{
			sixGradeStar.gameObject.SetActive(false);
			for (int i = 0; i <= skillData.nGrade; ++i)
			{
				if (i >= listGradeStar.Count) break;
				listGradeStar[i].gameObject.SetActive(true);
			}
		}
		if (textName != null)
		{
			textName.gameObject.SetActive(bShowName);
			textName.text = skillData.strName;
		}
	}

	public void InitHero(DicKinds kind, UnitData _unitData, bool bBlind = true, bool bShowName = false)
	{
		DicKind = kind;
		unitData = _unitData;
		ResetItem();

		// Heroes never get a lock; only the hero log decides between the question mark and the
		// icon.
		if (bBlind && (GC.current.listLogHero == null || !GC.current.listLogHero.Contains(_unitData.sID)))
		{
			isShown = false;
			ImgQM.gameObject.SetActive(true);
		}
		else if (unitData.imgIcon != null)
		{
			ImgItem.sprite = unitData.imgIcon;
			ImgItem.gameObject.SetActive(true);
		}

		Frame.sprite = ResourceMgr.GetEtcSprite("frame_red");
		if (unitData.byGrade > 4) sixGradeStar.gameObject.SetActive(true);
		else
		{
			sixGradeStar.gameObject.SetActive(false);
			for (int i = 0; i <= unitData.byGrade; ++i)
			{
				if (i >= listGradeStar.Count) break;
				listGradeStar[i].gameObject.SetActive(true);
			}
		}
		if (textName != null)
		{
			textName.gameObject.SetActive(bShowName);
			textName.text = unitData.strName;
		}
	}

	public void InitRelic(DicKinds kind, RelicData _relicData, bool bBlind = true, bool bShowName = false)
	{
		DicKind = kind;
		relicData = _relicData;
		ResetItem();

        // With blinding on, the lock needs three things: the relic is not unlocked, a relic log
        // exists, and the log lacks its key. With a null log, the cell falls through to the
        // question mark instead.
        bool a = BData.listUnlockRelic.Contains(_relicData);
        if (bBlind && !a && GC.current.listLogRelic != null && !GC.current.listLogRelic.Contains(_relicData.eKey))
        {
            isUnock = false;
			ImgLock.gameObject.SetActive(true);
        }
        else
        {
            if (bBlind && (GC.current.listLogRelic == null || !GC.current.listLogRelic.Contains(_relicData.eKey)))
            {
                isShown = false;
                ImgQM.gameObject.SetActive(true);
            }
            else if (relicData.sprite != null)
            {
                ImgItem.sprite = relicData.sprite;
                ImgItem.gameObject.SetActive(true);
            }
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_blue");
		// Relics have no special-star branch, so sixGradeStar stays hidden from ResetItem and at
		// most listGradeStar.Count stars show.
		for (int i = 0; i <= relicData.byGrade; ++i)
		{
			if (i >= listGradeStar.Count) break;
			listGradeStar[i].gameObject.SetActive(true);
		}
		if (textName != null)
		{
			textName.gameObject.SetActive(bShowName);
			textName.text = relicData.strName;
		}
	}
	
	public void InitRoom(DicKinds kind, RoomData _roomData, bool bBlind = true, bool bShowName = false)
	{
		DicKind = kind;
		roomData = _roomData;
		ResetItem();

		// Rooms with recipes are checked against the modified-room unlock list, and the rest
		// against the plain room list.
		bool bUnlock = roomData.listRecipe.Count > 0 ? BData.listUnlockModiRoom.Contains(_roomData) : BData.listUnlockRoom.Contains(_roomData);
		if (bBlind && !bUnlock)
		{
			isUnock = false;
			ImgLock.gameObject.SetActive(true);
		}
		else
		{
			if (bBlind && (GC.current.listLogRoom == null || !GC.current.listLogRoom.Contains(roomData.eRoomKey)))
			{
				isShown = false;
				ImgQM.gameObject.SetActive(true);
			}
			else if (roomData.imgRoom != null)
			{
				ImgItem.sprite = roomData.imgRoom;
                // The tint is applied only when the room image is actually shown.
                ImgBg.color = new Color(1f, .929411781f, .776470602f);
                ImgItem.gameObject.SetActive(true);
			}
		}

		Frame.sprite = ResourceMgr.GetEtcSprite("frame_purple");
		if (roomData.byGrade > 4) sixGradeStar.gameObject.SetActive(true);
		else
		{
			sixGradeStar.gameObject.SetActive(false);
			for (int i = 0; i <= roomData.byGrade; ++i)
			{
				if (i >= listGradeStar.Count) break;
				listGradeStar[i].gameObject.SetActive(true);
			}
		}
		if (textName != null)
		{
			textName.gameObject.SetActive(bShowName);
			textName.text = roomData.strName;
		}
	}

	public void InitEquipment(DicKinds kind, EquipmentData _equipmentData, bool bBlind = true, bool bShowName = false)
	{
		DicKind = kind;
		this.equipmentData = _equipmentData;
		ResetItem();

		// Grade 3 and above is looked up in the rare-equipment unlock list.
		bool bUnlock = _equipmentData.byGrade >= 3 ? BData.listUnlockRareEquip.Contains(_equipmentData) : BData.listUnlockEquipment.Contains(_equipmentData);
		if (bBlind && !bUnlock && GC.current.listLogEquipment != null && !GC.current.listLogEquipment.Contains(_equipmentData.sID))
		{
			isUnock = false;
			ImgLock.gameObject.SetActive(true);
		}
		else
		{
			// Unlike the other kinds, an unlocked item never gets the question mark; it shows its
			// icon even if it is not logged.
			if (bBlind && !bUnlock && (GC.current.listLogEquipment == null || !GC.current.listLogEquipment.Contains(_equipmentData.sID)))
			{
				isShown = false;
				ImgQM.gameObject.SetActive(true);
			}
			else if (equipmentData.sprite != null)
			{
				ImgItem.sprite = equipmentData.sprite;
				ImgItem.gameObject.SetActive(true);
			}
		}

		// For grades 0 and 1, a rebirth-store factor of at least 1 overrides both the lock and the
		// question mark and reveals the icon.
		if (equipmentData.byGrade == 0)
		{
			if (GC.GetRebirthStoreFactor(CALMENO.ValueKey.eReduceEquipGrade0Rate) >= 1f)
			{
				isShown = true;
				ImgQM.gameObject.SetActive(false);
				isUnock = true;
				ImgLock.gameObject.SetActive(false);
				if (equipmentData.sprite != null)
				{
					ImgItem.sprite = equipmentData.sprite;
					ImgItem.gameObject.SetActive(true);
				}
			}
		}
		else if(equipmentData.byGrade == 1)
		{
			if (GC.GetRebirthStoreFactor(CALMENO.ValueKey.eReduceEquipGrade1Rate) >= 1f)
			{
				isShown = true;
				ImgQM.gameObject.SetActive(false);
				isUnock = true;
				ImgLock.gameObject.SetActive(false);
				if (equipmentData.sprite != null)
				{
					ImgItem.sprite = equipmentData.sprite;
					ImgItem.gameObject.SetActive(true);
				}
			}
		}

		Frame.sprite = ResourceMgr.GetEtcSprite("frame_green");
		if (equipmentData.byGrade > 4) sixGradeStar.gameObject.SetActive(true);
		else
		{
			sixGradeStar.gameObject.SetActive(false);
			for (int i = 0; i <= equipmentData.byGrade; ++i)
			{
				if (i >= listGradeStar.Count) break;
				listGradeStar[i].gameObject.SetActive(true);
			}
		}
		if (textName != null)
		{
			textName.gameObject.SetActive(bShowName);
			textName.text = equipmentData.strName;
		}
	}

	/// <summary>
	/// Opens the detail view for the stored data through PopupDic. Monsters and heroes share the
	/// unit view. Any other kind opens nothing but still plays the sound.
	/// </summary>
	public void OnClick()
	{
		// Locked or hidden cells return here before the sound plays.
		if (!isUnock || !isShown) return;
		switch (DicKind)
		{
			case DicKinds.eMonster:
			case DicKinds.eHero:
				PopupDic.obj.ShowUnitDetail(unitData);
				break;
			case DicKinds.eRelic:
				PopupDic.obj.ShowRelicDetail(relicData);
				break;
			case DicKinds.eRoom:
				PopupDic.obj.ShowRoomDetail(roomData);
				break;
			case DicKinds.eEquipment:
				PopupDic.obj.ShowEquipmentDetail(equipmentData);
				break;
		}
		UIMgr.PlaySoundOneShot("DropBones01_selectCard");
	}

	/// <summary>
	/// Marks the cell as banned with a red ban frame. It must run after Init, because Init and
	/// ResetItem rewrite the frame sprite and colour.
	/// </summary>
	public void IsBan()
	{
		Frame.sprite = ResourceMgr.GetEtcSprite("ban_frame");
		Frame.color = Color.red;
	}
}
