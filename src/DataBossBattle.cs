// Sheet asset for BData: one Param per row of the design table.

public class DataBossBattle : DataSheet<DataBossBattle.Param>
{
	[System.Serializable]
	public class Param
	{
		public int Cnt;
		public int Boss;
		public int Hero;
		public string GoddessKeys;
	}
}
