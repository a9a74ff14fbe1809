// Stand-in for the Unity engine (UnityEngine): coroutines and the things they yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of what a coroutine yields.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine once that many seconds of game time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly string methodName;
		internal bool done;
		private object waitingFor;
		private float resumeAt;
		private int lastStepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
			owner.coroutines.Remove(this);
		}

		/// <summary>Called once a frame: goes on when what it waits for is over.</summary>
		internal void Resume()
		{
			if (done)
			{
				return;
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Stop();
				return;
			}
			if (lastStepFrame == Time.frameCount || !Ready())
			{
				return;
			}
			Step();
		}

		private bool Ready()
		{
			object w = waitingFor;
			if (w == null)
			{
				return true;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= resumeAt;
			}
			if (w is Coroutine other)
			{
				return other.done;
			}
			if (w is AsyncOperation operation)
			{
				return operation.isDone;
			}
			if (w is WWW request)
			{
				return request.isDone;
			}
			return true;
		}

		/// <summary>Runs the routine (and the routines it nests) up to its next yield.</summary>
		internal void Step()
		{
			lastStepFrame = Time.frameCount;
			waitingFor = null;
			while (stack.Count > 0 && !done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message + " (in coroutine of " + owner.GetType().Name + ")\n" + e.StackTrace);
					Stop();
					return;
				}
				if (done)
				{
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = yielded;
				if (yielded is WaitForSeconds wait)
				{
					resumeAt = Time.time + wait.seconds;
				}
				return;
			}
			if (!done)
			{
				done = true;
				owner.coroutines.Remove(this);
			}
		}
	}

	/// <summary>A level load in progress; done once the level is loaded.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
