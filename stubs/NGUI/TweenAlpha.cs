// Stands in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect Target { get { return GetComponent<UIRect>(); } }

	public float value
	{
		get { UIRect r = Target; return r != null ? r.alpha : 1f; }
		set { UIRect r = Target; if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
