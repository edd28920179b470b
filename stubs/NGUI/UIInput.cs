// Stands in for NGUI's UIInput: a text field whose value shows on its label; OnSubmit runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (mValue == v) { UpdateLabel(); return; }
			mValue = v;
			UpdateLabel();
			UIInput prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	void Awake()
	{
		if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}

	void OnSubmit()
	{
		if (!enabled) return;
		UIInput prev = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		// Runs when an OnSubmit message reaches this object and it is enabled, whereas NGUI's
		// UIInput submits from its own Enter-key handling.
		current = prev;
	}
}
