// Stand-in for the Unity engine: objects, components, transforms and the behaviour life cycle, only as the game calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a GameObject can be copied here, and a component fails the cast, unlike Unity,
		/// which copies the component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) {
			return Host.Copy((GameObject)original);
		}

		/// <summary>
		/// A component fails the cast here, while Unity removes just that component.
		/// </summary>
		public static void Destroy(Object obj) {
			Host.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Host.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (c is T found) return found;
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true, prefab, kept, destroyed;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			// Every object gets a RectTransform, while Unity gives a plain new GameObject a
			// Transform.
			transform = Attach(new RectTransform());
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			Refresh();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = Attach(new T());
			Refresh();
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return null;
		}

		// Self first, then the children depth first; only active objects count.
		public T GetComponentInChildren<T>() where T : Component {
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}

		// With includeInactive, hidden objects count too.
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) {
				if (c is T t) found.Add(t);
			}
			foreach (Transform child in transform) {
				child.gameObject.Collect(found, includeInactive);
			}
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal T Attach<T>(T c) where T : Component {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Brings every behaviour in this tree in line with whether its object is now active in the hierarchy.
		internal void Refresh() {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb) mb.Live(activeInHierarchy);
			}
			foreach (Transform child in transform) {
				child.gameObject.Refresh();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return gameObject.GetComponentsInChildren<T>(false);
		}

		public T GetComponentInParent<T>() where T : Component {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value); }
		}

		/// <summary>
		/// The local position, rotation and scale are kept, unlike Unity's SetParent, which by
		/// default keeps the world position instead.
		/// </summary>
		public void SetParent(Transform parent) {
			if (_parent != null) _parent.children.Remove(this);
			_parent = parent;
			if (parent != null) parent.children.Add(this);
			gameObject.Refresh();
		}

		/// <summary>
		/// Matches only a direct child's name, with no slash-separated path such as Unity's Find
		/// takes.
		/// </summary>
		public Transform FindChild(string name) {
			return children.Find(c => c.gameObject.name == name);
		}

		public void Rotate(Vector3 eulerAngles) {
			localEulerAngles = new Vector3(localEulerAngles.x + eulerAngles.x, localEulerAngles.y + eulerAngles.y, localEulerAngles.z + eulerAngles.z);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public class MonoBehaviour : Component {
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool awoken, live, started;
		internal List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine) {
			Run(new Routine { body = routine });
		}

		public void StartCoroutine(string methodName) {
			Run(new Routine { body = (IEnumerator)Send(methodName), name = methodName });
		}

		public void StopCoroutine(string methodName) {
			routines.RemoveAll(r => r.name == methodName);
		}

		void Run(Routine r) {
			if (!live) {
				Debug.Log("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
				return;
			}
			routines.Add(r);
			Step(r);
		}

		internal void Step(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = Host.frameCount + 1;
			r.at = Host.time + (wait == null ? 0 : wait.seconds);
		}

		internal void Live(bool on) {
			if (on == live) return;
			if (on) {
				if (!awoken) {
					awoken = true;
					Send("Awake");
					if (live || !gameObject.activeInHierarchy) return;
				}
				live = true;
				Send("OnEnable");
			} else {
				live = false;
				routines.Clear();
				Send("OnDisable");
			}
		}

		// Calls a message or coroutine method by name, whatever its access, as Unity does; a missing one is skipped.
		internal object Send(string message, params object[] args) {
			string key = GetType().FullName + "." + message + args.Length;
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == message && candidate.GetParameters().Length == args.Length) m = candidate;
					}
				}
				methods[key] = m;
			}
			return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	internal class Routine {
		public IEnumerator body;
		public string name;
		public int frame;
		public double at;

		public bool due { get { return Host.frameCount >= frame && Host.time >= at - 1e-6; } }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
