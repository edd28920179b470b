// Stands in for NGUI's UIPanel: depth, alpha and the clipping rectangle of a group of widgets.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	// Centre (x, y) and size (z, w) of the clipping rectangle in the panel's space.
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	// The visible rectangle: the clip region moved by clipOffset (the whole screen when not clipping).
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
				return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public float width { get { return finalClipRegion.z; } }

	public float height { get { return finalClipRegion.w; } }

	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x, y, Mathf.Max(2f, width), Mathf.Max(2f, height));
	}

	public UIDrawCall FindDrawCall(UIWidget w)
	{
		return w != null ? w.drawCall : null;
	}
}
