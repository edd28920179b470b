// Stands in for the engine's coroutine scheduler and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is fixed at true here, so yielding an AsyncOperation or polling it never waits;
		/// in Unity it stays false until the operation has finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		[NonSerialized] internal MonoBehaviour owner_;
		internal IEnumerator routine_;
		internal string methodName_;
		internal bool done_;
		object wait_;
		int frame_;
		double until_;
		Coroutine child_;

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner_ = mb, routine_ = routine, methodName_ = methodName };
			if (routine == null) { c.done_ = true; return c; }
			if (!mb || mb.gameObject_ == null || !mb.gameObject_.alive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive");
				c.done_ = true;
				return c;
			}
			mb.coroutines_.Add(c);
			Engine.coroutines_.Add(c);
			c.Step();
			return c;
		}

		internal void Stop()
		{
			if (done_) return;
			done_ = true;
			owner_.coroutines_.Remove(this);
			if (child_ != null) child_.Stop();
		}

		void Step()
		{
			child_ = null;
			bool more;
			try { more = routine_.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (done_) return;
			if (!more) { Stop(); return; }
			object y = routine_.Current;
			wait_ = y;
			frame_ = Engine.frameCount_;
			if (y is IEnumerator ie) wait_ = child_ = Start(owner_, ie, null);
			else if (y is WaitForSeconds w) until_ = Engine.time_ + w.seconds_;
			else if (y is WaitForEndOfFrame && (!Engine.inFrame_ || Engine.endOfFrame_)) frame_ = Engine.frameCount_ + 1;
		}

		bool Ready(bool endOfFrame)
		{
			object y = wait_;
			if (y is WaitForEndOfFrame) return endOfFrame && Engine.frameCount_ >= frame_;
			if (endOfFrame || Engine.frameCount_ <= frame_) return false;
			if (y is WaitForSeconds) return Engine.time_ + 1e-6 >= until_;
			if (y is Coroutine c) return c.done_;
			if (y is WWW www) return www.isDone;
			return true;
		}

		internal static void RunAll(bool endOfFrame)
		{
			foreach (Coroutine c in Engine.coroutines_.ToArray())
			{
				if (c.done_) continue;
				if (!c.owner_ || !c.owner_.gameObject_.alive) { c.Stop(); continue; }
				if (c.child_ != null && c.child_ == c.wait_ && !c.child_.done_) continue;
				if (c.Ready(endOfFrame)) c.Step();
			}
		}
	}
}
