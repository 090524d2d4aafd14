/*
 * Stand-in for Unity's platform services: Debug (writes to the console), PlayerPrefs (in memory),
 * Resources (text files under Resources/ beside the build output), Application, QualitySettings,
 * SceneManager, Unity Analytics and the Social (Game Center) API, which records reported progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// Does nothing in this stub; Unity draws the line in the Scene view for the given
		/// duration.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		public static int GetInt(string key, int fallback = 0) { return Get(key, fallback); }
		public static float GetFloat(string key, float fallback = 0f) { return Get(key, fallback); }
		public static string GetString(string key, string fallback = "") { return Get(key, fallback); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}

	public class TextAsset : Object
	{
		public string text;
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Only TextAsset loads here, and any other type gives null, unlike Unity, which loads
			// its other asset types from Resources too.
			if (file == null || typeof(T) != typeof(TextAsset)) return null;
			return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public static class Application
	{
		public static List<string> openedUrls = new List<string>();
		public static bool isShowingSplashScreen;
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "standin-data"); } }
		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Console.WriteLine("OpenURL " + url);
		}
	}

	public enum ShadowQuality { Disable, HardOnly, All }
	public static class QualitySettings
	{
		public static ShadowQuality shadows = ShadowQuality.All;
	}

	public static class Social
	{
		public static Dictionary<string, double> progress = new Dictionary<string, double>();
		public static void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
		{
			progress[achievementID] = progressValue;
			// The callback runs at once with true and nothing is sent; in Unity the report goes to
			// the platform's service, which can answer false.
			callback(true);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
		// The scene changes at the end of the frame.
		public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }
	public static class Analytics
	{
		public static List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();
		public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(name, data));
			Console.WriteLine("Analytics " + name + " " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}
