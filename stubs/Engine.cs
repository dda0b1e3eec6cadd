// Stand-in for the Unity engine (UnityEngine), with only what the game's scripts and the host call.
// It keeps the scene of live objects, runs frames in Unity's order with a plain box physics step,
// hands the building of a loaded scene to the host, keeps PlayerPrefs in a file, and stands in for
// the audio device by printing what it does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	// Holds Euler angles in degrees, each within 0..360, as eulerAngles gives them.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };

		// Each angle moves the short way round.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			Vector3 p = a.eulerAngles, d = b.eulerAngles - p;
			return Euler(p.x + Short(d.x) * t, p.y + Short(d.y) * t, p.z + Short(d.z) * t);
		}

		static float Wrap(float a) => (a % 360 + 360) % 360;

		static float Short(float a) => Wrap(a + 180) - 180;

		internal Quaternion Add(Quaternion q, float sign)
		{
			Vector3 e = eulerAngles + q.eulerAngles * sign;
			return Euler(e.x, e.y, e.z);
		}

		// Turns v about z, then x, then y, as Unity applies Euler angles; sign -1 turns it back.
		internal Vector3 Turn(Vector3 v, float sign)
		{
			Vector3 e = eulerAngles * sign;
			if (sign > 0)
			{
				Spin(ref v.x, ref v.y, e.z); Spin(ref v.y, ref v.z, e.x); Spin(ref v.z, ref v.x, e.y);
			}
			else
			{
				Spin(ref v.z, ref v.x, e.y); Spin(ref v.y, ref v.z, e.x); Spin(ref v.x, ref v.y, e.z);
			}
			return v;
		}

		static void Spin(ref float a, ref float b, float degrees)
		{
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r), a0 = a;
			a = a0 * c - b * s;
			b = a0 * s + b * c;
		}
	}

	public class Object
	{
		public string name;

		// Copies a GameObject with its children and components, field values included; a field that
		// holds a part of the original points at that part of the copy, which is live in the scene.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy(original as GameObject, null, map);
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c), m;
						if (v != null && map.TryGetValue(v, out m)) f.SetValue(c, m);
					}
				}
			}
			return copy as T;
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(o.name) { tag = o.tag };
			g.SetActive(o.activeSelf);
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.SetParent(parent);
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localRotation = o.transform.localRotation;
			foreach (Component c in o.components)
			{
				Component n = (Component)c.MemberwiseClone();
				map[c] = n;
				g.components.Add(n);
			}
			foreach (Transform t in o.transform.children)
			{
				Copy(t.gameObject, g.transform, map);
			}
			return g;
		}

		// The object and its children go at the end of the frame.
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

		public static T[] FindObjectsOfType<T>() where T : Component => Engine.Live<T>().ToArray();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		// A new object joins the running scene.
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		// Only active objects in the running scene are found.
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		public void SendMessage(string methodName, object value)
		{
			if (activeInHierarchy && !Engine.Send(this, methodName, value))
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation.Turn(localPosition, 1);
			set => localPosition = parent == null ? value : parent.rotation.Turn(value - parent.position, -1);
		}

		// Under a parent, the angles add up to the parent's.
		public Quaternion rotation
		{
			get => parent == null ? localRotation : localRotation.Add(parent.rotation, 1);
			set => localRotation = parent == null ? value : value.Add(parent.rotation, -1);
		}

		public Vector3 forward => rotation.Turn(new Vector3(0, 0, 1), 1);

		// Keeps the local position and rotation.
		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(string methodName) => Engine.Resume((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal Vector3 torque;

		public Vector3 position { get => transform.position; set => transform.position = value; }

		// Only recorded: this stand-in does not spin bodies.
		public void AddTorque(Vector3 t) => torque += t;
	}

	// A box of the given size around its transform.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);

		internal Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null && t.GetComponent<Rigidbody>() == null) t = t.parent;
				return t?.GetComponent<Rigidbody>();
			}
		}

		internal bool Touches(Collider o)
		{
			Vector3 d = transform.position - o.transform.position, s = size + o.size;
			return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	// Stands in for the sound device: each call prints a line naming the object.
	public class AudioSource : Component
	{
		public float pitch = 1;
		public bool isPlaying;
		bool paused;

		public void Play() => Set(true, false, "Play");
		public void Pause() => Set(false, paused || isPlaying, "Pause");
		public void UnPause() => Set(isPlaying || paused, false, "UnPause");
		public void Stop() => Set(false, false, "Stop");

		void Set(bool playing, bool pause, string what)
		{
			isPlaying = playing;
			paused = pause;
			Console.WriteLine(gameObject.name + ": " + what);
		}
	}

	// Blank placeholder art: a sprite is only its name.
	public class Sprite : Object
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static int frameCount;

		// Sixty frames a second of scaled time.
		public static float deltaTime => timeScale / 60;
	}

	public static class Input
	{
		// The phone's tilt, set by the host.
		public static Vector3 acceleration;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) => random = new System.Random(seed);

		// max is excluded.
		public static int Range(int min, int max) => random.Next(min, max);

		// max is included.
		public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;
	}

	public static class Application
	{
		static readonly string[] levels = { "menu", "game", "shop" };

		public static string loadedLevelName;

		public static int loadedLevel => Array.IndexOf(levels, loadedLevelName);

		public static void LoadLevel(int index) => LoadLevel(levels[index]);

		// Clears the scene and has the host build the named one.
		public static void LoadLevel(string name)
		{
			if (!levels.Contains(name))
			{
				Debug.LogError("Level '" + name + "' is not in the build");
				return;
			}
			loadedLevelName = name;
			Engine.Load(name);
		}
	}

	// Kept in a file in the working folder, so values outlast a restart.
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out int v) ? v : defaultValue;

		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	// The engine's loop, which the host drives: one Frame call runs one frame.
	public static class Engine
	{
		// Set by the host: builds the named scene from new GameObjects.
		public static Action<string> Build;

		internal static List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
		static HashSet<Component> woken = new HashSet<Component>(), started = new HashSet<Component>();
		static List<(IEnumerator routine, float wait)> routines = new List<(IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Keeps the object and its children out of the running scene, as a template for Instantiate.
		public static void Prefab(GameObject o)
		{
			objects.Remove(o);
			foreach (Transform t in o.transform.children)
			{
				Prefab(t.gameObject);
			}
		}

		internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return m;
		}

		// Calls the named method, private ones too, as the engine does with its messages; an exception
		// is printed and play goes on.
		static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (Exception e)
			{
				Exception x = e.InnerException ?? e;
				Debug.LogError(x.GetType().Name + ": " + x.Message);
			}
			return true;
		}

		internal static bool Send(GameObject o, string name, object arg)
		{
			bool found = false;
			foreach (Component c in o.components.ToList())
			{
				found |= Call(c, name, arg);
			}
			return found;
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour c in Live<MonoBehaviour>().Where(started.Contains))
			{
				Call(c, name, null);
			}
		}

		internal static void Load(string name)
		{
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			woken.Clear();
			started.Clear();
			Build(name);
			Wake();
		}

		// Awake, then Start, for the components new to the scene.
		static void Wake()
		{
			foreach (MonoBehaviour c in Live<MonoBehaviour>().Where(woken.Add))
			{
				Call(c, "Awake", null);
			}
			foreach (MonoBehaviour c in Live<MonoBehaviour>().Where(c => woken.Contains(c) && started.Add(c)))
			{
				Call(c, "Start", null);
			}
		}

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds w = routine.Current as WaitForSeconds;
				routines.Add((routine, w == null ? 0 : w.seconds));
			}
		}

		public static void Frame()
		{
			Wake();
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Step();
			}
			Each("Update");
			List<(IEnumerator routine, float wait)> waiting = routines;
			routines = new List<(IEnumerator, float)>();
			foreach ((IEnumerator routine, float wait) in waiting)
			{
				if (wait - Time.deltaTime > 0.0001f) routines.Add((routine, wait - Time.deltaTime));
				else Resume(routine);
			}
			Each("OnGUI");
			foreach (GameObject o in doomed)
			{
				Prefab(o);
				o.transform.SetParent(null);
			}
			doomed.Clear();
			Time.frameCount++;
		}

		// Bodies move by their velocity. A pair of boxes where one side has a Rigidbody on its object
		// or a parent gets OnTriggerEnter (either is a trigger) or OnCollisionEnter as it starts to
		// overlap, and OnTriggerStay at each step while it overlaps; both sides are told.
		static void Step()
		{
			foreach (Rigidbody b in Live<Rigidbody>())
			{
				b.position += b.velocity * Time.deltaTime;
			}
			List<Collider> all = Live<Collider>();
			List<Rigidbody> bodies = all.Select(c => c.attachedRigidbody).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (bodies[i] == bodies[j] || !a.Touches(b)) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!touching.Contains((a, b)))
					{
						Send(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { gameObject = b.gameObject });
						Send(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { gameObject = a.gameObject });
					}
					if (trigger)
					{
						Send(a.gameObject, "OnTriggerStay", b);
						Send(b.gameObject, "OnTriggerStay", a);
					}
				}
			}
			touching = now;
		}
	}
}
