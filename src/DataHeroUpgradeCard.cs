// Sheet asset for BData: one Param per row of the design table.

public class DataHeroUpgradeCard : DataSheet<DataHeroUpgradeCard.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public float Value;
		public int Bonus;
		public string Buff;
		public string Icon;
		public string User;
		public string Invoke;
		public int Step;
		public string Sprite;
		public bool Active;
		public string Cmd;
		public string String;
	}
}
