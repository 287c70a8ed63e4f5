/*
 * Shows one battle reward and applies it when the player picks it. InitItem stores a reward type
 * and value, sets the icon and label, then shows the object. OnSelect grants the reward or opens
 * the card selector, hides the entry and removes its type from GC.listBattleReward; picking soul
 * or gold when no rewards remain moves to the next scene. Each time the object is enabled, the
 * thumbnail starts a looping sway.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemBattleReward : MonoBehaviour
{
	public Image imgThumb;

	public Text txtReward;

	private CALMENO.ItemType eType;

	/// <summary>
	/// Holds a boxed int for soul and gold and a RelicKey for eRelicOne, so both methods' casts
	/// must match what the caller passed.
	/// </summary>
	private object objValue;

	private Coroutine cr;

	public void InitItem(CALMENO.ItemType _eType, object _objValue)
	{
		this.eType = _eType;
		this.objValue = _objValue;
		this.imgThumb.gameObject.SetActive(true);
		switch (this.eType)
		{
		case CALMENO.ItemType.eSoul:
			this.imgThumb.sprite = ResourceMgr.GetEtcSprite("soul");
			// The unboxing cast needs an exact boxed int; any other boxed type throws
			// InvalidCastException.
			this.txtReward.text = (int)this.objValue + string.Empty;
			break;
		case CALMENO.ItemType.eGold:
			this.imgThumb.sprite = ResourceMgr.GetEtcSprite("reward1");
			this.txtReward.text = (int)this.objValue + BData.GetStrings("UI0092");
			break;
		case CALMENO.ItemType.eRelicOne:
			this.imgThumb.sprite = BData.GetRelic((CALMENO.RelicKey)this.objValue).sprite;
			this.txtReward.text = BData.GetStrings("UI0033") + "<" + BData.GetRelic((CALMENO.RelicKey)this.objValue).strName + ">";
			break;
		case CALMENO.ItemType.eRareRelics:
			this.imgThumb.sprite = ResourceMgr.GetEtcSprite("reward2");
			this.txtReward.text = BData.GetStrings("UI0032");
			break;
		case CALMENO.ItemType.eBattleReward:
			this.imgThumb.sprite = ResourceMgr.GetEtcSprite("reward3");
			this.txtReward.text = BData.GetStrings("UI0093");
			break;
		}
		// The label is visible only for gold and soul, so the relic and scroll text set above
		// stays hidden.
		this.txtReward.gameObject.SetActive(this.eType == CALMENO.ItemType.eGold || this.eType == CALMENO.ItemType.eSoul);
		base.gameObject.SetActive(true);
	}

	public void OnSelect()
	{
		switch (this.eType)
		{
		case CALMENO.ItemType.eSoul:
			UIMgr.PlaySoundOneShot("se_108_gold");
			pageDefence.obj.AddSoul((int)this.objValue);
			break;
		case CALMENO.ItemType.eGold:
			UIMgr.PlaySoundOneShot("se_108_gold");
			pageDefence.obj.AddGold((int)this.objValue);
			break;
		case CALMENO.ItemType.eRelicOne:
			pageDefence.obj.SelectBattleRewardRelic((CALMENO.RelicKey)this.objValue);
			break;
		case CALMENO.ItemType.eRareRelics:
			// The random seed for this key is reset before the selector entry is queued.
			GC.SetRandomSeed(CALMENO.RandomKey.eBattleRewardBossRelic, 0);
			GC.listCardSelector.Add("eRareRelic,3");
			pageDefence.obj.SettingUI(CALMENO.UIActionType.eCardSelector, true, string.Empty);
			break;
		case CALMENO.ItemType.eBattleReward:
		{
			GC.SetRandomSeed(CALMENO.RandomKey.eBattleReward, 0);
			string text = "eBattleReward,";
			UIMgr.PlaySoundOneShot("DropScroll02");
			// The selector count comes from the eBookSale relic value, truncated to int, or
			// defaults to 3; a relic value of 4.0 gives "eBattleReward,4".
			if (GC.CheckRelic(CALMENO.RelicKey.eBookSale))
			{
				text += (int)GC.GetRelicValue01(CALMENO.RelicKey.eBookSale);
			}
			else
			{
				text += 3;
			}
			GC.listCardSelector.Add(text);
			pageDefence.obj.SettingUI(CALMENO.UIActionType.eCardSelector, true, string.Empty);
			break;
		}
		}
		base.gameObject.SetActive(false);
		// List.Remove drops only the first matching entry, so a duplicate type stays in the list.
		GC.listBattleReward.Remove(this.eType);
		// Only soul and gold can end the reward screen here; the other types hand control to the
		// card selector or relic selection instead.
		switch (this.eType)
		{
		case CALMENO.ItemType.eSoul:
		case CALMENO.ItemType.eGold:
			if (GC.listBattleReward.Count == 0)
			{
				pageDefence.obj.NextScene(true);
			}
			break;
		}
	}

	public void OnEnable()
	{
		if (this.cr != null)
		{
			base.StopCoroutine(this.cr);
		}
		base.StartCoroutine(this.ActiveAni());
	}

	/// <summary>
	/// The thumbnail swings between +5 and -5 degrees. fTime gains 10 per unscaled second, so each
	/// half swing takes 0.1 s, and it keeps moving even when Time.timeScale is zero.
	/// </summary>
	private IEnumerator ActiveAni()
	{
		float fMaxRZ = 5f;
		float fMinRZ = -5f;
		float fTime = 0f;
		this.imgThumb.rectTransform.localRotation = Quaternion.Euler(0f, 0f, fMaxRZ);
		float fMoveZ = 10f;
		bool bRight = false;
		while (true)
		{
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 10f, 1f);
			if (!bRight)
			{
				this.imgThumb.rectTransform.localRotation = Quaternion.Euler(0f, 0f, fMaxRZ - fMoveZ * fTime);
			}
			else
			{
				this.imgThumb.rectTransform.localRotation = Quaternion.Euler(0f, 0f, fMinRZ + fMoveZ * fTime);
			}
			// The Mathf.Min clamp above makes this exact comparison reachable.
			if (fTime == 1f)
			{
				bRight = !bRight;
				fTime = 0f;
			}
			yield return null;
		}
	}
}
