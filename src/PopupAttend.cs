/*
 * Shows a board of 14 attendance slots and a countdown to the next allowed check-in. Check-ins are
 * kept as timestamps in GC.current.listAttend. SetTime works out the time left from the last
 * entry, using GC.GetNextAttendDateTime and GC.dateServerTime. LateUpdate then counts that time
 * down one unscaled second at a time. When counting stops and no time is left, Update calls
 * RecheckAttend once. RecheckAttend shows the loading object and runs AddAttend, which appends a
 * timestamp only if server time has passed the target. AddAttend then animates the newest slot and
 * saves. At 14 entries isClear is set and all timing stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupAttend : UIPage
{

	public static PopupAttend single = null;

	public List<ScrollItemAttend> listItem;
	public Text textTime;
	public GameObject goLoading;

	/// <summary>
	/// Holds the time left until the next check-in. SetTime sets it, and LateUpdate lowers it by
	/// one second per tick.
	/// </summary>
	TimeSpan timeRemine;
	/// <summary>
	/// True while LateUpdate is counting down. While it is false, Update calls SetTime every frame.
	/// </summary>
	bool bCounting = false;
	public bool isClear = false;

	/// <summary>
	/// Holds the entry count when the popup opened. StartLastCheckAni saves only if the count has
	/// grown since then.
	/// </summary>
	int nDefAttendCount;

	public bool isFocuse
	{
		get
		{
			return UIMgr.focused == this;
		}
	}

	public bool isLoading
	{
		get
		{
			return goLoading.activeSelf;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		single = this;

		textTime.fontSize = 50;

		SetTime();


		OffLoading();


		if (pageTitle.obj != null)
			pageTitle.obj.imgAttendBell.gameObject.SetActive(false);


		nDefAttendCount = GC.current.listAttend.Count;
	}

	protected override void Start()
	{
		base.Start();

		RefreshAllMark();
	}

	float fTime = 0.0f;
	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			OnClose();
		}

		if (isClear)
			return;

		if (!bCounting)
		{
			// bReChk limits this to one recheck until SetTime finds time left again and clears the
			// flag.
			if (timeRemine.TotalSeconds <= 0 && !bReChk)
				RecheckAttend();

			SetTime();
		}
	}

	public void LateUpdate()
	{
		if (isClear)
			return;

		if (!bCounting)
			return;

		fTime += Time.unscaledDeltaTime;
		if (fTime >= 1.0f)
		{
			fTime = 0.0f;
			timeRemine -= new TimeSpan(0, 0, 1);

			// Stopping the count hands control back to Update, which calls SetTime and the
			// recheck.
			if (timeRemine.Seconds < 0)
			{
				//시간이 다되었다.
				bCounting = false;
				return;
			}

			// For example, 2 h 5 min 9 s shows as 02:05:09; whole days are not shown.
			string stRemine = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemine.Hours, timeRemine.Minutes, timeRemine.Seconds);
			textTime.text = stRemine;
		}
	}

	bool bReChk;

	public void RecheckAttend()
	{
		if (timeRemine.TotalSeconds > 0)
			return;



		bReChk = true;

		OnLoading();
		AddAttend();
	}

	public void AddAttend()
	{
		if (GC.current.listAttend.Count == 14)
		{
			return;
		}


		System.DateTime datenow = GC.dateServerTime;
		// This local hides the field, so the later comparison measures only growth during this
		// call.
		int nDefAttendCount = GC.current.listAttend.Count;
		bool bUpdate = false;

		// A first check-in is accepted at once, with no time comparison.
		if (nDefAttendCount == 0)
		{
			//첫번째 출첵이다.
			GC.current.listAttend.Add(datenow.ToString("yyyyMMddHHmmss"));


			GC.dateTargetAttendTime = GC.GetNextAttendDateTime(datenow);

		}
		else
		{
			//현재 출첵 몇개.
			string stResult = (string)GC.current.listAttend[GC.current.listAttend.Count - 1];
			System.DateTime dateLast = GC.ConvertStringToDateTime(stResult);

			//만약 마지막 출첵보다 +1일이 지나면 (초까지 계산 00:00:00 보다 지나면)
			dateLast = GC.GetNextAttendDateTime(dateLast);

			GC.dateTargetAttendTime = dateLast;
			// A new timestamp is appended, in yyyyMMddHHmmss form, only when server time is past
			// the next allowed time after the last entry.
			if (datenow > GC.dateTargetAttendTime)
			{
				GC.Log("출첵");
				GC.current.listAttend.Add(datenow.ToString("yyyyMMddHHmmss"));

				GC.dateTargetAttendTime = GC.GetNextAttendDateTime(datenow);
			}
		}

		if (nDefAttendCount < GC.current.listAttend.Count)
		{
			bUpdate = true;
		}


		if (isLoading)
			OffLoading();


		// The animation plays only if an entry was added and this popup has focus.
		if (bUpdate && isFocuse)
			StartLastCheckAni();
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}

	/// <summary>
	/// 마지막 본 체크 애니메이션
	/// </summary>
	public void StartLastCheckAni()
	{
		if (nDefAttendCount < GC.current.listAttend.Count)
		{
			//저장을 한번 해주고
			SaveManager.PlayerDataSave();
		}

		// The newest entry's slot is Count - 1; for example, the third check-in animates
		// listItem[2].
		listItem[GC.current.listAttend.Count - 1].CheckAni();
	}

	public void OnLoading()
	{
		goLoading.SetActive(true);
	}

	public void OffLoading()
	{
		goLoading.SetActive(false);
	}

	public void SetTime()
	{
		textTime.text = "--:--:--";

		if (GC.current.listAttend.Count >= 14)
		{
			isClear = true;

			textTime.text = BData.GetStrings("ui_clear_attend_reward");
			textTime.fontSize = 30;

			return;
		}


		if (GC.current.listAttend.Count == 0)
		{
			return;
		}


		System.DateTime datenow = GC.dateServerTime;
		//현재 출첵 몇개.
		string stResult = (string)GC.current.listAttend[GC.current.listAttend.Count - 1];
		System.DateTime dateLast = GC.ConvertStringToDateTime(stResult);
		//만약 마지막 출첵보다 +1일이 지나면 (초까지 계산 00:00:00 보다 지나면)
		dateLast = GC.GetNextAttendDateTime(dateLast);

		// Remaining time is the next allowed time after the last entry minus the server time now.
		timeRemine = dateLast - datenow;

		if (timeRemine.Seconds < 0)
		{
			textTime.text = "00:00:00";
			bCounting = false;
			return;
		}

		bReChk = false;
		bCounting = true;
		string stRemine = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemine.Hours, timeRemine.Minutes, timeRemine.Seconds);
		textTime.text = stRemine;
	}

	public void RefreshAllMark()
	{
		int nMarkCount = GC.current.listAttend.Count;

		for (int i = 0; i < 14; ++i)
		{
			// Slot i is checked when i < count and marked next when i == count. With 3 entries,
			// slots 0–2 are checked and slot 3 is next. listItem needs at least 14 items.
			listItem[i].Init(i + 1, (i < nMarkCount), i == (nMarkCount));
		}
	}
}
