// Stands in for the anti-cheat plug-in's obscured value types: each holds its plain value, nothing is encrypted.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		private int nValue;
		public static implicit operator ObscuredInt(int n) { return new ObscuredInt { nValue = n }; }
		public static implicit operator int(ObscuredInt o) { return o.nValue; }
		public static ObscuredInt operator ++(ObscuredInt o) { return o.nValue + 1; }
		public static ObscuredInt operator --(ObscuredInt o) { return o.nValue - 1; }
		public int CompareTo(ObscuredInt o) { return nValue.CompareTo(o.nValue); }
		public override string ToString() { return nValue.ToString(); }
	}

	[Serializable]
	public struct ObscuredLong
	{
		private long lValue;
		public static implicit operator ObscuredLong(long l) { return new ObscuredLong { lValue = l }; }
		public static implicit operator long(ObscuredLong o) { return o.lValue; }
		public static ObscuredLong operator ++(ObscuredLong o) { return o.lValue + 1; }
		public string ToString(string strFormat) { return lValue.ToString(strFormat); }
	}

	[Serializable]
	public struct ObscuredFloat
	{
		private float fValue;
		public static implicit operator ObscuredFloat(float f) { return new ObscuredFloat { fValue = f }; }
		public static implicit operator float(ObscuredFloat o) { return o.fValue; }
		public static ObscuredFloat operator ++(ObscuredFloat o) { return o.fValue + 1f; }
	}

	/// <summary>
	/// Empty in this stub: no value is held and nothing converts to or from double, unlike the
	/// plug-in's ObscuredDouble, which wraps a double and converts both ways implicitly.
	/// </summary>
	[Serializable]
	public struct ObscuredDouble { }

	[Serializable]
	public struct ObscuredBool
	{
		private bool bValue;
		public static implicit operator ObscuredBool(bool b) { return new ObscuredBool { bValue = b }; }
		public static implicit operator bool(ObscuredBool o) { return o.bValue; }
	}

	[Serializable]
	public struct ObscuredString
	{
		private string strValue;
		public static implicit operator ObscuredString(string str) { return new ObscuredString { strValue = str }; }
		public static implicit operator string(ObscuredString o) { return o.strValue; }
	}
}
