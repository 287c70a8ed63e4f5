// Sheet asset for BData: one Param per row of the design table.

public class DataTortureEffect : DataSheet<DataTortureEffect.Param>
{
	[System.Serializable]
	public class Param
	{
		public int HeroID;
		public string Bad;
		public string Best;
		public string Fail;
		public string Immune;
		public string Nice;
		public string Normal;
	}
}
