// Stand-in for the Unity engine: a plain world of GameObjects that the host steps frame by frame.
// No rendering, no real physics: boxes around transforms, velocities and triggers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class SerializeField : Attribute {}
/// <summary>
/// Only F and Escape are defined, so Game.Run rejects any other key name; Unity's KeyCode covers
/// every key.
/// </summary>
public enum KeyCode { F, Escape }

public class Object {
	public string name;

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object> ();
		var copy = Engine.Clone ((GameObject)original, map, null);
		copy.name += "(Clone)";
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		// Fields that point into the copied hierarchy point at the copies.
		foreach (var c in map.Values.OfType<Component> ())
			for (var t = c.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.GetValue (c) is Object o && map.TryGetValue (o, out var n)) f.SetValue (c, n);
					else if (f.GetValue (c) is Object[] a) {
						var b = (Object[])a.Clone ();
						for (int i = 0; i < b.Length; i++) if (b [i] != null && map.TryGetValue (b [i], out n)) b [i] = n;
						f.SetValue (c, b);
					}
				}
		return copy;
	}

	public static void Destroy (Object o) {
		// Removes the object and its children at once and ignores anything that is not a
		// GameObject; Unity destroys at the end of the frame and can also destroy a single
		// component.
		if (o is GameObject g) Engine.Remove (g);
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal List<Component> components = new List<Component> ();
	internal bool live;
	public bool activeSelf { get; private set; } = true;
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public GameObject (string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		live = true;
		Engine.objects.Add (this);
	}

	public void SetActive (bool value) { activeSelf = value; }
	public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

	/// <summary>
	/// No Awake or OnEnable runs when a script is added here; Unity calls them right away.
	/// </summary>
	public T AddComponent<T> () where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add (c);
		return c;
	}

	public static GameObject Find (string name) {
		// Matches the whole name only; Unity also accepts a path through the hierarchy such as
		// "Parent/Child".
		return Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	/// <summary>
	/// MemberwiseClone copies every field, private and unserialized ones too, and shares lists and
	/// other references with the source; Unity's Instantiate copies serialized fields only.
	/// </summary>
	internal Component Copy () { return (Component)MemberwiseClone (); }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	internal bool started;
	public void StartCoroutine (IEnumerator routine) { Engine.Resume (new Engine.Routine { owner = this, steps = routine }); }
	public static void print (object message) { Console.WriteLine (message); }
}

public class Transform : Component {
	public Vector3 localPosition, localScale = new Vector3 (1, 1, 1);
	public Quaternion localRotation = Quaternion.identity;
	internal List<Transform> children = new List<Transform> ();
	Transform p;

	public Transform parent {
		get { return p; }
		set {
			Vector3 pos = position; Quaternion rot = rotation;
			p?.children.Remove (this);
			p = value;
			p?.children.Add (this);
			position = pos; rotation = rot;
		}
	}
	public Vector3 position {
		// A parent's scale plays no part in world position here, while Unity applies it.
		get { return p == null ? localPosition : p.position + p.rotation * localPosition; }
		set { localPosition = p == null ? value : Quaternion.Inverse (p.rotation) * (value - p.position); }
	}
	public Quaternion rotation {
		get { return p == null ? localRotation : p.rotation * localRotation; }
		set {
			// Unity keeps rotations unit length.
			float n = MathF.Sqrt (value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
			value = new Quaternion (value.x / n, value.y / n, value.z / n, value.w / n);
			localRotation = p == null ? value : Quaternion.Inverse (p.rotation) * value;
		}
	}
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	public Transform FindChild (string name) { return children.Find (c => c.gameObject.name == name); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 forward => new Vector3 (0, 0, 1);
	/// <summary>
	/// Any index other than 0 or 1 reads z; Unity throws for an index outside 0 to 2.
	/// </summary>
	public float this [int i] => i == 0 ? x : i == 1 ? y : z;
	public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
	public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
	public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion (0, 0, 0, 1);
	public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator * (Quaternion q, Vector3 v) {
		var u = new Vector3 (q.x, q.y, q.z);
		var t = Vector3.Cross (u, v) * 2;
		return v + t * q.w + Vector3.Cross (u, t);
	}
}

public struct Color {
	public float r, g, b;
	public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
	public static Color green => new Color (0, 1, 0);
	public static Color yellow => new Color (1, 0.92f, 0.016f);
}

public static class Debug {
	public static void Log (object message) { Console.WriteLine (message); }
	public static void DrawRay (Vector3 start, Vector3 dir, Color color) {}
}

public struct RaycastHit { public Collider collider; }

public static class Physics {
	/// <summary>The nearest active box that the ray meets within maxDistance; a box around the origin is passed.</summary>
	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
		hit = default;
		foreach (var c in Engine.Live<Collider> ()) {
			Vector3 p = c.transform.position;
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float lo = p [i] - c.size [i] / 2 - origin [i], hi = p [i] + c.size [i] / 2 - origin [i];
				if (direction [i] == 0) { if (lo > 0 || hi < 0) far = -1; continue; }
				near = Math.Max (near, Math.Min (lo / direction [i], hi / direction [i]));
				far = Math.Min (far, Math.Max (lo / direction [i], hi / direction [i]));
			}
			if (near > 0 && near <= far && near <= maxDistance) { maxDistance = near; hit.collider = c; }
		}
		return hit.collider != null;
	}
}

