// Sheet asset for BData: one Param per row of the design table.

public class DataEquipment : DataSheet<DataEquipment.Param>
{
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
