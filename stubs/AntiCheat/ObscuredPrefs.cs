// Stands in for the anti-cheat plug-in's ObscuredPrefs: plain values kept in PlayerPrefs (bool as 0/1, long as text).
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// This stub passes keys to PlayerPrefs unchanged, unlike the plug-in, which obscures keys as
	/// well as values.
	/// </summary>
	public static class ObscuredPrefs
	{
		public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static bool GetBool(string key) { return PlayerPrefs.GetInt(key, 0) == 1; }
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

		public static long GetLong(string key, long defaultValue = 0L)
		{
			long lValue;
			return long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out lValue) ? lValue : defaultValue;
		}

		public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
	}
}
