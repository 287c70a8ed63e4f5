/*
 * Runs a rebirth store popup whose packs are grouped by category and shown through four pools of
 * reusable scroll cards. Awake groups the pack data by category, clamps stored buy counts to each
 * item's maximum and opens the eMaseog tab. Selecting a pack sets eSelectItem, which ItemBuy,
 * RealBuy, OnRealBuyProduct, RefreshUnlockList and SaveUnlockCard all read. An eMaseog pack is
 * paid for in place, seeds a random key and offers up to three cards to pick from. Other packs go
 * through a confirm panel before the shop ID purchase call.
 */
using System.Collections.Generic;
using CALMENO;
using UnityEngine;
using UnityEngine.UI;
using static CALMENO.ValueKey;

public class PopupRebirthStore : UIPage
{
    /// <summary>
    /// Assigned in Awake; SaveUnlockCard and Update call back through it rather than through this.
    /// </summary>
    public static PopupRebirthStore single;
    /// <summary>
    /// Remembered by SelectCategory so that RefreshList can rebuild the same tab after a purchase.
    /// </summary>
    public RebirthStoreCategory eSeleCategory;
    public bool bPurchased = false;

    /// <summary>
    /// Pack key chosen on the main list; eNone means nothing is selected. SelectCategory resets it,
    /// and the buy paths read it as the current pack.
    /// </summary>
    private ValueKey eSelectItem;
    public List<ScrollItemMaseogStore> listItem;
    public ScrollRect srStoreMain;

    // STORE 메인 카테고리
    public List<Image> listCategoryImg;
    public Text textCategory1, textCategory2, textCategory3, textCategory4;
    public Image imgCategoryPin1, imgCategoryPin2, imgCategoryPin3;

    public Text textMaseog;
    public Text textTitle;
    public Text textVersion;
    public Text textTotalOpenPack;

    public Text textBack, textBuy;
    public Button btnBuy;
    public GameObject goForbidden;
    public GameObject goSkinPack;
    public GameObject goOpenCounter;

    /// <summary>
    /// Pool accessor: returns the first inactive card, or clones listItem[0] under the same parent
    /// with zero local position and the same scale, and appends it. listItem must hold at least one
    /// entry. The caller's InitItem has to leave the returned card active, because otherwise the
    /// next access returns the same card again.
    /// </summary>
    private ScrollItemMaseogStore nextItem
    {
        get
        {
            for(int i = 0; i < listItem.Count; i++) {
                if(listItem[i].gameObject.activeSelf == false) {
                    return listItem[i];
                }
            }

            GameObject goItem = Instantiate(listItem[0].gameObject);
            goItem.transform.SetParent(listItem[0].transform.parent);
            goItem.transform.localPosition = new Vector2(0, 0);
            goItem.transform.localScale = listItem[0].transform.localScale;

            ScrollItemMaseogStore item = goItem.GetComponent<ScrollItemMaseogStore>();
            listItem.Add(item);
            return item;
        }
    }

    
    // PACK DETAIL
    [Header("Pack Detail")]
    public ScrollRect srPackDetail;

    /// <summary>
    /// Pack lists keyed by eCategory, built once in Awake. Each list keeps the enumeration order of
    /// BData.dictRebirthStorePack, except eSkinPack, which is reversed.
    /// </summary>
    private Dictionary<RebirthStoreCategory, List<RebirthStorePackData>> dictRebirthStore = new Dictionary<RebirthStoreCategory, List<RebirthStorePackData>>();
    /// <summary>
    /// Pack whose contents the detail panel shows. ShowPackDetail sets it and SelectDetailCategory
    /// reads it, so the detail tabs only work after a pack has been opened.
    /// </summary>
    private ValueKey eSelectPackKey;
    
    public GameObject goPackDetail;
    public RectTransform rtPackDetailTitle;
    public Text textDetailTitle;

