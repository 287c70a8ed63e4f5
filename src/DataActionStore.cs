// Sheet asset for BData: one Param per row of the design table.

public class DataActionStore : DataSheet<DataActionStore.Param>
{
	[System.Serializable]
	public class Param
	{
		public string key;
		public string type;
		public int price;
		public int inc;
		public bool Active;
	}
}
