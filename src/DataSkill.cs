// Sheet asset for BData: one Param per row of the design table.

public class DataSkill : DataSheet<DataSkill.Param>
{
	/// <summary>
	/// As in the other sheets, System.Text.Json fills these public fields from each row object by
	/// exact name.
	/// </summary>
	[System.Serializable]
	public class Param
	{
		public string Index;
		public string User;
		public string Type;
		public string Target;
		public bool Learn;
		public float VATK;
		public float Value01;
		public float Value02;
		public float Damage;
		public float Heal;
		public float AtkFac;
		public float V1LvFac;
		/// <summary>
		/// Repeat is an int here, so a row giving it true or false throws while the data loads.
		/// </summary>
		public int Repeat;
		public int Grade;
		public int Charge;
		public bool Lock;
		public string Sound;
		public string Effect;
		public string BuffID;
		public string BLvFac;
		public string StartBuffID;
		public string SBLvFac;
		public string ImmuneBuff;
		public string RemoveBuff;
	}
}
