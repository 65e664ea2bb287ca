// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Camera (orthographic maths), Debug (to stderr), Application, PlayerPrefs (a JSON file), Analytics, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// the first enabled camera on an active scene object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.SceneObjects)
					if (g.activeInHierarchy && g.CompareTag("MainCamera") && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		// viewport (0.5, 0.5) is the camera's x, y; 0..1 spans 2*size*aspect by 2*size; viewport z = world z - camera z
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DebugBreak() { Log("Debug.DebugBreak()"); }
	}

	public static class Application
	{
		// UNITY_PERSISTENT_DATA_PATH if set, else ~/.local/share/AsteroidStorm; created if missing
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "AsteroidStorm");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit() { Host.quitRequested = true; }
		public static void OpenURL(string url) { Host.urls.Add(url); }
	}

	// kept in persistentDataPath/PlayerPrefs.json: read when first needed, written on each Set
	public static class PlayerPrefs
	{
		public class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data
		{
			get
			{
				if (s_store == null)
					s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return s_store;
			}
		}

		internal static void Forget() { s_store = null; }

		static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(s_store)); }

		public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
		public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string text = "Analytics.CustomEvent " + customEventName;
			foreach (KeyValuePair<string, object> pair in eventData) text += " " + pair.Key + pair.Value;
			Console.Error.WriteLine(text);
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// empty: a script has "using UnityEngine.SceneManagement;" and calls nothing in it
	public static class SceneManager {}
}
