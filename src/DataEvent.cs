// Sheet asset for BData: one Param per row of the design table.

public class DataEvent : DataSheet<DataEvent.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public string StartEvent;
		public bool Lock;
		public bool Repeat;
		public string Dist01;
		public string Dist02;
		public string Dist03;
		public string Cmd01;
		public string Cmd02;
		public string Cmd03;
		public string SubDIst01;
		public string CmdTerms01;
		public string SubDist02;
		public string CmdTerms02;
		public string SubDist03;
		public string CmdTerms03;
		public string Terms;
		public string Sprite;
	}
}
