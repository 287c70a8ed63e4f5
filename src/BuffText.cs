/*
 * Shows a floating buff icon with a plus or minus sign at a given point. SetBuffText places and
 * activates the object, then a coroutine raises it with easing, fades the sprite and the text out
 * together, and hides the object. Any animation still running is stopped first, so one instance
 * can be reused for the next buff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CALMENO;
using UnityEngine.UI;

public class BuffText : MonoBehaviour
{
	private Coroutine crShow;

	public TextMesh textBuffCnt;
	public SpriteRenderer spBuff;
	private float fMoveY = 70;

	private Vector3 vDefPos;

	public void SetBuffText(CALMENO.BuffKey eKey, bool bPlus, int nCnt, Vector3 vPos)
	{
		textBuffCnt.GetComponent<MeshRenderer>().sortingOrder = 10000;

		vDefPos = vPos;
		vDefPos.x -= 8;

		fMoveY = Random.Range(80, 120);

		spBuff.sprite = BData.GetBuff(eKey).icon;
		if (bPlus == true)
		{
			textBuffCnt.text = "+";
			textBuffCnt.color = Color.green;
		}
		else
		{
			textBuffCnt.text = "-";
			textBuffCnt.color = Color.red;
		}

		Color coColor = spBuff.color;
		coColor.a = 1;
		spBuff.color = coColor;
		textBuffCnt.color = coColor;
		// Activation comes before StartCoroutine, because Unity cannot start a coroutine on an
		// inactive object.
		this.gameObject.SetActive(true);

		if (crShow != null)
			StopCoroutine(crShow);

		crShow = StartCoroutine(StartTextShow());
	}

	private IEnumerator StartTextShow()
	{
		float fTime = 0;
		while (true)
		{
			// The step rate falls from 5 per second toward 1 as fTime nears 1, so the rise eases
			// out.
			fTime = Mathf.Clamp(fTime + Time.deltaTime * (5f - fTime * 4f), 0, 1);

			Vector3 vRealPos = vDefPos + new Vector3(0, fMoveY * fTime, 0);
			vRealPos.z = 0;
			transform.position = vRealPos;

			if (fTime >= 1)
				break;

			yield return null;
		}

		fTime = 0;
		Color coBuff = spBuff.color;
		while (true)
		{
			fTime = Mathf.Clamp(fTime + Time.deltaTime * 10, 0, 1);
			coBuff.a = 1 - fTime;
			spBuff.color = coBuff;
			textBuffCnt.color = coBuff;

			if (fTime >= 1)
				break;

			yield return null;
		}

		this.gameObject.SetActive(false);
	}
}
