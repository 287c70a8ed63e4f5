// Stands in for the Unity engine: rendering, audio, animation and particles (inert), Application, Screen, PlayerPrefs, Debug, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera; with no tags here, any enabled
		/// camera on an active, live object is returned.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.listObjects)
					if (go.isLive && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public class MeshRenderer : Renderer { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class BoxCollider2D : Behaviour { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetTrigger(string name) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		/// <summary>
		/// Always false, even after Play; in Unity a playing source reports true.
		/// </summary>
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// Nothing sets a particle system up here: its lifetime is Unity's default, 5 seconds.
	public class ParticleSystem : Component
	{
		public MainModule main { get { return new MainModule(); } }
		public void Play() { }
		public struct MainModule { public MinMaxCurve startLifetime { get { return new MinMaxCurve(); } } }
		public struct MinMaxCurve { public float constantMax { get { return 5f; } } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity reports the real screen.
		/// </summary>
		public static int width { get { return 1280; } }
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string identifier { get { return "local.game"; } }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.bQuit = true; }
		public static string persistentDataPath
		{
			get
			{
				// Taken from PERSISTENT_DATA_PATH or a save folder in the working directory, and
				// created on each read; Unity uses a per-platform folder.
				string strPath = Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save");
				Directory.CreateDirectory(strPath);
				return strPath;
			}
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string[]> dictPrefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (dictPrefs == null)
					dictPrefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				return dictPrefs;
			}
		}

		static string Get(string key, string strType)
		{
			return Prefs.TryGetValue(key, out string[] arr) && arr[0] == strType ? arr[1] : null;
		}

		static void Set(string key, string strType, string value)
		{
			Prefs[key] = new[] { strType, value };
			// Every set rewrites the JSON file at once; Unity writes prefs on PlayerPrefs.Save or
			// at quit.
			Save();
		}

		static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
		public static int GetInt(string key, int defaultValue = 0) { string s = Get(key, "i"); return s == null ? defaultValue : int.Parse(s); }
		public static float GetFloat(string key, float defaultValue = 0f) { string s = Get(key, "f"); return s == null ? defaultValue : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, "i", value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s", value); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public enum KeyCode { Escape }

	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) { }
		public ReturnType GetStatic<ReturnType>(string fieldName)
		{
			return typeof(ReturnType) == typeof(AndroidJavaObject) ? (ReturnType)(object)new AndroidJavaObject() : default(ReturnType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
