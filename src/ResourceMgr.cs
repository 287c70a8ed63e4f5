/*
 * Turns asset lists assigned in the Unity inspector into static lookups by name that ignore case,
 * for use across the game. Awake walks each list and files every non-null asset in a matching
 * static dictionary under its lowercased name. The static getters lowercase the requested name the
 * same way and read from those dictionaries. Because the dictionaries are static, they outlive the
 * component that filled them, and a later instance only adds names not already present. Getters
 * differ on a miss: some return null, others throw, and two Check methods let callers test a name
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceMgr : MonoBehaviour
{
    /// <summary>
    /// Filled in the inspector and read once, in Awake, where each list feeds the static dictionary
    /// of the same kind below; for example, listMonsterSprite feeds dictMonsterSprite. Order within
    /// a list matters only when two entries share a name after lowercasing, and then the earlier
    /// one wins.
    /// </summary>
    public List<Sprite> listMonsterSprite = new List<Sprite>();
    public List<Sprite> listHeroSprite = new List<Sprite>();
    public List<Sprite> listMawangSprite = new List<Sprite>();
    public List<RuntimeAnimatorController> listUnitController = new List<RuntimeAnimatorController>();
    public List<AudioClip> listAudioClip = new List<AudioClip>();
    public List<GameObject> listMap = new List<GameObject>();
    public List<Sprite> listMapSprite = new List<Sprite>();
    public List<Sprite> listEtcSprite = new List<Sprite>();
    public List<GameObject> listEtcPrefab = new List<GameObject>();
    public List<Sprite> listRoomSprite = new List<Sprite>();
    public List<Sprite> listEggSprite = new List<Sprite>();
    public List<Sprite> listEventSprite = new List<Sprite>();
    public List<Sprite> listRelicSprite = new List<Sprite>();
    public List<Sprite> listPowerSprite = new List<Sprite>();
    public List<Sprite> listEquipment = new List<Sprite>();
    public List<Sprite> listRebirthStoreIcon = new List<Sprite>();
    public List<Font> listFont = new List<Font>();
    public List<Sprite> listBuffIcon = new List<Sprite>();
    public List<Sprite> listQuestIcon = new List<Sprite>();
    public List<Sprite> listChallengeBattle = new List<Sprite>();
    public List<Sprite> listTortureTool = new List<Sprite>();
    public List<Sprite> listHeroUpgradeIcon = new List<Sprite>();
    /// <summary>
    /// Static tables keyed by lowercased asset name. Every ResourceMgr instance and every static
    /// getter shares them. Nothing in this class removes or clears entries, so they stay filled
    /// after the component is destroyed. A lookup made before any instance's Awake has run finds an
    /// empty table.
    /// </summary>
    protected static Dictionary<string, Sprite> dictMonsterSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictHeroSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictMawangSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, RuntimeAnimatorController> dicUnitController = new Dictionary<string, RuntimeAnimatorController>();
    protected static Dictionary<string, AudioClip> dicAudioClip = new Dictionary<string, AudioClip>();
    protected static Dictionary<string, GameObject> dicMap = new Dictionary<string, GameObject>();
    protected static Dictionary<string, Sprite> dicMapSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dicEtcSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, GameObject> dicEtcPrefab = new Dictionary<string, GameObject>();
    protected static Dictionary<string, GameObject> dictRoom = new Dictionary<string, GameObject>();
    protected static Dictionary<string, Sprite> dictRoomSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictEggSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictEventSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictRelicSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictPowerSprite = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictEquipment = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictRebirthStoreIcon = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Font> dictFont = new Dictionary<string, Font>();
    protected static Dictionary<string, Sprite> dictBuffIcon = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictQuestIcon = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictChallengeBattle = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictTortureTool = new Dictionary<string, Sprite>();
    protected static Dictionary<string, Sprite> dictHeroUpgrade = new Dictionary<string, Sprite>();


    /// <summary>
    /// Indexes every list into its dictionary, one loop per list, and the loops are independent, so
    /// their order has no effect. Each loop skips null slots, which includes empty inspector
    /// entries, and skips names already present, so a duplicate never reaches Dictionary.Add and
    /// its exception. For example, sprites "Fire" and "fire" in listBuffIcon both map to "fire",
    /// and only the first one listed is kept.
    /// </summary>
    private void Awake()
    {
        foreach(var _v in listHeroUpgradeIcon)
        {
            // The key is lowercased here and on every lookup, so any casing reaches the same
            // asset. For example, an asset named "Slime_01" is stored as "slime_01", and
            // GetHeroUpgradeIcon("SLIME_01") would find it if it were in this list.
            if(_v != null && !dictHeroUpgrade.ContainsKey(_v.name.ToLower()))
            {
                dictHeroUpgrade.Add(_v.name.ToLower(),_v);
            }
        }
        foreach(var _v in listMonsterSprite)
        {
            if (_v != null && !dictMonsterSprite.ContainsKey(_v.name.ToLower()))
            {
                dictMonsterSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listHeroSprite)
        {
            if (_v != null && !dictHeroSprite.ContainsKey(_v.name.ToLower()))
            {
                dictHeroSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listMawangSprite)
        {
            if (_v != null && !dictMawangSprite.ContainsKey(_v.name.ToLower()))
            {
                dictMawangSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listMapSprite)
        {
            if (_v != null && !dicMapSprite.ContainsKey(_v.name.ToLower()))
            {
                dicMapSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listUnitController)
        {
            if (_v != null && !dicUnitController.ContainsKey(_v.name.ToLower()))
            {
                dicUnitController.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listAudioClip)
        {
            if(_v != null && !dicAudioClip.ContainsKey(_v.name.ToLower()))
            {
                dicAudioClip.Add(_v.name.ToLower(), _v);
            }
        }
        
        foreach (var _v in listMap)
        {
            if (_v != null && !dicMap.ContainsKey(_v.name.ToLower()))
            {
                dicMap.Add(_v.name.ToLower(), _v);
            }
        }

        foreach (var _v in listEtcSprite)
        {
            if (_v != null && !dicEtcSprite.ContainsKey(_v.name.ToLower()))
            {
                dicEtcSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listEtcPrefab)
        {
            if (_v != null && !dicEtcPrefab.ContainsKey(_v.name.ToLower()))
            {
                dicEtcPrefab.Add(_v.name.ToLower(), _v);
            }
        }
        foreach(var _v in listRoomSprite)
        {
            if (_v != null && !dictRoomSprite.ContainsKey(_v.name.ToLower()))
            {
                dictRoomSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listEggSprite)
        {
            if (_v != null && !dictEggSprite.ContainsKey(_v.name.ToLower()))
            {
                dictEggSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach(var _v in listEventSprite)
        {
            if (_v != null && !dictEventSprite.ContainsKey(_v.name.ToLower()))
            {
                dictEventSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach(var _v in listRelicSprite)
        {
            if (_v != null && !dictRelicSprite.ContainsKey(_v.name.ToLower()))
            {
                dictRelicSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach(var _v in listPowerSprite)
        {
            if (_v != null && !dictPowerSprite.ContainsKey(_v.name.ToLower()))
            {
                dictPowerSprite.Add(_v.name.ToLower(), _v);
            }
        }
        foreach(var _v in listEquipment)
        {
            if (_v != null && !dictEquipment.ContainsKey(_v.name.ToLower()))
            {
                dictEquipment.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listRebirthStoreIcon)
        {
            if (_v != null && !dictRebirthStoreIcon.ContainsKey(_v.name.ToLower()))
            {
                dictRebirthStoreIcon.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listFont)
        {
            if (_v != null && !dictFont.ContainsKey(_v.name.ToLower()))
            {
                dictFont.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listBuffIcon)
        {
            if (_v != null && !dictBuffIcon.ContainsKey(_v.name.ToLower()))
            {
                dictBuffIcon.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listQuestIcon)
        {
            if (_v != null && !dictQuestIcon.ContainsKey(_v.name.ToLower()))
            {
                dictQuestIcon.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listChallengeBattle)
        {
            if (_v != null && !dictChallengeBattle.ContainsKey(_v.name.ToLower()))
            {
                dictChallengeBattle.Add(_v.name.ToLower(), _v);
            }
        }
        foreach (var _v in listTortureTool)
        {
            if (_v != null && !dictTortureTool.ContainsKey(_v.name.ToLower()))
            {
                dictTortureTool.Add(_v.name.ToLower(), _v);
            }
        }
    }

    /// <summary>
    /// Returns null when the name is missing: it tests the lowercased key before indexing, so an
    /// unknown name gives null instead of KeyNotFoundException. A null name still throws, from
    /// ToLower. GetMonsterSprite, GetMWSprite and GetAudio follow the same pattern with their own
    /// dictionaries.
    /// </summary>
    public static Sprite GetHeroSprite(string name)
    {
        if (!dictHeroSprite.ContainsKey(name.ToLower()))
        {
            return null;
        }
        return dictHeroSprite[name.ToLower()];
    }

    public static Sprite GetMonsterSprite(string name)
    {
        if (!dictMonsterSprite.ContainsKey(name.ToLower()))
        {
            return null;
        }
        return dictMonsterSprite[name.ToLower()];
    }

    public static Sprite GetMWSprite(string name)
    {

        if (!dictMawangSprite.ContainsKey(name.ToLower()))
        {
            return null;
        }
        return dictMawangSprite[name.ToLower()];
    }

    /// <summary>
    /// Indexes the dictionary directly, so a name absent from listMapSprite throws
    /// KeyNotFoundException instead of returning null. Callers that need the null-on-miss behaviour
    /// have no check method for map sprites here.
    /// </summary>
    public static Sprite GetMapSprite(string name)
    {
        return dicMapSprite[name.ToLower()];
    }

    /// <summary>
    /// Returns null for an unknown clip name, so a caller can pass the result on without first
    /// checking that the clip exists.
    /// </summary>
    public static AudioClip GetAudio(string name)
    {        
        if (!dicAudioClip.ContainsKey(name.ToLower()))
        {
            return null;
        }
        return dicAudioClip[name.ToLower()];
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name; CheckUnitController lets a caller test the
    /// name first.
    /// </summary>
    public static RuntimeAnimatorController GetUnitController(string name)
    {
        return dicUnitController[name.ToLower()];
    }

    /// <summary>
    /// Applies the same lowercasing as GetUnitController, so true here means that call with the
    /// same string will succeed.
    /// </summary>
    public static bool CheckUnitController(string name)
    {
        return dicUnitController.ContainsKey(name.ToLower());
    }

    /// <summary>
    /// Direct indexing: an unknown map name throws KeyNotFoundException.
    /// </summary>
    public static GameObject GetMapPrefab(string name)
    {
        return dicMap[name.ToLower()];
    }

    /// <summary>
    /// Returns null on a miss like GetHeroSprite, and also logs the requested name as the caller
    /// wrote it, before lowercasing, so the message shows the original spelling.
    /// </summary>
    public static Sprite GetEtcSprite(string name)
    {
        if (!dicEtcSprite.ContainsKey(name.ToLower()))
        {
            Debug.Log("Not Find \"" + name + "\" Sprite!!!");
            return null;
        }
        return dicEtcSprite[name.ToLower()];
    }

    /// <summary>
    /// On a miss this logs only the bare name and then still indexes the dictionary, so an unknown
    /// name is logged and then throws KeyNotFoundException.
    /// </summary>
    public static GameObject GetEtcPrefab(string name)
    {
        if(!dicEtcPrefab.ContainsKey(name.ToLower()))
        {
            Debug.Log(name);
        }
        return dicEtcPrefab[name.ToLower()];
    }

    /// <summary>
    /// Direct indexing with the lowercased name: a missing key throws KeyNotFoundException.
    /// </summary>
    public static GameObject GetRoomPrefab(string name)
    {
        return dictRoom[name.ToLower()];
    }

    /// <summary>
    /// Returns null on a miss, like GetHeroSprite, written as an if/else.
    /// </summary>
    public static Sprite GetRoomSprite(string name)
    {
        if(dictRoomSprite.ContainsKey(name.ToLower()))
        {
            return dictRoomSprite[name.ToLower()];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// This getter and the ones below, apart from CheckRelicResource, index their dictionary
    /// directly with the lowercased name. An unknown name throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public static Sprite GetEggSprite(string name)
    {
        return dictEggSprite[name.ToLower()];
    }

    public static Sprite GetEventSprite(string name)
    {
        return dictEventSprite[name.ToLower()];
    }

    public static Sprite GetRelicSprite(string name)
    {
        return dictRelicSprite[name.ToLower()];
    }

    /// <summary>
    /// Lets callers test a relic name before calling GetRelicSprite, which throws on a miss; both
    /// methods lowercase the name the same way.
    /// </summary>
    public static bool CheckRelicResource(string name)
    {
        return dictRelicSprite.ContainsKey(name.ToLower());
    }

    public static Sprite GetPowerSprite(string name)
    {
        return dictPowerSprite[name.ToLower()];
    }

    public static Sprite GetEquipment(string name)
    {
        return dictEquipment[name.ToLower()];
    }

    public static Sprite GetRebirthStoreIcon(string name)
    {
        return dictRebirthStoreIcon[name.ToLower()];
    }

    /// <summary>
    /// Fonts are keyed by their asset name lowercased, just like the sprites, so the name passed in
    /// must match the asset name in some casing.
    /// </summary>
    public static Font GetFont(string name)
    {
        return dictFont[name.ToLower()];
    }

    public static Sprite GetBuffIcon(string name)
    {
        return dictBuffIcon[name.ToLower()];
    }

    public static Sprite GetQuestIcon(string name)
    {
        return dictQuestIcon[name.ToLower()];
    }

    public static Sprite GetChallengeBattle(string name)
    {
        return dictChallengeBattle[name.ToLower()];
    }

    public static Sprite GetTortureToolIcon(string name)
    {
        return dictTortureTool[name.ToLower()];
    }
    /// <summary>
    /// Reads dictHeroUpgrade, which Awake fills from listHeroUpgradeIcon. The key is the lowercased
    /// sprite name, and an unknown name throws KeyNotFoundException.
    /// </summary>
    public static Sprite GetHeroUpgradeIcon(string name)
    {
        return dictHeroUpgrade[name.ToLower()];
    }
}
