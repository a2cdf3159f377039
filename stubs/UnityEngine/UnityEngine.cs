// Stand-in for the Unity engine (not Unity itself): the members that the game's scripts call, and a
// frame loop for the host. No rendering, sound, physics beyond sphere triggers, or path finding
// beyond straight lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	public static Object Instantiate (Object original) {
		// Instantiate only takes the Prefab that Resources.Load returns, and any other object
		// throws InvalidCastException. Unity instead clones any object.
		return ((Prefab)original).build ();
	}

	/// <summary>
	/// Removes the object and its children from the scene.
	/// </summary>
	public static void Destroy (Object obj) {
		// The object is removed at once, whereas Unity destroys objects at the end of the frame.
		var g = (GameObject)obj;
		foreach (var child in g.transform.children.ToList ())
			Destroy (child.gameObject);
		g.transform.parent?.children.Remove (g.transform);
		Engine.objects.Remove (g);
	}

	public static void Destroy (Object obj, float t) {
		Engine.routines.Add (((GameObject)obj, Later (obj), Engine.time + t));
	}

	static IEnumerator Later (Object obj) {
		Destroy (obj);
		yield break;
	}
}

/// <summary>
/// What Resources.Load gives: Instantiate of it runs the host's builder.
/// </summary>
class Prefab : Object {
	public Func<GameObject> build;
}

public class GameObject : Object {
	public string name;
	public string tag;
	public bool active = true;
	public Transform transform;
	internal List<Component> components = new ();

	public GameObject (string name) {
		this.name = name;
		Engine.objects.Add (this);
		transform = AddComponent<Transform> ();
	}

	/// <summary>
	/// This only sets a flag. Find, Update and triggers still reach inactive objects here, whereas
	/// Unity skips them.
	/// </summary>
	public void SetActive (bool value) {
		active = value;
	}

	public T GetComponent<T> () {
		return components.OfType<T> ().FirstOrDefault ();
	}

	public T AddComponent<T> () where T : Component, new () {
		var c = new T { gameObject = this };
		components.Add (c);
		return c;
	}

	public static GameObject Find (string name) {
		return Engine.objects.FirstOrDefault (g => g.name == name);
	}

	public static GameObject FindGameObjectWithTag (string tag) {
		return Engine.objects.FirstOrDefault (g => g.tag == tag);
	}

	public static GameObject[] FindGameObjectsWithTag (string tag) {
		return Engine.objects.Where (g => g.tag == tag).ToArray ();
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;

	public string tag => gameObject.tag;

	public T GetComponent<T> () {
		return gameObject.GetComponent<T> ();
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool hasStarted;

	public void StartCoroutine (IEnumerator routine) {
		Engine.Run (gameObject, routine);
	}

	public static void print (object message) {
		Console.WriteLine (message);
	}
}

public class Transform : Component {
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3 (1, 1, 1);
	public Quaternion rotation;
	internal List<Transform> children = new ();
	Transform parentTransform;

	public Transform parent {
		get => parentTransform;
		set {
			parentTransform = value;
			// A null parent throws here, and the old parent keeps this child in its list. Unity
			// accepts null and unlinks the child from the old parent.
			value.children.Add (this);
		}
	}

	public Vector3 position {
		get => parent == null ? localPosition : parent.position + localPosition;
		set => localPosition = parent == null ? value : value - parent.position;
	}

	public Transform GetChild (int index) {
		return children[index];
	}

	public Vector3 TransformDirection (Vector3 direction) {
		double a = rotation.angle * Math.PI / 180, cos = Math.Cos (a), sin = Math.Sin (a);
		return new Vector3 ((float)(direction.x * cos + direction.z * sin), direction.y, (float)(direction.z * cos - direction.x * sin));
	}

	public void Translate (float x, float y, float z) {
		localPosition += TransformDirection (new Vector3 (x, y, z));
	}
}

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 zero => new Vector3 (0, 0, 0);
	float length => MathF.Sqrt (x * x + y * y + z * z);

	public void Normalize () {
		this = length > 1e-5f ? this * (1 / length) : zero;
	}

	public static Vector3 operator * (Vector3 v, float d) => new Vector3 (v.x * d, v.y * d, v.z * d);
	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

	public static float Distance (Vector3 a, Vector3 b) {
		return (a - b).length;
	}

	public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
		float d = Distance (current, target);
		return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
	}
}

/// <summary>
/// Only turns about y: angle is in degrees, 0 facing +z.
/// </summary>
public struct Quaternion {
	public float angle;

	public static Quaternion LookRotation (Vector3 forward) {
		return new Quaternion { angle = (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI) };
	}
}

public static class Time {
	public static float deltaTime;
}

public static class Random {
	static readonly System.Random random = new ();

	public static int Range (int min, int max) {
		return random.Next (min, max);
	}
}

