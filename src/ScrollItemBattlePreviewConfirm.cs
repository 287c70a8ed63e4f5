/*
 * Shows one limit row in a battle preview confirmation. Init stores a command string, labels the
 * row from it and prints the current count over the allowed count. OnEdit later maps the same
 * string to a pageTitle edit state and closes the top UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemBattlePreviewConfirm : FontMgr
{
	public Text textName;
	public Text textCnt;

	string strCmd;

	/// <summary>
	/// Registers both labels with the FontMgr base before FontConvert, so the conversion covers
	/// them.
	/// </summary>
	void Awake()
	{
		listText.Add(this.textName);
		listText.Add(this.textCnt);
		FontConvert();
	}

	public void Init(string strCmd, int nStanCnt, int nNowCnt)
	{
		this.gameObject.SetActive(true);
		this.strCmd = strCmd;

		// An unrecognised command leaves textName unchanged.
		switch(strCmd)
		{
			case "SuccMon":
				textName.text = BData.GetStrings("UI0022");
				break;
			case "SuccRoom":
				textName.text = BData.GetStrings("UI0261");
				break;
			case "MonContainer":
				textName.text = BData.GetStrings("UI0325");
				break;
			case "RoomContainer":
				textName.text = BData.GetStrings("UI0326");
				break;
			case "MonsterBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0012") + ")";
				break;
			case "RelicBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0010") + ")";
				break;
			case "RoomBan":
				textName.text = BData.GetStrings("UI0317") + "(" + BData.GetStrings("UI0065") + ")";
				break;
		}

		// Example: nNowCnt 3 and nStanCnt 10 show "3/10".
		textCnt.text = nNowCnt.ToString("N0") + "/" + nStanCnt.ToString("N0");
	}

	public void OnEdit()
	{
		// Without pageTitle.obj nothing happens, not even RemoveTop.
		if(pageTitle.obj != null)
		{
			switch (strCmd)
			{
				case "MonContainer":
					pageTitle.obj.OnEdit(pageTitle.State.eMonContainer);
					break;
				case "SuccMon":
					pageTitle.obj.OnEdit(pageTitle.State.eMonSucc);
					break;
				case "RoomContainer":
					pageTitle.obj.OnEdit(pageTitle.State.eRoomContainer);
					break;
				case "SuccRoom":
					pageTitle.obj.OnEdit(pageTitle.State.eRoomSucc);
					break;
				case "MonsterBan":
					pageTitle.obj.OnEdit(pageTitle.State.eMonsterBan);
					break;
				case "RelicBan":
					pageTitle.obj.OnEdit(pageTitle.State.eRelicBan);
					break;
				case "RoomBan":
					pageTitle.obj.OnEdit(pageTitle.State.eRoomBan);
					break;
			}

			UIMgr.RemoveTop();
		}
	}
}
