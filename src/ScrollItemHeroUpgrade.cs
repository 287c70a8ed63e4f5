/*
 * Builds a hero upgrade choice card from data looked up by key. It fills the description
 * placeholders, picks icons, arrows and background by buff type, and shows a stack count badge.
 * OnClick toggles isClick, whose setter recolours the frame; becoming selected shows a buff
 * tooltip and plays a sound, and only a card marked selectable reports to the defence page or
 * hides its confirm panel. ClickAni is a separate coroutine that scales the card against the scale
 * captured at init.
 */
using System.Collections;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemHeroUpgrade : FontMgr
{
	public Image imgBuff;

	public Image imgRightArrow;

	public Image imgLeftArrow;

	public Image imgUnitSet;

	public Image imgBG;

	public Image imgImm;

	public Image imgCardFrame;

	public Image imgNewThumb;

	public Text textName;

	public Text textDesc;

	public Text textBonus;

	public RectTransform rtTransform;

	[HideInInspector]
	public HeroUpgradeKey eKey;

	public RectTransform rtHeroCardCnt;

	public RectTransform rtHeroCardCntX;

	public Text textHeroCardCnt;

	public HeroUpgradeCardData data;

	private Vector2 vDefSize;

	private RectTransform rtTopboard;

	private RectTransform rtPopup;

	private bool bClickFlag;

	private Coroutine cr;

	private bool bSelected;

	/// <summary>
	/// Speed of ClickAni: at 10 per unscaled second the grow or shrink finishes in about 0.1
	/// seconds.
	/// </summary>
	private float fTimeClickAni = 10f;

	/// <summary>
	/// Every assignment recolours the frame, including the reset at the end of init.
	/// </summary>
	public bool isClick
	{
		get
		{
			return bClickFlag;
		}
		set
		{
			bClickFlag = value;
			RefreshCardFrame();
		}
	}

	public void InitHeroUpgradeCard(HeroUpgradeKey eKey, RectTransform _rtTopboard, RectTransform _rtPopup, int nCnt = 1, bool _bSelected = true)
	{
		this.eKey = eKey;
		// ClickAni scales relative to this value, which is read afresh on each init.
		vDefSize = rtTransform.localScale;
		rtTopboard = _rtTopboard;
		rtPopup = _rtPopup;
		bSelected = _bSelected;
		data = BData.GetHeroUpgradeData(eKey);
		// With fValue 0.25, "[V1P]" becomes a P0 percent (25 %) and "[V1]" becomes the N0 whole
		// number; the two tags do not overlap, so their order does not matter.
		string text = data.strDesc.Replace("[V1P]", data.fValue.ToString("P0")).Replace("[V1]", data.fValue.ToString("N0"));
		if (data.eBuffIcon != BuffKey.eNone)
		{
			text = text.Replace("[BUFF]", "<color=orange>" + BData.GetBuff(data.eBuffIcon).strName + "</color>");
		}
		textDesc.text = text;
		textBonus.text = "[" + BData.GetStrings("UI0307") + " +<color=orange>" + data.nBonus.ToString("N0") + "</color>]";
		// Cards with inactive data are built from parts: a title of unit type plus buff name, a
		// buff icon, and arrows and background chosen by invoke type. Active ones show their own
		// name, an optional step and a single icon.
		if (!data.bActive)
		{
			string strTitle = string.Empty;
			if (data.eUserType == UnitType.eHero)
			{
				strTitle += BData.GetStrings("UI0103");
			}
			else if (data.eUserType == UnitType.eMonster)
			{
				strTitle += BData.GetStrings("UI0012");
			}
			// If the user type is neither hero nor monster, the title begins with "+".
			strTitle = strTitle + "+" + BData.GetBuff(data.eBuffIcon).strName;
			textName.text = strTitle;
			imgNewThumb.gameObject.SetActive(value: false);
			imgBuff.gameObject.SetActive(value: true);
			imgUnitSet.gameObject.SetActive(value: true);
			// The icon name is the buff's replace string with its square brackets removed.
			imgBuff.sprite = ResourceMgr.GetBuffIcon(BData.GetBuff(data.eBuffIcon).strReplace.Replace("[", string.Empty).Replace("]", string.Empty));
			if (data.eInvokeType == BuffInvoke.eHeroBuff)
			{
				imgRightArrow.gameObject.SetActive(value: true);
				imgLeftArrow.gameObject.SetActive(value: true);
				imgRightArrow.sprite = ResourceMgr.GetEtcSprite("BuffArrow");
				imgLeftArrow.sprite = ResourceMgr.GetEtcSprite("BuffArrow");
				imgBG.sprite = ResourceMgr.GetEtcSprite("HeroUpgradeBG");
				imgImm.gameObject.SetActive(value: false);
			}
			else if (data.eInvokeType == BuffInvoke.eMonsterDebuff)
			{
				imgRightArrow.gameObject.SetActive(value: true);
				imgRightArrow.sprite = ResourceMgr.GetEtcSprite("DebuffArrow");
				imgLeftArrow.sprite = ResourceMgr.GetEtcSprite("DebuffArrow");
				imgBG.sprite = ResourceMgr.GetEtcSprite("MonsterDebuffBG");
				imgImm.gameObject.SetActive(value: false);
			}
			else if (data.eInvokeType == BuffInvoke.eHeroImmune)
			{
				imgRightArrow.gameObject.SetActive(value: false);
				imgLeftArrow.gameObject.SetActive(value: false);
				imgBG.sprite = ResourceMgr.GetEtcSprite("HeroImmBG");
				imgImm.gameObject.SetActive(value: true);
			}
			if (data.eUserType == UnitType.eHero)
			{
				imgUnitSet.sprite = ResourceMgr.GetEtcSprite("HeroSet");
			}
			else if (data.eUserType == UnitType.eMonster)
			{
				imgUnitSet.sprite = ResourceMgr.GetEtcSprite("MonsterSet");
			}
		}
		else
		{
			// The step line is added only when nStep is above 0; a step of 2 fills ui_step's
			// "[V1]" with "2" on a new line.
			textName.text = data.strName + ((data.nStep > 0) ? ("\n" + BData.GetStrings("ui_step").Replace("[V1]", data.nStep.ToString())) : string.Empty);
			imgBuff.gameObject.SetActive(value: false);
			imgRightArrow.gameObject.SetActive(value: false);
			imgLeftArrow.gameObject.SetActive(value: false);
			imgUnitSet.gameObject.SetActive(value: false);
			imgImm.gameObject.SetActive(value: false);
			imgNewThumb.gameObject.SetActive(value: true);
			imgNewThumb.sprite = data.icon;
		}
		if (rtHeroCardCnt != null)
		{
			// The badge appears only for more than one card. Its width is the text's preferred
			// width plus the width of the X mark, so a count such as 12 fits.
			if (nCnt > 1)
			{
				textHeroCardCnt.text = nCnt.ToString();
				textHeroCardCnt.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textHeroCardCnt.preferredWidth);
				rtHeroCardCnt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textHeroCardCnt.rectTransform.sizeDelta.x + rtHeroCardCntX.sizeDelta.x);
				rtHeroCardCnt.gameObject.SetActive(value: true);
			}
			else
			{
				rtHeroCardCnt.gameObject.SetActive(value: false);
			}
		}
		// Clears the selection; the setter also resets the frame to its unselected colour.
		isClick = false;
		base.gameObject.SetActive(value: true);
	}

	public void OnClick()
	{
		isClick = !isClick;
		if (isClick)
		{
			if (data.eBuffIcon != BuffKey.eNone)
			{
				GC.SetTooltip("[" + BData.GetBuff(data.eBuffIcon).strReplace + "]", rtTransform, rtTopboard, false, rtPopup);
			}
			UIMgr.PlaySoundOneShot("DropBones01_selectCard");
		}
		// A card created with _bSelected false still toggles, shows its tooltip and plays its
		// sound, but never reports to the defence page.
		if (!bSelected)
		{
			return;
		}
		if (isClick)
		{
			pageDefence.obj.SetSelectHeroUpgrade(this);
		}
		else
		{
			pageDefence.obj.goHeroUpgradeConfirm.SetActive(value: false);
		}
	}

	private void RefreshCardFrame()
	{
		// Yellow when selected, brown when not.
		imgCardFrame.color = ((!isClick) ? new Color(0.5686275f, 0.33333334f, 0.19607843f) : new Color(1f, 1f, 0.4862745f));
	}

	public IEnumerator ClickAni(bool bClick)
	{
		float fTime = 0f;
		float fSize = 0f;
		float fPlus = 0.1f;
		while (true)
		{
			// fTime is capped at 1, so the scale moves linearly between 1 and 1.1 times the base.
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime * fTimeClickAni);
			if (bClick)
			{
				fSize = 1f + fTime * fPlus;
			}
			else
			{
				fSize = 1f + fPlus - fTime * fPlus;
			}
			rtTransform.localScale = vDefSize * fSize;
			if (fTime >= 1f)
			{
				break;
			}
			yield return null;
		}
		// The final exact assignment lands the scale on 1.1 or 1.0 times the base.
		if (bClick)
		{
			rtTransform.localScale = vDefSize * (1f + fPlus);
		}
		else
		{
			rtTransform.localScale = vDefSize;
		}
	}
}
