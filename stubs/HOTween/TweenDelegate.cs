// Stands in for HOTween's TweenDelegate, TweenEvent and EaseType: completion callbacks, their data, eases.
namespace Holoville.HOTween
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}

	public class TweenEvent
	{
		readonly IHOTweenComponent tween_;
		readonly object[] parms_;

		internal TweenEvent(IHOTweenComponent tween, object[] parms)
		{
			tween_ = tween;
			parms_ = parms;
		}

		public IHOTweenComponent tween { get { return tween_; } }

		public object[] parms { get { return parms_; } }
	}

	/// <summary>
	/// HOTween's EaseType also has elastic, bounce and other eases missing here.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseInSine, EaseOutSine, EaseInOutSine,
		EaseInQuad, EaseOutQuad, EaseInOutQuad,
		EaseInCubic, EaseOutCubic, EaseInOutCubic
	}
}
