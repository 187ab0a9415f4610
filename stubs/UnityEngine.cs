// Plain stand-in for the Unity engine: only the types and members that src/, the example and the
// tests call. It draws nothing; Engine runs the frames that Unity's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using N = System.Numerics;

namespace UnityEngine {

	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static List<GameObject> objects = new List<GameObject> ();
		internal static int frame;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		/// <summary>Runs that many seconds of 1/60 s frames.</summary>
		public static void Step (float seconds) {
			for (int i = (int)Math.Round (seconds * 60); i > 0; i--) {
				Frame ();
			}
		}

		// Behaviours of active objects, checked as each one comes up.
		static IEnumerable<MonoBehaviour> Live () {
			foreach (var o in objects.ToArray ())
				foreach (var b in o.components.OfType<MonoBehaviour> ().ToArray ())
					if (o.activeInHierarchy) yield return b;
		}

		static void Frame () {
			frame++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Input.NextFrame ();
			foreach (var b in Live ()) if (!b.woken) b.Wake ();
			Physics ();
			foreach (var b in Live ()) {
				if (!b.woken || !b.enabled) continue;
				if (!b.started) {
					b.started = true;
					b.Send ("Start");
				}
				b.Send ("Update");
			}
			foreach (var b in Live ()) b.Resume ();
			foreach (var o in objects.ToArray ()) if (o.destroyAt <= Time.time) o.Remove ();
			Application.Load ();
		}

