using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a tooltip: a title and its description; an empty part is hidden.
/// </summary>
public class TooltipItem : MonoBehaviour
{
	public Text txtTitle;
	public Text txtDesc;

	public void InitTooltipItem(string strTitle, string strDesc)
	{
		txtTitle.text = strTitle;
		txtTitle.gameObject.SetActive(strTitle.Length > 0);
		txtDesc.text = strDesc;
		txtDesc.gameObject.SetActive(strDesc.Length > 0);
		gameObject.SetActive(true);
	}
}
