// Sheet asset for BData: one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataStrings : ScriptableObject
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
		public string ID;
		public string Kor;
		public string Jpn;
		public string Eng;
		public string zhCN;
		public string zhTW;
	}
}
