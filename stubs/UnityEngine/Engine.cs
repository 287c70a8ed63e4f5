// Stands in for the Unity engine: MonoBehaviour, coroutines, time, input, scene loading and the frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool bAwake, bOn, bStarted, bCoroutines;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!go.isLive || !go.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this };
			bCoroutines = true;
			co.stack.Push(routine);
			Engine.listCoroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.bDone = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object objWait;
		internal double dUntil;
		internal bool bDone;
		internal int nFrame;
	}

	public sealed class WaitForSeconds
	{
		internal float fSeconds;
		public WaitForSeconds(float seconds) { fSeconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime
	{
		internal float fSeconds;
		public WaitForSecondsRealtime(float time) { fSeconds = time; }
	}

	public class AsyncOperation
	{
		internal bool isDone;
	}

	public static class Time
	{
		internal static double dTime, dUnscaled, dLevel;
		internal static float fDelta = Engine.FrameTime;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return fDelta; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Fixed and read-only in this stub; Unity's fixedDeltaTime can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Grows by FrameTime on each Frame rather than by the wall clock, as Unity's does, so it
		/// stands still between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)dUnscaled; } }
		public static float timeSinceLevelLoad { get { return (float)dLevel; } }

		internal static void Reset()
		{
			dTime = dUnscaled = dLevel = 0;
			timeScale = 1f;
			fDelta = Engine.FrameTime;
		}
	}

	public struct Touch
	{
		public int fingerId { get; }
	}

	public static class Input
	{
		internal static int nMouseStage;
		internal static bool bMouseDown, bMouseUp;
		internal static HashSet<KeyCode> setKeysPending = new HashSet<KeyCode>(), setKeysDown = new HashSet<KeyCode>();

		/// <summary>
		/// The pointer is always at the origin and there are never touches. GetTouch throws for any
		/// index, as Unity does for an index beyond touchCount.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && bMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && bMouseUp; }
		public static bool GetKeyDown(KeyCode key) { return setKeysDown.Contains(key); }
	}

	public static class Engine
	{
		/// <summary>
		/// Every frame advances unscaled time by exactly this amount, unlike Unity, where frame
		/// length follows the real clock.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static List<GameObject> listObjects = new List<GameObject>();
		internal static List<MonoBehaviour> listBehaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> listCoroutines = new List<Coroutine>();
		internal static List<Object> listDestroy = new List<Object>();
		internal static int nFrame;
		static Dictionary<string, Action> dictScenes = new Dictionary<string, Action>();
		static List<KeyValuePair<string, AsyncOperation>> listLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static Dictionary<(Type, string), MethodInfo> dictMethods = new Dictionary<(Type, string), MethodInfo>();

		public static string sceneName { get; private set; }
		/// <summary>Set by Application.Quit: the program ends after this frame.</summary>
		public static bool bQuit { get; internal set; }

		public static void Reset()
		{
			// References the game's statics still hold to the old run's objects now compare equal to null.
			foreach (GameObject go in listObjects)
			{
				go.bDestroyed = true;
				foreach (Component c in go.listComponents) c.bDestroyed = true;
			}
			listObjects.Clear();
			listBehaviours.Clear();
			listCoroutines.Clear();
			listDestroy.Clear();
			dictScenes.Clear();
			listLoads.Clear();
			nFrame = 0;
			sceneName = null;
			bQuit = false;
			Time.Reset();
			Input.nMouseStage = 0;
			Input.bMouseDown = Input.bMouseUp = false;
			Input.setKeysPending.Clear();
			Input.setKeysDown.Clear();
			PlayerPrefs.dictPrefs = null;
			Random.InitState(Environment.TickCount);
			UnityEngine.EventSystems.EventSystem.current = null;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		public static void RegisterScene(string name, Action build) { dictScenes[name] = build; }

		/// <summary>
		/// Unloads the old scene and builds the new one within the call; Unity's
		/// SceneManager.LoadScene finishes only in the next frame.
		/// </summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in Roots())
				if (!go.bKeep) DestroyNow(go);
			Prune();
			sceneName = name;
			Time.dLevel = 0;
			if (dictScenes.TryGetValue(name, out Action build)) build();
			else Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been registered.");
		}

		/// <summary>
		/// The scene is built all at once at the end of the next Frame, after LateUpdate and the
		/// destroy pass, and only then does isDone turn true; Unity loads in the background,
		/// possibly over several frames.
		/// </summary>
		internal static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			listLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		public static List<GameObject> Roots()
		{
			return listObjects.Where(go => !go.bDestroyed && go.transform.tfParent == null && !go.bAsset).ToList();
		}

		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.bAsset = true;
			return go;
		}

		public static void PressMouse() { Input.nMouseStage = 1; }
		public static void PressKey(KeyCode key) { Input.setKeysPending.Add(key); }

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n && !bQuit; i++) Frame();
		}

		public static void Frame()
		{
			nFrame++;
			Time.fDelta = FrameTime * Time.timeScale;
			Time.dUnscaled += FrameTime;
			Time.dTime += Time.fDelta;
			Time.dLevel += Time.fDelta;

			Input.bMouseDown = Input.nMouseStage == 1;
			Input.bMouseUp = Input.nMouseStage == 2;
			Input.nMouseStage = Input.nMouseStage == 1 ? 2 : 0;
			Input.setKeysDown.UnionWith(Input.setKeysPending);
			Input.setKeysPending.Clear();

			// No FixedUpdate is ever called here, unlike Unity, which calls it at the fixed
			// timestep.
			MonoBehaviour[] arr = listBehaviours.ToArray();
			foreach (MonoBehaviour mb in arr)
				if (mb.bOn && !mb.bDestroyed && !mb.bStarted)
				{
					mb.bStarted = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in arr)
				if (mb.bOn && !mb.bDestroyed && mb.bStarted) Call(mb, "Update");
			foreach (Coroutine co in listCoroutines.ToArray())
				if (!co.bDone && co.nFrame < nFrame && Ready(co)) Advance(co);
			foreach (MonoBehaviour mb in arr)
				if (mb.bOn && !mb.bDestroyed && mb.bStarted) Call(mb, "LateUpdate");

			ProcessDestroy();
			KeyValuePair<string, AsyncOperation>[] arrLoads = listLoads.ToArray();
			listLoads.Clear();
			foreach (var kv in arrLoads)
			{
				LoadScene(kv.Key);
				kv.Value.isDone = true;
			}

			Input.bMouseDown = Input.bMouseUp = false;
			Input.setKeysDown.Clear();
			Prune();
		}

		static void Prune()
		{
			listObjects.RemoveAll(go => go.bDestroyed);
			listBehaviours.RemoveAll(mb => mb.bDestroyed);
			listCoroutines.RemoveAll(co => co.bDone);
		}

		// Lifecycle: brings each MonoBehaviour of the object and its children in line with its active/enabled state.
		internal static void Refresh(GameObject go)
		{
			if (go.bDestroyed) return;
			foreach (Component c in go.listComponents.ToArray())
				if (c is MonoBehaviour mb) Refresh(mb);
			foreach (Transform child in go.transform.listChildren.ToArray())
				Refresh(child.go);
		}

		internal static void Attach(MonoBehaviour mb)
		{
			listBehaviours.Add(mb);
			Refresh(mb);
		}

		static void Refresh(MonoBehaviour mb)
		{
			if (mb.bDestroyed) return;
			if (!mb.bAwake && mb.go.isLive && mb.go.activeInHierarchy)
			{
				mb.bAwake = true;
				Call(mb, "Awake");
			}
			bool bActive = !mb.bDestroyed && mb.go.isLive && mb.go.activeInHierarchy;
			bool bOn = bActive && mb.bEnabled && mb.bAwake;
			if (bOn && !mb.bOn)
			{
				mb.bOn = true;
				Call(mb, "OnEnable");
			}
			else if (!bOn && mb.bOn)
			{
				mb.bOn = false;
				Call(mb, "OnDisable");
			}
			if (!bActive) StopCoroutines(mb);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			if (!mb.bCoroutines) return;
			mb.bCoroutines = false;
			foreach (Coroutine co in listCoroutines)
				if (co.owner == mb) co.bDone = true;
		}

		static void ProcessDestroy()
		{
			while (listDestroy.Count > 0)
			{
				Object[] arr = listDestroy.ToArray();
				listDestroy.Clear();
				foreach (Object o in arr) DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.bDestroyed) return;
			// A Transform passed on its own is ignored without any message; Unity refuses it and
			// logs an error telling you to destroy the game object instead.
			if (o is GameObject go)
			{
				go.transform.tfParent?.listChildren.Remove(go.transform);
				go.transform.tfParent = null;
				DestroyTree(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.go.listComponents.Remove(c);
			}
			else if (!(o is Component)) o.bDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.listChildren.ToArray()) DestroyTree(child.go);
			foreach (Component c in go.listComponents.ToArray()) DestroyComponent(c);
			go.bDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.bDestroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.bOn)
				{
					mb.bOn = false;
					Call(mb, "OnDisable");
				}
				StopCoroutines(mb);
				if (mb.bAwake) Call(mb, "OnDestroy");
			}
			c.bDestroyed = true;
		}

		internal static void Call(MonoBehaviour mb, string strName)
		{
			Type type = mb.GetType();
			if (!dictMethods.TryGetValue((type, strName), out MethodInfo mi))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
					mi = t.GetMethod(strName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				dictMethods[(type, strName)] = mi;
			}
			if (mi == null) return;
			try
			{
				object result = mi.Invoke(mb, null);
				// Any callback found here that returns an IEnumerator is run as a coroutine,
				// Update and LateUpdate included; Unity does this for Start but not for Update.
				if (result is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex)
			{
				LogException(ex.InnerException);
			}
		}

		internal static void LogException(Exception ex) { Console.Error.WriteLine(ex.ToString()); }

		static bool Ready(Coroutine co)
		{
			switch (co.objWait)
			{
				case WaitForSeconds _: return Time.dTime >= co.dUntil - 1e-5;
				case WaitForSecondsRealtime _: return Time.dUnscaled >= co.dUntil - 1e-5;
				case Coroutine c: return c.bDone;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		internal static void Advance(Coroutine co)
		{
			co.nFrame = nFrame;
			while (co.stack.Count > 0 && !co.bDone)
			{
				IEnumerator e = co.stack.Peek();
				bool bMore;
				try { bMore = e.MoveNext(); }
				catch (Exception ex)
				{
					LogException(ex);
					co.bDone = true;
					return;
				}
				if (co.bDone) return;
				if (!bMore)
				{
					co.stack.Pop();
					continue;
				}
				object cur = e.Current;
				if (cur is IEnumerator inner)
				{
					co.stack.Push(inner);
					continue;
				}
				co.objWait = cur;
				if (cur is WaitForSeconds w) co.dUntil = Time.dTime + w.fSeconds;
				if (cur is WaitForSecondsRealtime r) co.dUntil = Time.dUnscaled + r.fSeconds;
				return;
			}
			co.bDone = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
	}
}
