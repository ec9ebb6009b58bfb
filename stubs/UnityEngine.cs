// Stand-in for the Unity engine (UnityEngine): Unity does not run here, so this holds only the
// members that the project's code calls, as a plain working object model: a tree of named game
// objects with their components. The frame step (Start, Update, coroutines, tweens) is in
// UnityEngineLoop.cs, the values (vectors, colours, bounds) in UnityEngineMath.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity's console log: here, the standard output.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Marks a private field that Instantiate copies, as Unity serializes it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// The base of game objects and components: copying and destroying them.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		/// <summary>
		/// False once the object is destroyed, as Unity's null check.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// Copies a game object (or a component's game object) with its children and components:
		/// serialized fields are copied, references inside the copied tree point at the copies.
		/// The copy is a root object; its components are woken (Awake) if it is active.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position);
		}

		static Object Clone(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is MonoBehaviour)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
			}
			EngineLoop.roots.Add(copy);
			if (copy.activeInHierarchy)
			{
				GameObject.Activate(copy, true);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false);
			copy.activeSelf = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					var c = (Component)Activator.CreateInstance(component.GetType(), true);
					c.gameObject = copy;
					copy.components.Add(c);
					map[component] = c;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		/// <summary>
		/// Copies the fields that Unity serializes: public or [SerializeField], not readonly,
		/// not [NonSerialized], not delegates (events start empty on the copy).
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)
						|| (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
					{
						continue;
					}
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object o && map.TryGetValue(o, out mapped))
			{
				return mapped;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(MapValue(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Removes a game object (with its children) or a component at once, calling OnDisable and
		/// OnDestroy as Unity does.
		/// </summary>
		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
				{
					GameObject.Activate(go, false);
				}
				go.transform.Detach();
				MarkDestroyed(go);
			}
			else if (obj is Transform)
			{
				DestroyImmediate(((Transform)obj).gameObject);
			}
			else
			{
				var component = (Component)obj;
				if (component.gameObject.activeInHierarchy)
				{
					EngineLoop.Call(component, "OnDisable");
				}
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour mb && mb.awoken)
				{
					EngineLoop.Call(component, "OnDestroy");
				}
				component.destroyed = true;
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					EngineLoop.Call(c, "OnDestroy");
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
			{
				MarkDestroyed(child.gameObject);
			}
		}
	}

	/// <summary>
	/// A named object of the scene, with a Transform and components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		/// <summary>
		/// Creates an active root object of the scene.
		/// </summary>
		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.activeSelf = true;
			this.transform = new Transform();
			this.transform.gameObject = this;
			this.components.Add(this.transform);
			if (inScene)
			{
				EngineLoop.roots.Add(this);
			}
		}

		public string name { get; set; }

		public Transform transform { get; private set; }

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = this.transform.parent;
				return this.activeSelf && !this.destroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Activates or deactivates the object: components that become active are woken (Awake, once)
		/// and enabled (OnEnable), those that become inactive are disabled (OnDisable).
		/// </summary>
		public void SetActive(bool value)
		{
			if (this.activeSelf == value)
			{
				return;
			}
			bool before = this.activeInHierarchy;
			this.activeSelf = value;
			this.ActivationChanged(before);
		}

		internal void ActivationChanged(bool before)
		{
			bool after = this.activeInHierarchy;
			if (before != after)
			{
				Activate(this, after);
			}
		}

		internal static void Activate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb)
				{
					continue;
				}
				if (active)
				{
					mb.Awaken();
					EngineLoop.Call(mb, "OnEnable");
				}
				else if (mb.awoken)
				{
					EngineLoop.Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Activate(child.gameObject, active);
				}
			}
		}

		/// <summary>
		/// Adds a component; if the object is active it is woken (Awake) and enabled (OnEnable) at once.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			var component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			this.components.Add(component);
			if (component is MonoBehaviour mb && this.activeInHierarchy)
			{
				mb.Awaken();
				EngineLoop.Call(mb, "OnEnable");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in this.components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// The first component of type T on this object or its children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = this.GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			this.Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !this.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in this.components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in this.transform.children)
			{
				child.gameObject.Collect(found, includeInactive);
			}
		}

		/// <summary>
		/// Calls the method of that name (no parameters) on every component of this active object.
		/// </summary>
		public void SendMessage(string methodName)
		{
			if (!this.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in this.components.ToArray())
			{
				EngineLoop.Call(c, methodName);
			}
		}

		/// <summary>
		/// The active object at that path: "/a/b" starts at a root object, "a/b" at any object named a.
		/// </summary>
		public static GameObject Find(string name)
		{
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject start in EngineLoop.Objects(fromRoot))
			{
				if (start.name != parts[0])
				{
					continue;
				}
				Transform t = parts.Length > 1 ? start.transform.Find(parts[1]) : start.transform;
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A part of a game object.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get
			{
				return this.gameObject.transform;
			}
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return this.gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
	}

	/// <summary>
	/// A script: Awake, OnEnable, Start, Update, OnDisable, OnDestroy and the messages are found by
	/// name, at any access level, as Unity does.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal void Awaken()
		{
			if (!this.awoken)
			{
				this.awoken = true;
				EngineLoop.Call(this, "Awake");
			}
		}

		/// <summary>
		/// Runs the routine at once up to its first yield; the frame step resumes it (see EngineLoop).
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			EngineLoop.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Position and scale of a game object in its parent (rotation is not modelled), and its children.
	/// </summary>
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
			this.localScale = Vector3.one;
		}

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; }

		public Vector3 position
		{
			get
			{
				return this.parentTransform == null ? this.localPosition
					: this.parentTransform.position + Vector3.Scale(this.parentTransform.LossyScale(), this.localPosition);
			}
			set
			{
				this.localPosition = this.parentTransform == null ? value
					: Vector3.Divide(value - this.parentTransform.position, this.parentTransform.LossyScale());
			}
		}

		Vector3 LossyScale()
		{
			return this.parentTransform == null ? this.localScale : Vector3.Scale(this.parentTransform.LossyScale(), this.localScale);
		}

		/// <summary>
		/// The parent; setting it keeps the world position and scale, as Unity does. Null makes a root.
		/// </summary>
		public Transform parent
		{
			get
			{
				return this.parentTransform;
			}
			set
			{
				Vector3 worldPosition = this.position;
				Vector3 worldScale = this.LossyScale();
				bool before = this.gameObject.activeInHierarchy;
				this.Detach();
				this.parentTransform = value;
				if (value == null)
				{
					EngineLoop.roots.Add(this.gameObject);
				}
				else
				{
					value.children.Add(this);
				}
				this.position = worldPosition;
				this.localScale = value == null ? worldScale : Vector3.Divide(worldScale, value.LossyScale());
				this.gameObject.ActivationChanged(before);
			}
		}

		internal void Detach()
		{
			if (this.parentTransform == null)
			{
				EngineLoop.roots.Remove(this.gameObject);
			}
			else
			{
				this.parentTransform.children.Remove(this);
			}
			this.parentTransform = null;
		}

		/// <summary>
		/// The child (active or not) at the path "a/b" below this transform, or null.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		/// <summary>
		/// The children, as they are when the loop starts (they may be destroyed in the loop).
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}
	}

	/// <summary>
	/// Suspends a coroutine for that many seconds of frame time.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		/// <summary>
		/// The seconds of the current frame, set by EngineLoop.Step.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// Unity's saved preferences: here kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}

		/// <summary>
		/// Nothing to write: the preferences live in memory.
		/// </summary>
		public static void Save()
		{
		}
	}

	public static class Application
	{
		/// <summary>
		/// Asks the host to stop: sets EngineLoop.QuitRequested.
		/// </summary>
		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}
	}
}
