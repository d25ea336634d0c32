// Stand-in for the Unity player loop (no Unity type of this name exists): the public API the start and the tests
// drive (RunFrame, scene builders, prefabs, Reset) and the engine's bookkeeping: object registry, lifecycle
// messages found by name, coroutines, Invoke, deferred Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		// ---- public API
		public static float FrameTime = 1f / 60f;
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		public static readonly List<string> BuildOrder = new List<string>();
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
		public static string DataPath;
		public static bool LogToConsole = true;
		public static Exception LastException;
		public static event Action Resetting;
		public static bool IsQuitting { get; private set; }
		public static bool InFrame { get; private set; }

		public static void RunFrames(int n) { for (int i = 0; i < n && !IsQuitting; i++) RunFrame(); }
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				if (IsQuitting) break;
				RunFrame();
			}
			return condition();
		}

		public static GameObject CreatePrefab(string name, Transform parent = null)
		{
			var go = new GameObject(name, typeof(Transform), SceneManager.AssetHandle);
			if (parent != null) go.transform.SetParentRaw(parent);
			return go;
		}

		public static void RunFrame()
		{
			InFrame = true;
			try
			{
				Time.frameCount++;
				Time.s_UnscaledDelta = FrameTime;
				Time.s_Unscaled += FrameTime;
				Time.s_Delta = FrameTime * Time.timeScale;
				Time.s_Time += Time.s_Delta;
				RunStarts();
				while (Time.fixedDeltaTime > 0f && Time.s_Fixed + Time.fixedDeltaTime <= Time.s_Time + 1e-7)
				{
					Time.s_Fixed += Time.fixedDeltaTime;
					Time.s_InFixed = true;
					try
					{
						SendAll(m => m.FixedUpdate);
						try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Report(e, null); }
						ResumeCoroutines(ModeFixed);
					}
					finally { Time.s_InFixed = false; }
				}
				RunStarts();
				SendAll(m => m.Update);
				RunInvokes();
				ProcessSceneOps();
				ResumeCoroutines(ModeFrame);
				SendAll(m => m.LateUpdate);
				ResumeCoroutines(ModeEnd);
				ProcessDestroys();
				while (pendingLoads.Count > 0) { AsyncOperation op = pendingLoads[0]; pendingLoads.RemoveAt(0); SceneManager.DoLoad(op); }
			}
			finally { InFrame = false; }
			if (quitRequested && !IsQuitting) DoQuit();
			Compact();
		}

		public static void Reset()
		{
			InFrame = false;
			for (int pass = 0; pass < 5; pass++)
			{
				List<GameObject> roots = gameObjects.FindAll(g => !g.m_Destroyed && g.transform.m_Parent == null && g.sceneHandle != SceneManager.AssetHandle);
				if (roots.Count == 0) break;
				foreach (GameObject g in roots) DestroyNow(g);
			}
			foreach (ScriptableObject s in scriptables) s.m_Destroyed = true;
			// the assets (prefabs) of the run end with it too
			foreach (GameObject g in gameObjects) { g.m_Destroyed = true; foreach (Component c in g.components) c.m_Destroyed = true; }
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			sceneOps.Clear();
			pendingLoads.Clear();
			Compact();
			SceneManager.ResetState();
			Time.Reset();
			IsQuitting = quitRequested = false;
			LastException = null;
			PlayerPrefs.Unload();
			Resources.cache.Clear();
			Resetting?.Invoke();
		}

		// ---- registry
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();
		internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<Object> dying = new HashSet<Object>();
		internal static bool quitRequested;

		internal static int CreationScene => SceneManager.buildingHandle != 0 ? SceneManager.buildingHandle : SceneManager.activeHandle;

		static void Compact()
		{
			gameObjects.RemoveAll(g => g.m_Destroyed);
			components.RemoveAll(c => c.m_Destroyed);
			scriptables.RemoveAll(s => s.m_Destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(p => p.cancelled);
		}

		internal static List<Object> FindLive(Type type) => Find(type, false);
		internal static List<Object> Find(Type type, bool all)
		{
			var r = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (GameObject g in gameObjects) if (!g.m_Destroyed && (all || g.activeInHierarchy)) r.Add(g);
			foreach (Component c in components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c) && (all || c.m_GameObject.activeInHierarchy)) r.Add(c);
			foreach (ScriptableObject s in scriptables) if (!s.m_Destroyed && type.IsInstanceOfType(s)) r.Add(s);
			return r;
		}

		// ---- messages
		internal sealed class Msgs { public MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnEnable, OnDisable, OnDestroy, OnApplicationQuit; }
		static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static Msgs MsgsOf(Type t)
		{
			if (!msgCache.TryGetValue(t, out Msgs m))
				msgCache[t] = m = new Msgs
				{
					Awake = FindMethod(t, "Awake", 0), Start = FindMethod(t, "Start", 0), Update = FindMethod(t, "Update", 0),
					LateUpdate = FindMethod(t, "LateUpdate", 0), FixedUpdate = FindMethod(t, "FixedUpdate", 0),
					OnEnable = FindMethod(t, "OnEnable", 0), OnDisable = FindMethod(t, "OnDisable", 0),
					OnDestroy = FindMethod(t, "OnDestroy", 0), OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0),
				};
			return m;
		}

		// argc -1: a method with no or one parameter.
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (methodCache.TryGetValue((type, name, argc), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
				&& t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && (argc < 0 ? n <= 1 : n == argc)) { found = m; break; }
				}
			return methodCache[(type, name, argc)] = found;
		}

		internal static object Call(object target, MethodInfo m, object[] args = null)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e, target as Object); }
			catch (ArgumentException e) { Report(e, target as Object); }
			return null;
		}

		internal static void Report(Exception e, Object context)
		{
			LastException = e;
			Debug.LogException(e, context);
		}

		static void SendAll(Func<Msgs, MethodInfo> pick)
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.live || !c.started || c.m_Destroyed) continue;
				MethodInfo m = pick(MsgsOf(c.GetType()));
				if (m != null) Call(c, m);
			}
		}

		static void RunStarts()
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.live || c.started || c.m_Destroyed) continue;
				c.started = true;
				MethodInfo m = MsgsOf(c.GetType()).Start;
				if (m != null && Call(c, m) is IEnumerator e && c is MonoBehaviour mb && Object.Alive(mb)) StartCoroutine(mb, e, "Start");
			}
		}

		internal static bool SendByName(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value != null ? 1 : 0) ?? FindMethod(c.GetType(), name, -1);
				if (m == null) continue;
				any = true;
				Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			return any;
		}

		// ---- activation
		internal static void Reconcile(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.m_Destroyed) continue;
				if (go.activeInHierarchy) Activate(c); else Deactivate(c);
			}
			if (!go.activeInHierarchy)
				foreach (Coroutine co in coroutines) if (!co.done && (object)co.owner.m_GameObject == go) co.done = true;
			foreach (Transform ch in go.transform.m_Children.ToArray()) Reconcile(ch.gameObject);
		}

		internal static void Activate(Component c)
		{
			if (c.m_Destroyed) return;
			Msgs m = MsgsOf(c.GetType());
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, m.Awake);
				if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
			}
			if (!c.live && c.SelfEnabled) { c.live = true; Call(c, m.OnEnable); }
		}

		internal static void Deactivate(Component c)
		{
			if (!c.live) return;
			c.live = false;
			Call(c, MsgsOf(c.GetType()).OnDisable);
		}

		// ---- destroy
		internal static void QueueDestroy(Object o, float t) => destroyQueue.Add(new KeyValuePair<Object, double>(o, t > 0f ? Time.s_Time + t : -1));

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				var due = destroyQueue.FindAll(d => d.Value < 0 || Time.s_Time >= d.Value);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(d => d.Value < 0 || Time.s_Time >= d.Value);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o) || !dying.Add(o)) return;
			try
			{
				if (o is GameObject go)
				{
					var all = new List<GameObject>();
					void Walk(GameObject g) { all.Add(g); foreach (Transform ch in g.transform.m_Children.ToArray()) Walk(ch.gameObject); }
					Walk(go);
					foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) Deactivate(c);
					foreach (GameObject g in all)
						foreach (Component c in g.components.ToArray())
							if (c.awoken && !c.m_Destroyed) Call(c, MsgsOf(c.GetType()).OnDestroy);
					go.transform.SetParentRaw(null);
					foreach (GameObject g in all) { g.m_Destroyed = true; foreach (Component c in g.components) c.m_Destroyed = true; }
				}
				else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				else if (o is Component c)
				{
					Deactivate(c);
					if (c.awoken) Call(c, MsgsOf(c.GetType()).OnDestroy);
					c.m_GameObject.components.Remove(c);
					c.m_Destroyed = true;
				}
				else
				{
					if (o is ScriptableObject) { Call(o, MsgsOf(o.GetType()).OnDisable); Call(o, MsgsOf(o.GetType()).OnDestroy); }
					o.m_Destroyed = true;
				}
			}
			finally { dying.Remove(o); }
		}

		internal static void DestroyScene(int handle)
		{
			foreach (GameObject g in gameObjects.ToArray())
				if (!g.m_Destroyed && g.transform.m_Parent == null && g.sceneHandle == handle) DestroyNow(g);
		}

		// ---- Invoke
		internal sealed class PendingInvoke { public MonoBehaviour owner; public string method; public double at; public float repeat; public bool cancelled; }

		static void RunInvokes()
		{
			foreach (PendingInvoke p in invokes.ToArray())
			{
				if (p.cancelled) continue;
				if (!Object.Alive(p.owner)) { p.cancelled = true; continue; }
				if (Time.s_Time < p.at - 1e-7) continue;
				if (p.repeat > 0f) p.at += p.repeat; else p.cancelled = true;
				MethodInfo m = FindMethod(p.owner.GetType(), p.method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called."); p.cancelled = true; continue; }
				Call(p.owner, m);
			}
		}

		// ---- coroutines
		internal const int ModeFrame = 0, ModeSeconds = 1, ModeFixed = 2, ModeEnd = 3, ModeChild = 4, ModeOp = 5;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { Finish(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, c.owner); c.done = true; return; }
				if (c.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				c.frame = Time.frameCount;
				switch (y)
				{
					case WaitForSeconds w: c.mode = ModeSeconds; c.until = Time.s_Time + w.m_Seconds; return;
					case WaitForFixedUpdate _: c.mode = ModeFixed; return;
					case WaitForEndOfFrame _: c.mode = ModeEnd; return;
					case Coroutine child:
						if (child.done) continue;
						c.mode = ModeChild;
						(child.waiters ?? (child.waiters = new List<Coroutine>())).Add(c);
						return;
					case AsyncOperation op: c.mode = ModeOp; c.op = op; return;
					case IEnumerator e: c.stack.Push(e); continue;
					default: c.mode = ModeFrame; return;
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			if (c.waiters == null) return;
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && w.mode == ModeChild && Object.Alive(w.owner) && w.owner.m_GameObject.activeInHierarchy) Step(w);
		}

		static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Object.Alive(c.owner) || !c.owner.m_GameObject.activeInHierarchy) { c.done = true; continue; }
				bool go;
				switch (c.mode)
				{
					case ModeFrame: go = phase == ModeFrame && Time.frameCount > c.frame; break;
					case ModeSeconds: go = phase == ModeFrame && Time.frameCount > c.frame && Time.s_Time >= c.until - 1e-6; break;
					case ModeOp: go = phase == ModeFrame && c.op.isDone; break;
					case ModeFixed: go = phase == ModeFixed && Time.frameCount >= c.frame; break;
					case ModeEnd: go = phase == ModeEnd; break;
					default: go = false; break;
				}
				if (go) Step(c);
			}
		}

		// ---- scenes and quitting
		static void ProcessSceneOps()
		{
			if (sceneOps.Count == 0) return;
			AsyncOperation op = sceneOps[0];
			if (Time.frameCount <= op.startFrame) return;
			op.progress = 0.9f;
			if (!op.allowSceneActivation) return;
			sceneOps.RemoveAt(0);
			SceneManager.DoLoad(op);
		}

		internal static void DoQuit()
		{
			IsQuitting = true;
			foreach (Component c in components.ToArray())
				if (!c.m_Destroyed && c.awoken) Call(c, MsgsOf(c.GetType()).OnApplicationQuit);
			PlayerPrefs.Save();
		}
	}
}
