// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// Objects, GameObjects, components, transforms, Instantiate, and the serialized-field rule they share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute
	{
		public Type m_Type0;
		public RequireComponentAttribute(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public override string ToString() { return name; }

		/// <summary>
		/// only a null reference is false here; in Unity an object destroyed on the engine side
		/// also converts to false
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

		public static T Instantiate<T>(T original) where T : Object
		{
			Transform t = original is GameObject g ? g.transform : ((Component)(Object)original).transform;
			return Cloner.Clone(original, t.position, t.rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Clone(original, position, rotation);
		}
	}

	public class GameObject : Object
	{
		internal string m_Tag = "Untagged";
		internal bool m_Active = true;
		internal bool isPrefab;
		internal Transform m_Transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object") {}

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Host.Register(this);
		}

		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// true only runs a pending Awake and false calls nothing; Unity also sends OnEnable and
		/// OnDisable to the behaviours involved
		/// </summary>
		public void SetActive(bool value)
		{
			m_Active = value;
			if (value) Host.Wake(this);
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public T AddComponent<T>() where T : Component
		{
			if (typeof(T) == typeof(RectTransform)) return (T)(Component)ReplaceTransform(new RectTransform());
			return (T)Add(typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		/// <summary>
		/// compares the whole name only; Unity also accepts a path with '/' that walks down through
		/// parents
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.SceneObjects)
				if (g.activeInHierarchy && g.name == name) return g;
			return null;
		}

		/// <summary>
		/// a tag that is not defined gives null here, unlike Unity, which throws
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Host.SceneObjects)
				if (g.activeInHierarchy && g.m_Tag == tag) return g;
			return null;
		}

		// adds a component as AddComponent does ([RequireComponent] types first), then Awake if due
		Component Add(Type type)
		{
			foreach (RequireComponentAttribute r in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				if (components.Find(c => r.m_Type0.IsInstanceOfType(c)) == null) Add(r.m_Type0);
			Component added = (Component)Activator.CreateInstance(type);
			Attach(added);
			Host.WakeComponent(added);
			return added;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (c is Transform t) m_Transform = t;
		}

		// Unity UI objects carry a RectTransform in place of the Transform: same place, parent and children
		internal RectTransform ReplaceTransform(RectTransform rt)
		{
			Transform old = m_Transform;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_Rotation = old.m_Rotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rt;
			rt.children = old.children;
			foreach (Transform child in rt.children) child.m_Parent = rt;
			rt.m_GameObject = this;
			components[components.IndexOf(old)] = rt;
			m_Transform = rt;
			return rt;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject == null ? null : m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	// Awake, Start, Update, OnGUI and OnTriggerEnter2D are found by name and called by Host
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
	}

	// translation only: world position = parent's world position + localPosition; rotation and scale are not inherited
	public class Transform : Component
	{
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_Rotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion rotation { get { return m_Rotation; } set { m_Rotation = value; } }
		public Vector3 eulerAngles { get { return m_Rotation.eulerAngles; } set { m_Rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		// keeps the world position; under a prefab the object becomes part of that prefab
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 world = position;
				if (m_Parent != null) m_Parent.children.Remove(this);
				m_Parent = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.isPrefab) Host.MarkPrefab(gameObject);
				}
				position = world;
				Host.Wake(gameObject);
			}
		}
	}

	public class RectTransform : Transform {}

	static class Serial
	{
		// Unity's rule: public or [SerializeField] instance fields, not [NonSerialized] nor readonly; base classes first.
		// withEngineBases false stops below MonoBehaviour/Behaviour/Component/Object (what JsonUtility writes).
		internal static List<FieldInfo> Fields(Type type, bool withEngineBases)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (!withEngineBases && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)))
					break;
				int at = 0;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						list.Insert(at++, f);
			}
			return list;
		}
	}

	static class Cloner
	{
		internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from)
					foreach (FieldInfo f in Serial.Fields(from.GetType(), true))
						f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
			root.name = source.name + "(Clone)";
			root.transform.m_LocalPosition = position;
			root.transform.m_Rotation = rotation;
			Host.Wake(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_Tag = source.m_Tag;
			copy.m_Active = source.m_Active;
			if (source.transform is RectTransform) copy.ReplaceTransform(new RectTransform());
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					map[c] = copy.transform;
					continue;
				}
				Component added = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform childCopy = CopyTree(child.gameObject, map).transform;
				childCopy.m_Parent = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			return copy;
		}

		// references into the original's hierarchy point at the copy's; arrays and lists are new ones
		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			// any other value, a [Serializable] class instance included, ends up shared by
			// original and clone; Unity's Instantiate gives the clone its own copy of such an
			// instance
			return value;
		}
	}
}
