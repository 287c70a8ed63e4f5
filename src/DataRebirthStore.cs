// Sheet asset for BData: one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataRebirthStore : ScriptableObject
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
		public string Category;
		public string SubCategory;
		public int Max;
		public int Rate;
		public float Value;
		public string StrValue;
		public string StrtName;
		public string StrDesc;
	}
}
