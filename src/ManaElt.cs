/*
 * Shows a mana value as a radial fill whose scale runs from 0.8 when empty to 1.0 when full. When
 * the value changes, SetMana stops any running tween and starts a rising or falling one from the
 * last value set, and Init puts everything back to empty.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;


using CALMENO;

using UnityEngine.UI;
using UnityEngine;


public class ManaElt : MonoBehaviour
{
    public Image imgFill;

    float fPreMana;
	float fTargetMana;
	
	Coroutine cr;

	/// <summary>
	/// fPreMana is updated at once, so a second call during a tween starts from the previous
	/// target, not the shown fill; for example 0.5 then 0.2 tweens from 0.5 down to 0.2.
	/// </summary>
	public void SetMana(float fFill)
	{
		if(fPreMana != fFill)
		{
			if(cr != null)
			{
				StopCoroutine(cr);
			}
		}

		if(fPreMana > fFill)
		{
			cr = StartCoroutine(StartSizeDown(fPreMana, fFill));
		}
		else if(fPreMana < fFill)
		{
			cr = StartCoroutine(StartSizeUp(fPreMana, fFill));
		}
		else
		{
            imgFill.fillAmount = fFill;
            // A fill of 0.5 gives a scale of 0.8 + 0.5 * 0.2 = 0.9.
            transform.localScale = Vector3.one * (0.8f + imgFill.fillAmount * 0.2f);
		}
		
		fPreMana = fFill;
	}

	public void Init()
	{
		fPreMana = 0;
        imgFill.fillAmount = 0;
        transform.localScale = Vector3.one * 0.8f;

		if(cr != null)
			StopCoroutine(cr);
	}
	
	IEnumerator StartSizeUp(float fStart, float fMax)
	{
		float fTime = 0;

		while (true)
		{
			fTime = Mathf.Min(fTime + Time.fixedDeltaTime * 5, 1);

            imgFill.fillAmount = fStart + (fMax - fStart) * fTime;
            transform.localScale = Vector3.one * (0.8f + imgFill.fillAmount * 0.2f) * Easing.Back.Out(fTime);

			if (fTime >= 1)
			{
				yield break;
			}
			
			yield return null;
		}		
	}
	
	IEnumerator StartSizeDown(float fStart, float fMax)
	{
		float fTime = 0;

		while (true)
		{
			fTime = Mathf.Min(fTime + Time.fixedDeltaTime * 5, 1);

            imgFill.fillAmount = fStart + (fMax - fStart) * fTime;
            transform.localScale = Vector3.one * (0.8f + imgFill.fillAmount * 0.2f) * (1 - Easing.Back.Out(fTime) * 0.25f + fTime * 0.25f);

			if (fTime >= 1)
			{
				yield break;
			}
			
			yield return null;
		}
	}
}
