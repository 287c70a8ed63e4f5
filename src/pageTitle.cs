using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

/// <summary>
/// Base page of the title scene "1_Title": continue, a new run (lord, skin, difficulty, carry-over
/// and bans), challenges and the popups opened only from here. obj is set while the page is open.
/// </summary>
public class pageTitle : UIMgr
{
    public static pageTitle obj;

    /// <summary>
    /// What the edit panel opened by OnEdit changes.
    /// </summary>
    public enum State { eMonContainer, eMonSucc, eRoomContainer, eRoomSucc, eMonsterBan, eRelicBan, eRoomBan }

    public Image imgAttendBell;
    public string strVersion;
    public Text textVersion;
    public Text textMaseog;

    public GameObject goContinue;
    public Text textContinue;
    public GameObject goNewGame;

    [Header("New Game")]
    public GameObject goNewGameMenu;
    public Text textMWName;
    public Text textMWDesc;
    public Text textSkinName;
    public Text textSkinPrice;
    public Button btnSkinBuy;
    public Text textLv;
    public List<ScrollItemMawang> listMawang;
    public List<ScrollItemMawang> listSkin;
    public List<ScrollItemLvPick> listLvPick;
    public List<ScrollItemPower> listPower;
    public List<ScrollItemWorld> listWorld;

    [Header("Edit")]
    public GameObject goEdit;
    public Text textEditCnt;
    public List<ScrollItemSuccPlayerMon> listEditMon;
    public List<ScrollItemSuccPlayerRoom> listEditRoom;
    public List<DicItem> listEditBan;

    MawangKey eSeleMawang = MawangKey.eNone;
    UnitSkinKey eSeleSkin = UnitSkinKey.eNone;
    int nSeleLv = 0;

    State eEditState;
    List<PlayerMonsterData> listEditMonData = new List<PlayerMonsterData>();
    List<PlayerAreaData> listEditRoomData = new List<PlayerAreaData>();

    protected override void Awake()
    {
        base.Awake();
        obj = this;

        // The save is loaded before anything reads GC.current; the tables built from it follow.
        SaveManager.PlayerDataLoad();
        SaveManager.OptionDataLoad();
        // The sign-in at the start wrote its account into the save this load replaced.
        if (GPGSMgr.isLogin)
            GPGSMgr.single.SaveUserID();
        GC.RefreshRebirthStoreFactor();
        BData.ResetMWUnlockItem();
        BData.RefreshGameData();
        GC.RefreshMWRebirth();

        strVersion = typeof(pageTitle).Assembly.GetName().Version.ToString();
        textVersion.text = strVersion;

        goNewGameMenu.SetActive(false);
        goEdit.SetActive(false);

        // The last lord and difficulty are offered again when they are still open.
        eSeleMawang = isUnlockMawang(GC.current.eMawang) ? GC.current.eMawang : MawangKey.eNone;
        foreach (MawangData data in BData.dictMawang.Values)
        {
            if (eSeleMawang == MawangKey.eNone && isUnlockMawang(data.eID))
                eSeleMawang = data.eID;
        }
        if (eSeleMawang != MawangKey.eNone)
            eSeleSkin = BData.GetMawang(eSeleMawang).eDefSkinKey;
        // Between runs the save's lord is the chosen one (ScrollItemLvPick reads its rebirth level).
        if (!GC.current.bActive)
            GC.current.eMawang = eSeleMawang;
        nSeleLv = Mathf.Min(GC.nDifficult, GC.nClearDiff);

        InitState();
    }

    /// <summary>
    /// Back on top after a popup (attendance, cloud, store): shows what it changed.
    /// </summary>
    public override void Focused()
    {
        InitState();
    }

    /// <summary>
    /// Refreshes everything the title shows; runs after store purchases and unlocks.
    /// </summary>
    public void InitState()
    {
        goContinue.SetActive(GC.current.bActive);
        goNewGame.SetActive(!GC.current.bActive);
        if (GC.current.bActive)
            textContinue.text = BData.GetUnit(GC.current.dataMW.sID).strName + " ~ D+" + GC.nDay.ToString("N0");

        // As the tree's goAttend, plus the first check-in, which is due at once.
        int nAttend = GC.current.listAttend.Count;
        imgAttendBell.gameObject.SetActive(nAttend < 14 && (nAttend == 0
            || GC.dateServerTime >= GC.GetNextAttendDateTime(GC.ConvertStringToDateTime((string)GC.current.listAttend[nAttend - 1]))));

        RefreshMW();
    }

