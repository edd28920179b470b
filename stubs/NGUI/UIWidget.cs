// Stands in for NGUI's UIWidget: a rectangle with colour, alpha, size, depth and pivot (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Pivot mPivot = Pivot.Center;

	// No draw calls are made here, so this stays null (a property, so views don't wire it).
	public UIDrawCall drawCall { get; set; }
	public bool autoResizeBoxCollider = false;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; ResizeCollider(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value < 2 ? 2 : value; ResizeCollider(); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	// Offset of the pivot inside the rectangle: (0,0) is bottom-left, (1,1) top-right.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	// The rectangle's corners in the widget's own space.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public virtual void MakePixelPerfect() { }

	void ResizeCollider()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = (c[0] + c[2]) * 0.5f;
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}
