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

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public string processedText { get { return mText; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }

	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }

	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
}
