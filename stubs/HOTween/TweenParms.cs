// Stands in for HOTween's TweenParms and SequenceParms: what a tween changes, its ease and its callbacks.
using System.Collections.Generic;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only props, ease and completion callbacks exist here; HOTween's TweenParms also has Delay,
	/// Loops, OnStart and OnUpdate.
	/// </summary>
	public class TweenParms : ABSTweenComponentParms
	{
		internal class PropData
		{
			public string name;
			public object value;
			public bool isRelative;
		}

		internal readonly List<PropData> props = new List<PropData>();
		internal EaseType easeType = EaseType.EaseOutQuad;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropData { name = p_propName, value = p_endVal, isRelative = p_isRelative });
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onCompleteWParms = p_function;
			onCompleteParms = p_funcParms;
			return this;
		}
	}

	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}
	}
}
