// Stand-in for the Unity engine (not Unity's code): application, input, time, screen, log,
// saved preferences and shipped resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static event LogCallback logMessageReceived;

		/// <summary>The level loads at the end of the frame; the host creates its objects.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				if (Host.Language.HasValue) return Host.Language.Value;
				return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		internal static void Log(string message, LogType type)
		{
			Console.WriteLine(message);
			if (logMessageReceived != null) logMessageReceived(message, string.Empty, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(Convert.ToString(message), LogType.Log); }
		public static void LogError(object message) { Application.Log(Convert.ToString(message), LogType.Error); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	/// <summary>Reports what the host set for the current frame; down and up only on the frame of the change.</summary>
	public static class Input
	{
		static bool held, down, up;
		static Vector3 position, tilt;

		internal static void BeginFrame()
		{
			down = Host.MousePressed && !held;
			up = !Host.MousePressed && held;
			held = Host.MousePressed;
			position = Host.MousePosition;
			tilt = Host.Acceleration;
		}

		public static Vector3 mousePosition { get { return position; } }
		public static Vector3 acceleration { get { return tilt; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	/// <summary>Ints by key, written by Save to a file that the next run reads back.</summary>
	public static class PlayerPrefs
	{
		/// <summary>Where Save writes; the host may point it elsewhere.</summary>
		public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FarmEscape", "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.LastIndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
						}
				}
				return values;
			}
		}

		/// <summary>Drops what is in memory, so the next read comes from the file.</summary>
		public static void Reload() { values = null; }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static int GetInt(string key) { int v; return Values.TryGetValue(key, out v) ? v : 0; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
		}
	}

	/// <summary>
	/// Reads the assets shipped under src/Resources (embedded in the build). A prefab is a JSON list
	/// of its components' type names. Art is not shipped, so sprites load as none.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab)) return prefab;
			Assembly assembly = typeof(Resources).Assembly;
			using (Stream stream = assembly.GetManifestResourceStream("Resources/" + path + ".prefab"))
			{
				if (stream == null) return null;
				JsonElement root = JsonDocument.Parse(stream).RootElement;
				prefab = new GameObject(root.GetProperty("name").GetString(), true);
				foreach (JsonElement type in root.GetProperty("components").EnumerateArray())
					prefab.AddComponent(assembly.GetType(type.GetString(), true));
			}
			prefabs[path] = prefab;
			return prefab;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadUnusedAssets() { }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}
