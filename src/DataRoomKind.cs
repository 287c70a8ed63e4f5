// Sheet asset for BData: one Param per row of the design table.

public class DataRoomKind : DataSheet<DataRoomKind.Param>
{
	/// <summary>
	/// A row comes from the list of a sheet in Data/DataRoomKind.json, which System.Text.Json reads
	/// with IncludeFields; keys must match these field names exactly, case included, and a key a
	/// row lacks leaves null, 0 or false.
	/// </summary>
	[System.Serializable]
	public class Param
	{
		public string Key;
		public string Type;
		public string Special;
		public bool Lock;
		public bool ShowDic;
		public bool Inherit;
		public int BatchH;
		public int BatchM;
		public int Exp;
		public float ExpPw;
		public int MaxLevel;
		public float Value1;
		public float Grow1;
		public float Value2;
		public float Grow2;
		public float Damage;
		public float DmgUp;
		public float BonusFac;
		public string Sound;
		public string Effect;
		public int Grade;
		public string BuffTarget;
		public int MinDifficult;
		public bool Event;
		public string BuffBase;
		public string BuffUpg;
		public string Recipe;
		public bool Prison;
		public bool Alter;
	}
}
