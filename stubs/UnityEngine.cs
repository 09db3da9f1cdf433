// Stand-in for the Unity engine, which no package registry serves: only the members that the
// game's scripts call, doing their plain work with no rendering. Host.cs runs the levels and frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Copies a game object with its components and children, named original + "(Clone)".</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be copied here: any other Object makes the cast give null and
			// the call throw, while Unity also copies a component together with its game object
			// and returns the copied component.
			GameObject copy = (original as GameObject).CopyTree(null);
			if (copy.activeSelf && !Host.loading) { Host.Wake(copy); }
			return (T)(Object)copy;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			(copy as GameObject).transform.position = position;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>The first activation calls Awake, each one OnEnable; deactivating calls OnDisable and stops coroutines.</summary>
		public void SetActive(bool value)
		{
			if (active == value) { return; }
			bool was = activeInHierarchy;
			active = value;
			if (Host.loading) { return; }
			if (value && activeInHierarchy) { Host.Wake(this); }
			else if (!value && was) { Host.Sleep(this); }
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) { Host.Send(behaviour, methodName, value); }
		}

		internal GameObject CopyTree(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			foreach (Component component in components) { copy.components.Add(component.CopyFor(copy)); }
			foreach (Transform child in transform.children) { child.gameObject.CopyTree(copy.transform); }
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(System.Collections.IEnumerator routine)
		{
			Host.StartCoroutine(this, routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.InvokeRepeating(this, methodName, time, repeatRate);
		}

		internal override Component CopyFor(GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	/// <summary>Position only, with no scale; rotation is kept as Euler angles.</summary>
	public class Transform : Component
	{
		internal Transform parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) { position = world; }
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles += eulers;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y) : this(x, y, 0f) { }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		/// <summary>
		/// Compares each coordinate exactly, where Unity's operator also counts vectors a tiny
		/// distance apart as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 way = target - current;
			float distance = way.magnitude;
			return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>Whole numbers from min up to max, max excluded; min when max is not above it.</summary>
		public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
		public static void InitState(int seed) => generator = new System.Random(seed);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>Kept in one file in the working directory, so the next start sees what this one stored.</summary>
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static readonly Dictionary<string, string> prefs = File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.TryGetValue(key, out string value) ? int.Parse(value) : 0;
		public static string GetString(string key) => prefs.TryGetValue(key, out string value) ? value : "";
		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		/// <summary>
		/// Writes the whole file on every set and on DeleteAll, where Unity keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Save() => File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>The level loads on the next frame (Host.Frame).</summary>
		public static AsyncOperation LoadLevelAsync(string levelName) => Host.LoadLevelAsync(levelName);
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Shader
	{
		/// <summary>
		/// Does nothing, where Unity prepares every shader for rendering.
		/// </summary>
		public static void WarmupAllShaders() { }
	}

	/// <summary>The sound, animation and notification stand-ins record what was played in Host.played.</summary>
	public class AudioSource : Component
	{
		/// <summary>
		/// Records the source's object name in place of playing its clip.
		/// </summary>
		public void Play() => Host.played.Add("sound " + gameObject.name);
	}

	public class Animation : Component
	{
		public void Play(string animation) => Host.played.Add("animation " + animation);
	}

	public class Animator : Component
	{
		public void SetTrigger(string name) => Host.played.Add("trigger " + name);
	}

	/// <summary>A circle on the x-y plane; Host's trigger check uses its radius.</summary>
	public class Collider2D : Component
	{
		public float radius = 0.5f;
	}

	/// <summary>Stands for the Android notification plugin (a device): calls are recorded for the host to print.</summary>
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			// Records the call as text in place of calling the Java class; Dispose frees nothing.
			Host.played.Add(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose()
		{
		}
	}
}
