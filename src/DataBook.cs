// Sheet asset for BData: one Param per row of the design table.

public class DataBook : DataSheet<DataBook.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public float V1;
		public string Buff;
		public int Clear;
		public bool Lock;
		public int MaxRead;
		public int Garde;
		public int Volume;
		public string PreRead;
		public string NameKey;
		public string DescKey;
	}
}
