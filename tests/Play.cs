// Drives the program as a player would: a fresh Session (the first scene) on an empty save folder.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly Session session;

	public Play()
	{
		string strPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", strPath);
		session = new Session();
	}

	public string Run(params string[] arrLine)
	{
		string strOut = "";
		foreach (string strLine in arrLine)
			strOut += session.Run(strLine);
		return strOut;
	}

	/// <summary>From the splash to the title: wait for the logo, tap.</summary>
	public Play ToTitle()
	{
		Run("wait 3", "tap", "wait 3");
		Assert.Equal("1_Title", UnityEngine.Engine.sceneName);
		return this;
	}
}
