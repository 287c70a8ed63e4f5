// Sheet asset for BData: one Param per row of the design table.

public class DataMawang : DataSheet<DataMawang.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Idx;
		public string DefSkin;
		public string AvbSkin;
		public string PreviewSkin;
		public int MonID;
		public string Power;
		public string SaleSkin;
		public string NoneSaleSkin;
	}
}
