// Stands in for NGUI's UILabel: keeps its text and style (nothing is drawn).
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; Resize(); } }

	// Clamped to the width: the part of the text that fits.
	public string processedText
	{
		get
		{
			if (mOverflow != Overflow.ClampContent) return mText;
			int i = 0;
			for (int w = 0; i < mText.Length && (w += CharWidth(mText[i])) <= mWidth; ++i) { }
			return mText.Substring(0, i);
		}
	}

	// A wide (CJK) character is fontSize wide, any other half of it.
	int CharWidth(char c) { return c >= '\u2E80' ? mFontSize : (mFontSize + 1) / 2; }

	// ResizeFreely: the width follows the text.
	void Resize()
	{
		if (mOverflow != Overflow.ResizeFreely) return;
		int w = 0;
		foreach (char c in mText) w += CharWidth(c);
		width = w;
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }

	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Resize(); } }

	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
}
