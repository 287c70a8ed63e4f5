// Sheet asset for BData: one Param per row of the design table.

public class DataBuff : DataSheet<DataBuff.Param>
{
	[System.Serializable]
	public class Param
	{
		public string ID;
		public string Replace;
		public float Diminish;
		public bool Buff;
		public bool Dispel;
		public bool Turnbase;
	}
}
