// Stand-in for the Unity engine: objects, game objects, components, transforms, MonoBehaviour's
// messages and invokes, and the frame loop that the host and the tests run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
	public class Object {
		string mName;
		// A destroyed game object equals null, and its name and transform throw, as in Unity.
		internal bool destroyed;

		public virtual string name {
			get { return destroyed ? throw new MissingReferenceException() : mName; }
			set { mName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			if ((object)a == null || (object)b == null) {
				return ((object)a == null || a.destroyed) && ((object)b == null || b.destroyed);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		// Copies the prefab's whole hierarchy; references inside it point at the copies.
		public static Object Instantiate(Object original) {
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = ((GameObject)original).copy(map);
			foreach (object o in map.Values.ToList()) {
				if (o is Component c && !(c is Transform)) {
					remap(c, map);
				}
			}
			return copy;
		}

		static void remap(Component c, Dictionary<object, object> map) {
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object n)) {
						f.SetValue(c, n);
					} else if (v is Object[] items) {
						Array a = (Array)items.Clone();
						for (int i = 0; i < a.Length; i++) {
							if (items[i] != null && map.TryGetValue(items[i], out object m)) {
								a.SetValue(m, i);
							}
						}
						f.SetValue(c, a);
					}
				}
			}
		}

		internal Object cloneObject() {
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// This acts at once, while Unity waits until the frame ends and sends OnDestroy. A
		/// destroyed component is only removed, so it does not equal null, and children are not
		/// marked destroyed.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj == null) {
				return;
			}
			if (obj is GameObject g) {
				g.leave();
				g.transform.parent = null;
				g.destroyed = true;
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		Transform mTransform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			mTransform = new Transform();
			mTransform.gameObject = this;
			components.Add(mTransform);
			all.Add(this);
		}

		public Transform transform {
			get { return destroyed ? throw new MissingReferenceException() : mTransform; }
		}

		public bool activeInHierarchy {
			get { return activeSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		// An object made active in the scene awakes its never-awoken scripts at once, as Unity does.
		public void SetActive(bool value) {
			activeSelf = value;
			if (value && all.Contains(this) && activeInHierarchy) {
				Engine.awake(this);
			}
		}

		public T GetComponent<T>() {
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Unity runs Awake during AddComponent on an active object, but here it waits for the next
		/// frame or for SetActive.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// This matches the exact name only, whereas Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) {
			return all.Find(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToArray()) {
				received |= Engine.call(c, methodName, value);
			}
			if (!received) {
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Takes this object and its children out of the scene (into a prefab, or destroyed).
		internal void leave() {
			all.Remove(this);
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.leave();
			}
		}

		internal GameObject copy(Dictionary<object, object> map) {
			GameObject c = new GameObject(name);
			c.activeSelf = activeSelf;
			// eulerAngles is not copied here, though Unity's copy keeps the rotation.
			c.transform.localPosition = transform.localPosition;
			c.transform.localScale = transform.localScale;
			map[this] = c;
			map[transform] = c.transform;
			foreach (Component k in components) {
				if (!(k is Transform)) {
					// MemberwiseClone is shallow, so lists and other non-Object references stay
					// shared with the original. Unity's Instantiate copies serialized fields such
					// as lists.
					Component n = (Component)k.cloneObject();
					if (n is MonoBehaviour m) {
						m.awoken = m.started = false;
					}
					map[k] = n;
					c.components.Add(n);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy(map).transform.parent = c.transform;
			}
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException() : base("The object has been destroyed but is still used.") {
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component {
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		/// <summary>
		/// This keeps localPosition, so the world position moves. Unity's parent setter keeps the
		/// world position instead.
		/// </summary>
		public Transform parent {
			get { return mParent; }
			set {
				mParent?.children.Remove(this);
				mParent = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// This adds positions only, ignoring the parent's scale and rotation, which Unity applies.
		/// </summary>
		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform Find(string name) {
			return children.Find(t => t.name == name);
		}

		public void Rotate(Vector3 eulers) {
			eulerAngles = eulerAngles + eulers;
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		class Call {
			public MonoBehaviour target;
			public string method;
			public float time, repeat;
		}

		static List<Call> calls = new List<Call>();

		public void Invoke(string methodName, float time) {
			InvokeRepeating(methodName, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			calls.Add(new Call { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() {
			calls.RemoveAll(c => c.target == this);
		}

		public void CancelInvoke(string methodName) {
			calls.RemoveAll(c => c.target == this && c.method == methodName);
		}

		public bool IsInvoking(string methodName) {
			return calls.Exists(c => c.target == this && c.method == methodName);
		}

		internal static void runCalls() {
			foreach (Call c in calls.ToArray()) {
				if (!calls.Contains(c) || c.time > Time.time) {
					continue;
				}
				bool live = GameObject.all.Contains(c.target.gameObject) && c.target.gameObject.components.Contains(c.target);
				if (c.repeat < 0 || !live) {
					calls.Remove(c);
				} else {
					c.time += c.repeat;
				}
				if (live) {
					Engine.call(c.target, c.method);
				}
			}
		}
	}

	// The frame loop: one call of frame() runs one frame, as the engine would.
	public static class Engine {
		public static void frame() {
			if (SceneManagement.SceneManager.pending != null) {
				SceneManagement.SceneManager.loadPending();
			}
			Time.advance();
			List<MonoBehaviour> live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && g.activeSelf).ToArray()) {
				awake(g);
			}
			foreach (MonoBehaviour m in live.Where(m => !m.started && m.enabled)) {
				m.started = true;
				call(m, "Start");
			}
			foreach (MonoBehaviour m in live.Where(m => m.started && m.enabled && m.gameObject.activeInHierarchy)) {
				call(m, "Update");
			}
			MonoBehaviour.runCalls();
			Input.pressed = null;
		}

		// Awake for the never-awoken scripts of g and its active children.
		internal static void awake(GameObject g) {
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToArray()) {
				m.awoken = true;
				call(m, "Awake");
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					awake(child.gameObject);
				}
			}
		}

		// Runs frames in real time until done() holds or the time is up; tells which.
		public static bool runUntil(Func<bool> done, float seconds) {
			float end = Time.realtime + seconds;
			while (!done()) {
				if (Time.realtime > end) {
					return false;
				}
				Thread.Sleep(5);
				frame();
			}
			return true;
		}

		// Runs the named method of target, as a message or an invoke; an exception is printed and
		// the loop goes on. Tells whether target has such a method.
		public static bool call(object target, string methodName, object arg = null) {
			int given = arg == null ? 0 : 1;
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != methodName || ps.Length < given || ps.Skip(given).Any(p => !p.IsOptional)) {
						continue;
					}
					object[] args = ps.Select((p, i) => i < given ? arg : p.DefaultValue).ToArray();
					try {
						m.Invoke(target, args);
					} catch (TargetInvocationException e) {
						Console.Error.WriteLine(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}
	}
}
