// Stand-in for the Unity engine (UnityEngine): objects, components, the lifecycle messages, coroutines and
// the frame loop. Unity is not rebuilt; this is a plain stand-in that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object is false and equals null, as in Unity.
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = a, aliveB = b;
			return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;
		public override int GetHashCode() => base.GetHashCode();

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		/// <summary>
		/// With no delay the object is torn down at once in this stub, unlike Unity, where
		/// destruction waits until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!obj) return;
			if (t > 0f) Engine.After(t, () => Destroy(obj));
			else if (obj is GameObject go) Engine.DestroyObject(go);
			else if (obj is Component c) Engine.DestroyComponent(c);
			else obj.destroyed = true;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, null, copy => { copy.transform.position = position; copy.transform.rotation = rotation; });
		}

		/// <summary>The live, active components of that type.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(c => c).ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (target is GameObject go) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { owner = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (destroyed || active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Propagate(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
				if (!components.Any(need.type.IsInstanceOfType)) AddComponent(need.type);
			var c = (Component)Activator.CreateInstance(type, true);
			Engine.Serialize(c);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy && c is Behaviour b) Engine.Wake(b);
			return c;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

		/// <summary>
		/// Inactive children and an inactive self are searched too in this stub, unlike Unity,
		/// which by default returns only components on active GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>
		/// A message with no receiver is silently dropped in this stub, unlike Unity, whose default
		/// RequireReceiver option logs an error. Inactive objects get nothing, as in Unity.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed) Engine.Send(b, methodName, value);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag => owner.tag;
		public bool CompareTag(string value) => owner.tag == value;
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
	}

	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		internal Transform() { }

		/// <summary>
		/// World position is the parent's position plus localPosition, ignoring parent rotation and
		/// scale, unlike Unity.
		/// </summary>
		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform is null ? value : value - parentTransform.position;
		}

		public Transform root => parentTransform is null ? this : parentTransform.root;

		public Transform parent
		{
			get => parentTransform;
			// localPosition is kept, so the world position moves with the new parent, unlike
			// Unity, where assigning parent keeps the world position.
			set
			{
				bool was = gameObject.activeInHierarchy;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				if (was != gameObject.activeInHierarchy) Engine.Propagate(gameObject, !was);
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t?.children.FirstOrDefault(c => c.name == part);
			}
			return t;
		}

		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler(eulers);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	/// <summary>
	/// The host's side of the engine: the world of live objects, the frame loop and a clean start.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(float at, Action act)> timers = new List<(float, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frameCount;

		/// <summary>The build's scenes by index, named by the host.</summary>
		public static string[] buildScenes = new string[0];

		/// <summary>Destroys everything and resets the engine and the stand-ins to a new start.</summary>
		public static void Reset()
		{
			foreach (var go in objects.Where(o => o.transform.parent is null).ToArray())
			{
				try { DestroyObject(go); } catch (Exception) { }
			}
			objects.Clear();
			routines.Clear();
			timers.Clear();
			frameCount = 0;
			PlayerPrefs.DeleteAll();
			Time.Reset();
			Input.held.Clear();
			Application.Reset();
			SceneManagement.SceneManager.Reset();
			com.unity3d.player.UnityPlayer.currentActivity = new com.unity3d.player.Activity();
			Advertisements.Advertisement.Reset();
			UICamera.list = new BetterList<UICamera>();
			UIRoot.layer = null;
			UIItemSlot.heldItem = null;
		}

		/// <summary>Runs one frame of the given seconds: scene loads, timers, Start, Update, coroutines.</summary>
		public static void Frame(float seconds = 1f / 60f)
		{
			frameCount++;
			Time.Advance(seconds);
			SceneManagement.SceneManager.LoadPending();
			foreach (var timer in timers.Where(t => t.at <= Time.time).ToArray())
			{
				timers.Remove(timer);
				timer.act();
			}
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (var b in live.Where(b => !b.started && Running(b)))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in live.Where(b => b.started && Running(b))) Send(b, "Update");
			foreach (var r in routines.ToArray())
			{
				if (r.wait is not WaitForEndOfFrame && r.frame < frameCount && Ready(r)) Step(r);
			}
			foreach (var r in routines.Where(r => r.wait is WaitForEndOfFrame).ToArray()) Step(r);
		}

		public static void Frame(float seconds, int count)
		{
			for (int i = 0; i < count; i++) Frame(seconds);
		}

		static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

		static bool Ready(Coroutine r)
		{
			switch (r.wait)
			{
				case WaitForSeconds _: return Time.time >= r.until;
				case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= r.until;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Coroutine { owner = owner, routine = routine };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			if (!routines.Contains(r)) return;
			if (!r.routine.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.wait = r.routine.Current;
			r.frame = frameCount;
			if (r.wait is WaitForSeconds ws) r.until = Time.time + ws.seconds;
			if (r.wait is WaitForSecondsRealtime wr) r.until = Time.realtimeSinceStartup + wr.seconds;
		}

		internal static void After(float seconds, Action act) => timers.Add((Time.time + seconds, act));

		/// <summary>Sends a message to every live object that has a handler for it, as the Java side does.</summary>
		internal static void Broadcast(string methodName, object value)
		{
			foreach (var go in objects.ToArray()) go.SendMessage(methodName, value);
		}

		/// <summary>Calls a message by name: the most derived type first, private ones and base classes' included.</summary>
		internal static void Send(Behaviour b, string methodName, object value = null)
		{
			var type = b.GetType();
			if (!methods.TryGetValue((type, methodName), out var method))
			{
				for (var t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				methods[(type, methodName)] = method;
			}
			if (method == null) return;
			Bridge.Call(method, b, method.GetParameters().Length == 1 ? new[] { value } : null);
		}

		internal static void Wake(Behaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		/// <summary>Awake/OnEnable on activation, OnDisable and the end of its coroutines on deactivation.</summary>
		internal static void Propagate(GameObject go, bool active)
		{
			foreach (var b in go.components.OfType<Behaviour>().ToArray())
			{
				if (active) Wake(b);
				else if (b.awoken && b.enabled)
				{
					routines.RemoveAll(r => r.owner == b);
					Send(b, "OnDisable");
				}
			}
			foreach (var child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Propagate(child.gameObject, active);
			}
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			if (go.activeInHierarchy) Propagate(go, false);
			foreach (var child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
			foreach (var c in go.components.ToArray()) Finish(c);
			go.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
			Finish(c);
			c.gameObject.components.Remove(c);
		}

		static void Finish(Component c)
		{
			routines.RemoveAll(r => r.owner == c);
			if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>Public arrays, lists and strings are never null on a scene's component, as Unity serializes them.</summary>
		internal static void Serialize(Component c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		/// <summary>
		/// A live copy of a prefab's hierarchy under parent; references inside the copied hierarchy point into the copy.
		/// It wakes once built, placed and set up.
		/// </summary>
		internal static GameObject Clone(GameObject original, Transform parent, Action<GameObject> place = null)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
			copy.SetActive(false);
			copy.transform.parent = parent;
			place?.Invoke(copy);
			copy.SetActive(original.activeSelf);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			foreach (var c in source.components.Where(c => c is not Transform))
			{
				var cc = (Component)c.ShallowCopy();
				cc.owner = copy;
				if (cc is Behaviour b) b.awoken = b.started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class HideInInspector : Attribute { }

	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
