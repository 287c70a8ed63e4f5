// Sheet asset for BData: one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataBook : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string name;
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public string Key;
		public float V1;
		public string Buff;
		public int Clear;
		public bool Lock;
		public int MaxRead;
		public int Garde;
		public int Volume;
		public string PreRead;
		public string NameKey;
		public string DescKey;
	}
}