public class Collider : Component {
	/// <summary>
	/// The box stays axis-aligned at the transform's position, ignoring rotation and scale, unlike
	/// Unity's BoxCollider.
	/// </summary>
	public Vector3 size = new Vector3 (1, 1, 1);
	internal bool Overlaps (Collider o) {
		Vector3 d = transform.position - o.transform.position;
		for (int i = 0; i < 3; i++) if (Math.Abs (d [i]) >= (size [i] + o.size [i]) / 2) return false;
		return true;
	}
}

public class Rigidbody : Component {
	public float mass = 1;
	public Vector3 velocity;
	internal Vector3 force;
	public void AddForce (Vector3 f) { force = force + f; }
}

public class Animator : Component {
	readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
	public void SetBool (string name, bool value) { bools [name] = value; }
	public bool GetBool (string name) { return bools.TryGetValue (name, out var v) && v; }
}

public class AudioClip : Object {}
public class AudioSource : Component {
	public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound: " + clip?.name); }
}
public class Material : Object {}
public class MeshRenderer : Component { public Material material; }
public class WaitForSeconds {
	public readonly float seconds;
	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public static class Random {
	static readonly System.Random rnd = new System.Random ();
	public static int Range (int min, int max) { return rnd.Next (min, max); }
}

public static class Application {
	public static void LoadLevel (string name) { Engine.pendingLevel = name; }
	public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
}

/// <summary>The host's side of the engine: levels, the frame step, pressed keys.</summary>
public static class Engine {
	internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public double wake; }

	public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action> ();
	public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
	internal static double time;
	internal static List<GameObject> objects = new List<GameObject> ();
	internal static string pendingLevel;
	static List<Routine> routines = new List<Routine> ();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

	public static IEnumerable<T> Live<T> () {
		return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();
	}

	public static void LoadLevel (string name) {
		foreach (var o in objects) o.live = false;
		objects.Clear (); routines.Clear (); touching.Clear ();
		pendingLevel = null;
		levels [name] ();
	}

	/// <summary>Takes a host-made object and its children out of the world, to be used as a prefab.</summary>
	public static GameObject Prefab (GameObject g) { Remove (g); return g; }

	internal static void Remove (GameObject g) {
		g.live = false;
		objects.Remove (g);
		foreach (var c in g.transform.children) Remove (c.gameObject);
	}

	internal static GameObject Clone (GameObject src, Dictionary<Object, Object> map, Transform parent) {
		var g = new GameObject (src.name) { tag = src.tag };
		g.SetActive (src.activeSelf);
		map [src] = g; map [src.transform] = g.transform;
		g.transform.parent = parent;
		g.transform.localPosition = src.transform.localPosition;
		g.transform.localRotation = src.transform.localRotation;
		g.transform.localScale = src.transform.localScale;
		foreach (var c in src.components) {
			var k = c.Copy ();
			k.gameObject = g;
			if (k is MonoBehaviour m) m.started = false;
			g.components.Add (k);
			map [c] = k;
		}
		foreach (var child in src.transform.children.ToList ()) Clone (child.gameObject, map, g.transform);
		return g;
	}

	/// <summary>One frame, in Unity's order: Start, movement and triggers, Update, coroutines; a level asked for is loaded at its end. True when one was.</summary>
	public static bool Step (float dt) {
		time += dt;
		var scripts = Live<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		foreach (var b in scripts.Where (b => !b.started)) { b.started = true; Send (b, "Start"); }
		foreach (var rb in Live<Rigidbody> ()) {
			// No gravity is applied, while a Unity Rigidbody falls by default.
			rb.velocity = rb.velocity + rb.force * (dt / rb.mass);
			rb.force = default;
			rb.transform.position = rb.transform.position + rb.velocity * dt;
		}
		var cs = Live<Collider> ().ToList ();
		var now = new HashSet<(Collider, Collider)> ();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++)
				if (cs [i].Overlaps (cs [j]) && now.Add ((cs [i], cs [j])) && !touching.Contains ((cs [i], cs [j]))) {
					foreach (var b in cs [i].gameObject.components.OfType<MonoBehaviour> ()) Send (b, "OnTriggerEnter", cs [j]);
					foreach (var b in cs [j].gameObject.components.OfType<MonoBehaviour> ()) Send (b, "OnTriggerEnter", cs [i]);
				}
		touching = now;
		foreach (var b in scripts) if (b.gameObject.live) Send (b, "Update");
		foreach (var r in routines.ToList ()) if (time + 1e-6 >= r.wake) Resume (r);
		keys.Clear ();
		if (pendingLevel == null) return false;
		LoadLevel (pendingLevel);
		return true;
	}

	// An exception in a script is printed and the frame goes on, as Unity logs it.
	static void Send (MonoBehaviour b, string message, params object[] args) {
		try {
			b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, args);
		} catch (TargetInvocationException e) { Console.WriteLine (e.InnerException); }
	}

	internal static void Resume (Routine r) {
		routines.Remove (r);
		try {
			// A routine ends only when its owner's object is destroyed; Unity also stops it when
			// that object is deactivated.
			if (!r.owner.gameObject.live || !r.steps.MoveNext ()) return;
		} catch (Exception e) { Console.WriteLine (e); return; }
		r.wake = r.steps.Current is WaitForSeconds w ? time + w.seconds : time;
		routines.Add (r);
	}
}
}
