// Stand-in for Unity's coroutine machinery (Unity engine is not available here): Coroutine, YieldInstruction,
// WaitForSeconds (game time), WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation; stepped once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		// Marks the operation finished (progress 1).
		internal void Complete() { isDone = true; progress = 1f; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator routine;
		internal object waitingFor;
		internal float resumeAt;
		internal bool done;
		internal int lastStepFrame = -1;
		internal Coroutine() { }
	}

	static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			running.Add(co);
			Advance(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			foreach (Coroutine c in running)
				if (c.owner == (object)owner && (c == (object)co || (routine != null && c.routine == routine))) c.done = true;
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running) if (ReferenceEquals(c.owner, owner)) c.done = true;
		}
		internal static void Clear() { foreach (Coroutine c in running) c.done = true; running.Clear(); }

		// Runs the coroutine until its next yield; nested enumerators run inside it until they finish.
		static void Advance(Coroutine co)
		{
			co.lastStepFrame = Time.frameCount;
			co.waitingFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { co.done = true; Debug.LogException(e); return; }
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; co.waitingFor = w; return; }
				if (y is CustomYieldInstruction || y is Coroutine || y is AsyncOperation || y is WaitForEndOfFrame) { co.waitingFor = y; return; }
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				return; // null or anything else: next frame
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.lastStepFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine other) return other.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction cy)
			{
				try { return !cy.keepWaiting; }
				catch (Exception e) { co.done = true; Debug.LogException(e); return false; }
			}
			return true;
		}

		// One pass over the running coroutines (the frame's main pass, or the end-of-frame pass).
		internal static void Step(bool endOfFrame)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co, endOfFrame)) Advance(co);
			}
			running.RemoveAll(c => c.done);
		}
	}
}
