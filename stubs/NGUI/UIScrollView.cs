// Stands in for NGUI's UIScrollView: moves a clipped panel's content by drags and keeps it inside the clip.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public float momentumAmount = 35f;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	Vector3 mMomentum = Vector3.zero;
	bool mPressed;
	bool mDragStarted;

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Bounds of the content in the panel's space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform, false); } }

	public bool shouldMove
	{
		get
		{
			if (!disableDragIfFits) return true;
			UIPanel p = panel;
			if (p == null) return true;
			Vector4 clip = p.finalClipRegion;
			Vector3 size = bounds.size;
			bool x = movement != Movement.Vertical && size.x > clip.z;
			bool y = movement != Movement.Horizontal && size.y > clip.w;
			return x || y;
		}
	}

	Vector3 Mask(Vector3 v)
	{
		if (movement == Movement.Horizontal) v.y = 0f;
		else if (movement == Movement.Vertical) v.x = 0f;
		v.z = 0f;
		return v;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			p.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}

	// How far the content must move so that it fills the clip (or sits at its top-left when smaller).
	Vector3 ConstrainOffset()
	{
		UIPanel p = panel;
		if (p == null) return Vector3.zero;
		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return Vector3.zero;
		Vector4 clip = p.finalClipRegion;
		float cminX = clip.x - clip.z * 0.5f, cmaxX = clip.x + clip.z * 0.5f;
		float cminY = clip.y - clip.w * 0.5f, cmaxY = clip.y + clip.w * 0.5f;
		Vector3 off = Vector3.zero;
		if (b.size.x <= clip.z) off.x = cminX - b.min.x;
		else if (b.min.x > cminX) off.x = cminX - b.min.x;
		else if (b.max.x < cmaxX) off.x = cmaxX - b.max.x;
		if (b.size.y <= clip.w) off.y = cmaxY - b.max.y;
		else if (b.max.y < cmaxY) off.y = cmaxY - b.max.y;
		else if (b.min.y > cminY) off.y = cminY - b.min.y;
		return Mask(off);
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 off = ConstrainOffset();
		if (off.x * off.x + off.y * off.y <= 0.01f) return false;
		if (instant || dragEffect != DragEffect.MomentumAndSpring)
		{
			MoveRelative(off);
			mMomentum = Vector3.zero;
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition + off, 13f);
		}
		return true;
	}

	// Positions the content: 0 shows its left/top edge, 1 its right/bottom edge (no content: stays).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		// updateScrollbars is ignored in this stub, while NGUI's UIScrollView refreshes its scroll
		// bars when it is true.
		UIPanel p = panel;
		if (p == null) return;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = p.finalClipRegion;
		float cminX = clip.x - clip.z * 0.5f, cmaxX = clip.x + clip.z * 0.5f;
		float cminY = clip.y - clip.w * 0.5f, cmaxY = clip.y + clip.w * 0.5f;
		float left = cminX - b.min.x, right = cmaxX - b.max.x;
		float top = cmaxY - b.max.y, bottom = cminY - b.min.y;
		if (b.size.x <= clip.z) right = left;
		if (b.size.y <= clip.w) bottom = top;
		Vector3 off = new Vector3(left + (right - left) * x, top + (bottom - top) * y, 0f);
		MoveRelative(Mask(off));
		mMomentum = Vector3.zero;
	}

	public void ResetPosition()
	{
		// This stub always shows the top-left edge, while NGUI's ResetPosition starts from the
		// corner given by the scroll view's contentPivot.
		SetDragAmount(0f, 0f, false);
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		if (pressed)
		{
			mMomentum = Vector3.zero;
			mDragStarted = false;
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			return;
		}
		if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds(false);
		if (mDragStarted)
		{
			mDragStarted = false;
			if (onDragFinished != null) onDragFinished();
		}
	}

	// Moves the content by the current touch's delta along the allowed axes.
	public void Drag()
	{
		if (!enabled || !gameObject.activeInHierarchy || !shouldMove) return;
		// The touch delta is used directly, in the panel's units, while NGUI's scroll view
		// projects the touch position onto the panel's plane and moves by the change in that
		// point.
		Vector2 d = UICamera.currentTouch != null ? UICamera.currentTouch.delta : Vector2.zero;
		Vector3 off = Mask(new Vector3(d.x, d.y, 0f));
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		MoveRelative(off);
		mMomentum = mMomentum * 0.5f + off * (momentumAmount * 0.01f);
		if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
	}

	// After release the content keeps gliding with its momentum, which dies away.
	void LateUpdate()
	{
		if (mPressed) return;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null && sp.enabled) return;
		float dt = Time.deltaTime;
		if (mMomentum.x * mMomentum.x + mMomentum.y * mMomentum.y < 0.0001f)
		{
			mMomentum = Vector3.zero;
			return;
		}
		MoveRelative(mMomentum * (dt * 9f));
		mMomentum = mMomentum * (float)System.Math.Exp(-9.0 * dt);
		if (restrictWithinPanel) RestrictWithinBounds(dragEffect != DragEffect.MomentumAndSpring);
	}
}
