/*
 * One of the four answer slots: Init shows a character and keeps its info, and Clear blanks it.
 * Clicking a filled slot blanks it and tells the parent BallutePanel to free a slot.
 */
using System;
using UnityEngine;

public class BalluteWordItem : MonoBehaviour
{
	public UILabel lbWord;

	private int index_;

	private BalluteItemInfo info_;

	void Awake()
	{

	}

	public void Init(BalluteItemInfo info)
	{
		info_ = info;
		lbWord.text = info_.Char;
	}

	public BalluteItemInfo GetInfo()
	{
		return info_;
	}

	public void Clear()
	{
		lbWord.text = string.Empty;
	}

	void OnClicked()
	{
		if (string.IsNullOrEmpty(lbWord.text)) {  return; }
		lbWord.text = string.Empty;
		NGUITools.FindInParents<BallutePanel>(gameObject).UnSelectWord(this);
	}

	public void PlayTwinkle()
	{
		lbWord.GetComponent<Animation>().Play("ChangeAni");
	}
}
