// Stands in for NGUI's UIProgressBar: a value from 0 to 1 that fills its foreground sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp(value, 0f, 1f);
			if (mValue == v) return;
			mValue = v;
			foreach (UIBasicSprite fg in GetComponentsInChildren<UIBasicSprite>(true))
				if (fg.type == UIBasicSprite.Type.Filled) fg.fillAmount = v;
			UIProgressBar prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}
