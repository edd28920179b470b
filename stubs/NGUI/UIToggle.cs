// Stands in for NGUI's UIToggle: an on/off (or tab group) switch flipped by a click.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; return; }
			Set(value);
		}
	}

	void Start()
	{
		mStarted = true;
		mValue = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && mValue) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (mValue == state) return;
		mValue = state;
		if (state && group != 0 && transform.parent != null)
		{
			// Only toggles under the same parent are switched off, while NGUI's UIToggle switches
			// off its group's other toggles wherever they are.
			foreach (UIToggle t in transform.parent.GetComponentsInChildren<UIToggle>(true))
				if (t != this && t.group == group && t.mStarted && t.mValue) t.Set(false);
		}
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}
