/*
 * Renders one day slot of an attendance reward grid and plays the stamp animation when that day is
 * claimed. Init sets the fixed reward text and picks the slot's look from bGained and bNext.
 * CheckAni runs Check, which switches the slot to the claimed look, shrinks the seal onto it and
 * then asks PopupAttend.single to refresh its marks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollItemAttend : MonoBehaviour
{
	public Image imgCircle;
	public Image imgCircleFrame;
	public Text textDays;
	public Text textRewardName;
	public Image imgReward;
	public Text textRewardCnt;
	public Image imgRewardCntBG;

	public Image imgSeal;
	public Image imgSealBG;

	/// <summary>
	/// Handle of the running Check, kept so that CheckAni can stop it before starting a new one.
	/// </summary>
	Coroutine crCheck;

	/// <summary>
	/// The seal offset and rotation are drawn once and reused, so a claimed slot keeps the same
	/// stamp across repeated Init calls; zero doubles as "not drawn yet".
	/// </summary>
	Vector2 vSealPos = Vector2.zero;
	Quaternion vSealRo = Quaternion.Euler( 0f, 0f, 0f );

	public void Init(int nDays, bool bGained = false, bool bNext = false)
	{
		imgReward.sprite = ResourceMgr.GetEtcSprite("maseog");
		textRewardName.text = BData.GetStrings("UI0201");
		textRewardCnt.text = "x10";
		textDays.text = BData.GetStrings("ui_count").Replace("[V1]", nDays.ToString("N0"));
		imgSeal.gameObject.SetActive(false);

		// bGained and bNext both true match no branch, so only the shared setup above applies.
		if(!bGained)
		{
			if (!bNext)
			{
				imgCircleFrame.gameObject.SetActive(false);
				imgRewardCntBG.color = new Color(70f / 255f, 70f / 255f, 70f / 255f);
				imgCircle.color = Color.white;
				imgSealBG.gameObject.SetActive(false);
				imgSealBG.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
				imgSealBG.rectTransform.anchoredPosition = new Vector2(0, 41 - 28);
			}
			else
			{
				imgCircleFrame.gameObject.SetActive(true);
				imgCircleFrame.sprite = ResourceMgr.GetEtcSprite("circle_dotline");
				imgCircleFrame.color = Color.white;
				imgRewardCntBG.color = new Color(90f / 255f, 53f / 255f, 163f / 255f);
				imgCircle.color = Color.white;
				imgSealBG.gameObject.SetActive(false);
			}
		}
		else
		{
			if(!bNext)
			{
				imgCircleFrame.gameObject.SetActive(true);
				imgCircleFrame.sprite = ResourceMgr.GetEtcSprite("circle_line");
				imgCircleFrame.color = new Color(0, 153f / 255f, 69f / 255f);
				imgRewardCntBG.color = new Color(0, 153f / 255f, 69f / 255f);
				imgCircle.color = new Color(76f / 255f, 76f / 255f, 76f / 255f);
				imgSealBG.gameObject.SetActive(true);
				imgSeal.gameObject.SetActive(true);

				System.Random rand = new System.Random();
				// rand.Next(-30, 30) yields whole degrees from -30 to 29. A draw of exactly 0
				// leaves the field at its sentinel, so the next call draws again. The offsets
				// below likewise range from -10 to 9 on each axis.
				if (vSealRo == Quaternion.Euler(0, 0, 0))
				{
					vSealRo = Quaternion.Euler( 0, 0, rand.Next(-30, 30));
				}
				imgSeal.rectTransform.localRotation = vSealRo;
				if(vSealPos == Vector2.zero)
				{
					vSealPos = new Vector2(rand.Next(-10, 10), rand.Next(-10, 10));
				}
				imgSeal.rectTransform.anchoredPosition = vSealPos;
			}
		}
	}

	public void CheckAni()
	{
		if (crCheck != null)
			StopCoroutine(crCheck);
		crCheck = StartCoroutine(Check());
	}

	IEnumerator Check()
	{
		Debug.Log("startAni" );
		imgCircleFrame.gameObject.SetActive(true);
		imgCircleFrame.sprite = ResourceMgr.GetEtcSprite("circle_line");
		imgCircleFrame.color = new Color(0, 153f / 255f, 69f / 255f);
		imgRewardCntBG.color = new Color(0, 153f / 255f, 69f / 255f);
		imgCircle.color = new Color(76f / 255f, 76f / 255f, 76f / 255f);
		imgSealBG.gameObject.SetActive(true);
		imgSeal.gameObject.SetActive(true);

		imgSeal.rectTransform.localScale = new Vector2(4.0f, 4.0f);
		Vector2 vMove = new Vector2( 3f, 3f );

		float fTime = 0f;
		float fRate = 0f;
		while(true)
		{
			// Advances 1.2 per unscaled second, so the shrink lasts about 0.83 s and ignores
			// Time.timeScale. The Min clamp makes fTime land on exactly 1f, which lets the
			// equality test end the loop.
			fTime += (Time.unscaledDeltaTime * 1.2f);
			fTime = Mathf.Min(fTime, 1f);
			fRate = Easing.Quintic.In(fTime);

			// Scale runs from 4 at fRate 0 down to 1 at fRate 1.
			imgSeal.rectTransform.localScale = Vector2.one + vMove * (1-fRate) ;
			if (fTime == 1f)
				break;

			yield return null;
		}
		imgSeal.rectTransform.localScale = new Vector2(1.0f, 1.0f);

		if(PopupAttend.single != null)
		{
			PopupAttend.single.RefreshAllMark();
		}
	}
}
