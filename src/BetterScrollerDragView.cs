/*
 * Drops drags with a negative angle while BLimitTop is set, and otherwise forwards them to the
 * scroll view if this component is active.
 */
using UnityEngine;

/*
 * 需求：滑动方向相反时无法滑动
 * **/
public class BetterScrollerDragView : UIDragScrollView {

	bool bLimitTop_;

	public bool BLimitTop
	{
		get
		{
			return bLimitTop_;
		}
		set
		{
			bLimitTop_ = value;
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (bLimitTop_)
		{
			// 拖动方向角度
			if (MyMathf.GetAngle(delta) < 0f)
			{
				return;
			}
		}

		if (scrollView && NGUITools.GetActive(this))
		{
			scrollView.Drag();
		}
	}
}
