// Stand-in for the Unity engine's player loop and scene loading (no engine here): the host (example/,
// tests/) registers scenes as builder code, loads one and steps frames; this class keeps every live
// object and runs the lifecycle calls, coroutines, invokes, destroys and scene loads in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each frame here advances time by a fixed 0.02 seconds and allows at most 10 FixedUpdate and
	/// physics steps before the backlog is dropped. Unity instead measures the real time a frame
	/// took and limits catch-up through Time.maximumDeltaTime.
	/// </summary>
	public static class Engine
	{
		internal sealed class PendingInvoke { public MonoBehaviour owner; public string methodName; public double due; public float repeatRate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static double fixedAccumulator;
		static string pendingScene;
		internal static string loadedScene = "";

		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static int ErrorCount { get { return Errors.Count; } }
		public static bool Echo;
		public static event Action Resetting;
		public static event Action Tick;

		// ---- host API ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			try { Resetting?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); startQueue.Clear(); deferred.Clear();
			coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
			building = false; fixedAccumulator = 0; pendingScene = null; loadedScene = "";
			Time.Reset(); Input.SetTouches(); Input.NextFrame();
			AudioSource.Played.Clear(); Application.OpenedUrls.Clear();
			Log.Clear(); Errors.Clear();
		}

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			DoLoad(name);
		}

		public static void Run(float seconds)
		{
			double end = Time.unscaledTimeDouble + seconds;
			while (Time.unscaledTimeDouble < end - 1e-6) Step();
		}

		public static void Step()
		{
			Time.Advance(0.02f);
			Input.NextFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			for (int steps = 0; Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6; steps++)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				if (steps == 10) { fixedAccumulator = 0; break; }
				Time.inFixedStep = true;
				ForEachBehaviour("FixedUpdate");
				try { Physics2D.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
				Time.inFixedStep = false;
			}
			RunStarts();
			ForEachBehaviour("Update");
			try { Tick?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			RunCoroutines();
			RunInvokes();
			try { Animator.AdvanceAll(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
			ForEachBehaviour("LateUpdate");
			RunDestroys();
			if (pendingScene != null) DoLoad(pendingScene);
		}

		// ---- scenes ----
		internal static void RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else pendingScene = name;
		}

		static void DoLoad(string name)
		{
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			behaviours.RemoveAll(mb => mb.destroyed);
			objects.RemoveAll(go => go.destroyed);
			loadedScene = name;
			building = true;
			try { scenes[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally { building = false; }
			MonoBehaviour[] waiting = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour mb in waiting)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Activate(mb);
		}

		// ---- lifecycle ----
		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (building) deferred.Add(mb);
			else if (mb.gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); }
			QueueStart(mb);
		}

		static void QueueStart(MonoBehaviour mb)
		{
			if (mb.started || mb.startQueued) return;
			mb.startQueued = true;
			startQueue.Add(mb);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.enableCalled) return;
			mb.enableCalled = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (!mb.enabled) { Disable(mb); return; }
			if (!mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); }
			QueueStart(mb);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (nowActive) { if (!building || mb.awoken) Activate(mb); }
				else { Disable(mb); StopCoroutines(c => c.owner == mb); }
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
		}

		static void RunStarts()
		{
			MonoBehaviour[] batch = startQueue.ToArray();
			startQueue.Clear();
			foreach (MonoBehaviour mb in batch)
			{
				mb.startQueued = false;
				if (mb.destroyed || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Call(mb, "Start");
			}
		}

		static void ForEachBehaviour(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, method);
		}

		static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = FindCallback(mb.GetType(), method);
			if (m != null) Invoke(mb, m, null, true);
		}

		// A parameterless lifecycle method of that name, any visibility, the most derived one.
		static MethodInfo FindCallback(Type type, string method)
		{
			if (callbacks.TryGetValue((type, method), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			callbacks[(type, method)] = found;
			return found;
		}

		// Calls a script method, logging what it throws; a returned IEnumerator runs as a coroutine when asked.
		internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args, bool runRoutine)
		{
			try
			{
				object result = method.Invoke(target, args);
				if (runRoutine && result is IEnumerator routine) StartCoroutine(target, routine, method.Name);
				return result;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done)
			{
				c.done = true;
				// the engine resumes a coroutine waiting on this one in the same frame
				foreach (Coroutine outer in coroutines.ToArray())
					if (outer.waitingFor == c && !outer.done && outer.yieldedFrame < Time.frameCount && !outer.owner.destroyed) Resume(outer);
				return;
			}
			c.yieldedFrame = Time.frameCount;
			c.waitingFor = null;
			c.resumeAt = 0;
			object current = c.routine.Current;
			if (current is WaitForSeconds wait) c.resumeAt = (float)(Time.timeDouble + wait.seconds);
			else if (current is Coroutine inner) c.waitingFor = inner;
			else if (current is IEnumerator nested) c.waitingFor = StartCoroutine(c.owner, nested, null);
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines) if (match(c)) c.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.yieldedFrame >= Time.frameCount || Time.timeDouble < c.resumeAt - 1e-5) continue;
				if (c.waitingFor is Coroutine inner && !inner.done) continue;
				Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- invokes ----
		static void RunInvokes()
		{
			foreach (PendingInvoke invoke in invokes.ToArray())
			{
				if (!invokes.Contains(invoke) || Time.timeDouble < invoke.due - 1e-5) continue;
				if (invoke.owner.destroyed) { invokes.Remove(invoke); continue; }
				if (invoke.repeatRate < 0) invokes.Remove(invoke);
				else invoke.due += Math.Max(invoke.repeatRate, 0.001f);
				Messages.CallByName(invoke.owner, invoke.methodName, null, false, true);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeDouble + delay));
		}

		static void RunDestroys()
		{
			foreach (var entry in pendingDestroys.ToArray())
			{
				if (Time.timeDouble < entry.Value - 1e-5) continue;
				pendingDestroys.Remove(entry);
				DestroyNow(entry.Key);
			}
			behaviours.RemoveAll(mb => mb.destroyed);
			objects.RemoveAll(go => go.destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
				foreach (GameObject g in all) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Disable(mb);
				foreach (GameObject g in all) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) Call(mb, "OnDestroy");
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
				}
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
				component.gameObject.components.Remove(component);
				Forget(component);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour mb)) return;
			StopCoroutines(co => co.owner == mb);
			invokes.RemoveAll(i => i.owner == mb);
		}
	}
}
