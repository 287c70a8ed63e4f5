using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using CALMENO;

/// <summary>
/// Device save of GC.current and GC.option, and the same save as bytes for the cloud. The title
/// page loads both files when it opens.
/// </summary>
public static class SaveManager
{
    /// <summary>
    /// The save read from the cloud, shown by PopupCloudData; null until a cloud load succeeds.
    /// </summary>
    public static SaveData cloudData = null;

    static string strPlayerDataPath { get { return Path.Combine(Application.persistentDataPath, "PlayerData.sav"); } }
    static string strOptionDataPath { get { return Path.Combine(Application.persistentDataPath, "OptionData.sav"); } }

    public static void PlayerDataSave()
    {
        File.WriteAllBytes(strPlayerDataPath, GetSaveData());
    }

    public static void OptionDataSave()
    {
        File.WriteAllBytes(strOptionDataPath, ToBytes(GC.option));
    }

    /// <summary>
    /// Without a save file a new SaveData is used. Either way the prefs are brought in line with
    /// the loaded save.
    /// </summary>
    public static void PlayerDataLoad()
    {
        GC.current = File.Exists(strPlayerDataPath) ? (SaveData)FromBytes(File.ReadAllBytes(strPlayerDataPath)) : new SaveData();
        CheckCurrentSaveData();
    }

    public static void OptionDataLoad()
    {
        GC.option = File.Exists(strOptionDataPath) ? (SaveOption)FromBytes(File.ReadAllBytes(strOptionDataPath)) : new SaveOption();
    }

    public static byte[] GetSaveData()
    {
        return ToBytes(GC.current);
    }

    /// <summary>
    /// Bytes that do not read back as a SaveData take the cloud load-failed path.
    /// </summary>
    public static void GetLoadData(byte[] data)
    {
        try
        {
            cloudData = (SaveData)FromBytes(data);
        }
        catch (Exception)
        {
            cloudData = null;
            GPGSMgr.single.OnCloudLoadFailed();
            return;
        }

        if (PopupCloudData.obj != null)
            PopupCloudData.obj.SetState(PopupCloudData.State.eCloudLoadReady);
    }

    /// <summary>
    /// Writes the save's values back into the prefs that GC.Get*, nGold, uSoul and nDay read.
    /// </summary>
    public static void CheckCurrentSaveData()
    {
        foreach (var pair in GC.current.dictIntValues.ToList())
            if (GC.GetInt(pair.Key) != pair.Value)
                GC.SetInt(pair.Key, pair.Value);
        foreach (var pair in GC.current.dictLongValues.ToList())
            if (GC.GetLong(pair.Key) != pair.Value)
                GC.SetLong(pair.Key, pair.Value);
        foreach (var pair in GC.current.dictFloatValues.ToList())
            if (GC.GetFloat(pair.Key) != pair.Value)
                GC.SetFloat(pair.Key, pair.Value);

        long uGold = GC.current.dictLongValues.ContainsKey(ValueKey.eGold) ? (long)GC.current.dictLongValues[ValueKey.eGold] : 0L;
        long uSoul = GC.current.dictLongValues.ContainsKey(ValueKey.eSoul) ? (long)GC.current.dictLongValues[ValueKey.eSoul] : 0L;

        // The day goes first: its setter may pay book gold, which the gold below overwrites.
        GC.nDay = (int)GC.current.nDay;
        // The reference is set first so the restored gold is not logged as earned again.
        GC.nRefGold = uGold;
        GC.nGold = uGold;
        GC.uSoul = uSoul;
    }

    static byte[] ToBytes(object data)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            new BinaryFormatter().Serialize(ms, data);
            return ms.ToArray();
        }
    }

    static object FromBytes(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            return new BinaryFormatter().Deserialize(ms);
        }
    }
}
