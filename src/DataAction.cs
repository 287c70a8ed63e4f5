// Sheet asset for BData: one Param per row of the design table.

public class DataAction : DataSheet<DataAction.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public string Type;
		public int Rate;
	}
}
