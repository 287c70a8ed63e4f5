// Sheet asset for BData: one Param per row of the design table.

public class DataStrings : DataSheet<DataStrings.Param>
{
	[System.Serializable]
	public class Param
	{
		public string ID;
		public string Kor;
		public string Jpn;
		public string Eng;
		public string zhCN;
		public string zhTW;
	}
}
