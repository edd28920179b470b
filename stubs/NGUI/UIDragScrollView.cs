// Stands in for NGUI's UIDragScrollView: passes presses and drags on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScroll;

	// A property (not a serialized field): when not set it is the scroll view found in the parents.
	public UIScrollView scrollView
	{
		get { if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject); return mScroll; }
		set { mScroll = value; }
	}

	void OnPress(bool pressed)
	{
		if (scrollView && NGUITools.GetActive(this)) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView && NGUITools.GetActive(this)) scrollView.Drag();
	}
}
