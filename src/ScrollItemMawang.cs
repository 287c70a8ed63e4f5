/*
 * Shows one mawang choice with its skin's icon and a lock overlay, and keeps the mawang key on the
 * item.
 */
using CALMENO;
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemMawang : MonoBehaviour
{
	public Image imgThumb;

	[HideInInspector]
	public MawangKey eKey;

	public Image imgBG;

	public Image imgLock;

	public void InitItem(MawangKey _eKey, bool bLock, UnitSkinKey eSkinKey)
	{
		eKey = _eKey;
		imgThumb.sprite = BData.GetUnitSkinData(eSkinKey).imgIcon;
		imgLock.gameObject.SetActive(bLock);
		base.gameObject.SetActive(value: true);
	}
}
