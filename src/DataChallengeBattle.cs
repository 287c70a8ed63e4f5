// Sheet asset for BData: one Param per row of the design table.

public class DataChallengeBattle : DataSheet<DataChallengeBattle.Param>
{
	[System.Serializable]
	public class Param
	{
		public string Key;
		public int Clear;
		public float ExpBonus;
		public string Difficult;
		public string RewardEasy;
		public int RewardEasyCnt;
		public string RewardNormal;
		public int RewardNormalCnt;
		public string RewardHard;
		public int RewardHardCnt;
	}
}
