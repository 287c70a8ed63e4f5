/*
 * Fills one level pick row with level, title and description, and darkens its image for levels
 * beyond the next reachable one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemLvPick : MonoBehaviour
{
	public RectTransform rt;

	public Text txtLv;

	public Image img;

	public Text txtTitle;

	public Text txtDesc;

	public int nLv = -1;

	public void InitPick(int _nLv, string strTitle, string strDesc)
	{
		nLv = _nLv;
		txtLv.text = "Lv." + nLv;
		// With a rebirth level of 3, Lv.4 stays white and Lv.5 turns black.
		img.color = ((nLv <= GC.GetMWRebirthData(GC.current.eMawang).nRebirthLv + 1) ? Color.white : Color.black);
		txtTitle.text = strTitle;
		txtDesc.text = strDesc;
		base.gameObject.SetActive(value: true);
	}
}
