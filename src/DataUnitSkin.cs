// Sheet asset for BData: one Param per row of the design table.

public class DataUnitSkin : DataSheet<DataUnitSkin.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public string Type;
		public string Controller;
		public string Sprite;
		public int UnitIdx;
	}
}
