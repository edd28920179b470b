// Stands in for HOTween's IHOTweenComponent/ABSTweenComponent(Parms): play state, time and completion of tweens.
using System;

namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
		float duration { get; }
		bool isPaused { get; }
		bool isComplete { get; }
		void Play();
		void Pause();
		void Kill();
	}

	public abstract class ABSTweenComponentParms
	{
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		protected float duration_;
		protected float elapsed_;
		bool paused_;
		bool killed_;
		bool complete_;
		internal bool inSequence;
		TweenDelegate.TweenCallback onComplete_;
		TweenDelegate.TweenCallbackWParms onCompleteWParms_;
		object[] onCompleteParms_;

		protected ABSTweenComponent(ABSTweenComponentParms parms, bool paused)
		{
			paused_ = paused;
			if (parms != null)
			{
				onComplete_ = parms.onComplete;
				onCompleteWParms_ = parms.onCompleteWParms;
				onCompleteParms_ = parms.onCompleteParms;
			}
		}

		public float duration { get { return duration_; } }

		public float elapsed { get { return elapsed_; } }

		public bool isPaused { get { return paused_; } }

		public bool isComplete { get { return complete_; } }

		internal bool isKilled { get { return killed_; } }

		public void Play() { paused_ = false; }

		public void Pause() { paused_ = true; }

		public void Kill()
		{
			killed_ = true;
			HOTween.Remove(this);
		}

		// Advances by dt seconds; true once the tween is complete or killed.
		internal bool Advance(float dt)
		{
			if (killed_ || complete_) return true;
			if (paused_) return false;
			return GoTo(elapsed_ + dt);
		}

		// Shows the state at time t; completes (once) when t reaches the duration.
		internal bool GoTo(float t)
		{
			if (killed_ || complete_) return true;
			elapsed_ = Math.Min(t, duration_);
			if (!Apply(elapsed_)) { killed_ = true; return true; }
			if (t < duration_) return false;
			complete_ = true;
			if (onComplete_ != null) onComplete_();
			if (onCompleteWParms_ != null) onCompleteWParms_(new TweenEvent(this, onCompleteParms_));
			return true;
		}

		// Sets the tweened values for time t; false when the target is gone.
		protected abstract bool Apply(float t);
	}
}
