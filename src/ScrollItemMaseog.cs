/*
 * Shows a maseog count with its icon. GetAnimation starts the Get coroutine, which spins the image
 * one full turn about the Y axis with quartic easing. Past the halfway time it swaps the sprite
 * once and plays a pickup sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMaseog : MonoBehaviour
{
	public Image imgMaseog;

	public Text textMaseog;

	public RectTransform rt;

	private int nMaseogCnt;

	public void Init(int nMCnt, bool bOpen = true)
	{
		nMaseogCnt = nMCnt;
		imgMaseog.sprite = ResourceMgr.GetEtcSprite("maseog");
		textMaseog.text = nMCnt.ToString("N0");
		base.gameObject.SetActive(bOpen);
	}

	public void GetAnimation(int nSpd)
	{
		StartCoroutine(Get(nSpd));
	}

	private IEnumerator Get(int nSpd)
	{
		float fTime = 0f;
		float fRate = 0f;
		bool bImgChange = false;
		imgMaseog.sprite = ResourceMgr.GetEtcSprite("maseog");
		rt.localRotation = Quaternion.Euler(0f, 0f, 0f);
		while (true)
		{
			// The spin lasts 1/(1.5*nSpd) unscaled seconds, so nSpd 2 gives about 0.33 seconds;
			// with nSpd 0 fTime never advances.
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f * (float)nSpd, 1f);
			fRate = Easing.Quartic.InOut(fTime);
			rt.localRotation = Quaternion.Euler(0f, 360f * fRate, 0f);
			// The flag makes the sprite swap and the sound happen only once.
			if (!bImgChange && fTime > 0.5f)
			{
				bImgChange = true;
				imgMaseog.sprite = ResourceMgr.GetEtcSprite("maseog_b");
				UIMgr.PlaySoundOneShot("DropGems08_getMs");
			}
			// Exact equality works because Mathf.Min caps fTime at exactly 1.
			if (fTime == 1f)
			{
				break;
			}
			yield return null;
		}
	}
}
