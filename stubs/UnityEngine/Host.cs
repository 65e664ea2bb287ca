// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Host: the player loop and the host's side (scene, input held, what was drawn and heard). Not Unity API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Host
	{
		public static readonly HashSet<string> heldKeys = new HashSet<string>();
		public static readonly HashSet<string> heldButtons = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int touchCount;
		public static readonly List<string> guiTexts = new List<string>();
		public static readonly List<string> sounds = new List<string>();
		public static readonly List<string> urls = new List<string>();
		public static bool quitRequested;

		internal static string guiClick;
		static List<GameObject> s_objects = new List<GameObject>();
		static HashSet<(CircleCollider2D, CircleCollider2D)> s_touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
		static bool s_started;
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// scene GameObjects in creation order, inactive ones included, prefabs not
		public static List<GameObject> SceneObjects
		{
			get
			{
				List<GameObject> list = new List<GameObject>();
				foreach (GameObject g in s_objects)
					if (!g.isPrefab) list.Add(g);
				return list;
			}
		}

		public static void NewScene()
		{
			s_objects = new List<GameObject>();
			s_touching.Clear();
			s_started = false;
			Time.time = 0;
			heldKeys.Clear();
			heldButtons.Clear();
			axes.Clear();
			touchCount = 0;
			guiClick = null;
			guiTexts.Clear();
			sounds.Clear();
			urls.Clear();
			quitRequested = false;
			PlayerPrefs.Forget();
		}

		// Awake on every active scene object existing now, in creation order
		public static void StartScene()
		{
			s_started = true;
			foreach (GameObject g in SceneObjects)
				foreach (Component c in g.components.ToArray())
					WakeComponent(c);
		}

		// the root and its hierarchy leave the scene: no callbacks, not found, cloned by Instantiate
		public static GameObject MakePrefab(GameObject root)
		{
			MarkPrefab(root);
			return root;
		}

		// GUI.Button with this text answers true in the next frame's OnGUI phase
		public static void ClickGui(string text)
		{
			guiClick = text;
		}

		public static void RunFrame()
		{
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.m_Awoken && !mb.m_Started && Live(mb))
					{
						mb.m_Started = true;
						Call(mb, "Start", null);
						more = true;
					}
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && Live(mb)) Call(mb, "Update", null);
			Triggers();
			guiTexts.Clear();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && Live(mb)) Call(mb, "OnGUI", null);
			guiClick = null;
		}

		internal static void Register(GameObject g)
		{
			s_objects.Add(g);
		}

		internal static void MarkPrefab(GameObject g)
		{
			g.isPrefab = true;
			foreach (Transform child in g.transform.children) MarkPrefab(child.gameObject);
		}

		// Awake on whatever in this hierarchy has just become active for the first time
		internal static void Wake(GameObject g)
		{
			if (!s_started || g.isPrefab || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) WakeComponent(c);
			foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void WakeComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.m_Awoken && s_started && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake", null);
			}
		}

		static bool Live(MonoBehaviour mb)
		{
			return mb.enabled && !mb.gameObject.isPrefab && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in SceneObjects)
				foreach (Component c in g.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		// enabled circles on active scene objects that start to overlap -> OnTriggerEnter2D(other) on both sides
		static void Triggers()
		{
			List<CircleCollider2D> circles = new List<CircleCollider2D>();
			foreach (GameObject g in SceneObjects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is CircleCollider2D cc && cc.enabled) circles.Add(cc);
			HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			List<(CircleCollider2D, CircleCollider2D)> started = new List<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < circles.Count; i++)
				for (int j = i + 1; j < circles.Count; j++)
				{
					CircleCollider2D a = circles[i], b = circles[j];
					if (a.gameObject == b.gameObject) continue;
					Vector3 pa = a.transform.position, pb = b.transform.position;
					float dx = pa.x - pb.x, dy = pa.y - pb.y;
					if (Mathf.Sqrt(dx * dx + dy * dy) < a.radius + b.radius)
					{
						now.Add((a, b));
						if (!s_touching.Contains((a, b))) started.Add((a, b));
					}
				}
			s_touching = now;
			foreach ((CircleCollider2D a, CircleCollider2D b) in started)
			{
				// a pair whose object an earlier pair's handler has deactivated is not reported
				if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				SendTrigger(a.gameObject, b);
				SendTrigger(b.gameObject, a);
			}
		}

		static void SendTrigger(GameObject g, Collider2D other)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb) Call(mb, "OnTriggerEnter2D", other);
		}

		// exceptions thrown by a script are not caught: they reach the host
		static void Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m != null) m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new object[] { arg }, null);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			Type[] parameters = name == "OnTriggerEnter2D" ? new Type[] { typeof(Collider2D) } : Type.EmptyTypes;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
			s_methods[(type, name)] = m;
			return m;
		}
	}
}
