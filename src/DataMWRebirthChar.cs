// Sheet asset for BData: one Param per row of the design table.

public class DataMWRebirthChar : DataSheet<DataMWRebirthChar.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Index;
		public string Mawang;
		public int Lv;
		public float Value;
		public float V2;
	}
}