		static void Physics () {
			var all = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).ToArray ();
			foreach (var r in all.OfType<Rigidbody> ()) r.transform.position += r.velocity * Time.deltaTime;
			var colliders = all.OfType<Collider> ().ToArray ();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.Touches (b)) touching.Remove ((a, b));
					else if (touching.Add ((a, b))) {
						a.Enter (b);
						b.Enter (a);
					}
				}
			foreach (var c in colliders) c.last = c.transform.position;
		}
	}

	public class Object {
		public string name;

		public static void Destroy (Object obj, float t = 0) {
			var o = (GameObject)obj;
			// Unlike Unity, which can destroy any Object including a single component, this stub
			// casts to GameObject, so passing a component throws InvalidCastException. The removal
			// waits until the end of a frame.
			o.destroyAt = Math.Min (o.destroyAt, Time.time + t);
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).kept = true;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var o = ((GameObject)original).Clone ();
			o.activeSelf = false;
			o.transform.position = position;
			o.transform.rotation = rotation;
			o.SetActive (true);
			return o;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component> ();
		internal bool kept, destroyed;
		internal float destroyAt = float.PositiveInfinity;

		public GameObject (string name, params Type[] components) {
			this.name = name;
			transform = (Transform)Attach (components.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ());
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new () => (T)Attach (new T ());

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// An undefined tag just gives null here, whereas Unity throws for a tag missing from the
		/// Tag Manager.
		/// </summary>
		public static GameObject FindWithTag (string tag) => Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);

		Component Attach (Component c) {
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Switch (value);
		}

		void Switch (bool on) {
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ()) {
				if (on) b.Wake ();
				else b.Disable (true);
			}
			foreach (var c in transform.children.ToArray ()) if (c.gameObject.activeSelf) c.gameObject.Switch (on);
		}

		internal void Remove () {
			if (destroyed) return;
			bool on = activeInHierarchy;
			foreach (var b in components.OfType<MonoBehaviour> ()) b.Disable (on);
			destroyed = true;
			Engine.objects.Remove (this);
			foreach (var c in transform.children.ToArray ()) c.gameObject.Remove ();
		}

		internal GameObject Clone () {
			var c = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			c.transform.position = transform.position;
			c.transform.rotation = transform.rotation;
			foreach (var k in components.Skip (1)) c.Attach (k.Copy ());
			foreach (var t in transform.children) t.gameObject.Clone ().transform.SetParent (c.transform);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal Component Copy () {
			var k = (Component)MemberwiseClone ();
			if (k is MonoBehaviour b) b.Fresh ();
			return k;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool woken, started;
		List<Routine> routines = new List<Routine> ();

		class Routine {
			public string name;
			public IEnumerator e;
			public object wait;
			public int frame;
			public float until;
			public bool done;
		}

		const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal void Send (string message, params object[] args) {
			GetType ().GetMethod (message, any)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal void Wake () {
			if (!woken) {
				woken = true;
				Send ("Awake");
			}
			Send ("OnEnable");
		}

		internal void Disable (bool send) {
			if (send && woken) Send ("OnDisable");
			foreach (var r in routines) r.done = true;
		}

		internal void Fresh () {
			woken = started = false;
			routines = new List<Routine> ();
		}

		public void StartCoroutine (string methodName) {
			// Unlike Unity, this returns no Coroutine object and passes no argument to the named
			// method.
			Run (methodName, (IEnumerator)GetType ().GetMethod (methodName, any).Invoke (this, null));
		}

		public void StartCoroutine (IEnumerator routine) {
			Run (null, routine);
		}

		public void StopCoroutine (string methodName) {
			foreach (var r in routines) if (r.name == methodName) r.done = true;
		}

		public void StopCoroutine (IEnumerator routine) {
			foreach (var r in routines) if (r.e == routine) r.done = true;
		}

		void Run (string name, IEnumerator e) {
			var r = new Routine { name = name, e = e };
			routines.Add (r);
			Next (r);
		}

		void Next (Routine r) {
			if (!r.e.MoveNext ()) {
				r.done = true;
				return;
			}
			r.wait = r.e.Current;
			r.frame = Engine.frame;
			if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
		}

		internal void Resume () {
			foreach (var r in routines.ToArray ()) {
				if (r.done || r.frame == Engine.frame || r.wait is WaitForSeconds && Time.time < r.until) continue;
				(r.wait as WWW)?.Finish ();
				Next (r);
			}
			routines.RemoveAll (r => r.done);
		}
	}

	public class Transform : Component {
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform> ();
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			// Unlike Unity's transforms, these have no scale, so positions come only from the
			// parent's position and rotation.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.Inverse () * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.Inverse () * value;
		}

		public Vector3 forward => rotation * new Vector3 (0, 0, 1);

		public void Rotate (Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		public void SetParent (Transform p) {
			var pos = position;
			var rot = rotation;
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
			position = pos;
			rotation = rot;
		}

		public Transform GetChild (int index) => children[index];
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition, sizeDelta;
	}

	public static class RectTransformUtility {
		// An overlay canvas: the local point is the screen point less the rect's position.
		public static bool ScreenPointToLocalPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			// Always returns true and ignores the camera and the rect's rotation, unlike Unity's
			// projection.
			localPoint = (Vector3)screenPoint - rect.position;
			return true;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	/// <summary>A sphere of radius around its object.</summary>
	public class Collider : Component {
		public float radius = 0.5f;
		internal Vector3? last;

		// Whether the two spheres meet anywhere along the segments they moved in this frame.
		internal bool Touches (Collider other) {
			Vector3 a = last ?? transform.position, b = other.last ?? other.transform.position;
			N.Vector3 p = (a - b).n, d = (transform.position - a - (other.transform.position - b)).n;
			float t = d.LengthSquared () > 0 ? Math.Clamp (-N.Vector3.Dot (p, d) / d.LengthSquared (), 0, 1) : 0;
			// Unity sends trigger messages only when a trigger and a Rigidbody are involved; here
			// any two overlapping colliders send OnTriggerEnter, and exit and stay messages are
			// never sent.
			return (p + d * t).Length () < radius + other.radius;
		}

		// As Unity sends a child collider's trigger to its rigidbody's object, the parent hears it too.
		internal void Enter (Collider other) {
			foreach (var o in new[] { gameObject, transform.parent?.gameObject })
				if (o != null)
					foreach (var b in o.components.OfType<MonoBehaviour> ().ToArray ()) b.Send ("OnTriggerEnter", other);
		}
	}

	public class Animator : Behaviour {
		public List<string> triggers = new List<string> ();

		public void SetTrigger (string name) {
			// Only records the trigger names; no animation plays.
			triggers.Add (name);
		}
	}

	public class Camera : Behaviour { }
	public class Collision { }
	public class ScriptableObject : Object { }
	public class Sprite : Object { }
	public class Mesh : Object { }
	public class Material : Object { }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>An HTTP GET: text is "" until it is done or when it fails, error the failure.</summary>
	public class WWW {
		static HttpClient http = new HttpClient ();
		Task<string> download;

		public WWW (string url) {
			try {
				download = http.GetStringAsync (url);
			} catch (Exception e) {
				download = Task.FromException<string> (e);
			}
		}

		public string text => download.IsCompletedSuccessfully ? download.Result : "";
		public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;

		internal void Finish () {
			((IAsyncResult)download).AsyncWaitHandle.WaitOne ();
		}
	}

	public enum KeyCode { W, A, S, D }

	/// <summary>The host sets the keys held; Unity's input manager maps the axes to W/A/S/D.</summary>
	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> before = new HashSet<KeyCode> (), released = new HashSet<KeyCode> ();

		internal static void NextFrame () {
			released = new HashSet<KeyCode> (before.Except (held));
			before = new HashSet<KeyCode> (held);
		}

		public static bool GetKey (KeyCode key) => held.Contains (key);

		public static bool GetKeyUp (KeyCode key) => released.Contains (key);

		/// <summary>
		/// Gives raw -1, 0 or 1 with none of the smoothing that Unity's input manager applies to
		/// axes.
		/// </summary>
		public static float GetAxis (string axisName) => axisName == "Horizontal" ? Held (KeyCode.D) - Held (KeyCode.A) : Held (KeyCode.W) - Held (KeyCode.S);

		static int Held (KeyCode key) => held.Contains (key) ? 1 : 0;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);

		public static float Range (float min, float max) => min + random.Next (int.MaxValue) / (float)(int.MaxValue - 1) * (max - min);
	}

	/// <summary>Kept in playerprefs.txt in the working folder, so they last from one run to the next.</summary>
	public static class PlayerPrefs {
		const string file = "playerprefs.txt";
		static Dictionary<string, int> loaded;

		static Dictionary<string, int> prefs => loaded ??= File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue) => prefs.TryGetValue (key, out int v) ? v : defaultValue;

		public static void SetInt (string key, int value) {
			if (prefs.TryGetValue (key, out int v) && v == value) return;
			prefs[key] = value;
			// Unlike Unity, which writes on Save or on quit, every changed value is written to the
			// file at once.
			Save ();
		}

		public static void DeleteAll () {
			prefs.Clear ();
			Save ();
		}

		static void Save () {
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool quit;
		/// <summary>
		/// A fixed string stands in for the bundle identifier.
		/// </summary>
		public static string identifier => "placeholder.identifier";
		static string next;

		public static void LoadLevel (string name) {
			next = name;
		}

		internal static void Load () {
			if (next == null) return;
			foreach (var o in Engine.objects.ToArray ()) if (!o.kept) o.Remove ();
			loadedLevelName = next;
			next = null;
			Engine.scenes[loadedLevelName] ();
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("open " + url);
		}

		public static void Quit () {
			Console.WriteLine ("quit");
			quit = true;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3 (N.Vector3 v) : this (v.X, v.Y, v.Z) { }
		internal N.Vector3 n => new N.Vector3 (x, y, z);

		public static Vector3 zero => new Vector3 ();
		public float magnitude => n.Length ();
		public Vector3 normalized => new Vector3 (N.Vector3.Normalize (n));

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			var d = target - current;
			return d.magnitude <= maxDistanceDelta ? target : current + d / d.magnitude * maxDistanceDelta;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.n + b.n);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.n - b.n);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.n * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.n / d);
		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		N.Quaternion q;
		const float degree = (float)(Math.PI / 180);

		Quaternion (N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity => new Quaternion (N.Quaternion.Identity);

		// Unity turns z degrees about the z axis, then x about x, then y about y.
		public static Quaternion Euler (Vector3 euler) => new Quaternion (N.Quaternion.CreateFromYawPitchRoll (euler.y * degree, euler.x * degree, euler.z * degree));

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = 2 * MathF.Acos (Math.Min (1, Math.Abs (N.Quaternion.Dot (from.q, to.q)))) / degree;
			return angle <= maxDegreesDelta ? to : new Quaternion (N.Quaternion.Slerp (from.q, to.q, maxDegreesDelta / angle));
		}

		internal Quaternion Inverse () => new Quaternion (N.Quaternion.Inverse (q));

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Vector3 operator * (Quaternion r, Vector3 v) => new Vector3 (N.Vector3.Transform (v.n, r.q));
	}
}

namespace UnityEngine.UI {

	public class Graphic : Behaviour {
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : Graphic { }

	public class Text : Graphic {
		public string text = "";
	}
}

namespace UnityEngine.EventSystems {

	public interface IDragHandler {
		void OnDrag (PointerEventData eventData);
	}

	public interface IPointerDownHandler {
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp (PointerEventData eventData);
	}

	public class PointerEventData {
		public Vector2 position;
		public Camera pressEventCamera;
	}
}

namespace UnityEngine.Serialization {

	public class FormerlySerializedAs : Attribute {
		public FormerlySerializedAs (string oldName) { }
	}
}
