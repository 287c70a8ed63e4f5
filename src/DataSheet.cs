// Base of the sheet assets that BData reads: named sheets of rows, one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataSheet<TParam> : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string name;
		public List<TParam> list = new List<TParam>();
	}
}
