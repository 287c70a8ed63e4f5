// Sheet asset for BData: one Param per row of the design table.

public class DataEgg : DataSheet<DataEgg.Param>
{
	[System.Serializable]
	public class Param
	{
		public int Idx;
		public string Sprite;
	}
}
