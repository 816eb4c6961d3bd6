// The host's part, not Unity API: what Unity's player does around the game (frames, scene loads, assets, input), for the start and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		// Keys pressed since the last frame, and whether ResetInputAxes has zeroed input for the rest of this frame.
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool inputReset;
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string levelToLoad;
		internal static int frameCount;
		internal static double time;

		// The addresses the game opened, oldest first.
		public static List<string> urls = new List<string>();

		// One frame of simulated time: Starts, Updates, due coroutines, destroys, then a pending level load.
		public static void Frame(float deltaTime = 0.05f) {
			frameCount++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			for (bool more = true; more;) {
				more = false;
				foreach (MonoBehaviour mb in Behaviours()) {
					if (mb.live && !mb.started) {
						mb.started = more = true;
						mb.Send("Start");
					}
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.live && mb.started) mb.Send("Update");
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				foreach (Routine r in mb.routines.ToArray()) {
					if (mb.routines.Contains(r) && r.due) mb.Step(r);
				}
			}
			GameObject[] destroying = doomed.ToArray();
			doomed.Clear();
			foreach (GameObject go in destroying) DestroyNow(go);
			keysDown.Clear();
			inputReset = false;
			if (levelToLoad != null) LoadLevel();
		}

		public static void Run(float seconds, float deltaTime = 0.05f) {
			for (double end = time + seconds - 1e-6; time < end;) Frame(deltaTime);
		}

		// What the scene of that name holds, built when the game loads it.
		public static void Scene(string name, Action builder) {
			scenes[name] = builder;
		}

		// Makes an object an asset: never awakened, updated or found, only copied by Instantiate.
		public static GameObject Prefab(GameObject go) {
			go.prefab = true;
			go.Refresh();
			return go;
		}

		// The key goes down in the next frame and stays held.
		public static void Hold(KeyCode key) {
			if (keys.Add(key)) keysDown.Add(key);
		}

		// Clears every object, scene, key, address and PlayerPrefs, and starts simulated time and Random again.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				try {
					if (go.transform.parent == null) DestroyNow(go);
				} catch (Exception e) {
					Debug.Log("Reset: " + e.Message);
				}
			}
			objects.Clear();
			doomed.Clear();
			keys.Clear();
			keysDown.Clear();
			inputReset = false;
			scenes.Clear();
			urls.Clear();
			levelToLoad = Application.loadedLevelName = null;
			frameCount = 0;
			time = 0;
			Random.source = new System.Random(0);
			PlayerPrefs.DeleteAll();
		}

		static MonoBehaviour[] Behaviours() {
			return objects.ToArray().SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
		}

		static void LoadLevel() {
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.kept && !go.prefab) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Debug.Log("Loaded level " + name);
			if (scenes.TryGetValue(name, out Action build)) build();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.live) mb.Send("OnLevelWasLoaded", 0);
			}
		}

		static void DestroyNow(GameObject go) {
			if (go.destroyed) return;
			go.destroyed = true;
			go.Refresh();
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			Forget(go);
		}

		static void Forget(GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform) Forget(child.gameObject);
		}

		// Instantiate: the whole tree with its components, public fields copied (all fields of the engine's own
		// components), references into the copied tree pointed at the copies.
		internal static GameObject Copy(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			copy.Refresh();
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.active = original.active;
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null) {
				go.transform._parent = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in original.components) {
				if (c != original.transform) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			}
			foreach (Transform child in original.transform) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || engine)) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
			if (value is Array array) {
				array = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			return value;
		}
	}
}
