using Xunit;

/// <summary>The shipped data read as words where a player meets them.</summary>
public class DataTests
{
	[Fact]
	public void GameOverNamesTheLordsRebirthPerkInWords()
	{
		Play play = new Play().ToTitle().ToTree();
		play.Run("key Escape", "call PopupMenu OnRetire", "call PopupMsg OnYes");
		Assert.Equal("PopupGameOver", Play.Top);
		string strPerk = PopupGameOver.single.textMWRebirthDesc.text;
		Assert.DoesNotContain("MWRC", strPerk);
		Assert.DoesNotContain("[", strPerk);
	}
}
