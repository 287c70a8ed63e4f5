using System;
using System.Collections.Generic;
using System.Globalization;
using CALMENO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public partial class GC : MonoBehaviour
{
    public static List<SkillKey> listPossibleSkill
    {
        get
        {
            List<SkillKey> list = new List<SkillKey>();
            list.AddRange(BData.listLearableSkill);
            list.AddRange(current.listUnlockSkill);
            for (int i = 0; i < listAbsentSkill.Count; ++i)
                list.Remove(listAbsentSkill[i]);
            return list;
        }
    }
    public static long uGameOverPT
    {
        get
        {
            string[] arrStrCmd = new string[]
            {
                "UI0107", "UI0108", "UI0109", "UI0110", "UI0111", "UI0112", "UI0113",
                "UI0164", "UI0165", "UI0166", "UI0167", "UI0307", "UI0168",
            };

            long uPt = 0;

            for (int i = 0; i < arrStrCmd.Length; ++i)
            {
                long uVal = GetPt(arrStrCmd[i]);
                if (uVal <= 0)
                    continue;

                switch (arrStrCmd[i])
                {
                    case "UI0109":
                        uPt += uVal * 100;
                        break;

                    case "UI0164":
                    case "UI0165":
                    case "UI0166":
                    case "UI0167":
                    case "UI0168":
                    case "UI0111":
                    case "UI0112":
                        uPt += uVal * 10;
                        break;

                    case "UI0110":
                        uPt += uVal * 25;
                        break;

                    case "UI0113":
                        uPt += uVal * 50;
                        break;

                    case "UI0108":
                        uPt += uVal * 2;
                        break;

                    default:
                        uPt += uVal;
                        break;
                }
            }

            uPt = (long)(uPt * (double)GetDifficultExp(nDifficult));
            return uPt;
        }
    }
    public static long GetPt(string strCmd)
    {
        long uRet = 0;
        switch (strCmd)
        {
            case "UI0107":
                uRet = GetLong(ValueKey.eNormalHeroKill);
                break;

            case "UI0108":
                uRet = GetLong(ValueKey.eEliteHeroKill);
                break;

            case "UI0109":
                uRet = nDay;
                break;

            case "UI0110":
                uRet = current.dictRelic.Count;
                break;

            case "UI0111":
                List<PlayerAreaData> listRoom = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
                for (int i = 0; i < listRoom.Count; ++i)
                {
                    if (listRoom[i].eRoomID.Equals(RoomKey.eNone) || listRoom[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        continue;
                    ++uRet;
                }
                uRet = Math.Max(0, uRet - GetInt(ValueKey.eBeginRoom));
                break;

            case "UI0112":
                uRet = Math.Max(0, GetPlayerMonsterList(false).Count - GetInt(ValueKey.eBeginMonster));
                break;

            case "UI0113":
                uRet = GetLong(ValueKey.eEventPass);
                break;

            case "UI0164":
                uRet = GetLong(ValueKey.eMWRein);
                break;

            case "UI0165":
                uRet = GetLong(ValueKey.eMonsterCompose);
                break;

            case "UI0166":
                uRet = GetLong(ValueKey.eRoomChange);
                break;

            case "UI0167":
                uRet = GetLong(ValueKey.eRoomRein);
                break;

            case "UI0168":
                uRet = GetLong(ValueKey.eGetMonEquipment);
                break;

            case "UI0307":
                List<PlayerHeroUpgradeData> listUpgrade = new List<PlayerHeroUpgradeData>(current.dictHeroUpgrade.Values);
                for (int i = 0; i < listUpgrade.Count; ++i)
                    uRet += BData.GetHeroUpgradeData(listUpgrade[i].eKey).nBonus * ((int)nRefDay - listUpgrade[i].nStartDay);
                break;
        }
        return uRet;
    }
    public static DateTime ConvertStringToDateTime(string str)
    {
        return DateTime.ParseExact(str, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
    }
    public static DateTime GetNextAttendDateTime(DateTime dateLast) { return dateLast.AddHours(22); }
    public static string ConvertNumber(int nValue, bool bColor = false) { return ConvertNumber((float)nValue, bColor); }
    public static string ConvertNumber(float fValue, bool bColor = false)
    {
        if (fValue < 10000)
        {
            return fValue.ToString("N0");
        }

        return string.Concat(Mathf.FloorToInt(fValue * .001f).ToString("N0"), bColor ? "<color=yellow>k</color>" : "k");
    }
    public static string GetWorldDesc(WorldKey eKey)
    {
        WorldData data = BData.GetWorld(eKey);
        string strDesc = data.strDesc.Replace("[V1P]", "<color='orange'>" + data.fValue.ToString("P0") + "</color>");
        if (data.eBuff != BuffKey.eNone)
        { strDesc = strDesc.Replace("[BUFF]", "<color='orange'>" + BData.GetBuff(data.eBuff).strName + "</color>"); }
        return strDesc;
    }
    public static float GetWorldValue(WorldKey eKey)
    {
        if (eKey == WorldKey.eNone || eKey != current.eNowWorld)
        { return 0f; }
        return BData.GetWorld(eKey).fValue;
    }
    public static bool CheckPlayerWorld(WorldKey eKey) { return current.eNowWorld == eKey; }
    public static List<HeroUpgradeKey> GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd eCmd)
    {
        if (dictPlayerHeroUpgradeByCmd.ContainsKey(eCmd))
        { return dictPlayerHeroUpgradeByCmd[eCmd]; }
        return new List<HeroUpgradeKey>();
    }
    public static PlayerMonsterData AddMonsterExpFromStore(PlayerMonsterData data)
    {
        SetRandomSeed(RandomKey.eMonLvUpFromStore, (int)(GetInt(ValueKey.eStoreBuyMonLvUp) + data.uID));
        long uExp = Mathf.RoundToInt((int)nRefDay * 0.5f) * 100;
        AddExpPlayerMonster(data, uExp);
        AutoLevelUpMonster(data);
        return data;
    }
    public static PlayerAreaData AddRoomExpFromStore(PlayerAreaData data)
    {
        long uExp = Mathf.RoundToInt((int)nRefDay * 0.5f) * 100;
        AddExpPlayerRoom(data, uExp);
        AutoLevelUpRoom(data);
        return data;
    }
    public static void ChangeEquipmentUnit(PlayerMonsterData data1, PlayerMonsterData data2)
    {
        if (data1 == null || data2 == null)
            return;

        List<PlayerEquipmentData> list1 = new List<PlayerEquipmentData>();
        list1.AddRange(data1.listNewEquipment);
        List<PlayerEquipmentData> list2 = new List<PlayerEquipmentData>();
        list2.AddRange(data2.listNewEquipment);

        data1.listNewEquipment = list2;
        data2.listNewEquipment = list1;
    }

    #region 개발용
    public static void Log(string str)
    {
        #if UNITY_EDITOR
		Debug.Log(str);
		#endif
    }
    #endregion



    #region 참조표에서 받아온 데이터 처리
    public static void RefreshHaveUnit()
    {
        List<PlayerMonsterData> list = GetPlayerMonsterList(false);
        dictHaveUnitNoTorturing.Clear();
        dictHaveUnit.Clear();

        for (int i = 0; i < list.Count; ++i)
        {
            if (!list[i].isTorture)
            {
                if (!dictHaveUnitNoTorturing.ContainsKey(list[i].sID))
                    dictHaveUnitNoTorturing.Add(list[i].sID, 0);
                ++dictHaveUnitNoTorturing[list[i].sID];
            }

            if (!dictHaveUnit.ContainsKey(list[i].sID))
                dictHaveUnit.Add(list[i].sID, 0);
            ++dictHaveUnit[list[i].sID];
        }
    }
    #endregion

    public static Vector3 MapLocalPosToWorldPos(Vector3 _mapWorldPos, Vector3 _localPos)
    {
        return new Vector3(_mapWorldPos.x + _localPos.x, _mapWorldPos.y + _localPos.y, 1f);
    }

    #region Value 값 변환
    public static string ConvertEventMsg(EventCmd _cmd, string strVal)
    {
        string strRet;
        switch (_cmd)
        {
            #region VALUE ITEM KEY
            case EventCmd.eGainSpecificEquip:
            case EventCmd.eGainMWEquipment:
                strRet = BData.GetEquipment(short.Parse(strVal)).strName;
                break;
            #endregion
            #region VALUE 리필
            case EventCmd.eSlimeHigh:
                strRet = ((int.Parse(strVal) + (int)nRefDay) * 5).ToString();
                break;
            case EventCmd.eSlimeLow:
                strRet = ((int.Parse(strVal) + (int)nRefDay) * 2).ToString();
                break;
            case EventCmd.eSlimeTicket:
                strRet = (int.Parse(strVal) + (int)nRefDay).ToString();
                break;
            #endregion
            #region VALUE 증가 감소
            case EventCmd.eBuyRelic:
                strRet = (int.Parse(strVal) * (GetInt(ValueKey.eEventBuyRelic) + 1)).ToString();
                break;
            case EventCmd.eBuyDream:
                strRet = ((GetInt(ValueKey.eBuyDreamByEvent) + 1) * int.Parse(strVal)).ToString();
                break;
            case EventCmd.eLoseHPRate:
                strRet = Mathf.Abs(statMW.fCalcHP * float.Parse(strVal)).ToString("N0");
                break;
            case EventCmd.eHealHPRate:
                strRet = Mathf.Abs(statMW.fCalcHP * float.Parse(strVal)).ToString("N0");
                break;
            case EventCmd.eGainSoulRate:
                strRet = Mathf.Abs(nDungeonMaxSoul * float.Parse(strVal)).ToString("N0");
                break;
            #endregion
            #region KEY ITEM KEY
            case EventCmd.eGainSpecificRelic:
            case EventCmd.eRemoveSpecialRelic:
                RelicKey eKey = (RelicKey)Enum.Parse(typeof(RelicKey), strVal);
                strRet = BData.GetRelic(eKey).strName;
                break;
            #endregion
            #region KEY 유닛 KEY
            case EventCmd.eGainSpecificMonster:
            case EventCmd.eGainMonsterRecipe:
            case EventCmd.eRemoveSpecificMonster:
            case EventCmd.eRemoveSpecificPrisoner:
                strRet = BData.GetUnit(short.Parse(strVal)).strName;
                break;
            #endregion
            #region VALUE ITEM
            case EventCmd.eRandomGainMonster:
            case EventCmd.eRandomGainTrap:
            case EventCmd.eLoseHP:
            case EventCmd.eHealHP:
            case EventCmd.eLoseMaxHP:
            case EventCmd.eGainMaxHP:
            case EventCmd.eGainAtk:
            case EventCmd.eGainDef:
            case EventCmd.eLoseGold:
            case EventCmd.eGainGold:
            case EventCmd.eGainMonsters:
            case EventCmd.eGainRareMonster:
            case EventCmd.eGainTrap:
            case EventCmd.eRandomShrine:
            case EventCmd.eSealRoom:
            case EventCmd.eChangeRoom:
            case EventCmd.eChangeRandRoom:
            case EventCmd.eDestroyRoom:
            case EventCmd.eDestroyRandRoom:
            case EventCmd.eUpgradeRoom:
            case EventCmd.eUpgradeRandRoom:
            case EventCmd.eChangeMonster:
            case EventCmd.eChangeRandMonster:
            case EventCmd.eDestroyMonster:
            case EventCmd.eDestroyRandMonster:
            case EventCmd.eUpgradeMonster:
            case EventCmd.eUpgradeRandMonster:
            case EventCmd.eMWLevelUp:
            case EventCmd.eGainEquip:
            case EventCmd.eGainRareEquip:
            case EventCmd.eMonsterLevel:
            case EventCmd.eMonsterHP:
            case EventCmd.eMonsterATK:
            case EventCmd.eMonsterDEF:
            case EventCmd.eTrapDamage:
            case EventCmd.eDestroyRelic:
            case EventCmd.eChooseFacility:
            case EventCmd.eChooseMonster:
            case EventCmd.eLoseSoul:
            case EventCmd.eLoseSoulRate:
            case EventCmd.eGainSoul:
            case EventCmd.eAllRoomLevelDown:
            case EventCmd.eRemovePrisoner:
            case EventCmd.eGainGoldBuyDream:
            case EventCmd.eSelectPrisonerToFallenHero:
                strRet = int.Parse(strVal).ToString();
                break;

            case EventCmd.eMonsterHPRate:
            case EventCmd.eMonsterATKRate:
            case EventCmd.eMonsterDEFRate:
            case EventCmd.eTrapDamageRate:
            case EventCmd.eAllTrapAdditiveEffectRate:
                strRet = Mathf.Abs(float.Parse(strVal)).ToString("P0");
                break;
            #endregion
            #region KEY 방 KEY 기타
            case EventCmd.eGainSpecificRoom:
            case EventCmd.eShrine:
            case EventCmd.eGainRoomRecipe:
            case EventCmd.eRemoveSpecificRoom:
                strRet = BData.GetRoom((RoomKey)Enum.Parse(typeof(RoomKey), strVal)).strName;
                break;

            case EventCmd.eGainSpecificBook:
                strRet = BData.GetBook((BookKey)Enum.Parse(typeof(BookKey), strVal)).strName;
                break;

            case EventCmd.eRandom:
                strRet = float.Parse(strVal).ToString("P0");
                break;

            case EventCmd.eBuyPrisoner5:
            case EventCmd.eBuyPrisoner10:
                strRet = ((GetInt(ValueKey.eBuyPrisonerByEvent) + 1) * int.Parse(strVal)).ToString();
                break;
            #endregion
            #region 기타
            default:
                strRet = strVal;
                break;
            #endregion
        }
        return strRet;
    }
    #endregion

    #region 이벤트 UI 보기를 색깔로 강조및 표시
    /**
      * 메지지를 조건에 맞게 변환
      * bActive가 false일꺼는 중립값으로 판단하고 컬러태그 안넣어줌
      */
    public static string ConvertEventMsgAndColor(EventCmd _cmd, string strVal, bool bActive = true)
    {
        string msg = string.Empty;
        if (strVal != string.Empty)
        {
            msg += BData.GetEventCmdMsg(_cmd).Replace("[V1]", ConvertEventMsg(_cmd, strVal)).Replace("[V1P]", ConvertEventMsg(_cmd, strVal));
        }
        else
        {
            msg += BData.GetEventCmdMsg(_cmd);
        }

        if (!bActive) { return msg; }

        switch (_cmd)
        {
            #region 초록색으로 강조 할 이벤트들
            case EventCmd.eRandomGainMonster:
            case EventCmd.eRandomGainTrap:
            case EventCmd.eHealHP:
            case EventCmd.eHealHPRate:
            case EventCmd.eGainMaxHP:
            case EventCmd.eHealMaxHP:
            case EventCmd.eGainAtk:
            case EventCmd.eGainDef:
            case EventCmd.eGainGold:
            case EventCmd.eGainRelic:
            case EventCmd.eGainSpecificRelic:
            case EventCmd.eGainMonster:
            case EventCmd.eGainMonsters:
            case EventCmd.eGainSpecificMonster:
            case EventCmd.eGainRareMonster:
            case EventCmd.eGainTrap:
            case EventCmd.eGainSpecificRoom:
            case EventCmd.eGainAmber:
            case EventCmd.ePromoteMonster:
            case EventCmd.eEquipAllMonster:
            case EventCmd.eGainEquip:
            case EventCmd.eGainRareEquip:
            case EventCmd.eChooseFacility:
            case EventCmd.eChooseMonster:
            case EventCmd.eSlimeHigh:
            case EventCmd.eSlimeLow:
            case EventCmd.eGainSoul:
            case EventCmd.eGainSoulRate:
            case EventCmd.eGainSpecificEquip:
            case EventCmd.ePromoteRoom:
            case EventCmd.eBuyPrisoner5:
            case EventCmd.eBuyPrisoner10:
            case EventCmd.eGainMonsterRecipe:
            case EventCmd.eGainRoomRecipe:
            case EventCmd.eGainSpecificBook:
            case EventCmd.eGainMWEquipment:
            case EventCmd.eGainGoldBuyDream:
                msg = "<color='#00FF00'>" + msg + "</color>";
                break;
            #endregion
            #region 빨간색으로 강조 할 이벤트들
            case EventCmd.eLoseHP:
            case EventCmd.eLoseHPRate:
            case EventCmd.eLoseMaxHP:
            case EventCmd.eLoseGold:
            case EventCmd.eRandomShrine:
            case EventCmd.eShrine:
            case EventCmd.eSealRoom:
            case EventCmd.eDestroyRoom:
            case EventCmd.eDestroyRandRoom:
            case EventCmd.eDestroyMonster:
            case EventCmd.eDestroyRandMonster:
            case EventCmd.eDestroyRelic:
            case EventCmd.eBuyRelic:
            case EventCmd.eSlimeTicket:
            case EventCmd.eLoseSoul:
            case EventCmd.eLoseSoulRate:
            case EventCmd.eRemoveSpecialRelic:
            case EventCmd.eRemoveSpecificMonster:
            case EventCmd.eAllRoomLevelDown:
            case EventCmd.eRemovePrisoner:
            case EventCmd.eRemoveSpecificPrisoner:
            case EventCmd.eBuyDream:
            case EventCmd.eRemoveAllPrisoner:
            case EventCmd.eRemoveSpecificRoom:
                msg = "<color='#FF0000'>" + msg + "</color>";
                break;
            #endregion
            #region 노란색으로 강조 할 이벤트들
            case EventCmd.eRandom:
            case EventCmd.eChangeRoom:
            case EventCmd.eChangeRandRoom:
            case EventCmd.eUpgradeRoom:
            case EventCmd.eUpgradeRandRoom:
            case EventCmd.eChangeMonster:
            case EventCmd.eChangeRandMonster:
            case EventCmd.eUpgradeMonster:
            case EventCmd.eUpgradeRandMonster:
            case EventCmd.eUpgradeTrapAll:
            case EventCmd.eUpgradeMonsterAll:
            case EventCmd.eMWLevelUp:
            case EventCmd.eMonsterLevel:
            case EventCmd.eMonsterHP:
            case EventCmd.eMonsterHPRate:
            case EventCmd.eMonsterATK:
            case EventCmd.eMonsterATKRate:
            case EventCmd.eMonsterDEF:
            case EventCmd.eMonsterDEFRate:
            case EventCmd.eTrapDamage:
            case EventCmd.eTrapDamageRate:
            case EventCmd.eAllTrapAdditiveEffectRate:
            case EventCmd.eSelectPrisonerToFallenHero:
                msg = "<color=yellow>" + msg + "</color>";
                break;
            #endregion

            case EventCmd.eNext:
                break;

            default:
                Debug.Log("<color=red>" + _cmd + "</color>");
                break;
        }
        return msg;
    }
    #endregion

    public static void OnChangeRelic(RelicKey eBefore, RelicKey eAfter)
    {
        if (!CheckRelic(eBefore))
            return;

        RemoveRelic(eBefore);
        AddRelic(eAfter);

        UIMgr.SetMsg(BData.GetStrings("ui_relic_change").Replace("[V1]", "<color=yellow>" + BData.GetRelic(eBefore).strName + "</color>").Replace("[V2]", "<color=yellow>" + BData.GetRelic(eAfter).strName + "</color>"), true, false, string.Empty);
    }

    public static bool CheckGoddess(GoddessType type) { return pageDefence.obj != null && pageDefence.obj.dictGoddess.ContainsKey(type); }
    public static float GetGoddessValue01(GoddessType type) { if (pageDefence.obj == null || !pageDefence.obj.dictGoddess.ContainsKey(type)) { return 0f; } return pageDefence.obj.dictGoddess[type].fValue01; }
    public static int GetGoddessValue01ToInt(GoddessType type) { return Mathf.RoundToInt(GetGoddessValue01(type)); }
    public static float GetGoddessValue02(GoddessType type) { if (pageDefence.obj == null || !pageDefence.obj.dictGoddess.ContainsKey(type)) { return 0f; } return pageDefence.obj.dictGoddess[type].fValue02; }
    public static int GetGoddessValue02ToInt(GoddessType type) { return Mathf.RoundToInt(GetGoddessValue02(type)); }

    public static List<PlayerMonsterData> listSuccMonster { get { List<PlayerMonsterData> list = new List<PlayerMonsterData>(); foreach (KeyValuePair<PlayerMonsterData, int> data in current.dictSaveMonster) { if (data.Value == 1) list.Add(data.Key); } return list; } }
    public static List<PlayerAreaData> listSuccRoom { get { List<PlayerAreaData> list = new List<PlayerAreaData>(); foreach (KeyValuePair<PlayerAreaData, int> data in current.dictSaveRoom) { if (data.Value == 1) list.Add(data.Key); } return list; } }
    public static List<PlayerMonsterData> listSaveMonster { get { List<PlayerMonsterData> list = new List<PlayerMonsterData>(); foreach (KeyValuePair<PlayerMonsterData, int> data in current.dictSaveMonster) { if (data.Value == 0) list.Add(data.Key); } return list; } }
    public static List<PlayerAreaData> listSaveRoom { get { List<PlayerAreaData> list = new List<PlayerAreaData>(); foreach (KeyValuePair<PlayerAreaData, int> data in current.dictSaveRoom) { if (data.Value == 0) list.Add(data.Key); } return list; } }
    public static void ClearSuccMonster() { List<PlayerMonsterData> list = new List<PlayerMonsterData>(); list.AddRange(listSuccMonster); for (int i = 0; i < list.Count; ++i) { if (current.dictSaveMonster.ContainsKey(list[i])) { current.dictSaveMonster.Remove(list[i]); } } }
}
