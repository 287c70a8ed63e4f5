// The start's typed input: wait, tap, key, call, show, quit; one frame after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Session
{
	public bool bQuit;

	public Session()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(Scenes.strFirst);
	}

	public string Run(string strLine)
	{
		string[] arrWord = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (arrWord.Length == 0)
			return "";
		string strOut = "";
		try
		{
			switch (arrWord[0])
			{
				case "wait": Engine.Run(float.Parse(arrWord[1], CultureInfo.InvariantCulture)); break;
				case "tap": Engine.PressMouse(); Engine.Frame(); break;
				case "key": Engine.PressKey(Enum.Parse<KeyCode>(arrWord[1], true)); break;
				case "call": strOut = Call(arrWord); break;
				case "show": strOut = Show(); break;
				case "quit": bQuit = true; return "";
				default: return "unknown command: " + arrWord[0];
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e.InnerException ?? e);
			strOut = "error: " + (e.InnerException ?? e).Message;
		}
		Engine.Frame();
		bQuit = Engine.bQuit;
		return strOut;
	}

	/// <summary>Every live GameObject, roots first, each followed by its children.</summary>
	static IEnumerable<GameObject> Objects()
	{
		foreach (GameObject goRoot in Engine.Roots())
			foreach (Transform tr in goRoot.GetComponentsInChildren<Transform>(true))
				yield return tr.gameObject;
	}

	/// <summary>The sign-in manager's buttons; nothing else of it, and nothing of billing, answers a tap: only their stand-ins do.</summary>
	static readonly string[] arrSignInButton = { "LoginGPGS", "LogoutGPGS", "ShowAchievement", "ShowLeaderboard" };

	/// <summary>As a button wired in the scene: a public instance method with at most one argument, on a component a tap reaches.</summary>
	static string Call(string[] arrWord)
	{
		Component target = Find(arrWord[1]);
		if (target == null)
			return "no active " + arrWord[1];
		string[] arrArg = arrWord.Skip(3).ToArray();
		MethodInfo[] arrMethod = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.Name == arrWord[2] && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length != arrArg.Length).ToArray();
		if (arrMethod.Length == 0 || target is Purchaser || target is GPGSMgr && !arrSignInButton.Contains(arrWord[2]))
			return "refused: no button calls " + arrWord[2] + " on " + arrWord[1];
		if (!Reachable(target))
			return "refused: a tap doesn't reach " + arrWord[1];
		foreach (MethodInfo m in arrMethod)
		{
			object[] arrValue = Args(m.GetParameters(), arrArg);
			if (arrValue == null)
				continue;
			object ret = m.Invoke(target, arrValue);
			return m.ReturnType == typeof(void) ? "" : (ret == null ? "null" : ret.ToString());
		}
		return "no " + arrWord[2] + " on " + arrWord[1] + " takes " + string.Join(" ", arrArg);
	}

	/// <summary>A tap reaches a component unless a CanvasGroup on it or above it blocks no raycasts or is not interactable.</summary>
	static bool Reachable(Component c)
	{
		for (Transform tr = c.transform; tr != null; tr = tr.parent)
		{
			CanvasGroup cg = tr.GetComponent<CanvasGroup>();
			if (cg != null && (!cg.blocksRaycasts || !cg.interactable))
				return false;
		}
		return true;
	}

	/// <summary>The Nth (from 0) active component of a type, written "TYPE[#N]"; null if there is none.</summary>
	static Component Find(string strRef)
	{
		string[] arrType = strRef.Split('#');
		int nIndex = arrType.Length > 1 ? int.Parse(arrType[1]) : 0;
		return Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Component>())
			.Where(c => IsType(c.GetType(), arrType[0])).Skip(nIndex).FirstOrDefault();
	}

	static bool IsType(Type t, string strName)
	{
		for (; t != null; t = t.BaseType)
			if (t.Name == strName)
				return true;
		return false;
	}

	/// <summary>The arguments as the parameter types, defaults for the missing optional ones; null if they don't fit.</summary>
	static object[] Args(ParameterInfo[] arrParam, string[] arrArg)
	{
		if (arrArg.Length > arrParam.Length || arrParam.Skip(arrArg.Length).Any(p => !p.IsOptional))
			return null;
		object[] arrValue = new object[arrParam.Length];
		for (int i = 0; i < arrParam.Length; i++)
		{
			if (i >= arrArg.Length) { arrValue[i] = arrParam[i].DefaultValue; continue; }
			Type t = arrParam[i].ParameterType;
			string s = arrArg[i];
			try
			{
				if (t == typeof(string)) arrValue[i] = s;
				else if (t.IsEnum) arrValue[i] = Enum.Parse(t, s.Substring(s.LastIndexOf('.') + 1), true);
				else if (t == typeof(bool)) arrValue[i] = bool.Parse(s);
				else if (typeof(Component).IsAssignableFrom(t)) { arrValue[i] = Find(s); if (!t.IsInstanceOfType(arrValue[i])) return null; }
				else arrValue[i] = System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			}
			catch (Exception) { return null; }
		}
		return arrValue;
	}

	static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene: ").Append(Engine.sceneName).Append('\n');
		sb.Append("pages: ").Append(UIMgr.single != null ? UIMgr.single.GetType().Name : "-");
		foreach (UIPage page in UIMgr.listPage)
			sb.Append(" > ").Append(page != null ? page.GetType().Name : "(destroyed)");
		foreach (GameObject go in Objects())
		{
			Text txt = go.GetComponent<Text>();
			if (txt != null && txt.enabled && go.activeInHierarchy && !string.IsNullOrEmpty(txt.text))
				sb.Append('\n').Append(Path(go.transform)).Append(": ").Append(txt.text.Replace("\n", "\\n"));
		}
		return sb.ToString();
	}

	static string Path(Transform tr)
	{
		return tr.parent == null ? tr.name : Path(tr.parent) + "/" + tr.name;
	}
}
