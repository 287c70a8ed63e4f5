// Sheet asset for BData: one Param per row of the design table.

public class DataBlueprint : DataSheet<DataBlueprint.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Idx;
		public string Name;
		public string Desc;
	}
}
