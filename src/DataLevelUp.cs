// Sheet asset for BData: one Param per row of the design table.

public class DataLevelUp : DataSheet<DataLevelUp.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Idx;
		public float Value;
		public int Cost;
		public int Rate;
	}
}
