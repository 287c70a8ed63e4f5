/*
 * Fills placeholder tokens in rebirth descriptions, builds repeatable random seeds from the day
 * and stored keys, caches per-level difficulty lookups, records unlocked content in the current
 * save's lists, and merges several rooms or monsters into one new entity. Shared state is the GC
 * statics and GC.current. The difficulty caches are filled on first lookup and are not cleared
 * here, so they keep the result for the GC.nDifficult in effect at that moment. Draws from
 * GetRandom repeat only after SetRandomSeed has been called with the same inputs, which is why
 * MakeSpecialModiMonster seeds before it picks skills.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CALMENO;
public partial class GC : MonoBehaviour
{
    /// <summary>
    /// Tokens are replaced in three passes: buff tokens become white-colored buff names, then power
    /// tokens become a quoted "label : name", then value tokens. "[V1]" is not a substring of
    /// "[V1P]", and "[V2]" is not a substring of "[V2LV]", so the order of the value replacements
    /// cannot corrupt a longer token. "[V2LV]" becomes the UI0266 string with its own "[V1]" filled
    /// by fValue02 in default formatting. Under an invariant-style culture, fValue01 = 0.25 formats
    /// as "25 %" for "[V1P]", and 1234.6 formats as "1,235" for "[V1]".
    /// </summary>
    public static string GetMWRebirthDesc(MWRebirthKey eID)
    {
        MWRebirthCharData mWRebirthChar = BData.GetMWRebirthChar(eID);
        StringBuilder stringBuilder = new StringBuilder(mWRebirthChar.strDesc);
        // The dictionary values are copied to a list, so replacements run in the dictionary's
        // enumeration order.
        List<BuffData> listBuff = new List<BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < listBuff.Count; i++)
        {
            stringBuilder.Replace(listBuff[i].strReplace, "<color='white'>" + BData.GetStrings(listBuff[i].strName) + "</color>");
        }
        List<PowerData> listPower = new List<PowerData>(BData.dictPower.Values);
        for (int j = 0; j < listPower.Count; j++)
        {
            stringBuilder.Replace(listPower[j].strReplace, "<color='white'>'" + BData.GetStrings("UI0124") + " : " + BData.GetStrings(listPower[j].strName) + "'</color>");
        }
        return stringBuilder.Replace("[V1]", mWRebirthChar.fValue01.ToString("N0"))
            .Replace("[V1P]", mWRebirthChar.fValue01.ToString("P0"))
            .Replace("[V2P]", mWRebirthChar.fValue02.ToString("P0"))
            .Replace("[V2]", mWRebirthChar.fValue02.ToString("N0"))
            .Replace("[V2LV]", BData.GetStrings("UI0266").Replace("[V1]", mWRebirthChar.fValue02.ToString())).ToString();
    }
    private static int nRandomSeedKey
    {
        get
        {
            return GC.GetInt(ValueKey.eRandomKey);
        }
    }
    private static long uRandomRebirthStoreSeedKey
    {
        get
        {
            return GC.GetLong(ValueKey.eRandomRebirthStoreKey);
        }
    }
    /// <summary>
    /// Seeds Unity's global generator, so every later GetRandom call in any code follows this seed
    /// until it is reseeded.
    /// </summary>
    public static void SetRandomSeed(RandomKey eAct = RandomKey.eNone, int nFac = 0)
    {
        UnityEngine.Random.InitState(GC.GetRandomSeed(eAct, nFac));
    }
    /// <summary>
    /// For most actions the seed is nDay * 100 + stored key + 5 * action + nFac; for example, day
    /// 3, key 40, action value 2 and nFac 1 give 300 + 40 + 10 + 1 = 351. The same day, action and
    /// factor therefore repeat the same sequence.
    /// </summary>
    private static int GetRandomSeed(RandomKey eAct = RandomKey.eNone, int nFac = 0)
    {
        // The rebirth store unlock seed ignores nDay, so it stays the same across days until the
        // stored long key changes.
        if (eAct == RandomKey.eRebirthStoreUnlock)
        {
            return (int)(GC.uRandomRebirthStoreSeedKey + nFac);
        }
        return GC.nDay * 100 + GC.nRandomSeedKey + 5 * (int)eAct + nFac;
    }
    /// <summary>
    /// The int overload of Unity's Random.Range excludes nMax, so GetRandom(0, n) yields an index
    /// from 0 to n-1.
    /// </summary>
    public static int GetRandom(int nMin, int nMax)
    {
        return UnityEngine.Random.Range(nMin, nMax);
    }
    /// <summary>
    /// The float overload of Unity's Random.Range includes nMax.
    /// </summary>
    public static float GetRandom(float nMin, float nMax)
    {
        return UnityEngine.Random.Range(nMin, nMax);
    }
    /// <summary>
    /// A level contributes its fValue only if its difficulty type matches the current difficulty's
    /// type and it is at or below GC.nDifficult; otherwise it contributes 0. For example, with
    /// nDifficult 5 of the same type, level 3 returns its fValue and level 7 returns 0.
    /// </summary>
    public static float GetDifficultValue(int nLevel)
    {
        if (!GC.dictDifficultFactor.ContainsKey(nLevel))
        {
            GC.dictDifficultFactor.Add(nLevel, (BData.GetDifficultData(nLevel).eType == BData.GetDifficultData(GC.nDifficult).eType && nLevel <= GC.nDifficult) ? BData.GetDifficultData(nLevel).fValue : 0.0f);
        }
        return GC.dictDifficultFactor[nLevel];
    }
    /// <summary>
    /// Uses the same condition as GetDifficultValue, cached separately as a bool.
    /// </summary>
    public static bool CheckDifficult(int nLevel)
    {
        if (!GC.dictDifficultCheck.ContainsKey(nLevel))
        {
            GC.dictDifficultCheck.Add(nLevel, BData.GetDifficultData(nLevel).eType == BData.GetDifficultData(GC.nDifficult).eType && nLevel <= GC.nDifficult);
        }
        return GC.dictDifficultCheck[nLevel];
    }
    public static string GetSkillGrade(int nGrade)
    {
        // Grades 1 to 5 map to C through SS; every other value, including 0 and negatives, maps to
        // D.
        switch (nGrade)
        {
            case 1: return "C";
            case 2: return "B";
            case 3: return "A";
            case 4: return "S";
            case 5: return "SS";
            default: return "D";
        }
    }
    /// <summary>
    /// This method and the other AddUserUnlock methods follow one pattern: they create the list if
    /// it is null, ignore a key that is already present, and otherwise append it, so each list
    /// holds no duplicates.
    /// </summary>
    public static void AddUserUnlockRoom(RoomKey eKey)
    {
        if (GC.current.listUnlockRoom == null)
        {
            GC.current.listUnlockRoom = new List<RoomKey>();
        }
        if (GC.current.listUnlockRoom.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockRoom.Add(eKey);
    }
    /// <summary>
    /// This method does not create the list, so listUnlockRoomForEvent must already exist; the
    /// event unlock data is re-applied only when a new key is added.
    /// </summary>
    public static void AddUserUnlockRoomForEvent(RoomKey eKey)
    {
        if (GC.current.listUnlockRoomForEvent.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockRoomForEvent.Add(eKey);
        BData.PlayerUnlockDataSettingForEvent();
    }
    public static void AddUserUnlockRelic(RelicKey eKey)
    {
        if (GC.current.listUnlockRelic == null)
        {
            GC.current.listUnlockRelic = new List<RelicKey>();
        }
        if (GC.current.listUnlockRelic.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockRelic.Add(eKey);
    }
    public static void AddUserUnlockWorld(WorldKey eKey)
    {
        if (GC.current.listUnlockWorld == null)
        {
            GC.current.listUnlockWorld = new List<WorldKey>();
        }
        if (GC.current.listUnlockWorld.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockWorld.Add(eKey);
    }
    public static void AddUserUnlockEvent(EventKey eKey)
    {
        if (GC.current.listUnlockEvent == null)
        {
            GC.current.listUnlockEvent = new List<EventKey>();
        }
        if (GC.current.listUnlockEvent.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockEvent.Add(eKey);
    }
    public static void AddUserUnlockUnit(short sID)
    {
        if (GC.current.listUnlockUnit == null)
        {
            GC.current.listUnlockUnit = new List<short>();
        }
        if (GC.current.listUnlockUnit.Contains(sID))
        {
            return;
        }
        GC.current.listUnlockUnit.Add(sID);
    }
    /// <summary>
    /// Like the room variant, this needs an existing list and re-applies the event unlock data only
    /// on a new entry.
    /// </summary>
    public static void AddUserUnlockUnitForEvent(short sID)
    {
        if (GC.current.listUnlockUnitForEvent.Contains(sID))
        {
            return;
        }
        GC.current.listUnlockUnitForEvent.Add(sID);
        BData.PlayerUnlockDataSettingForEvent();
    }
    public static void AddUserUnlockUnitSkin(UnitSkinKey eKey)
    {
        if (GC.current.listUnlockUnitSkin == null)
        {
            GC.current.listUnlockUnitSkin = new List<UnitSkinKey>();
        }
        if (GC.current.listUnlockUnitSkin.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockUnitSkin.Add(eKey);
    }
    public static void AddUserUnlockUnitSkill(SkillKey eKey)
    {
        if (GC.current.listUnlockSkill == null)
        {
            GC.current.listUnlockSkill = new List<SkillKey>();
        }
        if (GC.current.listUnlockSkill.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockSkill.Add(eKey);
    }
    public static void AddUserUnlockUnitEquipment(short sID)
    {
        if (GC.current.listUnlockEquip == null)
        {
            GC.current.listUnlockEquip = new List<short>();
        }
        if (GC.current.listUnlockEquip.Contains(sID))
        {
            return;
        }
        GC.current.listUnlockEquip.Add(sID);
    }
    public static void AddUserUnlockTortureTool(TortureToolKey eKey)
    {
        if (GC.current.listUnlockTortureTool == null)
        {
            GC.current.listUnlockTortureTool = new List<TortureToolKey>();
        }
        if (GC.current.listUnlockTortureTool.Contains(eKey))
        {
            return;
        }
        GC.current.listUnlockTortureTool.Add(eKey);
    }
    public static float GetDifficultExp(int nLevel)
    {
        return BData.GetDifficultData(nLevel).fExp;
    }
    /// <summary>
    /// Merges rooms only when the gold check passes; otherwise nothing changes. The accumulated
    /// experience is summed before the source rooms are removed, because it is read from them. The
    /// new room gets the summed experience and is auto-levelled after the optional upgrade, so the
    /// upgrade takes effect before levelling.
    /// </summary>
    public static void MakeSpecialModiRoom(RoomKey eMain, List<PlayerAreaData> listPlayerData)
    {
        if ((long)GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eRoomModi))
        {
            return;
        }
        long nTotalExp = 0L;
        for (int i = 0; i < listPlayerData.Count; i++)
        {
            nTotalExp += GC.GetAccuRoomExp(listPlayerData[i]);
        }
        GC.nGold -= GC.GetStorePrice(ActionStoreKey.eRoomModi);
        GC.AddInt(ValueKey.eStoreBuyRoomModi, 1);
        PlayerAreaData newPlayerRoom = GC.GetNewPlayerRoom(eMain, -1, -1);
        newPlayerRoom.nNewExp = nTotalExp;
        if (GC.CheckBuyRebirthStoreItem(ValueKey.eSpecialFacilityModiAlwaysUpgraded))
        {
            newPlayerRoom.bRoomUpgrade = true;
        }
        GC.AutoLevelUpRoom(newPlayerRoom);
        // The combine display receives the source rooms while they still exist; they are removed
        // only afterwards.
        pageDefence.obj.ShowCombineRooms(listPlayerData, newPlayerRoom);
        GC.listDungeonSetData.Add(newPlayerRoom);
        for (int i = 0; i < listPlayerData.Count; i++)
        {
            GC.RemovePlayerArea(listPlayerData[i].uID, false, 0.0f);
        }
        // Using this merge marks the no-special-modification survival quest as failed.
        GC.SetQuestFail(QuestType.eNoSpecialModiRoomSurvival);
        GC.AddLog(LogKey.eSpecialModiRoomOneGame, 1);
        pageDefence.obj.btnDungeonSet.gameObject.SetActive(false);
        pageDefence.obj.RefreshDungeon(false);
        pageDefence.obj.WaitAndSettingUIUnder(0.0f, 0.5f, 2.5f, 1.0f, false, UIActionType.eDungeonSet);
    }
    /// <summary>
    /// Seeding first makes the random skill picks repeat for the same day and stored key.
    /// </summary>
    public static void MakeSpecialModiMonster(short sMain, List<PlayerMonsterData> listPlayetData)
    {
        if ((long)GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eMonModi))
        {
            return;
        }
        GC.SetRandomSeed(RandomKey.eMonSpecialModiSkill, 0);
        long nTotalExp = 0L;
        for (int i = 0; i < listPlayetData.Count; i++)
        {
            nTotalExp += GC.GetAccuMonExp(listPlayetData[i]);
        }
        GC.nGold -= GC.GetStorePrice(ActionStoreKey.eMonModi);
        GC.AddInt(ValueKey.eStoreBuyMonModi, 1);
        // The new monster starts with the main unit's start skills. Each material then adds one
        // random skill it has beyond its own unit's start skills, while the list holds 5 or fewer
        // entries. For example, 3 start skills and three eligible materials give 4, 5 and then 6
        // skills, and a fourth material adds nothing.
        List<SkillKey> listSkill = new List<SkillKey>();
        UnitData unit = BData.GetUnit(sMain);
        listSkill.AddRange(unit.listStartSkill);
        for (int i = 0; i < listPlayetData.Count; i++)
        {
            if (listSkill.Count > 5)
            {
                break;
            }
            UnitData unitMaterial = BData.GetUnit(listPlayetData[i].sID);
            List<SkillKey> listExtraSkill = new List<SkillKey>();
            for (int j = 0; j < listPlayetData[i].listSkill.Count; j++)
            {
                if (!unitMaterial.listStartSkill.Contains(listPlayetData[i].listSkill[j]))
                {
                    listExtraSkill.Add(listPlayetData[i].listSkill[j]);
                }
            }
            if (listExtraSkill.Count > 0)
            {
                listSkill.Add(listExtraSkill[GC.GetRandom(0, listExtraSkill.Count)]);
            }
        }
        PlayerMonsterData newPlayerMonsterData = GC.GetNewPlayerMonsterData(sMain, 0L, -1, listSkill, -1L, false, -1, 0);
        newPlayerMonsterData.nNewExp = nTotalExp;
        // The upgrade is applied before auto-levelling, matching the room merge.
        if (GC.CheckBuyRebirthStoreItem(ValueKey.eSpecialMonsterModiAlwaysUpgraded))
        {
            GC.UpgradePlayerMonster(newPlayerMonsterData);
        }
        GC.AutoLevelUpMonster(newPlayerMonsterData);
        GC.CreateNewPlayerMonster(newPlayerMonsterData, false);
        pageDefence.obj.ShowCombineMonsters(listPlayetData, newPlayerMonsterData);
        // Materials are removed only after the combine display has received them.
        for (int i = 0; i < listPlayetData.Count; i++)
        {
            GC.RemovePlayerMonster(listPlayetData[i].uID, false);
        }
        pageDefence.obj.RefreshDungeon(false);
        pageDefence.obj.WaitAndSettingUIUnder(0.0f, 0.5f, 2.5f, 1.0f, false, UIActionType.eMonsterSet);
        GC.AddLog(LogKey.eSpecialModiMonOneGame, 1);
    }
    /// <summary>
    /// Rebuilds the count of upgrade cards per key from the save; clearing first keeps repeated
    /// calls from doubling the counts. For example, upgrades with keys A, A and B give A = 2 and B
    /// = 1.
    /// </summary>
    public static void RefreshHeroUpgrade()
    {
        GC.dictHeroUpgradeCardCnt.Clear();
        List<PlayerHeroUpgradeData> listUpgrade = new List<PlayerHeroUpgradeData>(GC.current.dictHeroUpgrade.Values);
        for (int i = 0; i < listUpgrade.Count; i++)
        {
            if (GC.dictHeroUpgradeCardCnt.ContainsKey(listUpgrade[i].eKey))
            {
                GC.dictHeroUpgradeCardCnt[listUpgrade[i].eKey]++;
            }
            else
            {
                GC.dictHeroUpgradeCardCnt.Add(listUpgrade[i].eKey, 1);
            }
        }
    }
}
