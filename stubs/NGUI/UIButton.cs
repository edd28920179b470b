// Stands in for NGUI's UIButton: runs its onClick delegates on a click and swaps sprites by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string pressedSprite;
	public string disabledSprite;

	string mNormalSprite;
	bool mEnabled = true;

	UISprite mSprite
	{
		get { return GetComponent<UISprite>(); }
	}

	public string normalSprite
	{
		get { InitSprite(); return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) ApplySprite(value);
		}
	}

	/// <summary>
	/// With no collider at all this stub counts the button as enabled, while NGUI's UIButton
	/// reports false unless a Collider or Collider2D on the object is enabled.
	/// </summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled || !mEnabled) return false;
			Collider c = GetComponent<Collider>();
			if (c != null && !c.enabled) return false;
			Collider2D c2 = GetComponent<Collider2D>();
			if (c2 != null && !c2.enabled) return false;
			return true;
		}
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			Collider2D c2 = GetComponent<Collider2D>();
			if (c2 != null) c2.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	void Awake()
	{
		InitSprite();
	}

	void InitSprite()
	{
		if (mNormalSprite == null)
		{
			UISprite sp = mSprite;
			mNormalSprite = sp != null ? sp.spriteName : "";
		}
	}

	public override void SetState(State state, bool instant)
	{
		InitSprite();
		base.SetState(state, instant);
		switch (state)
		{
			case State.Normal: ApplySprite(mNormalSprite); break;
			case State.Pressed: ApplySprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite); break;
			case State.Disabled: ApplySprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite); break;
		}
	}

	// A press swaps the sprite only when a pressed sprite is given, so a sprite set directly stays.
	protected override void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		mState = isPressed ? State.Pressed : State.Normal;
		if (!string.IsNullOrEmpty(pressedSprite)) ApplySprite(isPressed ? pressedSprite : normalSprite);
	}

	void ApplySprite(string sp)
	{
		UISprite s = mSprite;
		if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
