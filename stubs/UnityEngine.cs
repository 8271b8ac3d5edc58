// Stand-in for the Unity engine (Unity 4 API): only what src/ and the example call, and the host's part (Engine:
// objects, frames, timers). With no screen or speaker, triggers, sounds, scene loads and quit print a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate(Object original) =>
			Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

		// The copy gets a copy of each component of the original, re-pointed at the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var o = (GameObject)original;
			var copy = new GameObject(o.name + "(Clone)") { activeSelf = o.activeSelf };
			// Components are copied shallowly by MemberwiseClone, so any list or object a field
			// refers to is shared with the original. Unlike Unity, the object's children are not
			// copied.
			foreach (var c in o.components.Skip(1)) {
				var d = (Component)c.MemberwiseClone();
				d.gameObject = copy;
				copy.components.Add(d);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) {
			// Unlike Unity, which destroys at the end of the frame and also accepts a component,
			// this removes the object at once and only takes a GameObject.
			if (Engine.objects.Remove((GameObject)obj)) Engine.Send((GameObject)obj, "OnDestroy");
		}

		public static void Destroy(Object obj, float t) => Engine.After(t, () => Destroy(obj));
	}

	public class GameObject : Object {
		internal List<Component> components = new();
		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			foreach (var t in components.Prepend(typeof(Transform))) {
				var c = (Component)Activator.CreateInstance(t);
				c.gameObject = this;
				this.components.Add(c);
			}
			Engine.objects.Add(this);
		}

		public Collider2D collider2D => GetComponent<Collider2D>();
		// An object is active only while its parent is.
		public bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Only the flag changes. Unlike Unity, no OnEnable or OnDisable is sent.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.active);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print(object message) => Console.Error.WriteLine(message);

		public void Invoke(string methodName, float time) => Engine.After(time, () => Engine.Call(this, methodName));
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation;
		public Transform parent;

		// A child follows its parent's position and its turn about Y.
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.rotation.eulerAngles.y);
			set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.rotation.eulerAngles.y);
		}

		static Vector3 Turn(Vector3 v, float degrees) {
			double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) {
			float dx = target.x - current.x, dy = target.y - current.y, d = (float)Math.Sqrt(dx * dx + dy * dy);
			return d <= maxDistanceDelta ? target : new Vector2(current.x + dx / d * maxDistanceDelta, current.y + dy / d * maxDistanceDelta);
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 1/50 s frame scaled by timeScale, where Unity measures the real time the frame
		/// took.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Screen {
		public static int width => 960;
		public static int height => 640;
	}

	public static class Input {
		internal static bool tapped;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
	}

	public class Camera : Component {
		/// <summary>
		/// Takes the first camera on any active object, with no check for the MainCamera tag that
		/// Unity requires.
		/// </summary>
		public static Camera main => Engine.objects.Where(o => o.active).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// A fixed scale of 64 pixels a unit, the screen's centre at the world's origin.
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) / 64, (p.y - Screen.height / 2f) / 64, p.z);
	}

	// A box of a set size round its object.
	public class Collider2D : Component {
		public Vector2 size = new(1, 1);

		public bool OverlapPoint(Vector2 point) => Touches(point, default);

		internal bool Touches(Vector2 point, Vector2 otherSize) {
			Vector2 p = transform.position;
			return Math.Abs(point.x - p.x) * 2 <= size.x + otherSize.x && Math.Abs(point.y - p.y) * 2 <= size.y + otherSize.y;
		}
	}

	public class Animator : Component {
		public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name}: trigger {name}");
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{gameObject.name}: plays {clip.name}");
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class GUIText : Component { public string text; public int fontSize; }

	public class GUITexture : Component { public Rect pixelInset; }

	public class TextMesh : Component { public string text; }

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only, so values last for the process and are lost when it ends, unlike
		/// Unity's saved preferences.
		/// </summary>
		static readonly Dictionary<string, int> ints = new();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
	}

	public static class Application {
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
	}

	public static class Engine {
		public static readonly List<GameObject> objects = new();
		public static bool quit;
		static readonly List<(float due, Action act)> timers = new();
		static HashSet<(Collider2D, Collider2D)> touching = new();
		static float time;

		// Takes an object out of the scene: a prefab never starts, updates or touches anything.
		public static GameObject Prefab(GameObject o) { objects.Remove(o); return o; }

		public static void After(float seconds, Action act) => timers.Add((time + seconds, act));

		// One frame of 1/50 s, with a tap at that screen point if one is given.
		public static void Frame(Vector3? tap = null) {
			Input.tapped = tap.HasValue;
			Input.mousePosition = tap ?? Input.mousePosition;
			Run("Start");
			if (Time.timeScale > 0) Run("FixedUpdate");
			var colliders = objects.Where(o => o.active).Select(o => o.collider2D).Where(c => c != null).ToList();
			// Any two overlapping active colliders count as a trigger contact. Unity needs a
			// trigger collider and a Rigidbody2D, and this stub never sends OnTriggerStay2D or
			// OnTriggerExit2D.
			var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b => a.Touches(b.transform.position, b.size)).Select(b => (a, b))).ToHashSet();
			foreach (var (a, b) in now.Except(touching).ToList()) {
				Send(a.gameObject, "OnTriggerEnter2D", b);
				Send(b.gameObject, "OnTriggerEnter2D", a);
			}
			touching = now;
			Run("Update");
			time += Time.deltaTime;
			foreach (var t in timers.Where(t => t.due <= time).ToList()) {
				timers.Remove(t);
				t.act();
			}
			if (SceneManager.next is not string scene) return;
			SceneManager.next = null;
			objects.ToList().ForEach(Object.Destroy);
			timers.Clear();
			Console.WriteLine($"scene {scene} loaded");
			SceneManager.builders[scene]();
		}

		// Start runs once for each active script not yet started; the other methods only for started ones.
		static void Run(string method) {
			foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				if (b.gameObject.active && b.started == (method != "Start")) {
					b.started = true;
					Call(b, method);
				}
		}

		internal static void Send(GameObject o, string method, params object[] args) =>
			o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, method, args));

		internal static void Call(MonoBehaviour b, string method, params object[] args) =>
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The example registers a builder for each scene name.
		public static readonly Dictionary<string, Action> builders = new();
		internal static string next;

		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName) => next = sceneName;
	}
}
