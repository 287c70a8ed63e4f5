/*
 * Offsets a UI element sideways by an elastic curve sampled at a time the caller supplies through
 * MoveUpdate, and ResetMove returns it to the position recorded in Awake.
 */
using UnityEngine.UI;
using UnityEngine;



public class MoveButton2 : MonoBehaviour
{
	public bool leftDirection = true;	float fDirection = 1;

	public float distance = 20;


	RectTransform rt;

	float fX;
	float fY;
	float fRate;

	void Awake()
	{
		rt = transform as RectTransform;

		fX = rt.anchoredPosition.x;
		fY = rt.anchoredPosition.y;

		// leftDirection is read only here, so changing it after Awake has no effect.
		if(leftDirection) fDirection = -1;
	}

	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	public void MoveUpdate(float fTime)
	{
		fRate = Easing.Elastic.Out(fTime);

		rt.anchoredPosition = new Vector2(fX + (distance * fRate * fDirection), fY);
	}

	public void ResetMove()
	{
		
		rt.anchoredPosition = new Vector2(fX, fY);
	}
}
