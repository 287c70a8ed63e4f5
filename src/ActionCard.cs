/*
 * Pooled UI card that shows one action or command, sends its command to the defence page when
 * clicked, and can play a rise-and-grow animation when chosen. InitActionCard fills in the data,
 * resets the transform and activates the object, so it must run before the card is shown or
 * clicked. For tree action cards, OnClick works out which side of the screen the card is on and
 * passes that to the page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CALMENO;

public class ActionCard : FontMgr {
	public Image imgActionBg;
	public Text txtActionName;
	public RectTransform rtTransform;

    public GameObject descFrame;
    public Text descText;

    public CardCmd eCardCmd; 
	public ActionData dataAction;

	public int nActionCardIdxX;
	public int nActionCardIdxY;
	public int actionCardLoc;

	public ActionCard InitActionCard(CardCmd _eCardCmd, ActionData _dataAction, int nStanX = -1, int _nActionCardIdxX = -1, int _nActionCardIdxY = -1, int loc = 1, bool bUnknown = false) {
		eCardCmd = _eCardCmd;
        // Without GC.bHaveAlter, a dark dealer action is swapped for the general battle action
        // before it is stored, so both the visuals and later clicks use the substitute.
        if(_dataAction.eKey == TaskKey.eDarkDealer && GC.bHaveAlter == false) {
            _dataAction = BData.GetAction(TaskKey.eGeneralBattle);
        }
		dataAction = _dataAction;
		nActionCardIdxX = _nActionCardIdxX;
		nActionCardIdxY = _nActionCardIdxY;
		actionCardLoc = loc;

		// Resetting scale and position clears leftovers from the card's previous use, such as the
		// enlarged scale left by ActionSelectAni.
		rtTransform.localScale = Vector2.one;
		rtTransform.localPosition = Vector3.zero;

		RefreshActionCard(_dataAction, bUnknown);
        
		// Only the three dark dealer sub-commands show the description frame; the null checks let
		// prefabs without those objects still work.
		if (_eCardCmd == CardCmd.eConsciousness || _eCardCmd == CardCmd.eDecadence || _eCardCmd == CardCmd.eSacrifice) {
            if(descFrame != null) {
                descFrame.SetActive(true);
            }
            if(descText != null) {
                descText.text = dataAction.strDesc;
            }
		} else {
            if(descFrame != null) {
                descFrame.SetActive(false);
            }
        }
		
		if(_eCardCmd == CardCmd.eAction) {
			// Cards spread out horizontally around the standard column: x = (nStanX - column) *
			// width * 1.2, so nStanX 2, column 3 and width 100 give x = -120.
			rtTransform.anchoredPosition = new Vector2((nStanX - _nActionCardIdxX) * rtTransform.sizeDelta.x * 1.2f, 0f);
		}
		FontConvert();
		gameObject.SetActive(true);
		return this;
	}

	private void RefreshActionCard(ActionData dataAction, bool bUnknown) {
		if(bUnknown == false) {
			imgActionBg.sprite = dataAction.sprite;
			txtActionName.text = dataAction.strName;
		} else {
			imgActionBg.sprite = ResourceMgr.GetEtcSprite("Action_eUnknown");
			txtActionName.text = "???";
		}
	}

	public void OnClick() {
		switch(eCardCmd) {
			case CardCmd.eSacrifice:
				pageDefence.obj.SettingUI(UIActionType.eDarkDealerSub);
				pageDefence.obj.InitDarkDealer(CardCmd.ePrisonerSacrifice);
				break;
			case CardCmd.eDecadence:
				pageDefence.obj.SettingUI(UIActionType.eDarkDealerSub);
				pageDefence.obj.InitDarkDealer(CardCmd.ePrisonerDeca);
				break;
			case CardCmd.eConsciousness:
				pageDefence.obj.SettingUI(UIActionType.eDarkDealerSub);
				pageDefence.obj.InitDarkDealer(CardCmd.eMonConsciousness);
				break;
			case CardCmd.eRest:
				// The prompt shows 30% of the calculated HP, formatted with N0 and coloured green;
				// fCalcHP 1000 shows as 300.
				UIMgr.SetYesOrNo("Rest", BData.GetStrings("UI0075").Replace("[1]", "<color='#00ff00'>" + (GC.statMW.fCalcHP * 0.3f).ToString("N0") + "</color>"), false);
				break;
			case CardCmd.eRoomUpgrade:
				pageDefence.obj.SettingUI(UIActionType.eRoomUpgrade, true, BData.GetStrings("UI0203"));
				break;
			case CardCmd.eMonUpgrade:
				pageDefence.obj.SettingUI(UIActionType.eViewCardList);
				pageDefence.obj.InitPlayerCardList(CardCmd.eMonUpgrade);
				break;
			case CardCmd.eAction:
                if(pageDefence.obj.tooltip != null) {
                    pageDefence.obj.tooltip.gameObject.SetActive(false);
                }
                pageDefence.obj.eCardSelectCmd = eCardCmd;
                // While the top menu flag is set, no selection happens, though the command is
                // still recorded and the sound still plays.
                if(!pageDefence.obj.bTopActionCardMenu)
                {
                    Vector2 ScreenPos = RectTransformUtility.WorldToScreenPoint(UnityEngine.Camera.main, transform.position);
                    // Side from the card's screen position through the main camera: left half
                    // gives 2, exact centre 1, right half 0.
                    int loc;
                    if (ScreenPos.x < Screen.width * 0.5f)
                        loc = 2;
                    else if (ScreenPos.x == Screen.width * 0.5f)
                        loc = 1;
                    else
                        loc = 0;
                    pageDefence.obj.selectActionTree(dataAction.eKey, nActionCardIdxX, nActionCardIdxY, loc);
                    gameObject.SetActive(false);
                }
				break;
			case CardCmd.eRoomExchange:
				pageDefence.obj.SettingUI(UIActionType.eRoomExchange);
                pageDefence.obj.dictSelectRoomExchange.Clear();
                pageDefence.obj.RefreshRoomExchange();
				break;
			case CardCmd.eReadBook:
				PopupBook pb = UIMgr.AddPage("PopupBook") as PopupBook;
                pb.Init(true);
                break;
			case CardCmd.eTorture:
				pageDefence.obj.SettingUI(UIActionType.eTorture);
				break;
		}
		// The sound plays for every command, including ones with no case above.
		UIMgr.PlaySoundOneShot("DropBones01_selectCard");
	}

	Coroutine cr;
	public void StartActionCardSelectAni() {
		if(cr != null) {
			StopCoroutine(cr);
		}
		cr = StartCoroutine(ActionSelectAni());
	}

	IEnumerator ActionSelectAni() {

        float fTime = 0f;
        // The particle appears where the card was, then the card jumps to y = -500. Each phase
        // takes about one second of unscaled time: a Back.Out rise to 0, then Exponential.Out
        // growth from scale 1 to 5.
        pageDefence.obj.ShowUpgradeParticle(rtTransform.anchoredPosition);
		rtTransform.anchoredPosition = new Vector2(0f, -500f);
		rtTransform.localScale = Vector3.one;

        while(fTime < 1f) {
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
			rtTransform.anchoredPosition = new Vector2(0f, -500f + 500f * Easing.Back.Out(fTime));
			yield return null;
		}

		fTime = 0f;
		while(fTime < 1f) {
			fTime = Mathf.Min(1f, fTime + Time.unscaledDeltaTime);
			rtTransform.localScale = Vector2.one * (1f + 4f * Easing.Exponential.Out(fTime));
			yield return null;
		}
	}
}
