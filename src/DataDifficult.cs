// Sheet asset for BData: one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataDifficult : ScriptableObject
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
		public string DiffType;
		public int Level;
		public float Value;
		public float Exp;
	}
}
