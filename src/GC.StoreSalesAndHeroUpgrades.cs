/*
 * Static helpers on the shared game state in `current` and the static data tables in `BData`. They
 * cover several areas: a single lazily created tooltip popup, store and skill prices built from
 * purchase counters and stacked discounts, tallies of rooms and monsters, and rebirth-store and
 * shop purchase records. They also draw hero upgrade cards by weighted random choice and apply
 * each card's effect to gold, soul, rooms or monsters, and derive capacity limits from
 * rebirth-store factors and challenge clears. The rest tracks failed quests, matches skins, pays
 * out gold when monsters or equipment are sold, and builds difficulty and challenge text for the
 * UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour {
    /// <summary>
    /// The TooltipScroll instance is created from the prefab on first use and reused afterwards. An
    /// existing one is deactivated and reactivated, so it passes through Unity's disable/enable
    /// cycle before InitTooltip re-anchors it. ableToDisappear is assigned after InitTooltip, so
    /// the caller's value is the one left in place.
    /// </summary>
    public static void SetTooltip(string str, RectTransform trParent, RectTransform rtTopParent, bool bRev = false, RectTransform rtPopup = null, float height = 0f, bool ableToDisappear = true) {
        if (tooltipScroll == null) {
            GameObject obj = Instantiate(ResourceMgr.GetEtcPrefab("TooltipScroll"));
            tooltipScroll = obj.GetComponent<TooltipScroll>();
        }
        else {
            tooltipScroll.gameObject.SetActive(false);
        }

        tooltipScroll.gameObject.SetActive(true);
        tooltipScroll.InitTooltip(str, trParent, rtTopParent, bRev, rtPopup, height);
        tooltipScroll.ableToDisappear = ableToDisappear;
    }
    /// <summary>
    /// Uses the same shared popup as SetTooltip. Every entry in listItem is hidden first, so rows
    /// from an earlier tooltip do not remain visible. InitSimpleTootip then fills a single
    /// title/description row, with false passed for its final flag.
    /// </summary>
    public static void SetSimpleTooltip(string strTitle, string strDesc, RectTransform trParent, RectTransform rtTopParent, bool bRev = false, RectTransform rtPopup = null, float height = 0f, bool bCenterBottom = false) {
        if (tooltipScroll == null) {
            GameObject obj = Instantiate(ResourceMgr.GetEtcPrefab("TooltipScroll"));
            tooltipScroll = obj.GetComponent<TooltipScroll>();
        }
        else {
            tooltipScroll.gameObject.SetActive(false);
        }

        tooltipScroll.gameObject.SetActive(true);

        for (int i = 0; i < tooltipScroll.listItem.Count; i++) {
            tooltipScroll.listItem[i].gameObject.SetActive(false);
        }

        tooltipScroll.InitSimpleTootip(strTitle, strDesc, trParent, rtTopParent, bRev, rtPopup, height, bCenterBottom, false);
    }

    /// <summary>
    /// Makes one InitSimpleTootip call per title, after hiding every entry in listItem. A title
    /// with no matching description gets string.Empty: three titles and two descriptions give a
    /// third row with an empty text. Descriptions beyond the number of titles are ignored.
    /// </summary>
    public static void SetSimpleTooltip(List<string> strTitle, List<string> strDesc, RectTransform trParent, RectTransform rtTopParent, bool bRev = false, RectTransform rtPopup = null, float height = 0f, bool bCenterBottom = false, bool bBottom = false) {
        if (tooltipScroll == null) {
            GameObject obj = Instantiate(ResourceMgr.GetEtcPrefab("TooltipScroll"));
            tooltipScroll = obj.GetComponent<TooltipScroll>();
        }
        else {
            tooltipScroll.gameObject.SetActive(false);
        }

        tooltipScroll.gameObject.SetActive(true);

        for (int i = 0; i < tooltipScroll.listItem.Count; i++) {
            tooltipScroll.listItem[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < strTitle.Count; i++) {
            tooltipScroll.InitSimpleTootip(strTitle[i], strDesc.Count > i ? strDesc[i] : string.Empty, trParent, rtTopParent, bRev, rtPopup, height, bCenterBottom, bBottom);
        }
    }
    
    /// <summary>
    /// A key missing from BData.dictActionStore returns 999999. For a listed key the price is built
    /// in stages: base price plus nInc times that action's purchase counter, then the relic
    /// discount and difficulty surcharge (rounded up), then at most one dealer sale chosen by
    /// eType, then fBonusGoldRate. Example: base 100, nInc 10, counter 3 gives 130; relic 0.1 and
    /// difficulty 0.05 give 130*0.9*1.05 = 122.85, which ceils to 123; a 0.1 dealer sale gives
    /// 110.7, which rounds to 111.
    /// </summary>
    public static long GetStorePrice(ActionStoreKey eKey) {
        if (!BData.dictActionStore.ContainsKey(eKey)) {
            return 999999L;
        }

        ActionStoreData data = BData.GetActionStoreData(eKey);
        int nPrice = data.nPrice;
        
        //추가비용
        switch (eKey) {
            case ActionStoreKey.eEquipChange: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyEquipChange); break;
            case ActionStoreKey.eEquipPack: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyEquipPack); break;
            case ActionStoreKey.eRoomLvUp: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyRoomLvUp); break;
            case ActionStoreKey.eEgg: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyEgg); break;
            case ActionStoreKey.eMonCompose: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMonCompose); break;
            case ActionStoreKey.eMWCompose: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMWCompose); break;
            case ActionStoreKey.eBuildPack: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyBuild); break;
            case ActionStoreKey.eRoomModi: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyRoomModi); break;
            case ActionStoreKey.eMonModi: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMonModi); break;
            case ActionStoreKey.eMonLvUp: nPrice += data.nInc * GetInt(ValueKey.eStoreBuyMonLvUp); break;
        }

        nPrice = Mathf.CeilToInt(nPrice * (1f - GetRelicValue01(RelicKey.eTransDeed)) * (1 + GetDifficultValue(12)));
        if (data.eType == TaskKey.eMonsterDealer && CheckPlayerWorld(WorldKey.eMonsterDealerSale)) {
            nPrice = Mathf.RoundToInt(nPrice * (1 - GetWorldValue(WorldKey.eMonsterDealerSale)));
        }
        else if (data.eType == TaskKey.eRoomDealer && CheckPlayerWorld(WorldKey.eRoomDealerSale)) {
            nPrice = Mathf.RoundToInt(nPrice * (1 - GetWorldValue(WorldKey.eRoomDealerSale)));
        }
        else if (data.eType == TaskKey.eEquipmentDealer && CheckPlayerWorld(WorldKey.eEquipDealerSale)) {
            nPrice = Mathf.RoundToInt(nPrice * (1 - GetWorldValue(WorldKey.eEquipDealerSale)));
        }
        // Mathf.RoundToInt rounds exact halves to the even integer, so a value such as 110.5
        // becomes 110.
        nPrice = Mathf.RoundToInt(nPrice * fBonusGoldRate);

        return nPrice;
    }

    //룸카운팅
    public static Dictionary<RoomKey, int> GetCountByRoomKey() {
        Dictionary<RoomKey, int> dict = new Dictionary<RoomKey, int>();

        List<PlayerAreaData> listAreas = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        for (int i = 0; i < listAreas.Count; i++) {
            if (dict.ContainsKey(listAreas[i].eRoomID))
                dict[listAreas[i].eRoomID]++;
            else
                dict.Add(listAreas[i].eRoomID, 1);
        }

        return dict;
    }

    //몬스터카운팅
    public static Dictionary<short, int> GetPlayerMonsterCountBySID() {
        // Builds a per-unit-id tally of the list returned by GetPlayerMonsterList(true). An id
        // that appears nowhere is absent from the result, not stored as zero.
        Dictionary<short, int> dict = new Dictionary<short, int>();
        List<PlayerMonsterData> listAll = GetPlayerMonsterList(true);
        for (int i = 0; i < listAll.Count; i++) {
            if (dict.ContainsKey(listAll[i].sID))
                dict[listAll[i].sID]++;
            else
                dict.Add(listAll[i].sID, 1);
        }

        return dict;
    }

    /// <summary>
    /// Returns null when the key has no entry, so callers must check the result before using it.
    /// </summary>
    public static PlayerRebirthStoreData GetPlayerRebirthStoreData(ValueKey eKey) {
        if (current.dictRebirthStore.ContainsKey(eKey))
            return current.dictRebirthStore[eKey];
        return null;
    }

    /// <summary>
    /// Writes the count into the detail table of the eRebirthPack1 pack only, whatever eKey is.
    /// Nothing happens if that pack or the detail key does not exist; no new entries are added.
    /// </summary>
    public static void SetPLayerRebirthStoreDataCnt(ValueKey eKey, int nCnt) {
        if (current.dictRebirthStore.ContainsKey(ValueKey.eRebirthPack1)) {
            PlayerRebirthStoreData dataPack = current.dictRebirthStore[ValueKey.eRebirthPack1];
            if (dataPack.dictDetail.ContainsKey(eKey))
                dataPack.dictDetail[eKey] = nCnt;
        }
    }

    /// <summary>
    /// Returns 0 when either the pack or the detail key is missing, so a missing entry and a zero
    /// count read the same.
    /// </summary>
    public static int GetPlayerRebirthStoreDetailCnt(ValueKey ePackKey, ValueKey eDetailKey) {
        if (current.dictRebirthStore.ContainsKey(ePackKey)) {
            PlayerRebirthStoreData dataPack = current.dictRebirthStore[ePackKey];
            if (dataPack.dictDetail.ContainsKey(eDetailKey)) {
                return dataPack.dictDetail[eDetailKey];
            }
            else
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// Prices nAddSkillCnt skill changes in a row, each priced as if the eChangeUnitSkill counter
    /// had already risen by one per earlier change. Example: counter 2 and three changes give 20 +
    /// 25 + 30 = 75. A count of 0 or 1 still returns the price of one change. The fortune-teller
    /// sale is applied once, to the total.
    /// </summary>
    public static int GetChangeUnitSkillPrice(int nAddSkillCnt) {
        int nPrice = 10 + 5 * GetInt(ValueKey.eChangeUnitSkill);

        for (int i = 1; i < nAddSkillCnt; i++) {
            nPrice += 10 + 5 * (GetInt(ValueKey.eChangeUnitSkill) + i);
        }

        if (GC.CheckPlayerWorld(WorldKey.eFortunetellerSale))
            nPrice = Mathf.RoundToInt(nPrice * (1 - GC.GetWorldValue(WorldKey.eFortunetellerSale)));

        return nPrice;
    }

    /// <summary>
    /// Creates dictShop if it is null, so reads before any purchase return 0 instead of throwing.
    /// </summary>
    public static int GetShopPurchase(ShopID eID) {
        if (current.dictShop == null)
            current.dictShop = new Dictionary<ShopID, ObscuredInt>();

        if (current.dictShop.ContainsKey(eID)) {
            return (int)current.dictShop[eID];
        }
        else
            return 0;
    }

    /// <summary>
    /// Adds a zero entry first so the increment always has a value to work on; the count is kept as
    /// an ObscuredInt.
    /// </summary>
    public static void AddShopPurchase(ShopID eID) {
        if (current.dictShop == null)
            current.dictShop = new Dictionary<ShopID, ObscuredInt>();

        if (!current.dictShop.ContainsKey(eID))
            current.dictShop.Add(eID, 0);
        current.dictShop[eID]++;
    }
    public static bool CheckShopPurchase(ShopID eID) {
        return GetShopPurchase(eID) > 0;
    }

    //특수모험 체크
    public static bool CheckSpecialModiMonster(short sID) {
        if (BData.GetUnit(sID).listRecipe.Count == 0)
            return false;

        List<PlayerMonsterData> listMon = GetPlayerMonsterList(false);
        for (int i = 0; i < listMon.Count; i++) {
            if (listMon[i].sID == sID)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Chosen by the option.nLanguage index: index 1 gets one font, indexes 3 and 4 share another,
    /// and every other index falls back to the default font.
    /// </summary>
    public static Font fontText {
        get {
            if (option.nLanguage == 1)
                return ResourceMgr.GetFont("JKG-M_3");
            else if (option.nLanguage == 3 || option.nLanguage == 4)
                return ResourceMgr.GetFont("TapTap");
            return ResourceMgr.GetFont("GyeonggiBatang");
        }
    }

    /// <summary>
    /// Uses the same language-index groups as fontText, so the size scale stays paired with the
    /// chosen font.
    /// </summary>
    public static float fFontSize {
        get {
            if (option.nLanguage == 1)
                return 0.95f;
            else if (option.nLanguage == 3 || option.nLanguage == 4)
                return 0.95f;
            return 1f;
        }
    }

    /// <summary>
    /// The base cap is 9. eMWTest8 gains 5 only after the eCareMawang challenge is cleared at
    /// difficulty 2. The keys mapped in the switch gain their wake item's fValue once that
    /// rebirth-store item is bought; for example, fValue 3 gives 12. Keys not in the switch check
    /// eNone.
    /// </summary>
    public static int GetMawangMaxLevel(MawangKey eMWKey) {
        int nLevel = 9;
        ValueKey eKey = ValueKey.eNone;
        switch (eMWKey) {
            case MawangKey.eMWTest: eKey = ValueKey.eLilithWake; break;
            case MawangKey.eMWTest2: eKey = ValueKey.eElizabethWake; break;
            case MawangKey.eMWTest3: eKey = ValueKey.eRebeccaWake; break;
            case MawangKey.eMWTest4: eKey = ValueKey.eEmmaWake; break;
            case MawangKey.eMWTest5: eKey = ValueKey.eTaniaWake; break;
            case MawangKey.eMWTest6: eKey = ValueKey.eFloriaWake; break;
            case MawangKey.eMWTest7: eKey = ValueKey.eMarielleWake; break;
        }
        if (eMWKey == MawangKey.eMWTest8) {
            if (CheckChallengeBattleClear(ChallengeBattleKey.eCareMawang, 2)) {
                nLevel += 5;
            }
        }
        else if (CheckBuyRebirthStoreItem(eKey)) {
            nLevel += (int)BData.GetRebirthStore(eKey).fValue;
        }
        return nLevel;
    }

    /// <summary>
    /// Swaps the room contents (room id, upgrade flag, disuse count, level, exp, upgrade) of the
    /// first two areas. Each area keeps its own uID, so the rooms trade positions. Every field of
    /// both areas is copied into locals before either is changed; otherwise data2 would receive
    /// data1's new values. The list needs at least two elements, and any extra elements are
    /// ignored.
    /// </summary>
    public static void ExchangeRoom(List<PlayerAreaData> listAreas) {
        PlayerAreaData data1 = listAreas[0];
        RoomKey eRoom1 = listAreas[0].eRoomID;
        bool b1 = listAreas[0].bRoomUpgrade;
        int n1 = listAreas[0].nDisuseTimes;
        int nLevel1 = listAreas[0].nLevel;
        long nNewExp1 = listAreas[0].nNewExp;
        int nUpgrade1 = listAreas[0].nUpgrade;
        PlayerAreaData data2 = listAreas[1];
        RoomKey eRoom2 = listAreas[1].eRoomID;
        bool b2 = listAreas[1].bRoomUpgrade;
        int n2 = listAreas[1].nDisuseTimes;
        int nLevel2 = listAreas[1].nLevel;
        long nNewExp2 = listAreas[1].nNewExp;
        int nUpgrade2 = listAreas[1].nUpgrade;

        data1.eRoomID = eRoom2;
        data1.bRoomUpgrade = b2;
        data1.nDisuseTimes = n2;
        data1.nLevel = nLevel2;
        data1.nNewExp = nNewExp2;
        data1.nUpgrade = nUpgrade2;

        data2.eRoomID = eRoom1;
        data2.bRoomUpgrade = b1;
        data2.nDisuseTimes = n1;
        data2.nLevel = nLevel1;
        data2.nNewExp = nNewExp1;
        data2.nUpgrade = nUpgrade1;

        current.dictAreaBlueprint[data1.uID] = data1;
        current.dictAreaBlueprint[data2.uID] = data2;
    }

    /// <summary>
    /// Draws up to five distinct hero upgrade keys by weighted random choice without replacement.
    /// </summary>
    public static List<HeroUpgradeKey> listRandomHeroUpgrade {
        get {
            List<PlayerHeroUpgradeData> listAll = new List<PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);
            Dictionary<HeroUpgradeKey, int> dictCnt = new Dictionary<HeroUpgradeKey, int>();
            for (int i = 0; i < listAll.Count; i++) {
                if (dictCnt.ContainsKey(listAll[i].eKey)) {
                    dictCnt[listAll[i].eKey]++;
                }
                else {
                    dictCnt.Add(listAll[i].eKey, 1);
                }
            }

            // Inactive entries are never offered. Berserk and hero-immune upgrades are offered
            // only until the player owns one. Each remaining key weighs 1/(1 + copies owned), so a
            // key owned twice weighs 1/3.
            float fSum = 0f;
            var listKeys = new List<HeroUpgradeKey>(BData.dictHeroUpgrade.Keys);
            Dictionary<HeroUpgradeKey, float> dictProb = new Dictionary<HeroUpgradeKey, float>();
            for (int i = 0; i < listKeys.Count; i++) {
                if (!BData.GetHeroUpgradeData(listKeys[i]).bActive) {
                    continue;
                }
                if (BData.GetHeroUpgradeData(listKeys[i]).eBuffkey == BuffKey.eBerserk && CheckHeroUpgrade(listKeys[i])) {
                    continue;
                }
                if (BData.GetHeroUpgradeData(listKeys[i]).eInvokeType == BuffInvoke.eHeroImmune && CheckHeroUpgrade(listKeys[i])) {
                    //또 나오면 좀 애매함
                    continue;
                }
                float fProb = 1f / (1 + (dictCnt.ContainsKey(listKeys[i]) ? dictCnt[listKeys[i]] : 0));
                dictProb.Add(listKeys[i], fProb);
                fSum += fProb;
            }

            List<HeroUpgradeKey> listSelected = new List<HeroUpgradeKey>();
            // Each round picks the key whose slice of the running total holds the random value.
            // That key is then removed and its weight subtracted from fSum, so the next rounds
            // draw only among the remaining keys. A round whose value lands in no slice adds
            // nothing, and the loop stops once no candidates remain, so fewer than five keys can
            // come back.
            for (int i = 0; i < 5; i++) {
                float fTemp = 0f;
                float ftemp2 = GetRandom(0f, fSum);
                var listDicKeys = new List<HeroUpgradeKey>(dictProb.Keys);
                for (int j = 0; j < listDicKeys.Count; j++) {
                    if (fTemp <= ftemp2 && ftemp2 < fTemp + dictProb[listDicKeys[j]]) {
                        listSelected.Add(listDicKeys[j]);
                        fSum -= dictProb[listDicKeys[j]];
                        dictProb.Remove(listDicKeys[j]);
                        break;
                    }
                    fTemp += dictProb[listDicKeys[j]];
                }

                if (dictProb.Count == 0) {
                    break;
                }
            }
            return listSelected;
        }
    }

    /// <summary>
    /// Reads the static dictHeroUpgradeCardCnt table, not the owned upgrades in
    /// current.dictHeroUpgrade; returns 0 when the key is absent.
    /// </summary>
    public static int GetHeroUpgradeCount(HeroUpgradeKey eKey) {
        if (dictHeroUpgradeCardCnt.ContainsKey(eKey)) {
            return dictHeroUpgradeCardCnt[eKey];
        }
        return 0;
    }

    /// <summary>
    /// Linear scan over a copy of the owned upgrades; the result is true if at least one copy of
    /// the key is owned.
    /// </summary>
    public static bool CheckHeroUpgrade(HeroUpgradeKey eKey) {
        List<PlayerHeroUpgradeData> listAll = new List<PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);
        for (int i = 0; i < listAll.Count; i++) {
            if (listAll[i].eKey == eKey)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Records the upgrade under the uID that AddLong gives for the eHeroUpgradeUID counter,
    /// stamped with nRefDay, and then applies the card's effect. The return value is 1 after
    /// shrines are placed, 2 after rooms or monsters are removed, and 0 for every other key.
    /// </summary>
    public static int AddHeroUpgrade(HeroUpgradeKey eKey) {
        int nResult = 0;
        if (current.dictHeroUpgrade == null) {
            current.dictHeroUpgrade = new Dictionary<long, PlayerHeroUpgradeData>();
        }
        PlayerHeroUpgradeData data = new PlayerHeroUpgradeData();
        data.uID = AddLong(ValueKey.eHeroUpgradeUID, 1);
        data.eKey = eKey;
        data.nStartDay = nRefDay;
        current.dictHeroUpgrade.Add(data.uID, data);

        // The eSetHeroUpgradeCard random stream is seeded with the key before any of the GetRandom
        // calls in the cases below.
        SetRandomSeed(RandomKey.eSetHeroUpgradeCard, (int)eKey);
        switch (eKey) {
            case HeroUpgradeKey.eHUHalfSoulGold: {
                    // Halves from the reference values, truncating: nRefGold 1001 gives 500.
                    nGold = (int)((long)nRefGold * 0.5f);
                    uSoul = (int)((long)uRefSoul * 0.5f);
                    break;
                }
            case HeroUpgradeKey.eHURemoveSoulGold: {
                    nGold = 0;
                    uSoul = 0;
                    break;
                }
            // Empty areas are preferred. When none exist, every area other than the start room
            // becomes a candidate instead, so an existing room is overwritten. Picks are not
            // removed from the list, so two shrines can land on the same area.
            case HeroUpgradeKey.eHUInstallShrine: {
                    List<PlayerAreaData> listAreas = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
                    List<long> listEmptyAreas = new List<long>();
                    List<long> listUsedAreas = new List<long>();
                    for (int i = 0; i < listAreas.Count; i++) {
                        if (listAreas[i].eRoomID == RoomKey.eNone) {
                            listEmptyAreas.Add(listAreas[i].uID);
                        }
                        if (listAreas[i].eRoomID != RoomKey.eStart) {
                            listUsedAreas.Add(listAreas[i].uID);
                        }
                    }
                    if (listEmptyAreas.Count == 0) {
                        //빈 공간이 없다면, 사용중인곳으로 변경
                        listEmptyAreas = listUsedAreas;
                    }
                    for (int i = 0; i < (int)BData.GetHeroUpgradeData(HeroUpgradeKey.eHUInstallShrine).fValue; i++) {
                        long uShrineAreaID = listEmptyAreas[GetRandom(0, listEmptyAreas.Count)];
                        RoomKey eKeyTemp = BData.listUnlockShrine[GetRandom(0, BData.listUnlockShrine.Count)].eRoomKey;
                        CreateNewPlayerRoom(uShrineAreaID, GetNewPlayerRoom(eKeyTemp, -1, -1));
                    }
                    nResult = 1;
                    break;
                }
            // Candidates exclude empty areas, the start room and shrines. The number to remove is
            // drawn between 1 and the card's fValue. Each removed area leaves the list so it is
            // not picked twice, and the loop ends early when none remain. The defence page's
            // dungeon is refreshed only if that page object exists.
            case HeroUpgradeKey.eHURemoveRoom: {
                    List<PlayerAreaData> listAreas = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
                    List<long> listRemoveAreas = new List<long>();
                    for (int i = 0; i < listAreas.Count; i++) {
                        if (listAreas[i].eRoomID == RoomKey.eNone)
                            continue;
                        if (listAreas[i].eRoomID == RoomKey.eStart)
                            continue;
                        if (BData.GetRoom(listAreas[i].eRoomID).eRoomType == RoomType.eShrine)
                            continue;
                        listRemoveAreas.Add(listAreas[i].uID);
                    }

                    int nRemove = GetRandom(1, (int)BData.GetHeroUpgradeData(HeroUpgradeKey.eHURemoveRoom).fValue + 1);
                    for (int i = 0; i < nRemove; i++) {
                        if (listRemoveAreas.Count == 0) {
                            break;
                        }
                        long uAreaID = listRemoveAreas[GetRandom(0, listRemoveAreas.Count)];
                        RemovePlayerArea(uAreaID, true, 0f);

                        listRemoveAreas.Remove(uAreaID);
                    }
                    nResult = 2;
                    if (pageDefence.obj != null) {
                        pageDefence.obj.RefreshDungeon(false);
                    }
                    break;
                }
            // Removes a drawn number of monsters from GetPlayerMonsterList(true). Each removed
            // monster is dropped from the local list so it is not picked again, and the loop ends
            // early when the list is empty.
            case HeroUpgradeKey.eHURemoveMonster: {
                    List<PlayerMonsterData> listPlayerMonsters = GetPlayerMonsterList(true);
                    int nRemove = GetRandom(1, (int)BData.GetHeroUpgradeData(HeroUpgradeKey.eHURemoveMonster).fValue + 1);
                    for (int i = 0; i < nRemove; i++) {
                        if (listPlayerMonsters.Count == 0) {
                            break;
                        }
                        PlayerMonsterData pData = listPlayerMonsters[GetRandom(0, listPlayerMonsters.Count)];
                        //삭제
                        RemovePlayerMonster(pData.uID, true);
                        listPlayerMonsters.Remove(pData);
                    }
                    nResult = 2;
                    break;
                }
        }
        return nResult;
    }

    /// <summary>
    /// The three rebirth factors are summed before truncation, so 0.5 + 0.5 + 0 counts as 1. The
    /// reward count at index 2 of eBreakIllusion is added once that challenge is cleared at
    /// difficulty 2.
    /// </summary>
    public static int nMaxSuccessionMon {
        get {
            return (int)(GetRebirthStoreFactor(ValueKey.eSuccessionMon) + GetRebirthStoreFactor(ValueKey.eSuccessionMon2) + GetRebirthStoreFactor(ValueKey.eSuccessionMon3))
                + (CheckChallengeBattleClear(ChallengeBattleKey.eBreakIllusion, 2) ? (int)BData.GetChallengeBattle(ChallengeBattleKey.eBreakIllusion).listRewardCnt[2] : 0);
        }
    }

    public static int nMaxSuccessionRoom {
        get {
            return (int)(GetRebirthStoreFactor(ValueKey.eSuccessionRoom) + GetRebirthStoreFactor(ValueKey.eSuccessionRoom2) + GetRebirthStoreFactor(ValueKey.eSuccessionRoom3))
                + (CheckChallengeBattleClear(ChallengeBattleKey.eEarthquake, 2) ? (int)BData.GetChallengeBattle(ChallengeBattleKey.eEarthquake).listRewardCnt[2] : 0);
        }
    }
    /// <summary>
    /// Each factor is truncated on its own, unlike nMaxSuccessionMon, so 0.5 + 0.5 counts as 0. A
    /// clear of eChoiceAB at difficulty 1 adds its index-1 reward count.
    /// </summary>
    public static int nMaxMonsterContainer {
        get {
            return (int)GetRebirthStoreFactor(ValueKey.eMonsterContainer) + (int)GetRebirthStoreFactor(ValueKey.eMonsterContainer2)
                + (CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB, 1) ? (int)BData.GetChallengeBattle(ChallengeBattleKey.eChoiceAB).listRewardCnt[1] : 0);
        }
    }
    /// <summary>
    /// Uses the same pattern as nMaxMonsterContainer, but with the difficulty-2 clear of eChoiceAB
    /// and its index-2 reward count.
    /// </summary>
    public static int nMaxRoomContainer {
        get {
            return (int)GetRebirthStoreFactor(ValueKey.eRoomContainer) + (int)GetRebirthStoreFactor(ValueKey.eRoomContainer2)
                + (CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB, 2) ? (int)BData.GetChallengeBattle(ChallengeBattleKey.eChoiceAB).listRewardCnt[2] : 0);
        }
    }
    public static int nMaxBanMonster {
        get {
            return (int)GetRebirthStoreFactor(ValueKey.eMonsterBan);
        }
    }

    public static int nMaxBanRelic {
        get {
            return (int)GetRebirthStoreFactor(ValueKey.eRelicBan);
        }
    }

    public static int nMaxBanRoom {
        get {
            return (int)GetRebirthStoreFactor(ValueKey.eRoomBan);
        }
    }

    /// <summary>
    /// Creates listQuestFail if it is null, so the first check returns false rather than throwing.
    /// </summary>
    public static bool CheckQuestFail(QuestType eKey) {
        if (current.listQuestFail == null)
            current.listQuestFail = new List<QuestType>();
        return current.listQuestFail.Contains(eKey);
    }

    /// <summary>
    /// A quest is open only if it exists in the table, the current nDifficult is at least the
    /// quest's required difficulty, and it has not been marked failed.
    /// </summary>
    public static bool PossibleQuest(QuestType eKey) {
        if (!BData.dictQuest.ContainsKey(eKey)) {
            return false;
        }
        if (nDifficult >= BData.GetQuest(eKey).nDifficult && !CheckQuestFail(eKey)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds the quest at most once; repeated calls leave a single entry.
    /// </summary>
    public static void SetQuestFail(QuestType eKey) {
        if (!current.listQuestFail.Contains(eKey))
            current.listQuestFail.Add(eKey);
    }

    /// <summary>
    /// False for eNone and for any unit whose type is not eMawang. Otherwise the skin matches only
    /// if its sUnitIdx equals the given unit id.
    /// </summary>
    public static bool IsSkinMatch(UnitSkinKey eSkinKey, short sUnitID) {
        if (eSkinKey == UnitSkinKey.eNone)
            return false;

        if (BData.GetUnit(sUnitID).eUnitType != UnitType.eMawang)
            return false;

        short sUnitIdx = BData.GetUnitSkinData(eSkinKey).sUnitIdx;
        return sUnitIdx == sUnitID;
    }

    /// <summary>
    /// Converts the MawangKey to its monster unit id and checks it with the unit-id overload.
    /// </summary>
    public static bool IsSkinMatch(UnitSkinKey eSkinKey, MawangKey eKey) {
        short sUnitID = BData.GetMawang(eKey).sMonID;
        return IsSkinMatch(eSkinKey, sUnitID);
    }

    //합성확인
    public static bool CheckComposeMaterial(List<PlayerMonsterData> listMaterial) {
        if (listMaterial.Count != 2)
            return false;

        PlayerMonsterData pMain = listMaterial[0].uID == 0 ? current.dataMW : listMaterial[0];
        PlayerMonsterData pSub = listMaterial[1].uID == 0 ? current.dataMW : listMaterial[1];
        if (ReferenceEquals(pMain, pSub))
            return false;
        if (pMain == null || pSub == null)
            return false;

        return true;
    }

    //몬스터 판매
    public static int MonsterSale(List<long> listUID) {
        if (listUID.Count == 0)
            return 0;

        int nGold = 0;
        for (int i = 0; i < listUID.Count; i++) {
            PlayerMonsterData data = GC.GetPlayerMonster(listUID[i]);
            if (data == null)
                continue;

            nGold += GetMonsterSalePrice(data);
            GC.RemovePlayerMonster(data.uID, false);
        }
        GC.nGold += nGold;

        return nGold;
    }
    //장비 벗기기
    public static int EquipmentSale(List<PlayerMonsterData> listUID) {
        if (listUID.Count == 0)
            return 0;
        int nGold = 0;
        for (int i = 0; i < listUID.Count; i++) {
            PlayerMonsterData data = listUID[i];
            if (data == null)
                continue;
            if (data.listNewEquipment.Count == 0)
                continue;
            nGold += GetEquipmentSalePrice(data.listNewEquipment[0]);
            data.listNewEquipment.Clear();
        }
        GC.nGold += nGold;

        return nGold;
    }

    //몬스터 판매금액
    public static int GetMonsterSalePrice(PlayerMonsterData data) {
        if (data == null)
            return 0;

        return Mathf.RoundToInt((data.byGrade + 1) * 5 + data.nLevel * 0.1f);
    }

    //장비 판매금액
    public static int GetEquipmentSalePrice(PlayerEquipmentData data) {
        if (data == null)
            return 0;

        return Mathf.RoundToInt((BData.GetEquipment(data.sID).byGrade + 1) * 5 + data.listSkill.Count * 0.1f);
    }

    /// <summary>
    /// Returns null when the player has no record for this challenge.
    /// </summary>
    public static PlayerChallengeBattle GetPlayerChallengeBattle(ChallengeBattleKey eKey) {
        if (current.dictChallenge.ContainsKey(eKey)) {
            return current.dictChallenge[eKey];
        }

        return null;
    }

    /// <summary>
    /// The label is chosen by difficulty type, and the shown number is offset per tier: Ordeal
    /// subtracts 10 and Legend 20, so an Ordeal entry with nLevel 13 reads as its label plus " 3".
    /// A type outside these four gives an empty string.
    /// </summary>
    public static string GetDifficultName(int nDiff) {
        string strName = string.Empty;
        DifficultData data = BData.GetDifficultData(nDiff);
        if (data.eType == DifficultType.eNormal) {
            strName = BData.GetStrings("UI0191");
        }
        else if (data.eType == DifficultType.eHard) {
            strName = BData.GetStrings("UI0192");
        }
        else if (data.eType == DifficultType.eOrdeal) {
            strName = BData.GetStrings("UI0305");
        }
        else if (data.eType == DifficultType.eLegend) {
            strName = BData.GetStrings("ui_legend");
        }

        if (data.eType == DifficultType.eNormal) {
            strName += " " + data.nLevel.ToString("N0");
        }
        else if (data.eType == DifficultType.eHard) {
            strName += " " + data.nLevel.ToString("N0");
        }
        else if (data.eType == DifficultType.eOrdeal) {
            strName += " " + (data.nLevel - 10).ToString("N0");
        }
        else if (data.eType == DifficultType.eLegend) {
            strName += " " + (data.nLevel - 20).ToString("N0");
        }

        return strName;
    }

    /// <summary>
    /// Clear target per difficulty index: 0 gives 120 and 1 gives 340; 2, and any other value
    /// including negatives, gives 500.
    /// </summary>
    public static int GetChallengeBattleClear(int nDiff) {
        switch (nDiff) {
            case 0: return 120;
            case 1: return 340;
            case 2: return 500;
            default: return 500;
        }
    }

    /// <summary>
    /// Each section has an orange header and is enabled by its own flag. A blank-line separator is
    /// appended whenever the text is non-empty at that point. The clear target replaces [V1] in its
    /// template. The reward section also needs nDiff above -1, and it shows fExpBonus as a whole
    /// percentage, so 0.5 appears as 50 %.
    /// </summary>
    public static string GetChallengeBattleDesc(ChallengeBattleKey eKey, int nDiff, bool bViewRestric, bool bViewClear, bool bViewReward) {
        ChallengeBattleData data = BData.GetChallengeBattle(eKey);
        string strInfo = string.Empty;
        if (bViewRestric) {
            strInfo += "<color=orange>" + BData.GetStrings("UI0345") + "</color>\n" + data.strDesc;
        }
        if (strInfo.Length > 0) {
            strInfo += "\n\n";
        }
        if (bViewClear) {
            strInfo += "<color=orange>" + BData.GetStrings("UI0346") + "</color>\n" + BData.GetStrings("UI0358").Replace("[V1]", GetChallengeBattleClear(nDiff).ToString("N0"));
        }
        if (strInfo.Length > 0) {
            strInfo += "\n\n";
        }
        if (bViewReward && nDiff > -1) {
            strInfo += "<color=orange>" + BData.GetStrings("UI0362") + "</color>\n"
                + BData.GetStrings("UI0059") + " x" + data.fExpBonus.ToString("P0") + "\n"
                + GetChallengeBattleRewardDesc(data, nDiff);
        }

        return strInfo;
    }

    //도전 보상정보
    public static string GetChallengeBattleRewardDesc(ChallengeBattleData data, int nDiff, bool bComplete = true) {
        string strInfo = string.Empty;
        switch (data.listRewardType[nDiff]) {
            case ItemType.eMaseog: strInfo += BData.GetStrings("UI0201") + "x" + data.listReward[nDiff]; break;
            case ItemType.eRelic: strInfo += BData.GetStrings("UI0010") + " <" + BData.GetRelic((RelicKey)Enum.Parse(typeof(RelicKey), data.listReward[nDiff])).strName + ">"; break;
            case ItemType.eEquipment: strInfo += BData.GetStrings("UI0156") + " <" + BData.GetEquipment(Int16.Parse(data.listReward[nDiff])).strName + ">"; break;
            case ItemType.eMW: strInfo += BData.GetStrings("UI0014") + " <" + BData.GetUnit(Int16.Parse(data.listReward[nDiff])).strName + ">"; break;
            case ItemType.eRebirthStoreItem: strInfo += BData.GetRebirthStore((ValueKey)Enum.Parse(typeof(ValueKey), data.listReward[nDiff])).strName + "x" + data.listRewardCnt[nDiff]; break;
            case ItemType.eMWWake: strInfo += BData.GetStrings("UI0314") + " " + BData.GetStrings("UI0014") + " <" + BData.GetUnit(Int16.Parse(data.listReward[nDiff])).strName + ">"; break;
            default: strInfo += string.Empty; break;
        }
        // When bComplete is set and that difficulty is already cleared, the text is wrapped in
        // grey with a completion suffix.
        if (bComplete && CheckChallengeBattleClear(data.eKey, nDiff)) {
            strInfo = "<color='#828282FF'>" + strInfo + " (" + BData.GetStrings("UI0369") + ")</color> ";
        }

        return strInfo;
    }
}