    /// <summary>
    /// The maseog balance, the lord rows with their skins, then what depends on the chosen lord.
    /// </summary>
    public void RefreshMW()
    {
        textMaseog.text = GC.uMaseog.ToString("N0");
        HideItems(listMawang);
        foreach (MawangData data in BData.dictMawang.Values)
        {
            NextItem(listMawang).InitItem(data.eID, !isUnlockMawang(data.eID), data.eID == eSeleMawang ? eSeleSkin : data.eDefSkinKey);
        }

        HideItems(listSkin);
        HideItems(listPower);
        HideItems(listLvPick);
        HideItems(listWorld);
        if (eSeleMawang == MawangKey.eNone)
            return;

        MawangData md = BData.GetMawang(eSeleMawang);
        textMWName.text = md.strName;
        textMWDesc.text = md.strDesc;

        for (int i = 0; i < md.listSkin.Count; i++)
        {
            NextItem(listSkin).InitItem(eSeleMawang, !isOwnSkin(md.listSkin[i]), md.listSkin[i]);
        }

        textSkinName.text = BData.GetUnitSkinData(eSeleSkin).strName;
        bool bSale = !isOwnSkin(eSeleSkin) && isSaleSkin(eSeleSkin);
        textSkinPrice.text = bSale ? BData.GetSkinPrice(eSeleSkin).ToString("N0") : string.Empty;
        btnSkinBuy.interactable = bSale && GC.uMaseog >= BData.GetSkinPrice(eSeleSkin);

        // Powers below their level for this lord's rebirth level are shown locked.
        for (int i = 0; i < md.listPower.Count; i++)
        {
            NextItem(listPower).InitItem(md.listPower[i], GC.GetMWRebirthData(eSeleMawang).nRebirthLv < BData.GetPower(md.listPower[i]).nMinLevel);
        }

        // Difficulties are open up to the one unlocked by clearing the last (eClearDifficult).
        List<int> listLv = new List<int>(BData.dictDifficult.Keys);
        listLv.Sort();
        for (int i = 0; i < listLv.Count; i++)
        {
            if (listLv[i] > GC.nClearDiff)
                continue;
            NextItem(listLvPick).InitPick(listLv[i], GC.GetDifficultName(listLv[i]), BData.GetDifficultData(listLv[i]).strDesc);
        }
        textLv.text = GC.GetDifficultName(nSeleLv);

        // Worlds never met stay blind.
        foreach (WorldData data in BData.dictWorld.Values)
        {
            if (data.eKey != WorldKey.eNone)
                NextItem(listWorld).Init(data.eKey, !GC.current.dictLogWorld.ContainsKey(data.eKey));
        }
    }

    bool isUnlockMawang(MawangKey eKey)
    {
        return BData.dictMawang.ContainsKey(eKey) && BData.listUnlockMawang.Contains(BData.GetUnit(BData.GetMawang(eKey).sMonID));
    }

    bool isOwnSkin(UnitSkinKey eKey)
    {
        return eKey == BData.GetMawang(eSeleMawang).eDefSkinKey || GC.current.listUnlockUnitSkin.Contains(eKey);
    }

    bool isSaleSkin(UnitSkinKey eKey)
    {
        return BData.GetMawang(eSeleMawang).listSaleSkin.Contains(eKey) && BData.GetRebirthStoreSkinIitem(eKey) != ValueKey.eNone;
    }

    /// <summary>
    /// A skin not owned is only viewed; the run starts with the default skin then.
    /// </summary>
    UnitSkinKey eStartSkin
    {
        get { return isOwnSkin(eSeleSkin) ? eSeleSkin : BData.GetMawang(eSeleMawang).eDefSkinKey; }
    }

    public void OnNewGameMenu()
    {
        if (GC.current.bActive || eSeleMawang == MawangKey.eNone)
            return;
        goNewGameMenu.SetActive(true);
    }

