// Stand-in for the Unity engine's player loop: the levels, the frames with their messages,
// coroutines and repeating invokes, and the trigger check of 2D physics. The host example and the
// tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>The current level's objects; prefabs that are not in the level are removed from it.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>What the sound, animation and notification stand-ins were asked to play.</summary>
		public static readonly List<string> played = new List<string>();
		internal static bool loading;

		static readonly Dictionary<string, (int index, Action build)> levels = new Dictionary<string, (int, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Routine> invokes = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static string nextLevel;
		static AsyncOperation loadOperation;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string method;
			public float time;
			public float rate;
			public int frame;
		}

		public static void AddLevel(string name, int index, Action build)
		{
			levels[name] = (index, build);
		}

		/// <summary>Drops the current level, lays out the named one inactive, then activates it.</summary>
		public static void LoadLevel(string name)
		{
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			touching.Clear();
			loading = true;
			levels[name].build();
			loading = false;
			Application.loadedLevel = levels[name].index;
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray()) { Wake(root); }
		}

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			nextLevel = name;
			return loadOperation = new AsyncOperation();
		}

		/// <summary>One frame: a pending level load, Start, triggers, Update, coroutines, then invokes.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			if (nextLevel != null)
			{
				LoadLevel(nextLevel);
				nextLevel = null;
				loadOperation.progress = 1f;
				loadOperation.isDone = true;
			}
			MonoBehaviour[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Triggers();
			foreach (MonoBehaviour behaviour in live.Where(b => b.gameObject.activeInHierarchy)) { Send(behaviour, "Update"); }
			foreach (Routine routine in routines.ToArray())
			{
				if (routines.Contains(routine) && Time.frameCount >= routine.frame && Time.time >= routine.time - 1e-4f) { Step(routine); }
			}
			foreach (Routine invoke in invokes.ToArray())
			{
				for (; invokes.Contains(invoke) && Time.time >= invoke.time - 1e-4f; invoke.time += invoke.rate) { Send(invoke.owner, invoke.method); }
			}
		}

		/// <summary>Each pair of active colliders that come within reach gets OnTriggerEnter2D once per meeting.</summary>
		static void Triggers()
		{
			Collider2D[] colliders = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToArray();
			HashSet<(Collider2D, Collider2D)> meeting = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Vector3 between = a.transform.position - b.transform.position;
					float reach = a.radius + b.radius;
					if (between.x * between.x + between.y * between.y > reach * reach) { continue; }
					meeting.Add((a, b));
					if (touching.Contains((a, b))) { continue; }
					a.gameObject.SendMessage("OnTriggerEnter2D", b);
					b.gameObject.SendMessage("OnTriggerEnter2D", a);
				}
			}
			touching = meeting;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		/// <summary>Runs to the next yield: null waits a frame, WaitForSeconds its time.</summary>
		static void Step(Routine routine)
		{
			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			routine.frame = Time.frameCount + 1;
			routine.time = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		}

		internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Routine { owner = owner, method = method, time = Time.time + time, rate = rate });
		}

		internal static void Wake(GameObject gameObject)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Send(behaviour, "Awake");
				}
				Send(behaviour, "OnEnable");
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) { if (child.gameObject.activeSelf) { Wake(child.gameObject); } }
		}

		internal static void Sleep(GameObject gameObject)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				Send(behaviour, "OnDisable");
				routines.RemoveAll(r => r.owner == behaviour);
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) { if (child.gameObject.activeSelf) { Sleep(child.gameObject); } }
		}

		/// <summary>Calls a message by name, private ones too, when the behaviour has it.</summary>
		internal static void Send(MonoBehaviour behaviour, string method, params object[] args)
		{
			(Type, string) key = (behaviour.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo info))
			{
				methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (info != null && info.GetParameters().Length == args.Length) { info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null); }
		}
	}
}
