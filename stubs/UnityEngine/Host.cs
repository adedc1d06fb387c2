// Stand-in for the Unity engine (not Unity's code): the player loop, with the few members a host
// uses to drive it: build a level's objects, set a frame's input, step frames, pause and resume.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		internal static string pendingLevel;

		/// <summary>Creates the objects of the level it is given, as the level's scene would hold them.</summary>
		public static Action<string> LevelLoader;
		/// <summary>The input of the next frames: pointer position in screen pixels, pressed or not, tilt.</summary>
		public static Vector3 MousePosition;
		public static bool MousePressed;
		public static Vector3 Acceleration;
		/// <summary>Overrides the machine's UI culture for Application.systemLanguage.</summary>
		public static SystemLanguage? Language;
		public static int FrameCount { get; private set; }

		/// <summary>Runs the action as a level load does: Awake and OnEnable wait until all its objects exist.</summary>
		public static void Build(Action create)
		{
			building++;
			try { create(); }
			finally { building--; }
			if (building > 0) return;
			MonoBehaviour[] pending = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour m in pending)
				if (!m.destroyed && m.go.activeInHierarchy) Wake(m);
		}

		/// <summary>One frame: Starts, Updates, coroutines, 2D physics, end of frame, destroys, a level load.</summary>
		public static void Step()
		{
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.destroyed && m.awoken && !m.started && m.isActiveAndEnabled)
				{
					m.started = true;
					Send(m, "Start");
				}
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.destroyed && m.started && m.isActiveAndEnabled) Send(m, "Update");
			RunRoutines(false);
			Physics2D.Simulate(Time.deltaTime);
			RunRoutines(true);
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.destroyed && m.isActiveAndEnabled) Send(m, "OnGUI");
			ApplyDestroys();
			FrameCount++;
			if (pendingLevel != null) LoadLevelNow();
		}

		public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

		/// <summary>The application going to the background (true) or coming back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.destroyed && m.go.activeInHierarchy) Send(m, "OnApplicationPause", paused);
		}

		/// <summary>Destroys every object, kept ones too, and forgets frames, input and level.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear(); behaviours.Clear(); destroyQueue.Clear(); routines.Clear(); pendingAwake.Clear();
			pendingLevel = null; LevelLoader = null; Language = null; FrameCount = 0; building = 0;
			MousePosition = Vector3.zero; MousePressed = false; Acceleration = Vector3.zero;
			Input.BeginFrame(); Input.BeginFrame();
			Time.time = 0f;
			Application.targetFrameRate = -1;
			Application.loadedLevelName = string.Empty;
			Physics2D.Forget();
		}

		/// <summary>Every active object of the scene, roots first and each tree depth first.</summary>
		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in root.Tree())
					if (go.activeInHierarchy) yield return go;
		}

		internal static void Added(Component c, bool wake)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || c.go.isAsset) return;
			behaviours.Add(m);
			if (!wake || !c.go.activeInHierarchy) return;
			if (building > 0) pendingAwake.Add(m); else Wake(m);
		}

		/// <summary>Sends Awake, OnEnable and OnDisable in a tree whose activation or enabling changed.</summary>
		internal static void Refresh(GameObject go)
		{
			if (go.isAsset) return;
			foreach (GameObject node in go.Tree().ToArray())
				foreach (MonoBehaviour m in node.GetComponents<MonoBehaviour>())
				{
					if (m.enableSent && !m.isActiveAndEnabled)
					{
						m.enableSent = false;
						Send(m, "OnDisable");
					}
					else if (node.activeInHierarchy)
					{
						if (building > 0) { if (!m.awoken && !pendingAwake.Contains(m)) pendingAwake.Add(m); }
						else Wake(m);
					}
				}
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken)
			{
				m.awoken = true;
				Send(m, "Awake");
			}
			if (!m.destroyed && !m.enableSent && m.isActiveAndEnabled)
			{
				m.enableSent = true;
				Send(m, "OnEnable");
			}
		}

		/// <summary>Calls the most derived method of that name, private or not, if the script has one.</summary>
		internal static void Send(MonoBehaviour m, string message, params object[] args)
		{
			Type type = m.GetType();
			string key = type.FullName + ":" + message;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message);
				methods[key] = method;
			}
			if (method == null) return;
			object result;
			try { result = method.Invoke(m, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(m, routine);
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
			public bool endOfFrame;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
			return new Coroutine();
		}

		/// <summary>Runs the routine to its next yield; false when it has ended.</summary>
		static bool Advance(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			object wait = r.body.Current;
			r.frame = FrameCount + 1;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.until = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0f;
			if (r.endOfFrame) r.frame = FrameCount;
			return true;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.endOfFrame != endOfFrame || r.frame > FrameCount || Time.time < r.until) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}

		static void ApplyDestroys()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				Object o = destroyQueue[i];
				if (o.destroyed) continue;
				if (o is GameObject) DestroyNow((GameObject)o);
				else if (o is Transform) DestroyNow(((Transform)o).gameObject);
				else DestroyNow((Component)o);
			}
			destroyQueue.Clear();
		}

		static void DestroyNow(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.enableSent) { m.enableSent = false; Send(m, "OnDisable"); }
			if (m != null && m.awoken) Send(m, "OnDestroy");
			c.destroyed = true;
			c.go.components.Remove(c);
			if (m != null) behaviours.Remove(m);
		}

		static void DestroyNow(GameObject go)
		{
			foreach (GameObject node in go.Tree().ToArray())
				foreach (Component c in node.components.ToArray())
					if (!(c is Transform)) DestroyNow(c);
			foreach (GameObject node in go.Tree().ToArray()) { node.destroyed = true; node.transform.destroyed = true; }
			Transform parent = go.transform.parentTransform;
			if (parent != null) parent.children.Remove(go.transform); else roots.Remove(go);
		}

		static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject root in roots.ToArray())
				if (!root.keptOnLoad) DestroyNow(root);
			Application.loadedLevelName = level;
			Build(() => { if (LevelLoader != null) LevelLoader(level); });
		}
	}

	public class Coroutine { }
	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