    public Text textDetailCate1, textDetailCate2, textDetailCate3;
    public Image imgDetailCatePin1, imgDetailCatePin2, imgDetailCatePin3;
    public List<Image> listDetailCateImg;

    public List<ScrollItemRebirthStore> listDetailCards;
    /// <summary>
    /// Same pooling rule as nextItem, applied to the detail panel cards.
    /// </summary>
    private ScrollItemRebirthStore nextDetailItem
    {
        get
        {
            for(int i = 0; i < listDetailCards.Count; i++) {
                if(listDetailCards[i].gameObject.activeSelf == false) {
                    return listDetailCards[i];
                }
            }

            GameObject goItem = Instantiate(listDetailCards[0].gameObject);
            goItem.transform.SetParent(listDetailCards[0].transform.parent);
            goItem.transform.localPosition = new Vector2(0, 0);
            goItem.transform.localScale = listDetailCards[0].transform.localScale;

            ScrollItemRebirthStore item = goItem.GetComponent<ScrollItemRebirthStore>();
            listDetailCards.Add(item);
            return item;
        }
    }

    // SELECT CARD
    [Header("Select Card")]
    private ValueKey eSelectUnlock;
    /// <summary>
    /// Panel where the player picks one of the drawn cards after buying an eMaseog pack. The
    /// eSelectUnlock field above holds the pick and stays eNone until a card is clicked.
    /// </summary>
    public GameObject goUnlockCardSelect;
    public Text textSelectCardTitle;
    public List<ScrollItemRebirthStore> listSelectCard;
    public Button btnUnlockCardSelect;
    public Text textUnlockCard;
    /// <summary>
    /// Same pooling rule as nextItem, applied to the unlock choice cards.
    /// </summary>
    private ScrollItemRebirthStore nextUnlockItem
    {
        get
        {
            for(int i = 0; i < listSelectCard.Count; i++) {
                if(listSelectCard[i].gameObject.activeSelf == false) {
                    return listSelectCard[i];
                }
            }

            GameObject goItem = Instantiate(listSelectCard[0].gameObject);
            goItem.transform.SetParent(listSelectCard[0].transform.parent);
            goItem.transform.localPosition = new Vector2(0, 0);
            goItem.transform.localScale = listSelectCard[0].transform.localScale;

            ScrollItemRebirthStore item = goItem.GetComponent<ScrollItemRebirthStore>();
            listSelectCard.Add(item);
            return item;
        }
    }

