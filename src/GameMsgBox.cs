/*
 * Shows a message that hides itself five seconds after InitMsg. Calling InitMsg again restarts the
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMsgBox : MonoBehaviour
{
	public Text Msg;
	float fTime = 0.0f;

	public void InitMsg(string strMsg)
	{
		Msg.text = strMsg;
		fTime = 0;
		gameObject.SetActive(true);
	}
	
	void Update()
	{
		fTime += Time.deltaTime;
		if (fTime >= 5) gameObject.SetActive(false);
	}
}
