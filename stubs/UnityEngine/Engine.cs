// Stand-in for the game engine (UnityEngine): player loop, scenes, assets, time, application, coroutines
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Type = System.Type;
using Action = System.Action;

namespace UnityEngine
{
	/// <summary>Host-facing control of the stand-in engine.</summary>
	public static partial class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		/// <summary>While above 0, Awake and OnEnable wait in deferred (scene builds, assets, Instantiate).</summary>
		internal static int deferDepth, assetDepth;
		static List<MonoBehaviour> deferred = new List<MonoBehaviour>(), startQueue = new List<MonoBehaviour>(), snapshot = new List<MonoBehaviour>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double fixedAccumulator;

		public static bool hasQuit { get; internal set; }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void Reset()
		{
			foreach (GameObject g in objects) Kill(g, false);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); deferred.Clear(); startQueue.Clear(); scenes.Clear(); loads.Clear();
			deferDepth = assetDepth = Time.frameCount = Application.loadedLevel = 0;
			fixedAccumulator = Time.t = Time.ut = 0;
			Time.timeScale = 1;
			Time.deltaTime = 1 / 60f;
			Application.loadedLevelName = null;
			hasQuit = false;
			Physics.Reset();
			Input.Reset();
			UnityEngine.EventSystems.EventSystem.Reset();
			QualitySettings.Reset();
			Everyplay.Reset();
			UnityEngine.Advertisements.Advertisement.Reset();
			Random.InitState(1);
		}

		public static void Start()
		{
			Application.loadedLevel = 0;
			Application.loadedLevelName = scenes[0].Key;
			Build(0);
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.ut += 1 / 60.0;
			double dt = Time.timeScale / 60.0;
			Time.t += dt;
			Time.deltaTime = (float)dt;
			RunStarts();
			for (fixedAccumulator += dt; fixedAccumulator >= 0.02 - 1e-9; fixedAccumulator -= 0.02)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step();
				Time.deltaTime = (float)dt;
			}
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			EndOfFrame();
			Input.NextFrame();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)System.Math.Ceiling(seconds * 60 - 1e-3); n > 0 && !hasQuit; n--) Step();
		}

		/// <summary>Objects created inside are prefab assets: never awake, never in a scene.</summary>
		public static T Asset<T>(System.Func<T> build)
		{
			return Deferred(() =>
			{
				assetDepth++;
				try { return build(); }
				finally { assetDepth--; }
			});
		}

		internal static T Deferred<T>(System.Func<T> build)
		{
			deferDepth++;
			try { return build(); }
			finally
			{
				if (--deferDepth == 0)
					while (deferred.Count > 0)
					{
						MonoBehaviour[] a = deferred.ToArray();
						deferred.Clear();
						foreach (MonoBehaviour b in a) Activate(b);
					}
			}
		}

		static void Build(int index) { Deferred(() => { scenes[index].Value(); return 0; }); }

		internal static AsyncOperation Load(string name, bool additive)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) Debug.LogError("Level '" + name + "' is not in the build");
			return Load(i, additive);
		}

		internal static AsyncOperation Load(int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation { scene = index, additive = additive };
			if (index >= 0 && index < scenes.Count) loads.Add(op);
			return op;
		}

		static void Destroys()
		{
			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue[i].Value <= Time.t + 1e-9)
				{
					Object o = destroyQueue[i].Key;
					destroyQueue.RemoveAt(i--);
					DestroyNow(o);
				}
		}

		/// <summary>Due destroys, then scene loads, then what their Awakes destroyed.</summary>
		static void EndOfFrame()
		{
			Destroys();
			AsyncOperation[] ops = loads.ToArray();
			loads.Clear();
			foreach (AsyncOperation op in ops)
			{
				if (!op.additive)
				{
					foreach (GameObject g in objects.ToArray())
						if (!g.dead && !g.isAsset && !g.persistent && (object)g.tr.parentT == null) DestroyNow(g);
					Application.loadedLevel = op.scene;
					Application.loadedLevelName = scenes[op.scene].Key;
				}
				Build(op.scene);
				op.isDone = true;
			}
			Destroys();
			objects.RemoveAll(g => g.dead);
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] a = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour b in a)
				{
					if (b.started || !b.onEnabled || b.dead) continue;
					b.started = true;
					IEnumerator e = Message(b, "Start", null) as IEnumerator;
					if (e != null) StartCoroutine(b, e);
				}
			}
		}

		static void Broadcast(string message)
		{
			snapshot.Clear();
			foreach (GameObject g in objects)
				if (!g.dead && !g.isAsset)
					foreach (Component c in g.comps)
					{
						MonoBehaviour b = c as MonoBehaviour;
						if ((object)b != null && b.started && b.onEnabled) snapshot.Add(b);
					}
			for (int i = 0; i < snapshot.Count; i++)
				if (snapshot[i].onEnabled && !snapshot[i].dead) Message(snapshot[i], message, null);
		}

		/// <summary>Sends a message to the active, enabled behaviours of a GameObject.</summary>
		internal static void Send(GameObject g, string message, object arg)
		{
			if (g.dead || !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null && b.onEnabled && !b.dead) Message(b, message, arg);
			}
		}

		static object Message(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			return m == null ? null : Call(b, m, arg);
		}

		/// <summary>The first method of that name with at most one parameter, from the most derived type up.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[(type, name)] = found;
		}

		/// <summary>Like the engine, logs a script's exception and goes on.</summary>
		internal static object Call(Component target, MethodInfo m, object arg)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null); }
			catch (System.Exception e) { Debug.LogError(e); return null; }
		}

		/// <summary>Awake on first activation, then OnEnable when enabled; deferred while deferDepth is above 0.</summary>
		internal static void Activate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null || c.go.isAsset) return;
			if (deferDepth > 0) { deferred.Add(b); return; }
			if (b.dead || !b.go.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake", null);
				if (b.dead || !b.go.activeInHierarchy) return;
			}
			if (b.isEnabled && !b.onEnabled)
			{
				b.onEnabled = true;
				Message(b, "OnEnable", null);
				if (!b.started) startQueue.Add(b);
			}
		}

		/// <summary>OnDisable; a deactivated or destroyed behaviour also loses its coroutines.</summary>
		internal static void Disable(Component c, bool deactivating)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null) return;
			if (b.onEnabled)
			{
				b.onEnabled = false;
				Message(b, "OnDisable", null);
			}
			if (deactivating) b.StopAllCoroutines();
		}

		internal static void Propagate(GameObject g, bool nowActive, bool root)
		{
			if (!root && !g.active) return;
			foreach (Component c in g.comps.ToArray())
				if (nowActive) Activate(c);
				else Disable(c, true);
			foreach (Transform t in g.tr.children.ToArray()) Propagate(t.go, nowActive, false);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if ((object)g != null)
			{
				if (g.activeInHierarchy) Propagate(g, false, true);
				Kill(g, true);
				if ((object)g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
			}
			else if ((object)c != null)
			{
				if (c is Transform) return;
				Disable(c, true);
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message((MonoBehaviour)c, "OnDestroy", null);
				c.go.comps.Remove(c);
				c.dead = true;
			}
			else o.dead = true;
		}

		/// <summary>Marks a tree destroyed, children first, optionally sending OnDestroy.</summary>
		static void Kill(GameObject g, bool notify)
		{
			foreach (Transform t in g.tr.children.ToArray()) Kill(t.go, notify);
			foreach (Component c in g.comps.ToArray())
				if (notify && c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.dead) Message((MonoBehaviour)c, "OnDestroy", null);
			foreach (Component c in g.comps) c.dead = true;
			g.dead = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			Coroutine c = new Coroutine { owner = owner, routine = e, frame = Time.frameCount };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try { c.done = !c.routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogError(e); c.done = true; }
			if (c.done) return;
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)c.wait).seconds - 1e-9;
		}

		/// <summary>Each coroutine resumes at most once a frame, not in the frame it started.</summary>
		static void RunCoroutines()
		{
			for (int i = 0, n = coroutines.Count; i < n; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done || c.frame == Time.frameCount) continue;
				if (c.owner.dead || !c.owner.go.activeInHierarchy) c.done = true;
				else if (c.wait is WaitForSeconds ? Time.t >= c.until : c.wait is AsyncOperation ? ((AsyncOperation)c.wait).isDone
					: !(c.wait is Coroutine) || ((Coroutine)c.wait).done) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	public static class Time
	{
		internal static double t, ut;
		public static float time => (float)t;
		public static float unscaledTime => (float)ut;
		public static float deltaTime { get; internal set; } = 1 / 60f;
		public static float unscaledDeltaTime => 1 / 60f;
		public static float fixedDeltaTime => 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.Load(name, false); }
		public static void LoadLevel(int index) { Engine.Load(index, false); }
		/// <summary>Builds the scene at the end of the frame, keeping everything and loadedLevel.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.Load(name, true);
		public static void Quit()
		{
			System.Console.WriteLine("Application.Quit");
			Engine.hasQuit = true;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int scene;
		internal bool additive;
		public bool isDone { get; internal set; }
	}
}
