// Sheet asset for BData: one Param per row of the design table.

public class DataGoddess : DataSheet<DataGoddess.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Type;
		public bool Repeat;
		public float Value01;
		public float Value02;
	}
}
