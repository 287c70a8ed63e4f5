// Drives the program as a player would: a fresh Session (the first scene) on an empty save folder.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public Session session;
	readonly string strPath;

	public Play()
	{
		strPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Restart();
	}

	/// <summary>The program quits and starts again on the same save folder.</summary>
	public Play Restart()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", strPath);
		FreshStatics();
		session = new Session();
		return this;
	}

	/// <summary>The game's static state as a new process has it: cleared, then each type's initialiser run again.</summary>
	static void FreshStatics()
	{
		foreach (Type t in typeof(GC).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null)
				continue;
			DynamicMethod dm = new DynamicMethod("Init" + t.Name, null, Type.EmptyTypes, typeof(Play).Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)dm.CreateDelegate(typeof(Action)))();
		}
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