    public void OnCloseNewGameMenu()
    {
        goNewGameMenu.SetActive(false);
    }

    public void SelectMawang(MawangKey eKey)
    {
        if (GC.current.bActive || !isUnlockMawang(eKey))
            return;
        eSeleMawang = eKey;
        GC.current.eMawang = eKey;
        eSeleSkin = BData.GetMawang(eKey).eDefSkinKey;
        RefreshMW();
    }

    public void SelectSkin(UnitSkinKey eKey)
    {
        if (!BData.GetMawang(eSeleMawang).listSkin.Contains(eKey))
            return;
        eSeleSkin = eKey;
        RefreshMW();
    }

    /// <summary>
    /// Buys the viewed skin for maseog, checked as the store checks a pack's cost.
    /// </summary>
    public void BuySkin()
    {
        if (isOwnSkin(eSeleSkin) || !isSaleSkin(eSeleSkin))
            return;
        if (GC.uMaseog < BData.GetSkinPrice(eSeleSkin))
            return;
        GC.BuyUnitSkin(eSeleSkin);
    }

    public void SelectLevel(int nLv)
    {
        if (!BData.dictDifficult.ContainsKey(nLv) || nLv > GC.nClearDiff)
            return;
        nSeleLv = nLv;
        textLv.text = GC.GetDifficultName(nSeleLv);
    }

    /// <summary>
    /// Opens PopupBattleConfirm with a row for each carry-over and ban the store has opened.
    /// </summary>
    public void OnBattleConfirm()
    {
        if (GC.current.bActive || eSeleMawang == MawangKey.eNone)
            return;
        PopupBattleConfirm popup = UIMgr.AddPage("PopupBattleConfirm") as PopupBattleConfirm;
        if (GC.nMaxMonsterContainer > 0) popup.Init("MonContainer", GC.nMaxMonsterContainer, GC.listSaveMonster.Count);
        if (GC.nMaxSuccessionMon > 0) popup.Init("SuccMon", GC.nMaxSuccessionMon, GC.listSuccMonster.Count);
        if (GC.nMaxRoomContainer > 0) popup.Init("RoomContainer", GC.nMaxRoomContainer, GC.listSaveRoom.Count);
        if (GC.nMaxSuccessionRoom > 0) popup.Init("SuccRoom", GC.nMaxSuccessionRoom, GC.listSuccRoom.Count);
        if (GC.nMaxBanMonster > 0) popup.Init("MonsterBan", GC.nMaxBanMonster, GC.current.listBanMonster.Count);
        if (GC.nMaxBanRelic > 0) popup.Init("RelicBan", GC.nMaxBanRelic, GC.current.listBanRelic.Count);
        if (GC.nMaxBanRoom > 0) popup.Init("RoomBan", GC.nMaxBanRoom, GC.current.listBanRoom.Count);
    }

    public void OnNewGame()
    {
        // A normal run is eNone, the mode OnClickDifficultMenu shows the difficulty for.
        GC.SetStartData(BattleMode.eNone, eSeleMawang, nSeleLv, eStartSkin);
        StartRun();
    }

    public void SelectChallenge(ChallengeBattleKey eKey, int nDiff)
    {
        GC.SetStartData(BattleMode.eChallenge, eSeleMawang, nSeleLv, eStartSkin, eKey, nDiff);
        StartRun();
    }

    /// <summary>
    /// A new run opens on its start options.
    /// </summary>
    void StartRun()
    {
        GC.eDungeonUIType = UIActionType.eStartOption;
        GC.bNewGame = true;
        GC.bLoadDefence = false;
        UIMgr.ChangeScene("2_Defence", 1f, 1f, Color.black);
    }

    /// <summary>
    /// The run resumes at its last action (pageDefence.StartAndTopBar.cs Start).
    /// </summary>
    public void OnContinue()
    {
        if (!GC.current.bActive)
            return;
        GC.eDungeonUIType = UIActionType.eActionCardTree;
        GC.bLoadDefence = false;
        UIMgr.ChangeScene("2_Defence", 1f, 1f, Color.black);
    }

