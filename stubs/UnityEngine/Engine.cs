// Stand-in for the Unity engine: values, assets, audio, animation and the static services, only as the game calls them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator *(Vector3 v, float d) {
			return new Vector3(v.x * d, v.y * d, v.z * d);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, A = 97, B = 98, C = 99, D = 100 }

	public static class Mathf {
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, so every run draws the same numbers, unlike Unity, which seeds
		/// differently on each start.
		/// </summary>
		internal static System.Random source = new System.Random(0);

		// The int form excludes max, as in Unity.
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
		/// <summary>
		/// Never returns 1, unlike Unity's Random.value, whose range includes both 0 and 1.
		/// </summary>
		public static float value { get { return (float)source.NextDouble(); } }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources {
		// Only text files are shipped: path.txt under Resources/ beside the program is a TextAsset; anything else is not found.
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Host.levelToLoad = name; }

		/// <summary>
		/// Only records and logs the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) {
			Host.urls.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return !Host.inputReset && Host.keysDown.Contains(key); }
		// As in Unity, input reads as released for the rest of this frame only.
		public static void ResetInputAxes() { Host.inputReset = true; }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class Sprite : Object {}
	public class Texture2D : Object {}
	public class AudioClip : Object {}
	public class Canvas : Component {}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool mute;
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();

		/// <summary>
		/// Both only record the clip and no sound plays, unlike Unity.
		/// </summary>
		public void Play() { played.Add(clip); }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	/// <summary>
	/// Only stores parameters, and no states or transitions run, so a trigger stays set, unlike
	/// Unity, where a transition resets it.
	/// </summary>
	public class Animator : Component {
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
	}
}
