// Sheet asset for BData: one Param per row of the design table.

public class DataDifficult : DataSheet<DataDifficult.Param>
{
	[System.Serializable]
	public class Param
	{
		public string DiffType;
		public int Level;
		public float Value;
		public float Exp;
	}
}
