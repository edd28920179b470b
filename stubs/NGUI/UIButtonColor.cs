// Stands in for NGUI's UIButtonColor: a button's visual state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
