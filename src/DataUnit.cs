// Sheet asset for BData: one Param per row of the design table.

public class DataUnit : DataSheet<DataUnit.Param>
{
	/// <summary>
	/// Each row object in Data/DataUnit.json sets these fields by name; a row missing a key keeps
	/// that field's default.
	/// </summary>
	[System.Serializable]
	public class Param
	{
		/// <summary>
		/// Idx and the other int fields take only whole JSON numbers; a fraction throws during the
		/// load.
		/// </summary>
		public int Idx;
		public bool Lock;
		public bool ShowDic;
		public bool Event;
		public bool Inherit;
		public bool BeEquip;
		public bool Hero;
		public int MinDifficult;
		public string UnitType;
		public string Type;
		public string Race;
		public int Grade;
		public int ShowGrade;
		public int Mental;
		public float HPBase;
		public float HPGrow;
		public float AtkBase;
		public float AtkGrow;
		public float DefBase;
		public float DefGrow;
		public string Controller;
		public string Sprite;
		public string StartSkill;
		public string Recipe;
	}
}
