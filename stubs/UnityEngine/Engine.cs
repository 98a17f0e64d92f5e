// Stand-in for the rest of the Unity engine that the game calls: time, input, screen,
// application, sound, resources, scenes, random numbers, maths and the value types.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine {
	public static class Time {
		static Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }

		internal static float realtime {
			get { return (float)clock.Elapsed.TotalSeconds; }
		}

		internal static void advance() {
			float now = realtime;
			deltaTime = now - time;
			time = now;
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static KeyCode? pressed;

		// Holds the key down for the next frame.
		public static void press(KeyCode key) {
			pressed = key;
		}

		public static bool GetKeyDown(KeyCode key) {
			return pressed == key;
		}
	}

	public static class Screen {
		/// <summary>
		/// These are fixed, settable values in this stub. In Unity, width, height and dpi are
		/// read-only and come from the display.
		/// </summary>
		public static int width = 1280, height = 720;
		public static float dpi = 160;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static bool quitted;
		public static string absoluteURL = "";
		public static bool runInBackground;

		/// <summary>
		/// This only sets quitted, whereas Unity's Quit closes the running player.
		/// </summary>
		public static void Quit() {
			quitted = true;
		}

		/// <summary>
		/// This prints the URL instead of opening it, as Unity does.
		/// </summary>
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// This prints the name and plays no sound, unlike Unity.
		/// </summary>
		public void Play() {
			Console.WriteLine("AudioSource.Play " + name);
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public static class Resources {
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// Registers a prefab: it leaves the scene and is loaded by this name.
		public static void add(string name, GameObject prefab) {
			prefab.leave();
			prefabs[name] = prefab;
		}

		/// <summary>
		/// A name never added throws KeyNotFoundException here, whereas Unity's Load gives null for
		/// a missing path.
		/// </summary>
		public static Object Load(string path) {
			return prefabs[path];
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}

		/// <summary>
		/// This never returns max, whereas Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf {
		public static float Ceil(float f) {
			return (float)Math.Ceiling(f);
		}

		public static float Sqrt(float f) {
			return (float)Math.Sqrt(f);
		}

		public static float Pow(float f, float p) {
			return (float)Math.Pow(f, p);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public static readonly Vector3 back = new Vector3(0, 0, -1);

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color white = new Color(1, 1, 1);

		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		// The host registers how each scene is built.
		public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string pending;
		static Scene active;

		public static void LoadSceneAsync(string sceneName) {
			pending = sceneName;
		}

		public static Scene GetActiveScene() {
			return active;
		}

		// At the start of the frame after a load was asked for: the scene's objects go, the new scene
		// is built.
		internal static void loadPending() {
			active.name = pending;
			pending = null;
			foreach (GameObject g in GameObject.all.ToArray()) {
				if (g.transform.parent == null) {
					Object.Destroy(g);
				}
			}
			builders[active.name]();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class InputField : MonoBehaviour {
		public string text = "";
	}

	public class Toggle : MonoBehaviour {
		public bool isOn;
	}

	public class CanvasScaler : MonoBehaviour {
		public float scaleFactor = 1f;
	}
}
