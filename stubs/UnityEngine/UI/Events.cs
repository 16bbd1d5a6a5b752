// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) of the Unity engine (not available here): listeners are
// kept in a list and Invoke calls them in order, as Unity's runtime (non-persistent) listeners are called.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() { listeners.Clear(); }

		// Persistent listeners are the ones wired in the editor; there is no editor here.
		public int GetPersistentEventCount() { return 0; }

		protected void AddDelegate(Delegate d) { if (d != null) listeners.Add(d); }

		protected void RemoveDelegate(Delegate d) { listeners.Remove(d); }

		// A snapshot, so listeners may add or remove listeners while the event runs (Unity behaves the same).
		protected Delegate[] Snapshot() { return listeners.ToArray(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }
		public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	// Abstract in Unity; concrete here so it can also be used directly.
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
	}
}
