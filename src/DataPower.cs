// Sheet asset for BData: one Param per row of the design table.

public class DataPower : DataSheet<DataPower.Param>
{
	[System.Serializable]
	public class Param
	{
		public string ID;
		public string Type;
		public string Replace;
		public float V1;
		public float V2;
		public float V3;
		public float Dmg;
		public float ATK;
		public float VATK;
		public int MinLv;
		public int Cost;
		public string Sound;
		public string Effect;
		public string Buff;
		public int User;
	}
}
