// Stands in for the engine's Transform: the hierarchy, with positions and angles as plain sums over parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal List<Transform> children_ = new List<Transform>();
		[NonSerialized] Vector3 localPosition_, localEuler_, localScale_ = Vector3.one;

		public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }
		public Vector3 position
		{
			get { return parent_ == null ? localPosition_ : parent_.position + localPosition_; }
			set { localPosition_ = parent_ == null ? value : value - parent_.position; }
		}
		public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }
		public Vector3 localEulerAngles { get { return localEuler_; } set { localEuler_ = value; } }
		public Vector3 eulerAngles
		{
			get { return parent_ == null ? localEuler_ : parent_.eulerAngles + localEuler_; }
			set { localEuler_ = parent_ == null ? value : value - parent_.eulerAngles; }
		}

		/// <summary>
		/// Ignores rotation and scale, unlike Unity; TransformPoint likewise only adds the
		/// position.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
		public Vector3 TransformPoint(Vector3 p) { return p + position; }
		public void Translate(Vector3 v) { position += v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Transform parent { get { return parent_; } set { SetParent(value); } }
		/// <summary>
		/// Unity's one-argument SetParent keeps the world position; here the local values are kept
		/// instead.
		/// </summary>
		public void SetParent(Transform p) { SetParent(p, false); }
		// Local values are kept whatever worldPositionStays says (positions are plain sums here).
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parent_ || destroyed_ || gameObject_.destroyed_) return;
			for (Transform t = p; t != null; t = t.parent_) if (t == this) return;
			GameObject go = gameObject_;
			bool was = go.alive;
			if (parent_ != null) parent_.children_.Remove(this);
			else Engine.roots_.Remove(go);
			parent_ = p;
			if (p != null) p.children_.Add(this);
			else if (!go.asset_) Engine.roots_.Add(go);
			bool now = go.alive;
			if (!was && now) Engine.Activate(go);
			else if (was && !now) Engine.Deactivate(go);
		}

		public int childCount { get { return children_.Count; } }
		public Transform GetChild(int index) { return children_[index]; }

		// Finds by name or "a/b" path among the children (inactive ones too).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform hit = null;
				foreach (Transform c in t.children_) if (c.gameObject_.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children_).GetEnumerator(); }
	}
}
