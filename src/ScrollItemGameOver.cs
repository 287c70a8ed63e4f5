/*
 * Shows one game-over line of description and points, and registers both texts with the inherited
 * font conversion at start.
 */
using UnityEngine.UI;

public class ScrollItemGameOver : FontMgr
{
	public Text txtDesc;

	public Text txtPt;

	public void Start()
	{
		listText.Add(txtDesc);
		listText.Add(txtPt);
		FontConvert();
	}

	public void InitItem(string strDesc, long nPt)
	{
		txtDesc.text = strDesc;
		txtPt.text = nPt.ToString();
		base.gameObject.SetActive(true);
	}
}
