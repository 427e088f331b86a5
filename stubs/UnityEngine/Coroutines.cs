// Stand-in for the Unity engine (UnityEngine.dll): coroutines and what they can wait on. A coroutine
// runs to its first yield at once, then resumes once a frame (after Update) when its wait is over.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// Done at once (nothing loads in the background): a coroutine waiting on it goes on next frame.
	public class AsyncOperation : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		Coroutine waiter;      // the coroutine that yielded this one: it goes on as soon as this ends
		object waitFor;
		double resumeAt;
		int steppedFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; this.routine = routine; this.methodName = methodName;
		}

		/// Runs the routine to its next yield and notes what it waits for.
		internal void Advance()
		{
			steppedFrame = Engine.frame;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (!more || owner.destroyed)
			{
				done = true;
				if (more || waiter == null || waiter.done) return;
				var w = waiter; waiter = null;
				if (!w.owner.destroyed) w.Advance();
				return;
			}
			object y = routine.Current;
			waitFor = null;
			resumeAt = 0;
			if (y is IEnumerator nested) y = owner.StartCoroutine(nested);
			if (y is Coroutine c && !c.done) c.waiter = this;
			switch (y)
			{
				case WaitForSeconds w: resumeAt = Engine.now + w.seconds; break;
				case Coroutine _: case WWW _: waitFor = y; break;
			}
		}

		internal void Tick()
		{
			if (done) return;
			if (owner.destroyed) { done = true; return; }
			if (Engine.frame <= steppedFrame || Engine.now < resumeAt - 1e-6) return;
			bool ready = waitFor switch
			{
				Coroutine c => c.done,
				WWW w => w.isDone,
				_ => true,
			};
			if (ready) Advance();
		}
	}
}
