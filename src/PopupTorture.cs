/*
 * Shows a popup for one prisoner torture, either before it is installed or after it has ended.
 * InitStart and InitEnd both go through Init, which fills the sprites and texts from BData and GC
 * and records the prisoner's mental value before and after the torture. In end mode Init also ends
 * the torture in GC and starts two coroutines: the monster lunges while the mental bar steps down,
 * and the prisoner shakes and flashes. Confirm either registers the new torture and closes the
 * page, or drops the finished entry from GC.dictCompleteTorture and shows the next one.
 */
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PopupTorture : UIPage
{
	public Text textPopupTitle;
	public Image imgPrisoner;
	public Image imgTortureTool;
	public Image imgTortureMonster;
	public Text textDay;
	public Text textPrisonerMental;
	public Image imgPrisonerMental;
	public Image imgPrisonerMentalBG;
	public Text textTortureDesc;
	public Image imgConfirm;
	public Text textconfirm;
	public GameObject goBack;
	public Image imgEffect;
	public GameObject goSelect;
	public GameObject goCalender;

	private PlayerTortureData data;
	private PlayerTortureData dataCopy;
	private bool bStart;                // 시작 인가
	private float fDefMentalPer;        // 시작전 멘탈값
	private float fCalcMentalPer;       // 종료 시점의 멘탈 값
	private Coroutine crAtk;
	private Coroutine crHitPrisoner;
	/// <summary>
	/// Countdown for the current shake: HitPrisoner sets it to coef_shake_intensity and lowers it
	/// by shake_decay each frame, so 9 / 0.45 gives about 20 frames of shaking per hit.
	/// </summary>
	float shake_intensity;
	float shake_decay = 0.45f;
	/// <summary>
	/// Radius of the random shake offset, and also the starting value of the shake countdown.
	/// </summary>
	float coef_shake_intensity = 9;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// In end mode fDefMentalPer is read before GC.EndTorture so the bar can animate from the old
	/// value down to the value read afterwards; in start mode fDefMentalPer is set to the
	/// prisoner's current mental value.
	/// </summary>
	private void Init(bool _bStart, PlayerTortureData _data, bool bAnimation = false)
	{
		data = _data;
		// The uID of dataCopy is the key Confirm later removes from GC.dictCompleteTorture.
		dataCopy = _data.copy;
		bStart = _bStart;

		short sID = GC.GetPlayerPrisoner(data.uPrisonerID).sID;
		imgPrisoner.sprite = BData.GetUnit(sID).imgPrisoner;
		imgTortureMonster.sprite = BData.GetUnit(GC.GetPlayerMonster(data.uTortureMonsterID).sID).imgIdle;
		imgTortureTool.sprite = BData.GetTortureToolData(data.eTortureKey).icon;

		textPrisonerMental.text = BData.GetStrings("ui_mental").Replace("[V1]", BData.GetUnit(sID).strName);

		int nEffectID = BData.GetTortureEffect(sID, data.eTortureKey);
		imgEffect.gameObject.SetActive(true);
		// The specific effect sprite is shown only if the prisoner has already experienced this
		// effect; otherwise the generic tl_0 sprite is used.
		imgEffect.sprite = GC.GetExperienceTorture(sID, nEffectID) ? ResourceMgr.GetEtcSprite("tl_" + nEffectID) : ResourceMgr.GetEtcSprite("tl_0");

		if (bStart)
		{
			textPopupTitle.text = BData.GetStrings("ui_torture_start");
			textDay.text = "D-\n" + BData.GetTortureToolData(data.eTortureKey).nDay.ToString("N0");
			textconfirm.text = BData.GetStrings("ui_torture_start");
			imgConfirm.color = Color.red;

			textTortureDesc.text = BData.GetStrings("ui_torture_start_desc").Replace("[V1]", BData.GetUnit(GC.GetPlayerPrisoner(data.uPrisonerID).sID).strName);
			imgConfirm.color = new Color(0.5882353f, 0.007843138f, 0.007843138f);
			imgPrisoner.color = Color.white;

			imgEffect.sprite = GC.GetExperienceTorture(sID, nEffectID) ? ResourceMgr.GetEtcSprite("tl_" + nEffectID) : ResourceMgr.GetEtcSprite("tl_0");

			goCalender.SetActive(true);
			fDefMentalPer = GC.GetPlayerPrisoner(data.uPrisonerID).fMentalPer;
		}
		else
		{
			textPopupTitle.text = BData.GetStrings("ui_torture_end");
			goCalender.SetActive(false);
			textconfirm.text = BData.GetStrings("ui_torture_end");
			textTortureDesc.text = BData.GetTortureEffectDesc(GC.GetPlayerPrisoner(data.uPrisonerID).sID, data.eTortureKey);
			imgConfirm.color = new Color(0.21176471f, 0.6039216f, 0.27058825f);
			imgPrisoner.color = Color.red;
			// After the torture the specific effect sprite is always shown, whether or not it was
			// experienced before.
			imgEffect.sprite = ResourceMgr.GetEtcSprite("tl_" + nEffectID);
			imgPrisonerMentalBG.color = Color.red;

			fDefMentalPer = GC.GetPlayerPrisoner(data.uPrisonerID).fMentalPer;

			GC.EndTorture(data);
		}

		// In start mode this equals fDefMentalPer, so the bar has nothing to animate.
		fCalcMentalPer = GC.GetPlayerPrisoner(data.uPrisonerID).fMentalPer;

		// The bar starts at the old value, and AtkTortureMonster lowers it toward fCalcMentalPer.
		imgPrisonerMental.fillAmount = fDefMentalPer;

		// The back button exists only before installation; the end popup is dismissed through
		// Confirm.
		goBack.SetActive(bStart);
		goSelect.SetActive(!bAnimation);

		if (bAnimation) {
			StartEndAnimation(GC.GetPlayerMonster(data.uTortureMonsterID).sID);
		}
	}

	/// <summary>
	/// 고문 설치 작업 
	/// </summary>
	/// <param name="data"></param>
	public void InitStart(PlayerTortureData data)
	{
		Init(true, data);
	}


	/// <summary>
	/// 고문 완료 작업 UI
	/// </summary>
	/// <param name="data"></param>
	public void InitEnd(PlayerTortureData data)
	{
		Init(false, data, true);
	}

	/// <summary>
	/// Stops any running copy before starting, so repeated calls never leave two animations driving
	/// the same images; both play three motions.
	/// </summary>
	public void StartEndAnimation(short sTortureMonsterID) {
		if (crAtk != null) StopCoroutine(crAtk);
		crAtk = StartCoroutine(AtkTortureMonster(sTortureMonsterID, 3));

		if (crHitPrisoner != null) StopCoroutine(crHitPrisoner);
		crHitPrisoner = StartCoroutine(HitPrisoner(3));
		goSelect.SetActive(true);
	}

	public void Confirm()
	{
		// 설치
		if (bStart)
		{
			data.nStartDay = GC.nRefDay;
			// End day is the install day plus the tool's duration, e.g. nRefDay 5 and a 3-day tool
			// give nEndDay 8.
			data.nEndDay = (ObscuredInt)((int)data.nStartDay + BData.GetTortureToolData(data.eTortureKey).nDay);

			// If GC does not add the torture, the popup stays open and the defence page is not
			// refreshed.
			bool bAdd = GC.CreateNewPlayerTorture(data);

			if (bAdd) {
				if (pageDefence.obj != null) {
					pageDefence.obj.RefreshDungeon(false);
					pageDefence.obj.NextScene(true);
				}
				UIMgr.RemoveTop();
			}
		}
		// 완료
		else
		{
			// Stops the animations of the entry being dismissed.
			if (crAtk != null) StopCoroutine(crAtk);
			if (crHitPrisoner != null) StopCoroutine(crHitPrisoner);
			GC.dictCompleteTorture.Remove(dataCopy.uID);

			// 추가로 더 남아 있으면 다음으로 넘기고 아니면 창을 닫는다.
			if (GC.dictCompleteTorture.Count > 0) {
				// The next entry is whichever value the dictionary enumerates first; InitEnd runs
				// Init again, which also ends that torture in GC.
				InitEnd(new List<PlayerTortureData>(GC.dictCompleteTorture.Values)[0]);
			} else {
				UIMgr.RemoveTop();
			}
		}
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}

	/// <summary>
	/// Each motion: over 0.25 s of unscaled time (rate 4 per second) the monster slides up to 20
	/// units left with cubic ease-in, then shows its attack sprite for 0.5 s and snaps back to
	/// idle.
	/// </summary>
	IEnumerator AtkTortureMonster(short sID, int nMotionCnt) {
		float fTime = 0;
		Sprite spAtk = BData.GetUnit(sID).imgAtk;
		Sprite spIdle = BData.GetUnit(sID).imgIdle;
		Vector2 vDefPosition = imgTortureMonster.rectTransform.anchoredPosition;

		int nCnt = 0;
		float fRate = 0;

		// 몬스터의 고문 한번 시행 당 감소되는 멘탈량을 미리 계산해 둔다.
		float fDifMental = fDefMentalPer - fCalcMentalPer;
		// Each hit removes 0.1 * nMotionCnt of the total drop; with 3 motions, 0.8 before and 0.5
		// after give a 0.09 step, so the bar reads 0.71, 0.62, 0.53 and is set to 0.5 after the
		// loop.
		float fReduceMental = fDifMental * nMotionCnt * 0.1f;

		float fRemainMental = fDefMentalPer;

		while (true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 4f, 1f);
			fRate = Easing.Cubic.In(fTime);
			imgTortureMonster.rectTransform.anchoredPosition = new Vector2(vDefPosition.x - 20f * fRate, vDefPosition.y);

			// Exact comparison works because Mathf.Min clamps fTime to exactly 1.
			if (fTime == 1f) {
				imgTortureMonster.sprite = spAtk;
				fTime = 0f;

				fRemainMental -= fReduceMental;     // 고문 몬스터 공격 스타일로 바뀔때 감소
				imgPrisonerMental.fillAmount = fRemainMental;

				yield return new WaitForSeconds(0.5f);
				imgTortureMonster.rectTransform.anchoredPosition = vDefPosition;
				imgTortureMonster.sprite = spIdle;
				nCnt++;

				if (nMotionCnt <= nCnt) {
					break;
				}
			}
			yield return null;
		}
		imgPrisonerMental.fillAmount = fCalcMentalPer;
	}

	/// <summary>
	/// nCnt counts each time the shake countdown is spent, including the first frame; the loop
	/// exits on the count after nMotionCnt, so nMotionCnt shakes play, each preceded by a 0.25 s
	/// white flash.
	/// </summary>
	IEnumerator HitPrisoner(int nMotionCnt) {
		Vector3 voriginPosition = imgPrisoner.rectTransform.anchoredPosition;

		int nCnt = 0;
		shake_intensity = 0;
		imgPrisoner.color = Color.red;

		while (true) {
			if (shake_intensity > 0) {
				// The offset size is fixed at coef_shake_intensity; shake_intensity only decides
				// how long the shake lasts.
				imgPrisoner.rectTransform.anchoredPosition = voriginPosition + UnityEngine.Random.insideUnitSphere * coef_shake_intensity;
				shake_intensity -= shake_decay;
			} else {
				imgPrisoner.rectTransform.anchoredPosition = voriginPosition;
				nCnt++;
				if (nMotionCnt < nCnt) break;
				imgPrisoner.color = Color.white;
				shake_intensity = coef_shake_intensity;
				yield return new WaitForSeconds(0.25f);
				imgPrisoner.color = Color.red;
			}
			yield return null;
		}
	}
}
