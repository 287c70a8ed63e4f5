/*
 * Fills one choice row of an event with its label and a summary of its commands, and passes the
 * choice's sub-keys and commands on when it is picked. InitDist stores the commands and sub-keys
 * that OnSelect later sends to pageDefence.
 */
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class EventDistItem : MonoBehaviour
{
	public GameObject goItem;
	public Text textName;
	public Text txtDesc;
	public Button btnDist;
	string[] aryCmd;
	EventKey[] eSubKey;
	public void InitDist(string _strDesc, string[] _aryCmd, EventKey[] _eSubKey, EventTerms[] arrTerms, string[] arrTermsVal)
	{
		aryCmd = _aryCmd;
		eSubKey = _eSubKey;
		string strCmd = string.Empty;
		bool bTerms = true;

		if(arrTerms != null)
        {
			// Every term is checked. One failing term, other than eNone, greys out and disables
			// the choice. arrTermsVal is read at the same index.
			for (int i = 0; i < arrTerms.Length; ++i)
			{
				if (arrTerms[i] == EventTerms.eNone) continue;
				bool bPre = GC.CheckEventTerms(arrTerms[i], arrTermsVal[i]);
				if (!bPre) bTerms = bPre;
			}
		}

		if (aryCmd != null)
        {
			for (int i = 0; i < aryCmd.Length; ++i)
			{
				// Each command is "Name" or "Name,argument". Enum.Parse throws on a name that
				// EventCmd lacks.
				string[] cmd = aryCmd[i].Split(',');
				EventCmd eCmd = (EventCmd)System.Enum.Parse(typeof(EventCmd), cmd[0]);
				if (eCmd.Equals(EventCmd.eNone)) continue;
				// A trailing eRandom command is left out of the summary.
				if (eCmd == EventCmd.eRandom && i == aryCmd.Length - 1) continue;
				strCmd += GC.ConvertEventMsgAndColor(eCmd, (cmd != null && cmd.Length >= 2) ? cmd[1] : string.Empty, bTerms);
				if (i < aryCmd.Length - 1) strCmd += ", ";
				Debug.Log(aryCmd[i] + "==>" + strCmd);
			}
		}
		
		btnDist.interactable = bTerms;
		// With nothing to summarise, the row shows the leave text.
		txtDesc.text = (strCmd.Length > 0) ? strCmd : BData.GetStrings("COMMAND_eLeave");
		textName.text = (_strDesc.Length > 0) ? "▶ " + BData.GetStrings("COMMAND_" + _strDesc) : string.Empty;
		txtDesc.color = (bTerms) ? Color.white : Color.gray;
		textName.color = (bTerms) ? Color.white : Color.gray;
		btnDist.enabled = true;
		goItem.SetActive(true);
	}
	
	public void OnSelect()
	{
		UIMgr.PlaySoundOneShot("Sword confirm");
		pageDefence.obj.OnSelectEventDist(eSubKey, aryCmd);
	}
}