    /// <summary>
    /// Opens the edit panel over the title; the preview row closes PopupBattleConfirm itself.
    /// </summary>
    public void OnEdit(State e)
    {
        eEditState = e;
        listEditMonData.Clear();
        listEditRoomData.Clear();

        // Candidates are the last run's monsters and rooms, kept until the next run starts, plus
        // those already kept or carried.
        if (!GC.current.bActive)
        {
            listEditMonData.AddRange(GC.GetPlayerMonsterList(true));
            foreach (PlayerAreaData data in GC.current.dictAreaBlueprint.Values)
            {
                if (data.eRoomID != RoomKey.eNone && data.eRoomID != RoomKey.eDarkRoad)
                    listEditRoomData.Add(data);
            }
        }
        foreach (PlayerMonsterData data in GC.current.dictSaveMonster.Keys)
        {
            if (!listEditMonData.Contains(data))
                listEditMonData.Add(data);
        }
        foreach (PlayerAreaData data in GC.current.dictSaveRoom.Keys)
        {
            if (!listEditRoomData.Contains(data))
                listEditRoomData.Add(data);
        }

        goEdit.SetActive(true);
        RefreshEdit();
    }

    /// <summary>
    /// Toggles row nIdx of the edit panel within the store's limit.
    /// </summary>
    public void SelectEdit(int nIdx)
    {
        switch (eEditState)
        {
            case State.eMonContainer:
            case State.eMonSucc:
                if (BData.GetUnit(listEditMonData[nIdx].sID).bInherit)
                    ToggleSave(GC.current.dictSaveMonster, listEditMonData[nIdx], eEditState == State.eMonSucc ? 1 : 0,
                        eEditState == State.eMonSucc ? GC.listSuccMonster.Count < GC.nMaxSuccessionMon : GC.listSaveMonster.Count < GC.nMaxMonsterContainer);
                break;
            case State.eRoomContainer:
            case State.eRoomSucc:
                if (BData.GetRoom(listEditRoomData[nIdx].eRoomID).bInherit)
                    ToggleSave(GC.current.dictSaveRoom, listEditRoomData[nIdx], eEditState == State.eRoomSucc ? 1 : 0,
                        eEditState == State.eRoomSucc ? GC.listSuccRoom.Count < GC.nMaxSuccessionRoom : GC.listSaveRoom.Count < GC.nMaxRoomContainer);
                break;
            case State.eMonsterBan:
                ToggleBan(GC.current.listBanMonster, listEditBan[nIdx].unitData.sID, GC.nMaxBanMonster);
                break;
            case State.eRelicBan:
                ToggleBan(GC.current.listBanRelic, listEditBan[nIdx].relicData.eKey, GC.nMaxBanRelic);
                break;
            case State.eRoomBan:
                ToggleBan(GC.current.listBanRoom, listEditBan[nIdx].roomData.eRoomKey, GC.nMaxBanRoom);
                break;
        }
        RefreshEdit();
    }

    /// <summary>
    /// Saves the choices and goes back to the confirm popup.
    /// </summary>
    public void OnCloseEdit()
    {
        goEdit.SetActive(false);
        SaveManager.PlayerDataSave();
        OnBattleConfirm();
    }

    void ToggleSave<T>(Dictionary<T, int> dict, T data, int nValue, bool bFree)
    {
        if (dict.ContainsKey(data) && dict[data] == nValue)
            dict.Remove(data);
        else if (bFree)
            dict[data] = nValue;
    }

    void ToggleBan<T>(List<T> list, T eKey, int nMax)
    {
        if (list.Contains(eKey))
            list.Remove(eKey);
        else if (list.Count < nMax)
            list.Add(eKey);
    }

    /// <summary>
    /// Row state as ScrollItemSucc* shows it: 1 carried over, 2 kept, 0 neither.
    /// </summary>
    int GetSaveState<T>(Dictionary<T, int> dict, T data)
    {
        if (!dict.ContainsKey(data))
            return 0;
        return dict[data] == 1 ? 1 : 2;
    }

