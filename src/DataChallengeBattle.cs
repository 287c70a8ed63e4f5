// Sheet asset for BData: one Param per row of the design table.
using UnityEngine;
using System.Collections.Generic;

public class DataChallengeBattle : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string name;
		public List<Param> list = new List<Param>();
	}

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
