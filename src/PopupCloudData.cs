/*
 * Compares the save on the device with the cloud save and lets the player upload or download one.
 * SetState is a small state machine: it sets button availability, updates the cloud text and
 * starts the Google Play Games load or save. Some states pass straight on to another state. The
 * static obj gives other code access to the open instance. CloudSave and CloudLoad check the login
 * and account IDs first. CloudLoad replaces the current save, replays purchases found only on the
 * device, saves and reloads the title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CALMENO;

public class PopupCloudData : UIPage
{
    /// <summary>
    /// Set in Awake to the most recent instance, so other code can reach the open popup.
    /// </summary>
    public static PopupCloudData obj;

    public Text textAccount;
    public Text textCloudSaveBtn;
    public Text textCloudLoadBtn;
    public Text textDeviceTitle;
    public Text textDeviceData;
    public Text textCloudTitle;
    public Text textCloudData;
    public Text textPreload;

    public Button btnCloudSave;
    public Button btnCloudLoad;
    public Button btnPreload;

    public enum State { ePrepare = -1, eCloudLoading, eCloudLoadFailed, eCloudLoadReady, eCloudSaving, eCloudSaveFailed }
    public State eState = State.ePrepare;


    protected override void Awake()
    {
        base.Awake();
        obj = this;
        textDeviceTitle.text = BData.GetStrings("UI0283");
        textCloudTitle.text = BData.GetStrings("UI0284");
        textCloudSaveBtn.text = BData.GetStrings("UI0273");
        textCloudLoadBtn.text = BData.GetStrings("UI0274");
        textPreload.text = "加载";
    }

    protected override void Start()
    {
        base.Start();

        SetState(State.ePrepare);
        textAccount.gameObject.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClose();
        }
    }

    public void SetState(State _eState)
    {
        eState = _eState;
        // Load is possible only once cloud data is ready. Save is also allowed after a failed
        // load, so a player with no cloud copy can still upload.
        btnCloudLoad.interactable = eState == State.eCloudLoadReady;
        btnCloudSave.interactable = eState == State.eCloudLoadFailed || eState == State.eCloudLoadReady;
        btnPreload.gameObject.SetActive(eState == State.ePrepare);
        // Each nested SetState call runs after the outer call has set the buttons, so the buttons
        // end up matching the last state reached. The chains end: ePrepare goes to eCloudLoading,
        // and eCloudSaveFailed goes to eCloudLoadReady, which can go to eCloudLoadFailed.
        switch(eState)
        {
            case State.ePrepare:
                textDeviceData.text = GetSaveDescription(GC.current);
                textCloudData.text = string.Empty;
                SetState(State.eCloudLoading);
                break;

            case State.eCloudLoading:
                // When the player is not logged in, only a message is shown. The state stays
                // eCloudLoading, and both the load and save buttons stay disabled.
                if (GPGSMgr.isLogin == false)
                {
                    UIMgr.SetMsg(BData.GetStrings("UI0282"), true, false, string.Empty);
                    return;
                }
                textCloudData.text = BData.GetStrings("UI0276");
                GPGSMgr.single.CloudLoad();
                break;

            case State.eCloudLoadFailed:
                textCloudData.text = BData.GetStrings("UI0275");
                break;

            case State.eCloudLoadReady:
                // A ready state with no cloud data is treated as a failed load.
                if (SaveManager.cloudData != null)
                {
                    textCloudData.text = GetSaveDescription(SaveManager.cloudData);
                }
                else
                {
                    SetState(State.eCloudLoadFailed);
                }
                break;

            case State.eCloudSaving:
                textCloudData.text = BData.GetStrings("UI0279");
                GPGSMgr.single.CloudSave();

                break;

            case State.eCloudSaveFailed:
                SetState(State.eCloudLoadReady);
                break;
        }
    }

    public void Preload()
    {
        // Acts only while the state is still ePrepare.
        if (eState != State.ePrepare)
            return;
        SetState(State.eCloudLoading);
    }

    public void CloudSave()
    {
        if (GPGSMgr.isLogin)
        {
            // Uploading is allowed only when the logged-in ID equals the account ID stored in the
            // current save. On a mismatch, both IDs are shown and SaveUserID is called instead.
            if (string.Equals(GPGSMgr.strUserID, (string)GC.current.strAccountID))
                SetState(State.eCloudSaving);
            else
            {
                UIMgr.SetMsg(BData.GetStrings("ui_error_wrong_account") + "\n*Login ID : "+ GPGSMgr.strUserID + "\n*Save ID : " + (string)GC.current.strAccountID + ")", true, false, string.Empty);
                GPGSMgr.single.SaveUserID();
            }
        }
        else
        {
            UIMgr.SetMsg(BData.GetStrings("UI0282"), true, false, string.Empty);
        }
    }

    public void CloudLoad()
    {
        if (SaveManager.cloudData == null)
            return;
        if (GPGSMgr.isLogin == false)
        {
            UIMgr.SetMsg(BData.GetStrings("UI0282"), true, false, string.Empty);
            return;
        }

        // 구매한 기기인지 체크
        var listChecks = new List<ShopID>();
        // Collects the shop IDs the device save has and the cloud save lacks. The scan runs only
        // when the device save has strictly more shop entries than the cloud save.
        if (GC.current.dictShop.Count > SaveManager.cloudData.dictShop.Count)
        {
            var listEmptyShopID = new List<ShopID>();
            listEmptyShopID.AddRange(GC.current.dictShop.Keys);
            for(int i = 0; i < listEmptyShopID.Count; i++)
            {
                if (SaveManager.cloudData.dictShop.ContainsKey(listEmptyShopID[i]) == false)
                {
                    listChecks.Add(listEmptyShopID[i]);
                }
            }
        }


        // The load is refused when the cloud save's account ID passes CheckUserID but differs from
        // the logged-in ID.
        if (GPGSMgr.single.CheckUserID((string)SaveManager.cloudData.strAccountID) && string.Equals((string)SaveManager.cloudData.strAccountID, GPGSMgr.strUserID) == false)
        {
            UIMgr.SetMsg(BData.GetStrings("ui_error_wrong_account"), true, false, string.Empty);
        }
        else
        {
            // From here on, the cloud save is the current save. The following checks and the
            // purchase replay work on it.
            GC.current = SaveManager.cloudData;
            GPGSMgr.single.SaveUserID();

            SaveManager.CheckCurrentSaveData();
            
            // For players who are not VIP, and whose new account ID passes CheckUserID, each shop
            // ID found only on the device is sent to Purchaser.RealProcess again.
            if (GC.isVIP == false && GPGSMgr.single.CheckUserID((string)GC.current.strAccountID) == true)
            {
                for (int i = 0; i < listChecks.Count; i++)
                {
                    Purchaser.single.RealProcess(Purchaser.single.GetIDFromShopID(listChecks[i]), false);
                }
            }
            SaveManager.PlayerDataSave();
            // The save is written before the scene reload back to the title.
            UIMgr.ChangeScene("1_Title", 1f, 1f, Color.black);
        }
    }
    
    public void OnClose()
    {
        UIMgr.RemoveTop();
    }

    /// <summary>
    /// Builds the summary text for one save. Missing rebirth values count as 0, and the stored
    /// level is shown plus one. For example, level 0 with 250 of 1000 needed exp reads "1 (25%)". A
    /// line with the unit name and day is added only for an active save whose unit data exists and
    /// has HP above 0.
    /// </summary>
    public string GetSaveDescription(SaveData data)
    {
        string strDescription = string.Empty;
        int nRebirthLv = 0;
        long nRebirthExp = 0;
        if (data.dictIntValues.ContainsKey(ValueKey.eUserRebirthLv))
            nRebirthLv = (int)data.dictIntValues[ValueKey.eUserRebirthLv];
        if (data.dictLongValues.ContainsKey(ValueKey.eUserRebirthExp))
            nRebirthExp = (long)data.dictLongValues[ValueKey.eUserRebirthExp];
        float fRebirthExpRate = (float)nRebirthExp / (float)GC.CalcNeedExpUserRebirth(nRebirthLv);
        strDescription += BData.GetStrings("UI0123") + " : " + (nRebirthLv + 1).ToString() + " (" + fRebirthExpRate.ToString("P0") + ")";

        if (data.bActive)
        {
            if (data.dataMW != null && (float)data.fMWHP > 0f)
            {
                strDescription += "\n\n";
                strDescription += BData.GetUnit(data.dataMW.sID).strName + " ~ D+" + data.nDay.ToString();
            }
        }
        return strDescription;
    }
}