    void RefreshEdit()
    {
        HideItems(listEditMon);
        HideItems(listEditRoom);
        HideItems(listEditBan);

        int nNow = 0;
        int nMax = 0;
        switch (eEditState)
        {
            case State.eMonContainer:
            case State.eMonSucc:
                for (int i = 0; i < listEditMonData.Count; i++)
                    NextItem(listEditMon).InitItem(listEditMonData[i], GetSaveState(GC.current.dictSaveMonster, listEditMonData[i]));
                nNow = eEditState == State.eMonSucc ? GC.listSuccMonster.Count : GC.listSaveMonster.Count;
                nMax = eEditState == State.eMonSucc ? GC.nMaxSuccessionMon : GC.nMaxMonsterContainer;
                break;
            case State.eRoomContainer:
            case State.eRoomSucc:
                for (int i = 0; i < listEditRoomData.Count; i++)
                    NextItem(listEditRoom).InitItem(listEditRoomData[i], GetSaveState(GC.current.dictSaveRoom, listEditRoomData[i]));
                nNow = eEditState == State.eRoomSucc ? GC.listSuccRoom.Count : GC.listSaveRoom.Count;
                nMax = eEditState == State.eRoomSucc ? GC.nMaxSuccessionRoom : GC.nMaxRoomContainer;
                break;
            case State.eMonsterBan:
                for (int i = 0; i < BData.listUnlockMonster.Count; i++)
                {
                    DicItem item = NextItem(listEditBan);
                    item.InitMonster(DicKinds.eMonster, BData.listUnlockMonster[i], false, true);
                    if (GC.current.listBanMonster.Contains(BData.listUnlockMonster[i].sID))
                        item.IsBan();
                }
                nNow = GC.current.listBanMonster.Count;
                nMax = GC.nMaxBanMonster;
                break;
            case State.eRelicBan:
                for (int i = 0; i < BData.listUnlockRelic.Count; i++)
                {
                    DicItem item = NextItem(listEditBan);
                    item.InitRelic(DicKinds.eRelic, BData.listUnlockRelic[i], false, true);
                    if (GC.current.listBanRelic.Contains(BData.listUnlockRelic[i].eKey))
                        item.IsBan();
                }
                nNow = GC.current.listBanRelic.Count;
                nMax = GC.nMaxBanRelic;
                break;
            case State.eRoomBan:
                for (int i = 0; i < BData.listUnlockRoom.Count; i++)
                {
                    DicItem item = NextItem(listEditBan);
                    item.InitRoom(DicKinds.eRoom, BData.listUnlockRoom[i], false, true);
                    if (GC.current.listBanRoom.Contains(BData.listUnlockRoom[i].eRoomKey))
                        item.IsBan();
                }
                nNow = GC.current.listBanRoom.Count;
                nMax = GC.nMaxBanRoom;
                break;
        }
        textEditCnt.text = nNow.ToString("N0") + "/" + nMax.ToString("N0");
    }

    /// <summary>
    /// Challenges start with the chosen lord, like a new run.
    /// </summary>
    public void OnChallenge(ChallengeBattleKey eKey)
    {
        if (GC.current.bActive || eSeleMawang == MawangKey.eNone)
            return;
        PopupChallengeBattle popup = UIMgr.AddPage("PopupChallengeBattle") as PopupChallengeBattle;
        popup.InitSelectChallenge(eKey);
    }

    public void OnRebirthStore()
    {
        UIMgr.AddPage("PopupRebirthStore");
    }

    public void OnCloudData()
    {
        UIMgr.AddPage("PopupCloudData");
    }

    public void OnAttend()
    {
        UIMgr.AddPage("PopupAttend");
    }

    public void OnDic()
    {
        UIMgr.AddPage("PopupDic");
    }

    public void OnOption()
    {
        UIMgr.AddPage("PopupOption");
    }

    /// <summary>
    /// Reports every quest step reached, once signed in.
    /// </summary>
    public void CallUploadQuest()
    {
        List<QuestType> listQuest = new List<QuestType>(GC.current.dictQuest.Keys);
        for (int i = 0; i < listQuest.Count; i++)
        {
            GPGSMgr.single.CheckAchievement(listQuest[i], GC.current.dictQuest[listQuest[i]]);
        }
    }
}
