// Sheet asset for BData: one Param per row of the design table.

public class DataWorld : DataSheet<DataWorld.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public float Value;
		public int Chance;
		public string Buff;
		public bool ReduceNormal;
		public bool Lock;
	}
}
