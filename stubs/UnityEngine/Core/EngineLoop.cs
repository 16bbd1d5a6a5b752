// Stand-in for Unity's player loop (Unity engine is not available here). EngineLoop is the host's API: RunFrame /
// RunFor advance game time and run Start, Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines, pending
// destroys and a pending scene load, in Unity's order. Lifecycle/Messages call the MonoBehaviour messages by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FrameStep = 1f / 30f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

		// Live root objects of the scene, DontDestroyOnLoad ones included (prefab templates excluded).
		public static IEnumerable<GameObject> RootObjects() { return roots.FindAll(g => !g.destroyed); }

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			Stack<Transform> stack = new Stack<Transform>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.destroyed) continue;
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllSceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour m && m.enabled && m.awoken) list.Add(m);
			return list;
		}

		// Removes by reference (Object.Equals treats two destroyed objects as equal, as Unity does).
		internal static bool RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
			return i >= 0;
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			foreach (var p in pendingDestroys) if (ReferenceEquals(p.Key, obj) && p.Value <= at) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		public static void RunFrame()
		{
			Input.BeginFrame();
			Time.Advance(FrameStep);
			// Start before the first Update; objects created by Start get theirs in the same pass.
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour m in LiveBehaviours())
				{
					if (m.started || !m.isActiveAndEnabled) continue;
					m.started = true; any = true;
					Messages.Send(m, "Start");
				}
				if (!any) break;
			}
			foreach (MonoBehaviour m in LiveBehaviours()) if (m.started && m.isActiveAndEnabled) Messages.Send(m, "Update");
			Invokes.Run();
			Coroutines.Step(false);
			foreach (MonoBehaviour m in LiveBehaviours()) if (m.started && m.isActiveAndEnabled) Messages.Send(m, "LateUpdate");
			Coroutines.Step(true);
			for (int pass = 0; pass < 10; pass++)
			{
				var due = pendingDestroys.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) break;
				pendingDestroys.RemoveAll(p => p.Value <= Time.time);
				foreach (var p in due) if (p.Key) p.Key.DestroyNow();
			}
			SceneManagement.SceneManager.ProcessPendingLoad();
			Input.EndFrame();
		}

		// Runs frames until the given game time has passed (at least one frame when seconds > 0).
		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-3);
			if (seconds > 0 && frames < 1) frames = 1;
			for (int i = 0; i < frames; i++) RunFrame();
		}

		// For tests: destroys every scene object (DontDestroyOnLoad too), clears pending work and input, time back to 0.
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) if (go) go.DestroyNow();
			roots.Clear();
			pendingDestroys.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			SceneManagement.SceneManager.ResetState();
			Time.ResetTime();
			Input.ResetInput();
		}
	}

	// Activation, destruction and the messages they send.
	static class Lifecycle
	{
		internal static void Wake(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Messages.Send(b, "Awake"); }
			if (!b.destroyed && b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy) { b.enableCalled = true; Messages.Send(b, "OnEnable"); }
		}

		static void Sleep(Behaviour b)
		{
			if (b.enableCalled) { b.enableCalled = false; Messages.Send(b, "OnDisable"); }
			if (b is MonoBehaviour m) Coroutines.StopAll(m);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Activate(go);
			else if (!now && wasActive) Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && go.activeInHierarchy && c.owner == go) Wake(b);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Sleep(b);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		// A component removed from its object: OnDisable, OnDestroy (if it was awake), coroutines and invokes stop.
		internal static void Retire(Behaviour b)
		{
			Sleep(b);
			if (b.awoken) Messages.Send(b, "OnDestroy");
			if (b is MonoBehaviour m) Invokes.Cancel(m, null);
		}

		internal static void DestroyTree(GameObject go)
		{
			if (go.activeInHierarchy) Deactivate(go);
			Teardown(go);
			Transform t = go.transform;
			if (t.parentRef != null) EngineLoop.RemoveRef(t.parentRef.children, t);
			else EngineLoop.RemoveRef(EngineLoop.roots, go);
		}

		static void Teardown(GameObject go)
		{
			if (go.destroyed) return;
			go.destroyed = true;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b)
				{
					if (b.awoken) Messages.Send(b, "OnDestroy");
					if (b is MonoBehaviour m) { Coroutines.StopAll(m); Invokes.Cancel(m, null); }
				}
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children.ToArray()) Teardown(child.gameObject);
		}
	}

	// Unity messages found by reflection: the most derived parameterless method of that name, any access.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name)
		{
			var key = (type, name);
			lock (cache)
			{
				if (cache.TryGetValue(key, out MethodInfo found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				{
					found = t.GetMethod(name, Any, null, Type.EmptyTypes, null);
					if (found != null) break;
				}
				cache[key] = found;
				return found;
			}
		}

		// Calls the message if the component declares it; an exception is logged and the frame goes on.
		internal static void Send(Component target, string name)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(target, null);
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && name == "Start") mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	// Invoke / InvokeRepeating by method name, on game time.
	static class Invokes
	{
		class Entry { public MonoBehaviour owner; public string method; public float next, interval; public bool cancelled; }
		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float delay, float interval)
		{
			entries.Add(new Entry { owner = owner, method = method, next = Time.time + delay, interval = interval });
		}
		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Entry e in entries) if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
			entries.RemoveAll(e => e.cancelled);
		}
		internal static void Clear() { entries.Clear(); }

		internal static void Run()
		{
			foreach (Entry e in entries.ToArray())
			{
				if (e.cancelled || Time.time < e.next) continue;
				if (!e.owner) { e.cancelled = true; continue; }
				if (!e.owner.gameObject.activeInHierarchy) continue;
				if (e.interval >= 0) e.next += Math.Max(e.interval, 1e-4f); else e.cancelled = true;
				MethodInfo m = Messages.Find(e.owner.GetType(), e.method);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
				try { m.Invoke(e.owner, null); }
				catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			}
			entries.RemoveAll(e => e.cancelled);
		}
	}
}
