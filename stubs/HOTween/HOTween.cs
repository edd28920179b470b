// Stands in for HOTween's HOTween class: creates tweens and advances them every frame on simulated time.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween : MonoBehaviour
	{
		static HOTween instance_;
		static readonly List<ABSTweenComponent> tweens_ = new List<ABSTweenComponent>();

		// On first use (and again, dropping old tweens, after the scene was cleared) makes the "HOTween" object that ticks the tweens.
		static void Init()
		{
			if (instance_ != null) return;
			tweens_.Clear();
			GameObject go = new GameObject("HOTween");
			DontDestroyOnLoad(go);
			instance_ = go.AddComponent<HOTween>();
		}

		internal static void Add(ABSTweenComponent t)
		{
			Init();
			if (!tweens_.Contains(t)) tweens_.Add(t);
		}

		internal static void Remove(ABSTweenComponent t)
		{
			tweens_.Remove(t);
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			Add(t);
			return t;
		}

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		void Update()
		{
			if (instance_ != this) return;
			float dt = Time.deltaTime;
			foreach (ABSTweenComponent t in tweens_.ToArray())
			{
				if (t.Advance(dt)) tweens_.Remove(t);
			}
		}
	}
}
