/*
 * Slides a UI element into place over one real-time second each time it is enabled, starting from
 * a point that Awake derives from the placed position.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine.UI;
using UnityEngine;



public class MoveButton : MonoBehaviour
{
	RectTransform rt;

	float fStartX;
	float fLastX;
	float fStartY;
	float fLastY;

	Coroutine cr;

	void Awake()
	{
		rt = transform as RectTransform;

		if(rt.pivot.x != 0.5f)
		{
			// A side-anchored element starts 300 units out toward its pivot side; for example x =
			// -50 with pivot x 1 starts at 250 and moves -300.
			fStartX = rt.anchoredPosition.x + (rt.pivot.x > 0 ? 300 : -300);
			fLastX = rt.anchoredPosition.x;

			fStartY = fLastY = rt.anchoredPosition.y;
		}
		else
		{
			// A centre-pivot element rises instead from 200 units below.
			fStartY = rt.anchoredPosition.y - 200;
			fLastY = rt.anchoredPosition.y;

			fStartX = fLastX = rt.anchoredPosition.x;
		}
	}

	void OnEnable()
	{
		if(cr != null)
			StopCoroutine(cr);
		cr = StartCoroutine(ShowAnyButton());
	}
	
	void OnDisable()
	{
		if(cr != null)
			StopCoroutine(cr);
	}
	IEnumerator ShowAnyButton()
	{
		float fTime = 0;
		float fRate = 0;

		float fMoveX = fLastX - fStartX;
		float fMoveY = fLastY - fStartY;

		while(fTime < 1)
		{
			fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime, 0, 1);

			fRate = Easing.Exponential.Out(fTime);

			rt.anchoredPosition = new Vector2(fStartX + (fMoveX * fRate), fStartY + (fMoveY * fRate));

			yield return null;
		}
	}
}
