// Sheet asset for BData: one Param per row of the design table.

public class DataTortureTool : DataSheet<DataTortureTool.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public bool Basic;
		public int Day;
		public float Value;
	}
}
