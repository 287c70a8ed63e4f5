// Drives the program as a player would: a fresh Session (the first scene) on an empty save folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using CALMENO;
using UnityEngine;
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

	/// <summary>Typed commands; a call that throws, is refused or finds nothing to call fails the test.</summary>
	public string Run(params string[] arrLine)
	{
		string strOut = "";
		foreach (string strLine in arrLine)
		{
			string s = session.Run(strLine);
			Assert.False(s.StartsWith("error:") || s.StartsWith("no ") || s.StartsWith("refused:"), strLine + ": " + s);
			strOut += s;
		}
		return strOut;
	}

	/// <summary>From the splash to the title: wait for the logo, tap.</summary>
	public Play ToTitle()
	{
		Run("wait 3", "tap", "wait 3");
		Assert.Equal("1_Title", Engine.sceneName);
		return this;
	}

	/// <summary>The live components of type T active in the scene, in the order typed commands count them.</summary>
	public static List<T> Active<T>() where T : Component
	{
		return Engine.Roots().SelectMany(go => go.GetComponentsInChildren<T>(true)).Where(c => c.gameObject.activeInHierarchy).ToList();
	}

	/// <summary>"T#N", as a typed command names the first active T that fits.</summary>
	public static string Ref<T>(Func<T, bool> fit) where T : Component
	{
		int n = Active<T>().FindIndex(c => fit(c));
		Assert.True(n >= 0, "no " + typeof(T).Name + " fits");
		return typeof(T).Name + "#" + n;
	}

	/// <summary>The button strMethod of the first active T that fits.</summary>
	public string Tap<T>(Func<T, bool> fit, string strMethod) where T : Component
	{
		return Run("call " + Ref(fit) + " " + strMethod);
	}

	/// <summary>What the engine and the game log while the action runs.</summary>
	public static string Logged(Action action)
	{
		TextWriter old = Console.Error;
		StringWriter sw = new StringWriter();
		Console.SetError(sw);
		try { action(); }
		finally { Console.SetError(old); }
		return sw.ToString();
	}

	/// <summary>The page on top.</summary>
	public static string Top { get { return UIMgr.focused.GetType().Name; } }

	/// <summary>Check-ins on days before any the save holds: 10 maseog each.</summary>
	public static void CheckedIn(int nDays)
	{
		var list = GC.current.listAttend;
		DateTime dt = list.Count > 0 ? DateTime.ParseExact((string)list[0], "yyyyMMddHHmmss", CultureInfo.InvariantCulture) : DateTime.UtcNow;
		for (int i = 0; i < nDays; i++)
			list.Insert(0, (dt = dt.AddDays(-1)).ToString("yyyyMMddHHmmss"));
	}

	/// <summary>Cards an earlier life bought in the rebirth store (the pack, then the card, as SaveUnlockCard does), checked in for the maseog they cost.</summary>
	public static void Bought(ValueKey ePack, params ValueKey[] arrCard)
	{
		CheckedIn((int)Math.Max(0, arrCard.Length * BData.GetRebirthStorePackData(ePack).nCost - GC.uMaseog + 9) / 10);
		foreach (ValueKey eCard in arrCard)
		{
			GC.BuyRebirthStore(ePack, 1);
			GC.UnlockRebirthStoreItem(ePack, eCard);
		}
	}

	/// <summary>
	/// From the title: a new run at its start options, with the choices arrChoice of the new-game menu. nKey stands for
	/// the random key SetStartData draws, which seeds what the run offers, so that it repeats.
	/// </summary>
	public Play NewRun(int nKey = 1000, params string[] arrChoice)
	{
		UnityEngine.Random.InitState(nKey);
		Run("call pageTitle OnNewGameMenu");
		Run(arrChoice);
		Run("call pageTitle OnBattleConfirm", "call PopupBattleConfirm StartGame");
		GC.SetInt(ValueKey.eRandomKey, nKey);
		GC.SetRandomSeed();
		Run("wait 2");
		Assert.Equal(UIActionType.eStartOption, GC.eDungeonUIType);
		return this;
	}

	/// <summary>The start option or event choice whose text offers that command.</summary>
	public Play Option(EventCmd eCmd, string strValue)
	{
		string strText = GC.ConvertEventMsgAndColor(eCmd, strValue);
		Tap<EventDistItem>(e => e.txtDesc.text.Contains(strText), "OnSelect");
		return this;
	}

	/// <summary>A new run past its start options (the gold) on its action tree, day 0.</summary>
	public Play ToTree(int nKey = 1000)
	{
		NewRun(nKey).Option(EventCmd.eGainGold, "150").Run("wait 3");
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		return this;
	}

	/// <summary>Buys that good from the dealer on screen.</summary>
	public Play Buy(ActionStoreKey eKey)
	{
		Tap<ScrollItemActionStore>(c => c.data != null && c.data.eKey == eKey, "OnClick");
		Run("call pageDefence BuyStoreItem", "wait 2");
		return this;
	}

	/// <summary>The in-run menu's way to the title: the run is saved and kept.</summary>
	public Play ToMain()
	{
		Run("key Escape", "call PopupMenu GotoMain", "call PopupMsg OnYes", "wait 1.5");
		Assert.Equal("1_Title", Engine.sceneName);
		return this;
	}

	public Play Continue()
	{
		Run("call pageTitle OnContinue", "wait 2");
		return this;
	}

	/// <summary>
	/// A save some days on: the path down the tree (a column at most a row) towards column x to row y, and the day
	/// after that row's card; what those days would have brought is left out. On the title, before Continue.
	/// </summary>
	public static void DaysOn(int x, int y)
	{
		for (int r = GC.nNowTaskTreeY + 1; r <= y; r++)
			GC.SetTaskTreePoint(GC.nNowTaskTreeX + Math.Sign(x - GC.nNowTaskTreeX), r);
		GC.nDay = y + 1;
	}

	/// <summary>From a run: to the title, days on to the first card of that kind the path can reach, arrange (what those days left), continue, and that card picked.</summary>
	public Play ToCard(TaskKey eKey, Action arrange = null)
	{
		ToMain();
		TaskKey[,] arrTree = GC.current.eTaskTree;
		int x0 = GC.nNowTaskTreeX, y0 = GC.nNowTaskTreeY;
		for (int y = y0 + 1; y < arrTree.GetLength(1); y++)
			for (int x = 0; x < arrTree.GetLength(0); x++)
				if (arrTree[x, y] == eKey && Math.Abs(x - x0) <= y - y0)
				{
					DaysOn(x, y - 1);
					arrange?.Invoke();
					Continue();
					Tap<ActionCard>(c => c.eCardCmd == CardCmd.eAction && c.nActionCardIdxY == y && c.dataAction.eKey == eKey, "OnClick");
					Run("wait 3");
					return this;
				}
		Assert.Fail("no " + eKey + " in the tree");
		return this;
	}
}
