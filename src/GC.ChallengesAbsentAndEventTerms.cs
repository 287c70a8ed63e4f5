/*
 * Records challenge-battle clears and grants each difficulty's reward only on its first clear. It
 * rebuilds the static "absent" lists of relics, events, monsters, rooms, equipment and skills that
 * must not appear in the current run, using bans, ownership, past events, the active challenge and
 * data flags. It evaluates event trigger terms, parsing each term's string value with
 * GetEventTermsValue and testing it against player state held in GC.current and GC's static
 * fields. It also builds BattleAreaData from a player room and applies combat bonuses to it. Every
 * Refresh method clears its own list first, so each rebuilds from scratch and can be called alone.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using CALMENO;
using System.Linq;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// 챌린지 배틀 클리어 처리
    /// </summary>
    public static void ChallengeBattleClear()
    {
        // Only runs in challenge mode; any other battle mode leaves the clear counts and rewards
        // untouched.
        if (current.eBattleMode != BattleMode.eChallenge)
            return;

        //클리어여부 확인
        //이미 클리어한 기록이있다면 보상처리는 안한다
        bool bReward = CheckChallengeBattleClear(current.eChallengeBatteKey, current.nChallengeBattleDiff);
        //데이터 처리
        PlayerChallengeBattle temp = null;
        // Creates and registers a record on the first clear of this challenge, so the increment
        // below always finds an entry.
        if (current.dictChallenge.ContainsKey(current.eChallengeBatteKey))
            temp = current.dictChallenge[current.eChallengeBatteKey];
        else
        {
            temp = new PlayerChallengeBattle();
            temp.eKey = current.eChallengeBatteKey;
            current.dictChallenge.Add(temp.eKey, temp);
        }
        // Difficulty 0, 1 and 2 map to the easy, normal and hard counters; any other value
        // increments nothing.
        if (current.nChallengeBattleDiff == 0)
            current.dictChallenge[current.eChallengeBatteKey].nEasyClear++;
        else if (current.nChallengeBattleDiff == 1)
            current.dictChallenge[current.eChallengeBatteKey].nNormalClear++;
        else if (current.nChallengeBattleDiff == 2)
            current.dictChallenge[current.eChallengeBatteKey].nHardClear++;

        // A negative difficulty skips the reward. Otherwise the difficulty indexes listRewardType
        // and listReward, so both lists need an entry for every difficulty in use.
        if (!bReward && current.nChallengeBattleDiff >= 0)
        {
            ItemType eType = BData.GetChallengeBattle(temp.eKey).listRewardType[current.nChallengeBattleDiff];
            string sID = BData.GetChallengeBattle(temp.eKey).listReward[current.nChallengeBattleDiff];
            // The reward ID string is read according to its item type: an enum member name for
            // relics and skins, and a short number for equipment and wake skins. Enum.Parse and
            // Int16.Parse throw if the string does not fit. Any other item type grants nothing.
            switch (eType)
            {
                case ItemType.eRelic:
                    AddUserUnlockRelic((RelicKey)Enum.Parse(typeof(RelicKey), sID));
                    break;
                case ItemType.eEquipment:
                    AddUserUnlockUnitEquipment(Int16.Parse(sID));
                    break;
                case ItemType.eSkin:
                    AddUserUnlockUnitSkin((UnitSkinKey)Enum.Parse(typeof(UnitSkinKey), sID));
                    break;
                case ItemType.eMWWake:
                    // A wake reward is stored as a unit ID, which is turned into the matching skin
                    // before it is unlocked.
                    AddUserUnlockUnitSkin(BData.GetUnitWakeSkin(Int16.Parse(sID)));
                    break;
            }
        }
        // Saves in every case, so the clear count persists even when no reward was given.
        SaveManager.PlayerDataSave();


    }

    /// <summary>
    /// 데이터와 난이도로 클리어 여부를 검사
    /// </summary>
    /// <param name="data"></param>
    /// <param name="nDiff"></param>
    /// <returns></returns>
    public static bool CheckChallengeBattleClear(PlayerChallengeBattle data, int nDiff)
    {
        // A null record counts as not cleared; otherwise the check runs by the record's key.
        if (data == null)
            return false;
        return CheckChallengeBattleClear(data.eKey, nDiff);
    }
    /// <summary>
    /// 챌린지 배틀 클리어 여부 검사
    /// </summary>
    /// <param name="eKey"></param>
    /// <param name="nDiff"></param>
    /// <returns></returns>
    public static bool CheckChallengeBattleClear(ChallengeBattleKey eKey, int nDiff = 0)
    {
        // Cleared means at least one recorded clear at that difficulty; unknown keys and
        // difficulties outside 0 to 2 count as uncleared.
        return GetChallengeBattleClearCnt(eKey, nDiff) > 0;
    }

    /// <summary>
    /// 챌린지 배틀 클리어수 구하기
    /// </summary>
    /// <param name="eKey"></param>
    /// <param name="nDiff"></param>
    /// <returns></returns>
    public static int GetChallengeBattleClearCnt(ChallengeBattleKey eKey, int nDiff)
    {
        // Returns 0 when the challenge has no record or the difficulty is not 0, 1 or 2.
        if (current.dictChallenge.ContainsKey(eKey))
        {
            if (nDiff == 0)
                return current.dictChallenge[eKey].nEasyClear;
            else if (nDiff == 1)
                return current.dictChallenge[eKey].nNormalClear;
            else if (nDiff == 2)
                return current.dictChallenge[eKey].nHardClear;
        }
        return 0;
    }
    /// <summary>
    /// 챌린지 배틀에 정의된 보상의 텍스트를 받아온다
    /// </summary>
    /// <param name="eKey"></param>
    /// <param name="nDiff"></param>
    /// <returns></returns>
    public static string GetChallengeReward(ChallengeBattleKey eKey, int nDiff = 0)
    {
        // Returns the raw reward ID from the challenge data, the same string ChallengeBattleClear
        // parses, not localized text. nDiff must be a valid index into listReward.
        return BData.GetChallengeBattle(eKey).listReward[nDiff];
    }
    /// <summary>
    /// 챌린지 배틀 난이도 텍스트
    /// </summary>
    /// <param name="eKey"></param>
    /// <param name="nDiff"></param>
    /// <returns></returns>
    public static string GetChallengeBattleDiffiDesc(ChallengeBattleKey eKey, int nDiff)
    {
        // The eNone key yields an empty string without reading challenge data.
        if (eKey == ChallengeBattleKey.eNone)
            return string.Empty;
        ChallengeBattleData data = BData.GetChallengeBattle(eKey);
        // Builds an orange label, then the localized difficulty word and the data-defined
        // difficulty name in parentheses. A difficulty outside 0 to 2 gets "???" after the label.
        string s = "<color=orange>" + BData.GetStrings("UI0347") + "</color> : ";
        if (nDiff == 0)
            s += BData.GetStrings("UI0348") + "(" + GetDifficultName(data.listDifficult[nDiff]) + ")";
        else if (nDiff == 1)
            s += BData.GetStrings("UI0349") + "(" + GetDifficultName(data.listDifficult[nDiff]) + ")";
        else if (nDiff == 2)
            s += BData.GetStrings("UI0192") + "(" + GetDifficultName(data.listDifficult[nDiff]) + ")";
        else
            s += "???";

        return s;
    }

    /// <summary>
    /// 스킨을 구입하는 처리를 한다
    /// </summary>
    /// <param name="eKey"></param>
    public static void BuyUnitSkin(UnitSkinKey eKey)
    {
        // Finds the rebirth-store pack that contains this skin's store item; the skin is not
        // bought if no pack exists or the pack's details do not list the item.
        RebirthStorePackData pack = BData.GetRebirthPackOfItem(BData.GetRebirthStoreSkinIitem(eKey));
        if (pack == null)
            return;
        ValueKey item = BData.GetRebirthStoreSkinIitem(eKey);
        if (!pack.listDetail.Contains(item))
            return;
        // Buys the pack once and unlocks the skin item inside it.
        BuyRebirthStore(pack.eKey, 1);
        UnlockRebirthStoreItem(pack.eKey, item, true, true);

        //연관 팩 구매
        ValueKey packMW = (ValueKey)System.Enum.Parse(typeof(ValueKey), pack.eKey.ToString() + "Dummy");
        ValueKey itemMW = (ValueKey)System.Enum.Parse(typeof(ValueKey), item.ToString() + "Dummy");
        BuyRebirthStore(packMW, 1);
        UnlockRebirthStoreItem(packMW, itemMW, true, true);
        // Cloud-saves after both purchases, and refreshes the title page only when it currently
        // exists.
        GPGSMgr.single.CloudSave();

        if(pageTitle.obj!= null)
            pageTitle.obj.RefreshMW();
    }

    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신
    /// </summary>
    public static void RefreshAbsent()
    {
        // Rebuilds all six absent lists; each call clears and refills its own list.
        RefreshAbsentRelic();
        RefreshAbsentEvent();
        RefreshAbsentMonster();
        RefreshAbsentRoom();
        RefreshAbsentEquipment();
        RefreshAbsentSkill();
    }
    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신(스킬)
    /// </summary>
    public static void RefreshAbsentSkill()
    {
        // Skills are absent only when the player's ban list includes them.
        listAbsentSkill.Clear();
        listAbsentSkill.AddRange(current.listBanUnlockSkill);
    }
    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신(장비)
    /// </summary>
    public static void RefreshAbsentEquipment()
    {
        listAbsentEquipment.Clear();
        // Starts from banned equipment, then adds every piece flagged as an event item.
        listAbsentEquipment.AddRange(current.listBanUnlockEquip);

        var list = new List<EquipmentData>(BData.dictEquipment.Values);
        for (int i = 0; i < list.Count; i++)
            if (list[i].bEvent)
                listAbsentEquipment.Add(list[i].sID);
    }
    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신(객실)
    /// </summary>
    public static void RefreshAbsentRoom()
    {
        listAbsentRoom.Clear();
        // Starts from banned rooms and rooms banned from unlocking; the altar and prison are added
        // while the player already has one, which keeps a second from appearing.
        listAbsentRoom.AddRange(current.listBanRoom);
        listAbsentRoom.AddRange(current.listBanUnlockRoom);

        if (bHaveAlter)
            listAbsentRoom.Add(RoomKey.eAltar); //제단
        if (bHavePrison)
            listAbsentRoom.Add(RoomKey.ePrison); //감옥

        var list = new List<RoomData>(BData.dictRoomKind.Values);
        for (int i = 0; i < list.Count; i++)
        {
            // Rooms already in the list are skipped, so banned rooms are not tested again below.
            if (listAbsentRoom.Contains(list[i].eRoomKey))
                continue;

            // A room whose minimum difficulty is above the run's difficulty is absent. For
            // example, with nDifficult 2, a room with nMinDifficult 3 is added.
            if (nDifficult < list[i].nMinDifficult)
                listAbsentRoom.Add(list[i].eRoomKey);

            // Event rooms are absent as well; this test is separate from the difficulty test, so a
            // room meeting both is added by each.
            if (list[i].bEvent)
                listAbsentRoom.Add(list[i].eRoomKey);
        }
    }
    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신(몬스터)
    /// </summary>
    public static void RefreshAbsentMonster()
    {
        listAbsentMonster.Clear();
        // Starts from banned monsters and monsters banned from unlocking, then adds units from the
        // full unit table.
        listAbsentMonster.AddRange(current.listBanMonster);
        listAbsentMonster.AddRange(current.listBanUnlockMonster);

        var list = new List<UnitData>(BData.dictUnit.Values);
        for (int i = 0; i < list.Count; i++)
        {

            // During the eBreakIllusion challenge every eMonGirl unit is absent.
            if (isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && list[i].eUnitType == UnitType.eMonGirl && !listAbsentMonster.Contains(list[i].sID))
                listAbsentMonster.Add(list[i].sID);

            if (list[i].bEvent && !listAbsentMonster.Contains(list[i].sID))
                listAbsentMonster.Add(list[i].sID);

            // Fallen-hero units and units with any recipe entry are added without a duplicate
            // check, so they may appear more than once in the list.
            if (list[i].eUnitType == UnitType.eHeroFallen)
                listAbsentMonster.Add(list[i].sID);

            if (list[i].listRecipe.Count > 0)
                listAbsentMonster.Add(list[i].sID);
        }
    }
    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신(유물)
    /// </summary>
    public static void RefreshAbsentRelic()
    {
        listAbsentRelic.Clear();
        // Starts from banned relics, then adds every relic the player already owns unless it is
        // marked bLoop; owned loop relics may still appear again.
        listAbsentRelic.AddRange(current.listBanRelic);
        listAbsentRelic.AddRange(current.listBanUnlockRelic);
        List<RelicKey> list = new List<RelicKey>(current.dictRelic.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            if (BData.GetRelic(list[i]).bLoop)
                continue;
            if (!listAbsentRelic.Contains(list[i]))
                listAbsentRelic.Add(list[i]);
        }
        //조건 특수 처리 구간//
        if (current.listEvent.Contains(EventKey.eWatchMasterGivePotion)) // <-관찰자가 포션을 줬다면 영혼의 설탕 등장 불가
            listAbsentRelic.Add(RelicKey.eUnknowRelic12);
        if (current.listEvent.Contains(EventKey.eShadeGoddessShowGoddess)) // <-여신강림 이벤트를 받았다면 악녀의 투구 불가
            listAbsentRelic.Add(RelicKey.eUnknowRelic7);
        if (current.listEvent.Contains(EventKey.eSwampMonsterGet)) // <-강을 지나는 괴물을 보호했다면 불로불사의 비약 불가
            listAbsentRelic.Add(RelicKey.eUnknowRelic13);
        if (current.listEvent.Contains(EventKey.eHolyGrailMakerMake)) // <- 제례를 진행했다면 제단 방어구가 불가
            listAbsentRelic.Add(RelicKey.eAltarRangeInc);

        //도전과제 예외처리
        if (isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
        {
            listAbsentRelic.Add(RelicKey.eDungeonExpandBottom);
            listAbsentRelic.Add(RelicKey.eDungeonExpandTop);
            listAbsentRelic.Add(RelicKey.eDungeonExpand);
            listAbsentRelic.Add(RelicKey.eDungeonExpand2);
            listAbsentRelic.Add(RelicKey.eDungeonExpand3);
        }
        else if (isPlayingChallenge(ChallengeBattleKey.eMetronome))
        {
            listAbsentRelic.Add(RelicKey.eUnknowRelic12);
            listAbsentRelic.Add(RelicKey.eUnknowRelic13);
            listAbsentRelic.Add(RelicKey.eHasteRdcDmg);
            listAbsentRelic.Add(RelicKey.eHasteIncEffectByStack);
            listAbsentRelic.Add(RelicKey.eBurnGiveHasteByAttack);
        }
        else if (isPlayingChallenge(ChallengeBattleKey.eChoiceAB))
        {
            listAbsentRelic.Add(RelicKey.eBookSale);
        }
        else if (isPlayingChallenge(ChallengeBattleKey.eBreakIllusion))
        {
            listAbsentRelic.Add(RelicKey.eGirlPanties);
        }
            //이벤트 유물 확인 로직
        list = new List<RelicKey>(BData.dictRelic.Keys);
        for (int i = 0; i < list.Count; i++)
        {
            if (BData.GetRelic(list[i]).bEvent && !listAbsentRelic.Contains(list[i]))
                listAbsentRelic.Add(list[i]);
        }

        // Without an altar, relics tied to the altar or souls cannot appear; the duplicate checks
        // keep each key from being added twice.
        if (!bHaveAlter)
        {
            if (!listAbsentRelic.Contains(RelicKey.eAltarRangeInc))
                listAbsentRelic.Add(RelicKey.eAltarRangeInc);
            if (!listAbsentRelic.Contains(RelicKey.eBreakenSoul))
                listAbsentRelic.Add(RelicKey.eBreakenSoul);
            if (!listAbsentRelic.Contains(RelicKey.eMaxSoulInc))
                listAbsentRelic.Add(RelicKey.eMaxSoulInc);
        }

    }
    /// <summary>
    /// 인게임 데이터를 보고 나올 수 없는 아이템을 갱신(이벤트)
    /// </summary>
    public static void RefreshAbsentEvent()
    {
        // Unlike relics, the event list starts empty and is built by testing each start event
        // against its conditions.
        listAbsentEvent.Clear();

        //이벤트는 유물과 다르게 리스트에 포함된 데이터 처리도 해줘야한다

        //배틀로얄은 배혈포탈 출현 불가
        if (isPlayingChallenge(ChallengeBattleKey.eCareMawang))
            listAbsentEvent.Add(EventKey.eBloodPortal);

        EventData event_data;
        // Each start event is tested in order, and the first failing check marks it absent: it
        // already happened and cannot repeat, its base terms fail, or it is locked and not yet
        // unlocked.
        List<EventKey> list = BData.listEventStart;
        for (int i = 0; i < list.Count; i++)
        {
            event_data = BData.GetEvent(list[i]);
            if (current.listEvent.Contains(list[i]) && !event_data.bRepeat)
            {
                listAbsentEvent.Add(list[i]);
            }
            else if (!CheckEventTerms(event_data.arrTerms, event_data.arrTermsValue))
            {
                listAbsentEvent.Add(list[i]);
            }
            else if (event_data.bLock && !current.listUnlockEvent.Contains(event_data.eKey))
            {
                listAbsentEvent.Add(list[i]);
            }
            else
            {
                //필수 값이라고 생각하고 짜지 않음
                bool f1 = true, f2 = true, f3 = true;
                // Each value array is indexed by the matching term array's index, so
                // arrCmdTermsValue01 to 03 need at least as many entries as their term arrays.
                for (int j = 0; j < event_data.arrCmdTerms01.Length; j++)
                {
                    if(!CheckEventTerms(event_data.arrCmdTerms01[j],event_data.arrCmdTermsValue01[j]))
                    {
                        f1 = false;
                        break;
                    }
                }
                for (int j = 0; j < event_data.arrCmdTerms02.Length; j++)
                {
                    if (!CheckEventTerms(event_data.arrCmdTerms02[j], event_data.arrCmdTermsValue02[j]))
                    {
                        f2 = false;
                        break;
                    }
                }
                for (int j = 0; j < event_data.arrCmdTerms03.Length; j++)
                {
                    if (!CheckEventTerms(event_data.arrCmdTerms03[j], event_data.arrCmdTermsValue03[j]))
                    {
                        f3 = false;
                        break;
                    }
                }
                // For example, if set 1 fails one term while set 2 passes every term, f2 stays
                // true and the event remains available.
                if(!f1 && !f2 && !f3 && !listAbsentEvent.Contains(list[i]))
                {
                    listAbsentEvent.Add(list[i]);
                }
            }

        }
    }

    /// <summary>
    /// 이벤트를 발생시킬 조건을 만족하는지 확인
    /// </summary>
    /// <param name="eTerms">만족기준이 될 조건항목</param>
    /// <param name="strTermsValue">만족기준이 될 조건항목에 대한 값</param>
    /// <returns></returns>
    public static bool CheckEventTerms(EventTerms eTerms , string strTermsValue)
    {
        // Wraps one term and its value into one-element arrays and reuses the array overload.
        return CheckEventTerms(new EventTerms[] { eTerms }, new string[] { strTermsValue });
    }
    /// <summary>
    /// 이벤트를 발생시킬 조건을 만족하는지 확인
    /// </summary>
    /// <param name="arrTerms"></param>
    /// <param name="arrTermsValue"></param>
    /// <returns></returns>
    public static bool CheckEventTerms(EventTerms[] arrTerms, string[] arrTermsValue)
    {
        EventTerms key;
        string val;

        // Terms are combined with AND: the first failing term returns false, and an empty array
        // returns true. arrTermsValue must be at least as long as arrTerms.
        for (int i = 0; i < arrTerms.Length; i++)
        {
            key = arrTerms[i];
            val = arrTermsValue[i];

            List<PlayerAreaData> listArea;
            List<PlayerPrisonerData> listP;

            EventKey eKey = EventKey.eNone;
            RelicKey eRKey = RelicKey.eNone;
            RoomKey eRoom = RoomKey.eNone;
            short nUnitId = -1;
            long currency = -1;
            int count = -1;
            BookKey bKey = BookKey.eNone;
            // Each case parses the value with GetEventTermsValue and unboxes it to the exact type
            // that method returns for the key, such as Int16 for monsters and long for currency.
            // Term kinds not listed here are ignored and count as met.
            switch (key)
            {
                case EventTerms.eNeedEvent:
                    //이벤트 발생 여부 검사
                    eKey = (EventKey)GetEventTermsValue(key, val);
                    if (!GC.current.listEvent.Contains(eKey))
                        return false;
                    break;
                case EventTerms.eUnNeedEvent:
                    //이벤트 미발생 여부 검사
                    eKey = (EventKey)GetEventTermsValue(key, val);
                    if (GC.current.listEvent.Contains(eKey))
                        return false;
                    break;
                case EventTerms.eNeedRelic:
                    //소지유물 검사
                    eRKey = (RelicKey)GetEventTermsValue(key, val);
                    if (!GC.CheckRelic(eRKey))
                        return false;
                    break;
                case EventTerms.eUnNeedRelic:
                    //소지유물 불가
                    eRKey = (RelicKey)GetEventTermsValue(EventTerms.eNeedRelic, val);
                    if (GC.CheckRelic(eRKey))
                        return false;
                    break;
                case EventTerms.eNeedRoom:
                    //객실을 보유하고 있는지 확인
                    eRoom = (RoomKey)GetEventTermsValue(key, val);
                    if (!dictHaveRoom.ContainsKey(eRoom))
                        return false;
                    break;
                case EventTerms.eUnNeedRoom:
                    //객실을 보유&미보유 확인
                    eRoom = (RoomKey)GetEventTermsValue(EventTerms.eNeedRoom, val);
                    if (dictHaveRoom.ContainsKey(eRoom))
                        return false;
                    break;
                case EventTerms.eNeedMonster:
                    //특정몬스터 보유여부
                    nUnitId = (Int16)GetEventTermsValue(key, val);
                    // Checks the set of units the player currently has, keyed by unit ID.
                    if (!GC.dictHaveUnit.ContainsKey(nUnitId))
                        return false;
                    break;
                case EventTerms.eUnNeedMonster:
                    //특정몬스터 보유여부
                    nUnitId = (Int16)GetEventTermsValue(EventTerms.eNeedMonster, val);
                    if (GC.dictHaveUnit.ContainsKey(nUnitId))
                        return false;
                    break;
                // The gold cases differ only in how GetEventTermsValue scales the price; each
                // passes when current gold is at least the scaled amount.
                case EventTerms.eNeedGold:
                case EventTerms.eNeedGoldSlimeTicket:
                case EventTerms.eNeedGoldBuyRelic:
                case EventTerms.eNeedGoldPrisonerBuy5:
                case EventTerms.eNeedGoldPrisonerBuy10:
                    //가지고 있는 재화 여부
                    currency = (long)GetEventTermsValue(key, val);
                    if (GC.nRefGold < currency)
                        return false;
                    break;
                case EventTerms.eNeedSoul:
                case EventTerms.eNeedSoulBuyDream:
                    currency = (long)GetEventTermsValue(key, val);
                    if (GC.uRefSoul < currency)
                        return false;
                    break;
                case EventTerms.eUnNeedGold:
                    //가지지 말아야하는 재화 여부
                    currency = (long)GetEventTermsValue(EventTerms.eNeedGold, val);
                    // The exact complement of eNeedGold for the same value: with a value of 100
                    // and 100 gold, eNeedGold passes and eUnNeedGold fails.
                    if (GC.nRefGold >= currency)
                        return false;
                    break;
                case EventTerms.eUnNeedSoul:
                    currency = (long)GetEventTermsValue(EventTerms.eNeedSoul, val);
                    if (GC.uRefSoul >= currency)
                        return false;
                    break;
                case EventTerms.eNeedDays:
                    //시작시점으로 부터 날짜-> N일차
                    count = (int)GetEventTermsValue(key, val);
                    // Passes from day N onward; eUnNeedDays below passes only before day N.
                    if (GC.nRefDay < count)
                        return false;
                    break;
                case EventTerms.eUnNeedDays:
                    //시작시점으로 부터 날짜-> N일차당하면 안됨
                    count = (int)GetEventTermsValue(EventTerms.eNeedDays, val);
                    if (GC.nRefDay >= count)
                        return false;
                    break;
                case EventTerms.eNeedReadBook:
                    //책 읽기 여부
                    bKey = (BookKey)GetEventTermsValue(key, val);
                    if (!GC.isBookRead(bKey))
                        return false;
                    break;
                case EventTerms.eUnNeedReadBook:
                    //책을 읽었으면 안됨
                    bKey = (BookKey)GetEventTermsValue(EventTerms.eNeedReadBook, val);
                    if (GC.isBookRead(bKey))
                        return false;
                    break;
                case EventTerms.eNeedRelicCount:
                    //유물 보유 확인
                    count = (int)GetEventTermsValue(key, val);
                    // Passes when the player holds at least the given number of relics.
                    if (count > GC.nRelicCount)
                        return false;
                    break;
                case EventTerms.eNeedMonsterCount:
                    //괴물 보유수 확인
                    count = (int)GetEventTermsValue(key, val);
                    // The monster and prisoner counts come from the lists built with the argument
                    // true.
                    if (count > GetPlayerMonsterList(true).Count)
                        return false;
                    break;
                case EventTerms.eNeedPrisonerCount:
                    //수용자 보유수 확인
                    count = (int)GetEventTermsValue(key, val);
                    if (GetPlayerPrisonerList(true).Count < count)
                        return false;
                    break;
                case EventTerms.eUnNeedMonsterRecipe:
                    //몬스터 레시피가 공수되면 안됨
                    nUnitId = (Int16)GetEventTermsValue(key, val);
                    // Fails if the unit's data is already in the unlocked modified-monster list.
                    if (BData.listUnlockModiMonster.Contains(BData.GetUnit(nUnitId)))
                        return false;
                    break;
                case EventTerms.eUnNeedRoomRecipe:
                    //객실 레시피가 공수되면 안됨
                    eRoom = (RoomKey)GetEventTermsValue(key, val);
                    if (BData.listUnlockModiRoom.Contains(BData.GetRoom(eRoom)))
                        return false;
                    break;
                case EventTerms.eUnNeedBook:
                    //책이 존재하지 말아야함 - 관리인의 서재 이벤트 참조
                    bKey = (BookKey)GetEventTermsValue(EventTerms.eNeedReadBook, val);
                    // Fails when the book merely exists in the player's book dictionary, whether
                    // or not it has been read.
                    if (GC.current.dictBook.ContainsKey(bKey))
                        return false;
                    break;
                // Uses the dictionary of units held that are not being tortured.
                case EventTerms.eNeedMonsterNoTorture:
                    nUnitId = (Int16)GetEventTermsValue(key, val);
                    if (!GC.dictHaveUnitNoTorturing.ContainsKey(nUnitId))
                        return false;
                    break;
                // The prisoner, room-count, altar and prison cases return directly instead of
                // breaking, so they decide the whole result and any terms after them in the array
                // are not checked.
                case EventTerms.eNeedPrisoner:
                    //특정 수용자 존재 여부 확인
                    nUnitId = (Int16)GetEventTermsValue(key, val);
                    listP = GetPlayerPrisonerList(true);
                    for (int j = 0; j < listP.Count; j++)
                    {
                        if (listP[j].sID == nUnitId)
                            return true;
                    }
                    return false;
                case EventTerms.eUnNeedPrisoner:
                    //특정 수용자 미존재 여부 확인
                    nUnitId = (Int16)GetEventTermsValue(key, val);
                    listP = GetPlayerPrisonerList(true);
                    for (int j = 0; j < listP.Count; j++)
                    {
                        if (listP[j].sID == nUnitId)
                            return false;
                    }
                    return true;
                case EventTerms.eNeedNoneUpgradeRoom:
                    // Counts blueprint areas that hold a room other than eNone or enum value 0 and
                    // other than a shrine, and whose isUpgradable is true; passes when the count
                    // reaches the given value.
                    listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    count = 0;
                    for (int j = 0; j < listArea.Count; j++)
                    {
                        if (listArea[j].eRoomID == RoomKey.eNone)
                            continue;
                        if (listArea[j].eRoomID == (RoomKey)0 || BData.GetRoom(listArea[j].eRoomID).eRoomType == RoomType.eShrine)
                            continue;
                        if (!listArea[j].isUpgradable)
                            continue;
                        count++;
                    }
                    if (count < (int)GetEventTermsValue(key, val))
                        return false;
                    return true;
                case EventTerms.eNeedRoomCount:
                    // Counts every blueprint area holding a room other than eNone or enum value 0,
                    // with no shrine or upgrade filter.
                    listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    count = 0;
                    for (int j = 0; j < listArea.Count; j++)
                    {
                        if (listArea[j].eRoomID == RoomKey.eNone)
                            continue;
                        if (listArea[j].eRoomID == (RoomKey)0)
                            continue;
                        count++;
                    }
                    if (count < (int)GetEventTermsValue(key, val))
                        return false;
                    return true;
                case EventTerms.eNeedAlter:
                    if (bHaveAlter)
                        return true;
                    return false;
                case EventTerms.eNeedPrison:
                    if (bHavePrison)
                        return true;
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 이벤트를 발생시기기 위한 기준가능치의 상세 값  
    /// </summary>
    /// <param name="eKey"></param>
    /// <param name="strTermsVal"></param>
    /// <returns></returns>
    public static object GetEventTermsValue(EventTerms eKey , string strTermsVal)
    {
        // Returns the parsed value boxed as object, and its runtime type depends on the key;
        // callers must unbox to that exact type. Keys not listed return null.
        switch (eKey)
        {
            case EventTerms.eNeedEvent:
            case EventTerms.eUnNeedEvent:
                // The string must be an exact EventKey member name, or Enum.Parse throws.
                return (EventKey)System.Enum.Parse(typeof(EventKey), strTermsVal); //특정 이벤트 해금 유무 확인
            case EventTerms.eNeedRelic:
            case EventTerms.eUnNeedRelic:
                return (RelicKey)System.Enum.Parse(typeof(RelicKey), strTermsVal); //특정 유물 보유 여부 확인
            case EventTerms.eNeedRoom:
            case EventTerms.eUnNeedRoom:
            case EventTerms.eUnNeedRoomRecipe:
                return (RoomKey)System.Enum.Parse(typeof(RoomKey), strTermsVal); //특정 객실 보유 여부 확인
            case EventTerms.eNeedMonster:
            case EventTerms.eUnNeedMonster:
            case EventTerms.eUnNeedMonsterRecipe:
            case EventTerms.eNeedMonsterNoTorture:
            case EventTerms.eNeedPrisoner:
            case EventTerms.eUnNeedPrisoner:
                // Monster, recipe and prisoner terms take a unit ID that must fit in a short.
                return (Int16)Int16.Parse(strTermsVal); //특정 몬스터 보유 여부 확인
            case EventTerms.eNeedGold:
            case EventTerms.eUnNeedGold:
            case EventTerms.eNeedSoul:
            case EventTerms.eUnNeedSoul:
                return (long)Int64.Parse(strTermsVal); //재화 보유 여부 확인
            case EventTerms.eNeedDays:
            case EventTerms.eUnNeedDays:
            case EventTerms.eNeedRelicCount:
            case EventTerms.eNeedMonsterCount:
            case EventTerms.eNeedPrisonerCount:
            case EventTerms.eNeedNoneUpgradeRoom:
            case EventTerms.eNeedRoomCount:
                return (int)Int32.Parse(strTermsVal); //각종 수치 확인
            case EventTerms.eNeedReadBook:
            case EventTerms.eUnNeedReadBook:
            case EventTerms.eUnNeedBook:
                return (BookKey)System.Enum.Parse(typeof(BookKey), strTermsVal); //해금 도서 확인

            //특수한 경우 처리구간(배율이 들어감)
            case EventTerms.eNeedGoldBuyRelic://촛대장수 이벤트
                // The price scales with a stored count: with a base of 50 and GetInt returning 2,
                // the required gold is 50 × 3 = 150.
                return Int64.Parse(strTermsVal) * (GetInt(ValueKey.eEventBuyRelic) + 1);
            case EventTerms.eNeedGoldSlimeTicket://호객꾼 이벤트
                // The price grows by one per day: a base of 30 on day 5 requires 35 gold.
                return Int64.Parse(strTermsVal) + (int)GC.nRefDay;
            case EventTerms.eNeedGoldPrisonerBuy5://장사꾼 이벤트
            case EventTerms.eNeedGoldPrisonerBuy10:
                // Both prisoner-purchase terms use the same counter, so the price is the base
                // times one more than the stored count.
                return (GetInt(ValueKey.eBuyPrisonerByEvent) + 1) * Int64.Parse(strTermsVal);
            case EventTerms.eNeedSoulBuyDream://무당 이벤트
                return (GetInt(ValueKey.eBuyDreamByEvent) + 1) * Int64.Parse(strTermsVal);
        }
        return null;
    }


    /// <summary>
    /// 방데이터를 읽어 전투에 쓰이는 배틀어리어데이터를 생성
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    public static BattleAreaData CreateNewBattleArea(PlayerAreaData pData)
    {
        // Copies the room's identity, level, upgrade state, values and damage into a new battle
        // record; bonuses are not applied here.
        BattleAreaData data = new BattleAreaData();
        data.uID = pData.uID;
        data.nLevel = (int)pData.nLevel;
        data.bUpgrade = pData.bRoomUpgrade;
        data.nUpgrade = pData.nUpgrade;
        data.eRoomID = pData.eRoomID;
        data.fValue1 = pData.fValue1;
        data.fValue2 = pData.fValue2;
        data.fDamage = pData.fDamage;
        // New arrays are built element by element, so later buff-value changes on the battle
        // record do not touch the player room's arrays.
        data.arrBuffKey = new BuffKey[pData.arrBuffKey.Length];
        for (int i = 0; i < data.arrBuffKey.Length; i++)
            data.arrBuffKey[i] = pData.arrBuffKey[i];
        data.arrBuffValue = new int[pData.arrBuffValue.Length];
        for (int i = 0; i < data.arrBuffValue.Length; i++)
            data.arrBuffValue[i] = (pData.arrBuffValue[i]);

        return data;
    }

    /// <summary>
    /// 배틀어리어데이터를 플레이어 어리어 데이터로 변경
    /// </summary>
    /// <param name="data"></param>
    /// <param name="pData"></param>
    /// <returns></returns>
    public static BattleAreaData UpgradeBattleArea(BattleAreaData data, PlayerAreaData pData)
    {
        // Works on data.copy, then overwrites the room fields and buff arrays from the player
        // area. nLevel and bUpgrade come from the copied record.
        data = data.copy;
        data.uID = pData.uID;
        data.eRoomID = pData.eRoomID;
        data.fValue1 = pData.fValue1;
        data.fValue2 = pData.fValue2;
        data.fDamage = pData.fDamage;
        data.nUpgrade = pData.nUpgrade;

        // Rebuilding the buff arrays from the player area resets them to base values, so
        // CalcBattleArea below starts fresh instead of compounding earlier bonuses.
        data.arrBuffKey = new BuffKey[pData.arrBuffKey.Length];
        for (int i = 0; i < data.arrBuffKey.Length; i++)
            data.arrBuffKey[i] = pData.arrBuffKey[i];
        data.arrBuffValue = new int[pData.arrBuffValue.Length];
        for (int i = 0; i < data.arrBuffValue.Length; i++)
            data.arrBuffValue[i] = (pData.arrBuffValue[i]);
        // Unlike CreateNewBattleArea, this applies the battle bonuses before returning.
        CalcBattleArea(data);
        return data;
    }

    /// <summary>
    /// 전투에 쓰이는 배틀어리어 각종 보너스 적용(전투 시작 시점에)
    /// </summary>
    /// <param name="data"></param>
    public static void CalcBattleArea(BattleAreaData data)
    {
        bool isTrap = BData.GetRoom(data.eRoomID).eRoomType == RoomType.eTrap;

        // Changes buff values in place. Calling this twice on the same record stacks the bonuses,
        // so it should run once per fresh set of values.
        for (int j = 0; j < data.arrBuffKey.Length; j++)
        {
            switch (data.arrBuffKey[j])
            {
                case BuffKey.eBurn:
                    // A positive bonus scales the value and rounds up: a burn of 10 with
                    // fBurnBonus 0.25 becomes ceil(12.5) = 13.
                    if (data.fBurnBonus > 0)
                        data.arrBuffValue[j] = Mathf.CeilToInt(data.arrBuffValue[j] * (1 + data.fBurnBonus));
                    // With the eFireSong book read, the burn value after its bonus is also added
                    // to the room's direct damage, so the example above adds 13.
                    if (isBookRead(BookKey.eFireSong))
                        data.fDamage += (float)data.arrBuffValue[j] * 1;
                    break;
                case BuffKey.eShock: 
                    if (data.fShockBonus > 0)
                        data.arrBuffValue[j] = Mathf.CeilToInt(data.arrBuffValue[j] * (1 + data.fShockBonus));
                    break;
                case BuffKey.ePoison:
                    if (data.fPoisonBonus > 0)
                        data.arrBuffValue[j] = Mathf.CeilToInt(data.arrBuffValue[j] * (1 + data.fPoisonBonus));
                    break;
                case BuffKey.eSlow:
                    if (data.fSlowBonus > 0)
                        data.arrBuffValue[j] = Mathf.CeilToInt(data.arrBuffValue[j] * (1 + data.fSlowBonus));
                    break;
                case BuffKey.eFear:
                    // In the two prison fear rooms, fear and corruption are set to one plus the
                    // prisoner count; with 3 prisoners the value is 4, replacing the base value.
                    if (data.eRoomID == RoomKey.ePrisonFear1 || data.eRoomID == RoomKey.ePrisonFear2)
                        data.arrBuffValue[j] = 1 + current.dictPrisoner.Count;
                    break;
                case BuffKey.eCorrupt:
                    if (data.eRoomID == RoomKey.ePrisonFear1 || data.eRoomID == RoomKey.ePrisonFear2)
                        data.arrBuffValue[j] = 1 + current.dictPrisoner.Count;
                    break;
                case BuffKey.eCorpsebomb:
                    if (data.fCorpsebombBonus > 0)
                        data.arrBuffValue[j] = Mathf.CeilToInt(data.arrBuffValue[j] * (1 + data.fCorpsebombBonus));
                    break;
            }
        }


        // Trap damage bonus multiplies the room's direct damage after any burn damage has been
        // added: 20 damage with a 0.5 bonus becomes 30.
        if (data.fTrapDmgBonus > 0)
            data.fDamage *= 1 + data.fTrapDmgBonus;
        
    }
}
