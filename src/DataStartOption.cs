// Sheet asset for BData: one Param per row of the design table.

public class DataStartOption : DataSheet<DataStartOption.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public string Cmd;
		public string SubDist;
	}
}
