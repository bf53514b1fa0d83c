// Plain stand-in for the Unity engine, written from what src/ calls. It runs frames, messages and
// coroutines as Unity's player does; in place of the renderer, the speakers, the phone's activity
// and the ad service it prints one line, and it stores colours, flags and positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement { public class SceneManager { } }
namespace UnityEngine.UI { public class Text { } }

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		readonly List<Component> parts = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			parts.Add(c);
			return c;
		}

		public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => parts.OfType<T>().ToArray();
		public Component GetComponent(string type) => parts.FirstOrDefault(c => c.GetType().Name == type);
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(string methodName) => Player.Start(this, (IEnumerator)Player.Call(this, methodName));

		public void StopAllCoroutines() {
			foreach (var r in Player.routines.Where(r => r.owner == this)) r.dead = true;
		}

		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component {
		public Vector3 position;
		/// <summary>
		/// localPosition is the same as position here, because this stub has no parents; in Unity
		/// it is relative to the parent.
		/// </summary>
		public Vector3 localPosition { get => position; set => position = value; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Time {
		public static float deltaTime;
	}

	public class Material {
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material material = new Material();
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class Animator : Behaviour {
		public float speed = 1f;
		/// <summary>The state Play last played, which the stand-in keeps in place of drawing it.</summary>
		public string state;

		public void Play(string stateName) {
			state = stateName;
			Console.WriteLine($"anim {name} {stateName}");
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true;
		/// <summary>
		/// playOnAwake is stored but never acted on, so nothing plays when a scene starts, unlike
		/// Unity.
		/// </summary>
		public void Play() => Console.WriteLine($"sound {name} {clip?.name}");
	}

	public class ParticleSystem : Component {
		public void Emit(int count) => Console.WriteLine($"emit {name} {count}");
	}

	/// <summary>Orthographic, one world unit to one screen unit.</summary>
	public class Camera : Behaviour {
		public static Camera main => Player.Active<Camera>().FirstOrDefault(c => c.enabled);
		public Ray ScreenPointToRay(Vector3 position) => new Ray(position, new Vector3(0f, 0f, 1f));
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class BoxCollider2D : Behaviour { }

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			// Ignores the ray's direction and hits only a box holding the origin's x and y; Unity
			// casts along the ray in 3D.
			hitInfo = new RaycastHit { collider = Player.At(ray.origin, c => c is BoxCollider) as Collider };
			return hitInfo.collider != null;
		}
	}

	/// <summary>Set by the caller between frames; a press, a release and a key count in one frame only.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		internal static bool held, down, up;
		internal static string key;

		public static void Press(bool pressed) {
			down = pressed && !held;
			up = held && !pressed;
			held = pressed;
		}

		public static void Key(string name) => key = name;
		/// <summary>
		/// Ignores the button number; in Unity each button is tracked separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => down;
		public static bool GetMouseButtonUp(int button) => up;
		public static bool GetKeyDown(string name) => key == name;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application {
		public static bool isEditor => false;
	}

	/// <summary>The phone's activity: each call prints its method; the ad service shows no ad.</summary>
	public class AndroidJavaObject : IDisposable {
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
		public void Call(string methodName, params object[] args) => Console.WriteLine("phone " + methodName);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type requiredComponent) { }
	}

	/// <summary>Runs the frames of the scene built from GameObjects, as Unity's player does.</summary>
	public static class Player {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float at;
			public int frame;
			public bool dead;
		}

		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static float time;
		static int frames;
		static GameObject pressed;

		/// <summary>Drops the scene, its coroutines and input, for a fresh one.</summary>
		public static void Clear() {
			GameObject.all.Clear();
			routines.Clear();
			touching.Clear();
			pressed = null;
			Input.held = Input.down = Input.up = false;
			Input.key = null;
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frames++;
			// Only Start is sent; Awake and OnEnable are never called here, unlike Unity.
			foreach (var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			var hit = Input.down ? At(Input.mousePosition, c => c is BoxCollider || c is BoxCollider2D) : null;
			if (hit != null) {
				pressed = hit.gameObject;
				Send(pressed, "OnMouseDown");
			}
			else if (Input.held && pressed != null) Send(pressed, "OnMouseDrag");
			if (Input.up && pressed != null) {
				Send(pressed, "OnMouseUp");
				pressed = null;
			}
			var boxes = Active<BoxCollider>();
			// Trigger pairs need no Rigidbody, unlike Unity, and only OnTriggerEnter is sent,
			// never OnTriggerStay or OnTriggerExit.
			foreach (var a in boxes)
				foreach (var t in boxes.Where(t => t.isTrigger && t.gameObject != a.gameObject)) {
					if (!Overlap(a, t)) touching.Remove((a, t));
					else if (touching.Add((a, t))) {
						Send(a.gameObject, "OnTriggerEnter", t);
						Send(t.gameObject, "OnTriggerEnter", a);
					}
				}
			foreach (var b in Behaviours()) Call(b, "Update");
			foreach (var r in routines.ToList())
				if (!r.dead && r.frame < frames && time + 1e-4f >= r.at) Step(r);
			routines.RemoveAll(r => r.dead);
			Input.down = Input.up = false;
			Input.key = null;
		}

		internal static List<T> Active<T>() => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<T>()).ToList();

		static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>().Where(b => b.enabled).ToList();

		/// <summary>The nearest active collider of the kind whose box holds the point's x and y.</summary>
		internal static Component At(Vector3 point, Func<Component, bool> kind) =>
			Active<Component>().Where(c => kind(c) && Holds(c, point)).OrderBy(c => c.transform.position.z).FirstOrDefault();

		static Vector3 Size(Component c) => c is BoxCollider box ? box.size : new Vector3(1f, 1f, 1f);

		static bool Holds(Component c, Vector3 point) {
			Vector3 d = point - c.transform.position, s = Size(c);
			return Math.Abs(d.x) * 2f <= s.x && Math.Abs(d.y) * 2f <= s.y;
		}

		static bool Overlap(BoxCollider a, BoxCollider b) {
			Vector3 d = a.transform.position - b.transform.position, s = a.size + b.size;
			return Math.Abs(d.x) * 2f < s.x && Math.Abs(d.y) * 2f < s.y && Math.Abs(d.z) * 2f < s.z;
		}

		/// <summary>Calls a message by name, public or private, as Unity does.</summary>
		internal static object Call(Component c, string method, params object[] args) =>
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

		static void Send(GameObject go, string method, params object[] args) {
			foreach (var b in go.GetComponents<MonoBehaviour>().Where(b => b.enabled)) Call(b, method, args);
		}

		internal static void Start(MonoBehaviour owner, IEnumerator steps) {
			var r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			if (!r.steps.MoveNext()) r.dead = true;
			r.at = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0f);
			r.frame = frames;
		}
	}
}
