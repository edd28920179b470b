// Stands in for the engine's Instantiate: deep copy of an object tree with references into the tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return CloneLive(g);
			if (original is Component c)
			{
				GameObject copy = CloneLive(c.gameObject_);
				return copy.components_[c.gameObject_.components_.IndexOf(c)];
			}
			Object o = original.CloneObject();
			o.name = original.name + "(Clone)";
			return o;
		}

		static GameObject CloneLive(GameObject src)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(src, null, map, made);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component sc && !(sc is Transform))
				{
					CopyFields(sc, kv.Value, map, 0);
					if (sc is Behaviour sb) ((Behaviour)kv.Value).enabled_ = sb.enabled_;
				}
			root.name = src.name + "(Clone)";
			foreach (GameObject g in made) g.asset_ = false;
			Engine.roots_.Add(root);
			if (root.activeInHierarchy) Engine.Activate(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject dst = new GameObject(src.name, true);
			made.Add(dst);
			dst.activeSelf_ = src.activeSelf_; dst.tag = src.tag; dst.layer = src.layer; dst.hideFlags = src.hideFlags;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition; dt.localEulerAngles = st.localEulerAngles; dt.localScale = st.localScale;
			if (parent != null) { dt.parent_ = parent; parent.children_.Add(dt); }
			map[src] = dst; map[st] = dt;
			foreach (Component c in src.components_)
			{
				if (c is Transform || c.destroyed_) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject_ = dst;
				dst.components_.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.children_) CopyTree(ch.gameObject_, dt, map, made);
			return dst;
		}

		static bool Stop(Type t) { return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object); }

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); !Stop(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied here, private ones included, unless it is
					// [NonSerialized] or readonly, and so are fields typed object; Unity's
					// Instantiate copies only public and [SerializeField] fields of serialisable
					// types, so the other fields start at their defaults there.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v;
					if (Copy(f.GetValue(src), map, depth, false, out v)) f.SetValue(dst, v);
				}
		}

		// Plain data classes are copied by value, as the engine's serialiser does: [Serializable] ones,
		// and (so that e.g. a button's delegate list follows its clone) any plain class held in a list or array.
		static bool IsData(Type t, bool inList)
		{
			return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && (inList || t.IsSerializable)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System")) && !typeof(IEnumerable).IsAssignableFrom(t);
		}
		static bool Copyable(Type t, bool inList)
		{
			if (t.IsValueType || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t) || IsData(t, inList)) return true;
			if (t.IsArray) return Copyable(t.GetElementType(), true);
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0], true);
		}

		static bool Copy(object v, Dictionary<object, object> map, int depth, bool inList, out object result)
		{
			result = v;
			if (v == null) return true;
			if (v is Object o) { object m; if (map.TryGetValue(o, out m)) result = m; return true; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return true;
			if (!Copyable(t, inList) || depth > 8) return false;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; ++i) { object e; if (Copy(a.GetValue(i), map, depth + 1, true, out e)) na.SetValue(e, i); }
				result = na;
				return true;
			}
			if (v is IList l)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object x in l) { object e; if (!Copy(x, map, depth + 1, true, out e)) e = x; nl.Add(e); }
				result = nl;
				return true;
			}
			object copy;
			if (map.TryGetValue(v, out copy)) { result = copy; return true; }
			copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			CopyFields(v, copy, map, depth + 1);
			result = copy;
			return true;
		}
	}
}