public enum KeyCode { Escape }

/// <summary>
/// The host sets, before each frame, the keys pressed in that frame and the axes held.
/// </summary>
public static class Input {
	public static HashSet<string> keysDown = new ();
	public static Dictionary<string, float> axes = new ();

	public static bool GetKeyDown (string name) {
		return keysDown.Contains (name);
	}

	public static bool GetKeyDown (KeyCode key) {
		return GetKeyDown (key.ToString ().ToLower ());
	}

	public static float GetAxis (string axisName) {
		return axes.GetValueOrDefault (axisName);
	}

	public static float GetAxisRaw (string axisName) {
		return GetAxis (axisName);
	}
}

public static class Application {
	public static void LoadLevel (int index) {
		Engine.nextScene = index;
	}

	public static void Quit () {
		Engine.quitting = true;
	}
}

public static class Resources {
	public static Dictionary<string, Func<GameObject>> prefabs = new ();

	public static Object Load (string path) {
		return new Prefab { build = prefabs[path] };
	}

	public static Object Load (string path, Type systemTypeInstance) {
		return Load (path);
	}
}

public class Collider : Component {
	public float radius = .5f;
}

public class CharacterController : Collider {
	public bool isGrounded => transform.position.y <= 0;

	public void Move (Vector3 motion) {
		var p = transform.position + motion;
		transform.position = new Vector3 (p.x, Math.Max (p.y, 0), p.z);
	}
}

public class NavMeshAgent : Behaviour {
	public Vector3 destination;
	public bool autoBraking = true;
	public float remainingDistance => Vector3.Distance (transform.position, destination);
}

public class Animator : Behaviour {
	public string state;

	public void Play (string stateName) {
		state = stateName;
	}
}

public class MeshRenderer : Behaviour {
}

public class AudioSource : Behaviour {
	public float volume = 1;
	public AudioClip clip;
	float end = float.NegativeInfinity;

	/// <summary>
	/// Until the clip's length has played; with no clip, until the source is gone.
	/// </summary>
	public bool isPlaying => Engine.time < end;

	public void Play () {
		end = Engine.time + (clip?.length ?? float.PositiveInfinity);
	}

	/// <summary>
	/// This plays nothing.
	/// </summary>
	public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) {
	}
}

/// <summary>
/// Silent: only its length, after which the source that plays it stops.
/// </summary>
public class AudioClip : Object {
	public float length;
}

public class StateMachineBehaviour {
}

public class WaitForSeconds {
	public float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}

/// <summary>
/// The host's side: it sets buildScene, loads the first scene and calls Frame once a frame.
/// </summary>
public static class Engine {
	public static Action<int> buildScene;
	public static int scene;
	public static int? nextScene;
	public static bool quitting;
	public static float time;
	public static List<GameObject> objects = new ();
	internal static List<(GameObject owner, IEnumerator routine, float at)> routines = new ();
	static HashSet<(Collider, Collider)> touching = new ();

	public static void Load (int index) {
		foreach (var g in objects.ToList ())
			Object.Destroy (g);
		routines.Clear ();
		touching.Clear ();
		nextScene = null;
		scene = index;
		buildScene (index);
	}

	public static void Frame (float dt) {
		Time.deltaTime = dt;
		time += dt;
		var scripts = Live<MonoBehaviour> ();
		foreach (var s in scripts.Where (s => !s.hasStarted)) {
			s.hasStarted = true;
			Call (s, "Start");
		}
		// Update is also called on disabled scripts here, whereas Unity skips them.
		foreach (var s in scripts)
			Call (s, "Update");
		foreach (var agent in Live<NavMeshAgent> ())
			agent.transform.position = Vector3.MoveTowards (agent.transform.position, agent.destination, 3.5f * dt);

		var colliders = Live<Collider> ();
		var now = new HashSet<(Collider, Collider)> ();
		foreach (var a in colliders)
			foreach (var b in colliders)
				if (a != b && Vector3.Distance (a.transform.position, b.transform.position) < a.radius + b.radius)
					now.Add ((a, b));
		foreach (var (a, b) in now.Except (touching))
			foreach (var s in a.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				Call (s, "OnTriggerEnter", b);
		touching = now;

		foreach (var r in routines.Where (r => r.at <= time).ToList ()) {
			routines.Remove (r);
			Run (r.owner, r.routine);
		}
		if (nextScene is int next)
			Load (next);
	}

	internal static void Run (GameObject owner, IEnumerator routine) {
		if (objects.Contains (owner) && routine.MoveNext ())
			routines.Add ((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	static List<T> Live<T> () {
		return objects.SelectMany (g => g.components).OfType<T> ().ToList ();
	}

	static void Call (MonoBehaviour script, string method, params object[] args) {
		if (objects.Contains (script.gameObject))
			script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, args);
	}
}
