// Plain stand-in for the Unity engine, the host these scripts run in, which is not rebuilt here:
// only the members that src/ and the example's host part call. There is no physics world and no
// rendering; each sound, animation clip, spawn, level load and quit prints one line instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float) Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// The shortest rotation that turns one direction into the other.
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			Vector3 axis = Vector3.Cross(a, b);
			float s = (float) Math.Sqrt((1 + Vector3.Dot(a, b)) * 2);
			return new Quaternion(axis.x / s, axis.y / s, axis.z / s, s / 2);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		// Degrees in 0-360, in the engine's order (z, then x, then y).
		public Vector3 eulerAngles {
			get {
				float ex = (float) Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
				float ey = (float) Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = (float) Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}
		static float Degrees(float radians) { return (float) ((radians * 180 / Math.PI) % 360 + 360) % 360; }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format("(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height); }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		// No physics world: nothing is ever hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Object {
		public string name;

		public override string ToString() { return name; }

		// Copies a prefab, with its components and their field values, into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			// The copy has its own Transform already, the first component of every object.
			foreach(Component c in ((GameObject) original).components.Skip(1)) {
				copy.components.Add(c.CopyTo(copy));
			}
			copy.tag = ((GameObject) original).tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Say("spawn: " + copy.name + " at " + position);
			copy.SendMessage("Awake");
			return copy;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy(Object obj) {
			Engine.destroyed.Add((GameObject) obj);
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class Texture : Object {
		public int width, height;

		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
	}

	public class Material {
		public Color color = Color.white;
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();

		// A new object joins the loaded scene.
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the method of that name, private or not, on every script of this object.
		public void SendMessage(string methodName, object value = null) {
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Call(script, methodName, value);
			}
		}

		public static GameObject Find(string name) {
			return Engine.scene.Find(go => go.name == name);
		}

		// In scene order: the engine promises no order.
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.scene.Where(go => go.tag == tag).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		internal virtual Component CopyTo(GameObject owner) {
			Component copy = (Component) MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}
	}

	public class Renderer : Component {
		public Material material = new Material();

		internal override Component CopyTo(GameObject owner) {
			Renderer copy = (Renderer) base.CopyTo(owner);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Collider : Component {
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class GUIText : Component {
		public string text = string.Empty;
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() {
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip) {
			Engine.Say("sound: " + gameObject.name + " plays " + clip);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Engine.Say("sound: " + clip + " at " + position);
		}
	}

	public class AnimationClip : Object {
		// Stands for the clip's curves and events: what playing it does to its object.
		public Action<GameObject> onPlay;

		public AnimationClip(string name, Action<GameObject> onPlay = null) { this.name = name; this.onPlay = onPlay; }
	}

	public class AnimationState {
		public AnimationClip clip;
		public float time;
	}

	public class Animation : Component {
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState state;
				states.TryGetValue(name, out state);
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			states[newName] = new AnimationState { clip = clip };
		}

		public bool Play() {
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation) {
			if(this[animation] == null) return false;
			Engine.Say("anim: " + gameObject.name + " plays " + animation);
			if(this[animation].clip.onPlay != null) this[animation].clip.onPlay(gameObject);
			return true;
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		// Starts at the camera and runs along where it faces.
		public Ray ViewportPointToRay(Vector3 position) {
			return new Ray(transform.position, transform.forward);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Resume(this, routine);
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public static class Input {
		// Set by the host for the frame it runs.
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName) {
			return buttons.Contains(buttonName);
		}
	}

	public static class GUI {
		// What was drawn last in this frame.
		public static Texture lastTexture;
		public static Rect lastPosition;

		public static void DrawTexture(Rect position, Texture image) {
			lastPosition = position;
			lastTexture = image;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) {
			return prefs.TryGetValue(key, out object value) && value is int ? (int) value : 0;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			return prefs.TryGetValue(key, out object value) && value is float ? (float) value : defaultValue;
		}

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application {
		public static int loadedLevel;

		// The level replaces the scene at the end of the frame.
		public static void LoadLevel(int index) {
			Engine.nextLevel = index;
		}

		public static void Quit() {
			Engine.Say("quit");
			Engine.quit = true;
		}
	}

	// The host's side of the stand-in: the loaded scene, its frames and level loads.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		// Makes the objects of the scene with the given index.
		public static Action<int> builder;
		public static bool quit;
		internal static int nextLevel = -1;
		internal static List<GameObject> destroyed = new List<GameObject>();
		static List<Tuple<MonoBehaviour, IEnumerator, float>> waiting = new List<Tuple<MonoBehaviour, IEnumerator, float>>();

		public static void Say(string line) {
			Console.WriteLine(line);
		}

		// An object kept out of the scene, for Instantiate to copy.
		public static GameObject Prefab(string name) {
			GameObject prefab = new GameObject(name);
			scene.Remove(prefab);
			return prefab;
		}

		public static void Load(int level) {
			nextLevel = -1;
			scene.Clear();
			waiting.Clear();
			Application.loadedLevel = level;
			Say("load: level " + level);
			builder(level);
			Send("Awake");
			StartNew();
		}

		// One frame of the given length; true when a level was loaded at its end.
		public static bool Frame(float seconds) {
			Time.deltaTime = seconds;
			Time.time += seconds;
			StartNew();
			Send("Update");
			foreach(var routine in waiting.ToList()) {
				// The margin absorbs rounding in the summed frame lengths.
				if(Time.time >= routine.Item3 - 0.0001f && scene.Contains(routine.Item1.gameObject)) {
					waiting.Remove(routine);
					Resume(routine.Item1, routine.Item2);
				}
			}
			GUI.lastTexture = null;
			Send("OnGUI");
			scene.RemoveAll(destroyed.Contains);
			destroyed.Clear();
			if(nextLevel < 0) return false;
			Load(nextLevel);
			return true;
		}

		static List<MonoBehaviour> Scripts() {
			return scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Send(string message) {
			foreach(MonoBehaviour script in Scripts()) {
				Call(script, message, null);
			}
		}

		// Start runs once, before a script's first Update.
		static void StartNew() {
			foreach(MonoBehaviour script in Scripts().Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start", null);
			}
		}

		// An exception in one script is printed and the frame goes on.
		internal static void Call(MonoBehaviour script, string method, object value) {
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null) return;
			try {
				m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch(TargetInvocationException e) {
				Say("exception in " + script.GetType().Name + "." + method + ": " + e.InnerException);
			}
		}

		// Runs a coroutine to its next yield; WaitForSeconds counts game time.
		internal static void Resume(MonoBehaviour script, IEnumerator routine) {
			try {
				if(!routine.MoveNext()) return;
			} catch(Exception e) {
				Say("exception in " + script.GetType().Name + " coroutine: " + e);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			waiting.Add(Tuple.Create(script, routine, Time.time + (wait == null ? 0 : wait.seconds)));
		}
	}
}