    // BUY CONFIRM
    [Header("BuyConfirmPanel")]
    public GameObject goBuyConfirmPanel;
    public Text textBuyConfirmTitle, textBuyCancel, textBuyConfirm;
    public ScrollRect srBuyConfirm;
    public List<ScrollItemRebirthStore> listConfirmCard;
    /// <summary>
    /// Same pooling rule as nextItem, applied to the buy confirm cards.
    /// </summary>
    private ScrollItemRebirthStore nextConfirmItem
    {
        get
        {
            for(int i = 0; i < listConfirmCard.Count; i++) {
                if(listConfirmCard[i].gameObject.activeSelf == false) {
                    return listConfirmCard[i];
                }
            }

            GameObject goItem = Instantiate(listConfirmCard[0].gameObject);
            goItem.transform.SetParent(listConfirmCard[0].transform.parent);
            goItem.transform.localPosition = new Vector2(0, 0);
            goItem.transform.localScale = listConfirmCard[0].transform.localScale;

            ScrollItemRebirthStore item = goItem.GetComponent<ScrollItemRebirthStore>();
            listConfirmCard.Add(item);
            return item;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Set before SelectCategoryMaseog runs below, because later code reaches the page through
        // single.
        single = this;
        
        // 버튼 글자 초기화.
        textVersion.text = pageTitle.obj.strVersion;
        textCategory1.text = BData.GetStrings("UI0230"); // 마세오 구입
        textCategory2.text = BData.GetStrings("UI0271"); // 금지 구입
        textCategory3.text = BData.GetStrings("ui_skin");
        textTitle.text = BData.GetStrings("UI0216");      // 보상 상점
        textMaseog.text = GC.uMaseog.ToString("N0");
        textBack.text = BData.GetStrings("UI0203");       // 뒤로가기
        
        textBuy.text = BData.GetStrings("UI0064");        // 구매

        btnBuy.interactable = false;

        textDetailCate1.text = BData.GetStrings("UI0213");
        textDetailCate2.text = BData.GetStrings("UI0214");
        textDetailCate3.text = BData.GetStrings("UI0217");
        
        textSelectCardTitle.text = BData.GetStrings("UI0255");
        textUnlockCard.text = BData.GetStrings("UI0130");
        
        textBuyConfirm.text = BData.GetStrings("UI0064");
        textBuyCancel.text = BData.GetStrings("UI0025");

        btnUnlockCardSelect.interactable = false;

        goPackDetail.SetActive(false);
        goUnlockCardSelect.SetActive(false);
        
        bPurchased = false;
        
        // Groups every pack by its eCategory; a category's list is created the first time that
        // category appears.
        List<RebirthStorePackData> listPack = new List<RebirthStorePackData>(BData.dictRebirthStorePack.Values);
        for(int i = 0; i < listPack.Count; i++) {
            List<RebirthStorePackData> listData;
            if(dictRebirthStore.ContainsKey(listPack[i].eCategory) == true) {
                listData = dictRebirthStore[listPack[i].eCategory];
            } else {
                listData = new List<RebirthStorePackData>();
                dictRebirthStore.Add(listPack[i].eCategory, listData);
            }

            listData.Add(listPack[i]);
            dictRebirthStore[listPack[i].eCategory] = listData;
        }

        // Only the skin pack list is reversed, so its cards appear in the opposite order to the
        // source data.
        if(dictRebirthStore.ContainsKey(RebirthStoreCategory.eSkinPack)) {
            dictRebirthStore[RebirthStoreCategory.eSkinPack].Reverse();
        }

        // Clamps stored counts: any item whose total buy count is above nMax is written back as
        // exactly nMax. For example, with nMax 3 and a stored 5, the count becomes 3.
        List<ValueKey> listStore = new List<ValueKey>(BData.dictRebirthStore.Keys);
        for(int i = 0; i < listStore.Count; i++) {
            RebirthStoreData data = BData.GetRebirthStore(listStore[i]);
            if(GC.GetRebirthStoreTotalBuyCnt(data.eKey) > data.nMax) {
                GC.SetPLayerRebirthStoreDataCnt(data.eKey, data.nMax);
            }
        }

        // The skin pack and forbidden tabs are shown only when the purchaser reports it is
        // initialized. With no Purchaser instance, both keep their scene state.
        if(Purchaser.single != null) {
            goSkinPack.SetActive(Purchaser.single.IsInitialized());
        }

        if(Purchaser.single != null) {
            goForbidden.SetActive(Purchaser.single.IsInitialized());
        }

        // Opens the eMaseog tab with the first category image as its highlighted button.
        SelectCategoryMaseog(listCategoryImg[0]);
        ResetDetailCategory();
        
        textMaseog.text = GC.uMaseog.ToString("N0");

        goBuyConfirmPanel.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the main card list for one category. It hides every pooled card, scrolls back to
    /// the start, and adds one card per pack whose bLock is false. A category missing from
    /// dictRebirthStore yields an empty list and no cards.
    /// </summary>
    public void SelectCategory(RebirthStoreCategory eCate)
    {
        for(int i = 0; i < listItem.Count; i++) {
            listItem[i].gameObject.SetActive(false);
        }
        srStoreMain.horizontalNormalizedPosition = 0f;

        // The open counter belongs only to the eMaseog tab.
        goOpenCounter.SetActive(eCate == RebirthStoreCategory.eMaseog);

        List<RebirthStorePackData> listData = new List<RebirthStorePackData>();
        if(dictRebirthStore.ContainsKey(eCate) == true) {
            listData = dictRebirthStore[eCate];
        }
        
        if(eCate == RebirthStoreCategory.eMaseog == true) {
            // Recounts from zero by adding the buy count of every detail entry in each unlocked
            // pack. For example, packs with details [A,B] and [C], with counts 2, 0 and 1, give 3.
            // A key listed twice in one pack is added twice.
            GC.nTotalPackOpen = 0;
            for(int i = 0; i < listData.Count; i++) {
                if(listData[i].bLock == true) {
                    continue;
                }

                for(int k = 0; k < listData[i].listDetail.Count; k++) {
                    GC.nTotalPackOpen += GC.GetRebirthStoreTotalBuyCnt(listData[i].listDetail[k]);
                }
            }

            textTotalOpenPack.text = GC.nTotalPackOpen.ToString();
        }

        for(int i = 0; i < listData.Count; i++) {
            if(listData[i].bLock == true) {
                continue;
            }

            nextItem.InitItem(listData[i]);
        }

        // Switching tabs drops the previous selection, so Buy stays disabled until SelectItem is
        // called again.
        eSeleCategory = eCate;
        btnBuy.interactable = false;
        eSelectItem = ValueKey.eNone;
    }

    /// <summary>
    /// Fills the detail cards for one tab of the pack in eSelectPackKey. If the pack has no entry
    /// for eCate, every card stays hidden. The third InitItem argument is false only for packs in
    /// the eForbidden category.
    /// </summary>
    public void SelectDetailCategory(RebirthStoreCategory eCate)
    {
        for(int i = 0; i < listDetailCards.Count; i++) {
            listDetailCards[i].gameObject.SetActive(false);
        }


        RebirthStorePackData pack = BData.GetRebirthStorePackData(eSelectPackKey);

        srPackDetail.horizontalNormalizedPosition = 0f;
        if(pack.dictDetail.ContainsKey(eCate) == true) {
            List<ValueKey> listDetail = pack.dictDetail[eCate];
            for(int i = 0; i < listDetail.Count; i++) {
                RebirthStoreData data = BData.GetRebirthStore(listDetail[i]);
                nextDetailItem.InitItem(data, pack, pack.eCategory != RebirthStoreCategory.eForbidden, false);
            }
        }
    }

    /// <summary>
    /// Clears the highlight images and all three pins of the main tabs. Each SelectCategory*
    /// handler then turns on its own button and pin.
    /// </summary>
    public void ResetCategory()
    {
        for(int i = 0; i < listCategoryImg.Count; i++) {
            listCategoryImg[i].enabled = false;
        }

        imgCategoryPin1.gameObject.SetActive(false);
        imgCategoryPin2.gameObject.SetActive(false);
        imgCategoryPin3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does the same reset as ResetCategory for the detail panel tabs.
    /// </summary>
    public void ResetDetailCategory()
    {
        for(int i = 0; i < listDetailCateImg.Count; i++) {
            listDetailCateImg[i].enabled = false;
        }

        imgDetailCatePin1.gameObject.SetActive(false);
        imgDetailCatePin2.gameObject.SetActive(false);
        imgDetailCatePin3.gameObject.SetActive(false);
    }


    public void SelectCategoryMaseog(Image imgButton)
    {
        ResetCategory();
        imgButton.enabled = true;
        SelectCategory(RebirthStoreCategory.eMaseog);
        imgCategoryPin1.gameObject.SetActive(true);
    }

    /// <summary>
    /// The UI0289 notice is shown only once: the eImsorryForbidden flag is set the first time this
    /// tab opens.
    /// </summary>
    public void SelectCategoryForbidden(Image imgButton)
    {
        if(GC.GetBool(CALMENO.ValueKey.eImsorryForbidden) == false) {
            GC.SetBool(CALMENO.ValueKey.eImsorryForbidden, true);
            UIMgr.SetMsg(BData.GetStrings("UI0289"), true, false, string.Empty);
        }

        ResetCategory();
        imgButton.enabled = true;
        SelectCategory(RebirthStoreCategory.eForbidden);
        imgCategoryPin2.gameObject.SetActive(true);
    }

    public void SelectCategorySkinPack(Image imgButton)
    {
        ResetCategory();
        imgButton.enabled = true;
        SelectCategory(RebirthStoreCategory.eSkinPack);
        imgCategoryPin3.gameObject.SetActive(true);
    }

    /// Detail 
    public void SelectCategoryAbility(Image imgButton)
    {
        ResetDetailCategory();
        imgButton.enabled = true;
        SelectDetailCategory(RebirthStoreCategory.eAbility);
        imgDetailCatePin1.gameObject.SetActive(true);
    }

    public void SelectCategoryFunction(Image imgButton)
    {
        ResetDetailCategory();
        imgButton.enabled = true;
        SelectDetailCategory(RebirthStoreCategory.eFunction);
        imgDetailCatePin2.gameObject.SetActive(true);
    }

    public void SelectCategoryPack(Image imgButton)
    {
        ResetDetailCategory();
        imgButton.enabled = true;
        SelectDetailCategory(RebirthStoreCategory.ePack);
    }

    public void SelectCategoryUnlock(Image imgButton)
    {
        ResetDetailCategory();
        imgButton.enabled = true;
        SelectDetailCategory(RebirthStoreCategory.eUnlock);
        imgDetailCatePin3.gameObject.SetActive(true);
    }

    /// <summary>
    /// Updates the currency label and redraws the current tab, which also clears the selected pack.
    /// </summary>
    public void RefreshList()
    {
        textMaseog.text = GC.uMaseog.ToString("N0");
        SelectCategory(eSeleCategory);
    }

    /// <summary>
    /// Resets the title state, calls ResetMWUnlockItem and removes the top page. A cloud save runs
    /// only if SaveUnlockCard set bPurchased during this visit.
    /// </summary>
    public void OnClose()
    {
        if(pageTitle.obj != null) {
            pageTitle.obj.InitState();
        }

        BData.ResetMWUnlockItem();

        UIMgr.RemoveTop();

        if(bPurchased == true) {
            GPGSMgr.single.CloudSave();
        }
    }

    /// <summary>
    /// Buy is enabled when a pack is chosen and the currency covers its nCost. Short-circuiting
    /// means eNone never reaches GetRebirthStorePackData.
    /// </summary>
    public void SelectItem(ValueKey eKey)
    {
        eSelectItem = eKey;
        btnBuy.interactable = !(eKey == ValueKey.eNone || GC.uMaseog < BData.GetRebirthStorePackData(eSelectItem).nCost);
    }

    /// <summary>
    /// eMaseog packs are bought here directly, and any other category opens the confirm panel
    /// instead.
    /// </summary>
    public void ItemBuy()
    {
        RebirthStorePackData pack = BData.GetRebirthStorePackData(eSelectItem);
        if(pack.eCategory == RebirthStoreCategory.eMaseog) {
            if (GC.uMaseog < pack.nCost) return;
            // The pack is sold out when the buy counts of its detail entries add up to nTotalCnt
            // or more. For example, with nTotalCnt 5 and counts 2, 2 and 1, the method returns
            // without buying.
            int totalCnt = pack.nTotalCnt;
            int cnt = 0;
            for(int i = 0; i < pack.listDetail.Count; i++) {
                cnt += GC.GetRebirthStoreTotalBuyCnt(pack.listDetail[i]);
            }

            if(totalCnt <= cnt) {
                return;
            }
            GC.BuyRebirthStore(eSelectItem, 0);
            // The seed is read after BuyRebirthStore and built as nBuyCnt + eKey*100, so a pack
            // with key value 3 and a count of 2 gets seed 302. It must be set before
            // RefreshUnlockList, which draws the cards with GetRandom.
            GC.SetRandomSeed(CALMENO.RandomKey.eRebirthStoreUnlock, (int)GC.GetPlayerRebirthStoreData(eSelectItem).nBuyCnt + (int)pack.eKey * 100);
            RefreshUnlockList();
            goUnlockCardSelect.SetActive(true);
        } else {
            InitBuyConfirm(pack);
        }
    }

    /// <summary>
    /// Shows one card per detail entry, with duplicates kept. Cards beyond an item's remaining
    /// count are marked full.
    /// </summary>
    public void InitBuyConfirm(RebirthStorePackData data)
    {
        goBuyConfirmPanel.SetActive(true);
        srBuyConfirm.horizontalNormalizedPosition = 0f;
        textBuyConfirmTitle.text = data.strName;
        for(int i = 0; i < listConfirmCard.Count; i++) {
            listConfirmCard[i].gameObject.SetActive(false);
        }

        // Remaining count per distinct key is nMax minus the total bought. It is computed once,
        // and each occurrence below uses one up.
        Dictionary<ValueKey, int> dictCnt = new Dictionary<ValueKey, int>();
        for(int i = 0; i < data.listDetail.Count; i++) {
            if(dictCnt.ContainsKey(data.listDetail[i]) == false) {
                dictCnt.Add(data.listDetail[i], BData.GetRebirthStore(data.listDetail[i]).nMax - GC.GetRebirthStoreTotalBuyCnt(data.listDetail[i]));
            }
        }

        for(int i = 0; i < data.listDetail.Count; i++) {
            ScrollItemRebirthStore item = nextConfirmItem;
            RebirthStoreData rData = BData.GetRebirthStore(data.listDetail[i]);
            // Example: key A has nMax 2, has been bought once and is listed three times. Its
            // remaining count is 1, so the first card is not full and the second and third are
            // full.
            bool bIsFull = (dictCnt[data.listDetail[i]] > 0 ? false : true);
            item.InitItem(rData, null, false, bIsFull);
            dictCnt[data.listDetail[i]]--;
        }
    }

	/// <summary>
	/// Counts how many detail entries of the pack have already reached nMax. If any have, it asks
	/// for confirmation with those names listed. If none have, it buys at once.
	/// </summary>
	public void RealBuy()
	{
        RebirthStorePackData pack = BData.GetRebirthStorePackData(eSelectItem);
        Dictionary<ValueKey, int> dictCnt = new Dictionary<ValueKey, int>();
		for (int i = 0; i < pack.listDetail.Count; i++)
		{
			if (GC.GetRebirthStoreTotalBuyCnt(pack.listDetail[i]) >= BData.GetRebirthStore(pack.listDetail[i]).nMax)
			{
                if (dictCnt.ContainsKey(pack.listDetail[i]) == false)
                {
                    dictCnt.Add(pack.listDetail[i], 0);
                }
                dictCnt[pack.listDetail[i]]++;
            }
        }
        string strListFull = "\n\n▼\n\n";
        foreach (KeyValuePair<ValueKey, int> v in dictCnt)
		{
            // Each full key is added as "<name>, ", with " x n" after the name when it appears
            // more than once. For example, "<A x 2>, <B>, ".
            strListFull += "<" + GC.GetRebirthStoreName(v.Key) + (v.Value > 1 ? " x " + v.Value.ToString() : string.Empty) + ">, ";
        }

        if (dictCnt.Count > 0)
        {
            // The "[1]" marker becomes "10 ~ " followed by nRefund, or "80" when nRefund is 0 or
            // less, and a closing parenthesis. This yes/no prompt uses the "RealPurchase" id.
            UIMgr.GetMsg().SetYesNo("RealPurchase",
                BData.GetStrings("UI0290").Replace("[1]", "10 ~ " + (pack.nRefund > 0 ? pack.nRefund.ToString() : "80") + ")") + strListFull, false);
        }
        else
        {
            OnRealBuyProduct();
        }

        // Runs on both branches, including the prompt branch before any answer is given.
        if (pageTitle.obj != null)
        {
            pageTitle.obj.InitState();
        }
    }

    public void CloseBuyConfirm()
    {
        goBuyConfirmPanel.SetActive(false);
    }

    /// <summary>
    /// Refuses to start while processBuyID is non-empty, showing a message and leaving the confirm
    /// panel open.
    /// </summary>
    public void OnRealBuyProduct()
    {
        if(GPGSMgr.single.processBuyID.Length > 0) {
            UIMgr.SetMsg("已经在结算中了。", true, false, string.Empty);
            return;
        }

        goBuyConfirmPanel.SetActive(false);
        // The pack key's enum name must also exist in ShopID. Otherwise Enum.Parse throws
        // ArgumentException and no purchase starts.
        ShopID eShopID = (ShopID)System.Enum.Parse(typeof(ShopID), eSelectItem.ToString());
        Purchaser.single.BuyProductByShopID(eShopID);
    }

    /// <summary>
    /// Builds a weighted pool from the selected pack and shows up to three distinct cards. Items at
    /// nMax, units already in listUnlockUnit and rooms already in listUnlockRoom are skipped.
    /// </summary>
    public void RefreshUnlockList()
    {
        for(int i = 0; i < listSelectCard.Count; i++) {
            listSelectCard[i].gameObject.SetActive(false);
        }


        RebirthStorePackData pack = BData.GetRebirthStorePackData(eSelectItem);
        List<ValueKey> listCardKey = new List<ValueKey>();
        for(int i = 0; i < pack.listDetail.Count; i++) {
            RebirthStoreData data = BData.GetRebirthStore(pack.listDetail[i]);
            if(GC.GetRebirthStoreTotalBuyCnt(data.eKey) >= data.nMax) {
                continue;
            }

            // The unit is matched by fValue cast to short, and the room by strValue parsed as a
            // RoomKey name.
            if (data.eSubCategory == RebirthStoreCategory.eUnlockUnit && GC.current.listUnlockUnit != null && GC.current.listUnlockUnit.Contains((short)data.fValue))
            {
                continue;
            }
            if (data.eSubCategory == RebirthStoreCategory.eUnlockRoom && GC.current.listUnlockRoom != null && GC.current.listUnlockRoom.Contains((RoomKey)System.Enum.Parse(typeof(RoomKey), data.strValue)))
            {
                continue;
            }

            // Weighting: each eligible item goes into the pool nRate times. A rate 3 and B rate 1
            // give [A,A,A,B], so A fills three of the four slots.
            for(int k = 0; k < data.nRate; k++) {
                listCardKey.Add(data.eKey);
            }
        }


        for(int i = 0; i < 3; i++) {
            if(listCardKey.Count == 0) {
                break;
            }
            // The draw depends on the seed set in ItemBuy before this call.
            ValueKey eCard = listCardKey[GC.GetRandom(0, listCardKey.Count)];
            RebirthStoreData rDataCard = BData.GetRebirthStore(eCard);
            ScrollItemRebirthStore item = nextUnlockItem;
            RebirthStoreData data = rDataCard;
            bool bIsClickEvent = !(pack.eCategory == RebirthStoreCategory.eForbidden);
            item.InitItem(data, null, bIsClickEvent, false);

            // Every copy of the drawn key is removed, so the three cards never repeat. Fewer than
            // three are shown when fewer distinct keys are eligible.
            while(listCardKey.Contains(eCard) == true) {
                listCardKey.Remove(eCard);
            }
        }

        // The save button waits until SelectUnlockCard receives a real key.
        btnUnlockCardSelect.interactable = false;
    }

    /// <summary>
    /// Opens the detail panel for a main list card and records its key in eSelectPackKey for the
    /// tab handlers.
    /// </summary>
    public void ShowPackDetail(ScrollItemMaseogStore item)
    {
        eSelectPackKey = item.eKey;
        RebirthStorePackData pack = BData.GetRebirthStorePackData(item.eKey);
        textDetailTitle.text = pack.strName;
        // The title is sized to its preferred text width and its container is shifted left by 40%
        // of that width. For example, a width of 200 gives x = -80.
        textDetailTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textDetailTitle.preferredWidth);
        rtPackDetailTitle.anchoredPosition = new Vector2((textDetailTitle.rectTransform.sizeDelta.x * 0.4f) * -1, rtPackDetailTitle.anchoredPosition.y);
        goPackDetail.SetActive(true);

        // Opens the first tab the pack contains, in the order ability, function, unlock. If none
        // of these exist, no tab is selected and the card list is left as it was.
        if(pack.dictDetail.ContainsKey(RebirthStoreCategory.eAbility)) {
            this.SelectCategoryAbility(listDetailCateImg[0]);
        } else if(pack.dictDetail.ContainsKey(RebirthStoreCategory.eFunction)) {
            this.SelectCategoryFunction(listDetailCateImg[1]);
        } else if(pack.dictDetail.ContainsKey(RebirthStoreCategory.eUnlock)) {
            this.SelectCategoryUnlock(listDetailCateImg[2]);
        }
    }

    public void OnDetailClose()
    {
        goPackDetail.SetActive(false);
    }

    /// <summary>
    /// Keeps at most one active card clicked by clearing the click state of every other active
    /// card. Passing eNone clears them all and disables the save button.
    /// </summary>
    public void SelectUnlockCard(ValueKey eKey)
    {
        eSelectUnlock = eKey;
        for(int i = 0; i < listSelectCard.Count; i++) {
            if(listSelectCard[i].gameObject.activeSelf == true && listSelectCard[i].itemCard.isClick == true && listSelectCard[i].data.eKey != eKey) {
                listSelectCard[i].itemCard.isClick = false;
            }
        }

        btnUnlockCardSelect.interactable = !(eSelectUnlock == ValueKey.eNone);
    }

    /// <summary>
    /// Order matters: the pack is bought with argument 1, then the chosen card is unlocked, and
    /// only then is the list redrawn so counts and currency are current.
    /// </summary>
    public void SaveUnlockCard()
    {
        GC.BuyRebirthStore(eSelectItem, 1);
        GC.UnlockRebirthStoreItem(eSelectItem, eSelectUnlock, true, true);
        goUnlockCardSelect.SetActive(false);

        PopupRebirthStore.single.RefreshList();
        UIMgr.SetMsg(BData.GetStrings("UI0256").Replace("[V1]", GC.GetRebirthStoreName(eSelectUnlock)), true, false, string.Empty);

        // Marks this visit for the cloud save in OnClose.
        bPurchased = true;

        if (pageTitle.obj != null)
        {
            pageTitle.obj.InitState();
        }
    }

    /// <summary>
    /// Escape acts only while this page is focused, closing the innermost open layer first: the
    /// detail panel, then the unlock picker, then the page itself.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.Escape) == true && UIMgr.focused == this) {
            if(goPackDetail.activeInHierarchy == true) {
                OnDetailClose();
            } else if(goUnlockCardSelect.activeInHierarchy == true) {
                // The picker cannot be escaped. With no pick it repeats the UI0255 prompt, and
                // with a pick it only clears the selection and hides the tooltip.
                if(eSelectUnlock == ValueKey.eNone) {
                    UIMgr.SetMsg(BData.GetStrings("UI0255"), true, false, string.Empty);
                } else {
                    PopupRebirthStore.single.SelectUnlockCard(ValueKey.eNone);
                    if (GC.tooltip != null)
                    {
                        GC.tooltip.gameObject.SetActive(false);
                    }
                }
            } else {
                OnClose();
            }
        }
    }
}
