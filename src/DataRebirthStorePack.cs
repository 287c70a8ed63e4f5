// Sheet asset for BData: one Param per row of the design table.

public class DataRebirthStorePack : DataSheet<DataRebirthStorePack.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public bool Lock;
		public int NeedOpen;
		public int Cost;
		public int Refund;
		public bool New;
		public string Category;
		public string Detail;
	}
}
