// Sheet asset for BData: one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataEquipment : ScriptableObject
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
		public int Id;
		public bool Lock;
		public bool ShowDic;
		public int Origin;
		public int HP;
		public int Attack;
		public bool Event;
		public int Defence;
		public string Icon;
		public int Grade;
		public string Skill;
	}
}
