using UnityEngine;
using UnityEngine.UI;
using CALMENO;

/// <summary>
/// Message and yes/no dialog. Yes (or OK with a command) removes the dialog and then runs the
/// command it was given; No (and the close button) only removes it.
/// </summary>
public class PopupMsg : UIPage
{
	public Text			txtMsg;
	public GameObject	goYes;
	public GameObject	goNo;
	public GameObject	goConfirm;
	public GameObject	goClose;

	string	strCmd = string.Empty;

	protected override void Update()
	{
		base.Update();

		if(Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			OnNo();
		}
	}

	public void SetMsg(string strMsg, bool bConfirm, bool bClose, string strCmd)
	{
		this.strCmd = strCmd;
		txtMsg.text = strMsg;
		goYes.SetActive(false);
		goNo.SetActive(false);
		goConfirm.SetActive(bConfirm);
		goClose.SetActive(bClose);
	}

	public void SetYesNo(string strCmd, string strMsg, bool bCanClose = false)
	{
		SetMsg(strMsg, false, bCanClose, strCmd);
		goYes.SetActive(true);
		goNo.SetActive(true);
	}

	public void OnYes()
	{
		UIMgr.RemovePopup(this);
		RunCmd(strCmd);
	}

	public void OnConfirm()
	{
		OnYes();
	}

	public void OnNo()
	{
		UIMgr.RemovePopup(this);
	}

	/// <summary>
	/// Each answer does what its sender does when no question is needed.
	/// </summary>
	void RunCmd(string strCmd)
	{
		switch(strCmd)
		{
			case "Rest":				GC.HealMawangByRate(0.3f); pageDefence.obj.NextScene(); break;
			case "MonRebatch":			pageDefence.obj.PlayerMonsterReBatch(true); break;
			case "MonsterBatch":		pageDefence.obj.SaveMonsterBatch(true); break;
			case "SkipBuild":			pageDefence.obj.RealSkipBuild(); break;
			// The pending rewards are given up, so NextDay finds none left and ends the day.
			case "NextDay":				GC.listBattleReward.Clear(); pageDefence.obj.NextDay(); break;
			case "SkipRewardSelect":	pageDefence.obj.NextScene(); break;
			case "EnoughSoul":			pageDefence.obj.OnSacrifice(true); break;
			case "NoneMonEquipChange":
			case "NoneMonsterLvUp":
			case "NoneRoomLvUp":
			case "SkipUnitSkillChange":
			case "SkipMonEquipSet":
			case "SkipMWCompose":
			case "SkipMonCompose":
				pageDefence.obj.eNowSceneTypeSub = SceneType.eNone;
				pageDefence.obj.NextScene();
				break;
			case "GoToMain":			Time.timeScale = 1; UIMgr.ChangeScene("1_Title", 1.0f, 1.0f, Color.black); break;
			case "Quit":				Application.Quit(); break;
			case "Retire":				GC.OnRetire(); break;
			case "RealPurchase":		PopupRebirthStore.single.OnRealBuyProduct(); break;
		}
	}
}
