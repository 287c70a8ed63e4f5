// Sheet asset for BData: one Param per row of the design table.

public class DataQuest : DataSheet<DataQuest.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Type;
		public string Category;
		public int Difficult;
		public string Max;
		public string Reward;
	}
}
