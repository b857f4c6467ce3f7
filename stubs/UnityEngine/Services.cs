// Stand-in for the Unity engine (UnityEngine): time, input, application, player prefs and the
// device services the scripts call. Input and scene loads come from the host. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool mouseDown, mouseUp;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public enum SystemLanguage { English, Indonesian }

	public class AsyncOperation { }

	public static class Application
	{
		// The machine's LANG: Indonesian for "id", English otherwise.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("id", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Indonesian : SystemLanguage.English;
			}
		}

		// The data folder is a setting (GAME_DATA, default ./data); the app's files lie four
		// levels below it, as on an Android device.
		public static string DataFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA");
				return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(DataFolder, "Android", "data", "app", "files");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.pendingScene = name; return new AsyncOperation(); }
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }

		// Written where Unity writes it on the device, at the end of the frame.
		public static void CaptureScreenshot(string filename) { Engine.pendingScreenshot = Path.Combine(persistentDataPath, filename); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.DataFolder, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		internal static void Forget() { values = null; }

		static void Put(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue) { string v; int n; return Values.TryGetValue(key, out v) && int.TryParse(v, out n) ? n : defaultValue; }
		public static void SetInt(string key, int value) { Put(key, value.ToString()); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Put(key, value); }
	}

	public static class Resources
	{
		// Art and music are not shipped: a blank placeholder of that name (a clip lasts 60 s).
		public static Object Load(string path, Type type)
		{
			if (type == typeof(AudioClip)) return new AudioClip(path, 60);
			if (type == typeof(Sprite)) return new Sprite(path);
			return new Texture2D(path);
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("vibrate"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
	}

	// No network: every download finishes on the next frame with a blank texture.
	public class WWW
	{
		public WWW(string url) { this.url = url; texture = new Texture2D(url); }
		public string url { get; private set; }
		public Texture2D texture { get; private set; }
	}
}
