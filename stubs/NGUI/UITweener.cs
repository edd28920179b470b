// Stands in for NGUI's UITweener: the base of tweens that run while enabled, over simulated time.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mDirection = 1f;
	float mDelayLeft = -1f;

	float amountPerDelta { get { return duration > 0f ? mDirection / duration : mDirection * 1000f; } }

	void Update()
	{
		// This stub uses scaled time, so Time.timeScale slows or stops the tween, while NGUI's
		// UITweener ignores the time scale by default.
		float dt = Time.deltaTime;
		if (mDelayLeft < 0f) mDelayLeft = delay;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += amountPerDelta * dt;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp(mFactor, 0f, 1f);
			OnUpdate(mFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = prev;
		}
		else OnUpdate(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp(factor, 0f, 1f), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.delay = 0f;
		comp.duration = duration;
		comp.mDirection = 1f;
		comp.mFactor = 0f;
		comp.mDelayLeft = -1f;
		comp.enabled = true;
		return comp;
	}
}
