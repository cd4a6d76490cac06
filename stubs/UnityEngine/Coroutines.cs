// Stand-in for Unity's coroutines, Invoke and yield instructions, written for this project; not
// Unity's code. A coroutine runs at once up to its first yield, then resumes in the phase its yield
// asks for: null (next frame), WaitForSeconds (scaled time), WaitForEndOfFrame, WaitForFixedUpdate,
// a nested IEnumerator or Coroutine (when it ends) or an AsyncOperation (when it is done).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone is kept here. Unity's AsyncOperation also reports progress and has
		/// allowSceneActivation and a completed event.
		/// </summary>
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutines.Phase phase;
		internal float resumeAt;
		internal object waitingFor;
		internal bool done;
		internal int frameQueued;
		internal bool queuedAtEndOfFrame;
	}

	internal static class Coroutines
	{
		internal enum Phase { Update, FixedUpdate, EndOfFrame }

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			Coroutine c = new Coroutine { owner = owner, methodName = methodName, root = routine };
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				c.waitingFor = null;
				c.frameQueued = Time.frameCount;
				// Waiting coroutines resume in the order they yielded.
				running.Remove(c);
				running.Add(c);
				c.queuedAtEndOfFrame = Time.inEndOfFrame;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds w)
				{
					c.phase = Phase.Update;
					c.resumeAt = Time.time + w.seconds;
				}
				else if (y is WaitForEndOfFrame)
					c.phase = Phase.EndOfFrame;
				else if (y is WaitForFixedUpdate)
					c.phase = Phase.FixedUpdate;
				else
				{
					c.phase = Phase.Update;
					c.resumeAt = float.NegativeInfinity;
					if (y is Coroutine || y is AsyncOperation)
						c.waitingFor = y;
				}
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			if (c.done || c.phase != phase)
				return false;
			if (phase == Phase.Update && c.frameQueued == Time.frameCount)
				return false;
			if (phase == Phase.EndOfFrame && c.frameQueued == Time.frameCount && c.queuedAtEndOfFrame)
				return false;
			if (c.waitingFor is Coroutine other && !other.done)
				return false;
			if (c.waitingFor is AsyncOperation op && !op.isDone)
				return false;
			return phase != Phase.Update || Time.time >= c.resumeAt;
		}

		internal static void Resume(Phase phase)
		{
			Time.inEndOfFrame = phase == Phase.EndOfFrame;
			foreach (Coroutine c in running.ToArray())
				if (Ready(c, phase) && c.owner != null && !c.owner.destroyed)
					Step(c);
			Time.inEndOfFrame = false;
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
				if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName))
					Finish(c);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in running.ToArray())
				if (ReferenceEquals(c.owner, owner) && ReferenceEquals(c.root, routine))
					Finish(c);
		}

		internal static void Clear()
		{
			running.Clear();
		}
	}

	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
		{
			entries.Add(new Entry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return entries.Any(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}

		internal static void Run()
		{
			foreach (Entry e in entries.ToArray())
			{
				if (!entries.Contains(e) || e.time > Time.time)
					continue;
				if (e.owner.destroyed)
				{
					entries.Remove(e);
					continue;
				}
				if (!e.owner.gameObject.activeInHierarchy)
					continue;
				if (e.repeat > 0f)
					e.time += e.repeat;
				else
					entries.Remove(e);
				if (!Messages.Call(e.owner, e.method))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		internal static void Clear()
		{
			entries.Clear();
		}
	}
}
