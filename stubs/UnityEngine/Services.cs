// Stand-in for the Unity engine: Debug, Time, Screen, Input, PlayerPrefs, Resources, Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public sealed class Time
	{
		internal static float s_DeltaTime;
		internal static float s_Time;
		internal static float s_RealTime;
		internal static int s_FrameCount;

		public static float timeScale = 1f;
		public static float deltaTime { get { return s_DeltaTime * timeScale; } }
		public static float unscaledDeltaTime { get { return s_DeltaTime; } }
		public static float time { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_RealTime; } }
		public static int frameCount { get { return s_FrameCount; } }
	}

	public sealed class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// the host puts a touch on the screen: pressed for one frame, released the next
	public sealed class Input
	{
		static Vector3 s_Position;
		static Vector3 s_PendingPosition;
		static int s_PendingFrames;
		static bool s_Pressed, s_Down, s_Up;
		static Queue<Vector3> s_Queue = new Queue<Vector3>();

		public static Vector3 mousePosition { get { return s_Position; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static int touchCount { get { return s_Pressed || s_Up ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			Touch t = new Touch();
			t.position = s_Position;
			t.phase = s_Down ? TouchPhase.Began : (s_Up ? TouchPhase.Ended : TouchPhase.Stationary);
			return t;
		}

		public static void Tap(Vector3 screen_pos) { s_Queue.Enqueue(screen_pos); }

		internal static void NextFrame()
		{
			s_Up = false;
			s_Down = false;
			if (s_Pressed) { s_Pressed = false; s_Up = true; return; }
			if (s_Queue.Count > 0)
			{
				s_Position = s_Queue.Dequeue();
				s_Pressed = true;
				s_Down = true;
			}
		}
		internal static void Reset() { s_Queue.Clear(); s_Pressed = s_Down = s_Up = false; }
	}

	// kept in one file in the working directory (PLAYERPREFS_FILE points elsewhere), read at the first use
	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;

		public static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
			}
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return s_Values;
			}
		}
		public static void Reload() { s_Values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value.Replace("\n", " "); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	// text files under the Resources folder beside the game's assembly, and prefabs the host registered
	public sealed class Resources
	{
		internal static Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			path = path.Replace('\\', '/');
			Object o;
			if (s_Prefabs.TryGetValue(path, out o)) return o;
			TextAsset t;
			if (s_Texts.TryGetValue(path, out t)) return t;
			string file = FindFile(path);
			if (file == null) return null;
			t = new TextAsset(File.ReadAllText(file));
			t.name = Path.GetFileNameWithoutExtension(file);
			s_Texts[path] = t;
			return t;
		}
		public static void Register(string path, Object prefab) { s_Prefabs[path] = prefab; }

		static string FindFile(string path)
		{
			string dir = Folder;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(dir)) return null;
				bool last = i == parts.Length - 1;
				string found = null;
				foreach (string e in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
				{
					string n = Path.GetFileName(e);
					if (last) n = Path.GetFileNameWithoutExtension(e);
					if (string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase)) { found = e; break; }
				}
				if (found == null) return null;
				dir = found;
			}
			return dir;
		}
	}

	public sealed class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		internal static string s_PendingLevel;

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static void LoadLevel(string name)
		{
			if (Engine.s_InFrame) s_PendingLevel = name;
			else Engine.LoadScene(name);
		}
		public static void RegisterScene(string name, Action builder) { s_Scenes[name] = builder; }
		public static bool isPlaying { get { return true; } }
		public static void Quit() { }
	}
}
