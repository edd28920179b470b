// Stands in for HOTween's Tweener: sets named fields or properties of a target over time, by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		class Plug
		{
			public string name;
			public object endValue;
			public bool isRelative;
			public PropertyInfo prop;
			public FieldInfo field;
			public Type type;
			public object from;
			public object to;
		}

		readonly object target_;
		readonly EaseType ease_;
		readonly List<Plug> plugs_ = new List<Plug>();
		bool started_;

		internal Tweener(object target, float duration, TweenParms parms) : base(parms, false)
		{
			target_ = target;
			duration_ = Math.Max(0f, duration);
			ease_ = parms != null ? parms.easeType : EaseType.EaseOutQuad;
			if (parms == null) return;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (TweenParms.PropData pd in parms.props)
			{
				Plug p = new Plug { name = pd.name, endValue = pd.value, isRelative = pd.isRelative };
				string member = pd.name;
				// A rotation given as a Vector3 is euler angles.
				if (target is Transform && pd.value is Vector3)
				{
					if (member == "localRotation") member = "localEulerAngles";
					else if (member == "rotation") member = "eulerAngles";
				}
				Type t = target.GetType();
				p.prop = t.GetProperty(member, flags);
				if (p.prop == null) p.field = t.GetField(member, flags);
				p.type = p.prop != null ? p.prop.PropertyType : p.field != null ? p.field.FieldType : null;
				if (p.type == null) Debug.LogError("HOTween: " + t.Name + " has no property " + pd.name);
				else plugs_.Add(p);
			}
		}

		public object target { get { return target_; } }

		object Get(Plug p) { return p.prop != null ? p.prop.GetValue(target_, null) : p.field.GetValue(target_); }

		void Set(Plug p, object v)
		{
			if (p.prop != null) p.prop.SetValue(target_, v, null);
			else p.field.SetValue(target_, v);
		}

		protected override bool Apply(float t)
		{
			UnityEngine.Object uo = target_ as UnityEngine.Object;
			if (target_ == null || !ReferenceEquals(uo, null) && uo == null) return false;
			if (!started_)
			{
				started_ = true;
				foreach (Plug p in plugs_)
				{
					p.from = Get(p);
					object end = Convert(p.endValue, p.type);
					p.to = p.isRelative ? Add(p.from, end) : end;
				}
			}
			float k = duration_ > 0f ? Ease(ease_, Math.Min(1f, t / duration_)) : 1f;
			foreach (Plug p in plugs_) Set(p, Lerp(p.from, p.to, k));
			return true;
		}

		static object Convert(object v, Type type)
		{
			if (v == null || type.IsInstanceOfType(v)) return v;
			if (type == typeof(Vector3) && v is Vector2) return (Vector3)(Vector2)v;
			if (type == typeof(Vector2) && v is Vector3) return (Vector2)(Vector3)v;
			return System.Convert.ChangeType(v, type);
		}

		static object Add(object a, object b)
		{
			if (a is float) return (float)a + (float)b;
			if (a is int) return (int)a + (int)b;
			if (a is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Vector4) { Vector4 x = (Vector4)a, y = (Vector4)b; return new Vector4(x.x + y.x, x.y + y.y, x.z + y.z, x.w + y.w); }
			if (a is Color) { Color x = (Color)a, y = (Color)b; return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
			return b;
		}

		static float L(float a, float b, float k) { return a + (b - a) * k; }

		static object Lerp(object a, object b, float k)
		{
			if (a is float) return L((float)a, (float)b, k);
			if (a is int) return (int)Math.Round(L((int)a, (int)b, k));
			if (a is Vector2) { Vector2 x = (Vector2)a, y = (Vector2)b; return new Vector2(L(x.x, y.x, k), L(x.y, y.y, k)); }
			if (a is Vector3) { Vector3 x = (Vector3)a, y = (Vector3)b; return new Vector3(L(x.x, y.x, k), L(x.y, y.y, k), L(x.z, y.z, k)); }
			if (a is Vector4) { Vector4 x = (Vector4)a, y = (Vector4)b; return new Vector4(L(x.x, y.x, k), L(x.y, y.y, k), L(x.z, y.z, k), L(x.w, y.w, k)); }
			if (a is Color) { Color x = (Color)a, y = (Color)b; return new Color(L(x.r, y.r, k), L(x.g, y.g, k), L(x.b, y.b, k), L(x.a, y.a, k)); }
			// Other types, such as Quaternion, Rect or string, stay at the start value and then
			// jump to the end value when the tween finishes; HOTween interpolates them with its
			// own plug-ins.
			return k >= 1f ? b : a;
		}

		static float Ease(EaseType e, float t)
		{
			switch (e)
			{
				case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseInOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return t * (2f - t);
				case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: { float u = 1f - t; return 1f - u * u * u; }
				case EaseType.EaseInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				default: return t;
			}
		}
	}
}
