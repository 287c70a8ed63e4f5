using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

/// <summary>
/// Scrolling tooltip, one TooltipItem row per entry. InitTooltip reads the strings the cards build:
/// "RelicKey&lt;key&gt;", "SkillKey&lt;key&gt;,...", "&lt;bool&gt;@&lt;level text&gt;@&lt;skills or room text&gt;",
/// "PlayerEquipment'&lt;monster uID&gt;'", "[Room&lt;key&gt;]", "[&lt;buff tag&gt;]", else plain text.
/// </summary>
public class TooltipScroll : MonoBehaviour
{
	public List<TooltipItem>	listItem;

	[HideInInspector]
	public bool ableToDisappear = true;

	void Update()
	{
		// The next touch anywhere closes a tooltip that may disappear.
		if (ableToDisappear && Input.GetMouseButtonDown(0))
			gameObject.SetActive(false);
	}

	public void InitTooltip(string str, RectTransform trParent, RectTransform rtTopParent, bool bRev, RectTransform rtPopup, float height)
	{
		UIPage.HideItems(listItem);

		string strRest = str;
		if (str.StartsWith("RelicKey")) {
			RelicKey eRelic = (RelicKey)Enum.Parse(typeof(RelicKey), str.Substring("RelicKey".Length));
			UIPage.NextItem(listItem).InitTooltipItem(BData.GetRelic(eRelic).strName, GC.GetRelicDesc(eRelic));
			strRest = string.Empty;
		}
		else if (str.StartsWith("PlayerEquipment'")) {
			long uID = long.Parse(str.Split('\'')[1]);
			PlayerMonsterData data = (uID == GC.current.dataMW.uID) ? GC.current.dataMW : GC.GetPlayerMonster(uID);
			strRest = string.Empty;
			if (data != null) {
				for (int i = 0; i < data.listNewEquipment.Count; ++i) {
					EquipmentData equip = BData.GetEquipment(data.listNewEquipment[i].sID);
					UIPage.NextItem(listItem).InitTooltipItem(equip.strName, BData.GetStrings("UI0096") + " +" + equip.nHP.ToString("N0") + "\n" + BData.GetStrings("UI0094") + " +" + equip.nAttack.ToString("N0") + "\n" + BData.GetStrings("UI0095") + " +" + equip.nDefence.ToString("N0"));
					for (int j = 0; j < data.listNewEquipment[i].listSkill.Count; ++j)
						strRest += "SkillKey" + data.listNewEquipment[i].listSkill[j] + ",";
				}
			}
		}
		else if (str.StartsWith("[") && str.EndsWith("]")) {
			string strTag = str.Substring(1, str.Length - 2);
			RoomKey eRoom;
			strRest = string.Empty;
			if (strTag.StartsWith("Room") && Enum.TryParse(strTag.Substring("Room".Length), out eRoom)) {
				UIPage.NextItem(listItem).InitTooltipItem(BData.GetRoom(eRoom).strName, GC.GetRoomDesc(eRoom));
			}
			else {
				// Buff tags may or may not carry their own brackets.
				foreach (BuffData buff in BData.dictBuff.Values) {
					if (buff.strReplace.Trim('[', ']') == strTag.Trim('[', ']')) {
						UIPage.NextItem(listItem).InitTooltipItem(buff.strName, GC.GetBuffDesc(buff.eID));
						break;
					}
				}
			}
		}
		else {
			string[] arr = str.Split('@');
			if (arr.Length >= 3) {
				// The first line of the level text is the title and the stat lines its description.
				int nLine = arr[1].IndexOf('\n');
				UIPage.NextItem(listItem).InitTooltipItem(nLine < 0 ? arr[1] : arr[1].Substring(0, nLine), nLine < 0 ? string.Empty : arr[1].Substring(nLine + 1));
				strRest = arr[2];
			}
		}

		if (strRest.StartsWith("SkillKey")) {
			string[] arrSkill = strRest.Split(',');
			for (int i = 0; i < arrSkill.Length; ++i) {
				if (arrSkill[i].Length == 0)
					continue;
				SkillKey eSkill = (SkillKey)Enum.Parse(typeof(SkillKey), arrSkill[i].Substring("SkillKey".Length));
				UIPage.NextItem(listItem).InitTooltipItem(BData.GetSkill(eSkill).strName, GC.GetSkillDesc(eSkill));
			}
		}
		else if (strRest.Length > 0) {
			UIPage.NextItem(listItem).InitTooltipItem(string.Empty, strRest);
		}

		SetPosition(trParent, rtTopParent, bRev, rtPopup, height, false);
	}

	/// <summary>Adds one row; callers hide the old rows first.</summary>
	public void InitSimpleTootip(string title, string desc, RectTransform trParent, RectTransform rtTopParent, bool bRev, RectTransform rtPopup, float height, bool bCenterBottom, bool bBottom)
	{
		UIPage.NextItem(listItem).InitTooltipItem(title, desc);
		SetPosition(trParent, rtTopParent, bRev, rtPopup, height, bCenterBottom || bBottom);
	}

	/// <summary>
	/// Beside trParent (right, or left with bRev), or centred below it, inside the popup if one is
	/// given, else inside rtTopParent. A height above 0 fixes the tooltip's height.
	/// </summary>
	void SetPosition(RectTransform trParent, RectTransform rtTopParent, bool bRev, RectTransform rtPopup, float height, bool bBelow)
	{
		RectTransform rt = (RectTransform)transform;
		rt.SetParent(rtPopup != null ? rtPopup : rtTopParent, false);
		if (height > 0f)
			rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		rt.position = trParent.position;
		if (bBelow)
			rt.anchoredPosition += new Vector2(0f, -(trParent.rect.height + rt.rect.height) * 0.5f);
		else
			rt.anchoredPosition += new Vector2((trParent.rect.width + rt.rect.width) * 0.5f * (bRev ? -1f : 1f), 0f);
	}
}
