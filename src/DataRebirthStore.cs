// Sheet asset for BData: one Param per row of the design table.

public class DataRebirthStore : DataSheet<DataRebirthStore.Param>
{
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
