// Sheet asset for BData: one Param per row of the design table.

public class DataRelic : DataSheet<DataRelic.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public float Value01;
		public float V1LV;
		public float Value02;
		public float V2LV;
		public string Special;
		public int Grade;
		public bool Repeat;
		public bool Lock;
		public bool ShowDic;
		public bool Loop;
		public bool Event;
	}
}
