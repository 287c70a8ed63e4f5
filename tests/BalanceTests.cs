using CALMENO;
using Xunit;

/// <summary>The numbers of a first life at level 0 (issue 18).</summary>
public class BalanceTests
{
	/// <summary>
	/// The day-0 battle, fought with the starting dungeon only and no powers, leaves the lord more than half his HP:
	/// HP does not come back between days, so a first battle that takes more leaves no life to reach the day-19 boss.
	/// </summary>
	[Theory]
	[InlineData(1000)]
	[InlineData(1010)]
	public void FirstBattleAtLevelZeroLeavesTheLordMoreThanHalfHisHp(int nKey)
	{
		Play play = new Play().ToTitle().ToTree(nKey);
		Assert.Equal(0, GC.nDifficult);
		float fMax = GC.statMW.fCalcHP;
		play.Tap<ActionCard>(c => c.nActionCardIdxY == GC.nNowTaskTreeY + 1 && c.dataAction.eKey == TaskKey.eGeneralBattle, "OnClick");
		for (int i = 0; i < 150 && !(GC.eDungeonUIType == UIActionType.eBattle && pageDefence.obj.MWUnit != null); i++)
			play.Run("wait 0");
		for (int i = 0; i < 60 && GC.eDungeonUIType == UIActionType.eBattle && !pageDefence.obj.MWUnit.isDead; i++)
			play.Run("wait 1");
		Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
		Assert.True(GC.current.fMWHP > fMax / 2, "the lord kept " + (float)GC.current.fMWHP + " of " + fMax);
	}
}
