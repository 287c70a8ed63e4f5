/*
 * Confirmation popup that fills preview rows through Init and starts a new game from the title
 * page. Awake hides every row. Each Init call then takes the first inactive row from listInfo and
 * fills it. When no row is free, it clones the first row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBattleConfirm : UIPage
{
	public Text textMsg;
	public List<ScrollItemBattlePreviewConfirm> listInfo;

	ScrollItemBattlePreviewConfirm nextInfo
	{
		get
		{
			for (int i = 0; i < listInfo.Count; ++i)
			{
				if (!listInfo[i].gameObject.activeSelf)
				{
					return listInfo[i];
				}
			}

			// With no inactive row left, a copy of the first row is placed under the same parent
			// at its position and added to listInfo, so the pool grows.
			GameObject oClone = GameObject.Instantiate(listInfo[0].gameObject);
			RectTransform rtClone = oClone.transform as RectTransform;
			rtClone.SetParent(listInfo[0].transform.parent, false);
			rtClone.localScale = Vector2.one;
			rtClone.localPosition = listInfo[0].transform.localPosition;

			ScrollItemBattlePreviewConfirm script = oClone.GetComponent<ScrollItemBattlePreviewConfirm>();
			listInfo.Add(script);

			return script;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		for (int i = 0; i < listInfo.Count; ++i)
		{
			listInfo[i].gameObject.SetActive(false);
		}

		textMsg.text = BData.GetStrings("UI0327");
	}

	protected override void Start()
	{
		base.Start();
	}

	public void Init(string strCmd, int nStanCnt, int nNowCnt)
	{
		nextInfo.Init(strCmd, nStanCnt, nNowCnt);
	}

	public void StartGame()
	{
		if (pageTitle.obj != null)
		{
			// Close runs before OnNewGame; when pageTitle.obj is null, StartGame does nothing.
			Close();
			pageTitle.obj.OnNewGame();
		}
	}

	public void Close()
	{
		UIMgr.RemoveTop();
	}
}
