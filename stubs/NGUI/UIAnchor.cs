// Stands in for NGUI's UIAnchor: places its object at a side of a container widget (or of the screen).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	// The widget anchored to: the parent's widget when there is one, else the screen (centred on the root).
	UIWidget Container
	{
		get { return transform.parent != null ? transform.parent.GetComponent<UIWidget>() : null; }
	}

	void Update()
	{
		UIWidget w = Container;
		float cx, cy, width, height;
		if (w != null)
		{
			Vector3[] c = w.localCorners;
			cx = (c[0].x + c[2].x) * 0.5f; cy = (c[0].y + c[2].y) * 0.5f;
			width = w.width; height = w.height;
		}
		else
		{
			cx = 0f; cy = 0f;
			width = Screen.width; height = Screen.height;
			Transform p = transform.parent;
			for (; p != null; p = p.parent) { cx -= p.localPosition.x; cy -= p.localPosition.y; }
		}
		float sx = 0f, sy = 0f;
		switch (side)
		{
			case Side.BottomLeft: sx = -0.5f; sy = -0.5f; break;
			case Side.Left: sx = -0.5f; break;
			case Side.TopLeft: sx = -0.5f; sy = 0.5f; break;
			case Side.Top: sy = 0.5f; break;
			case Side.TopRight: sx = 0.5f; sy = 0.5f; break;
			case Side.Right: sx = 0.5f; break;
			case Side.BottomRight: sx = 0.5f; sy = -0.5f; break;
			case Side.Bottom: sy = -0.5f; break;
		}
		float x = cx + sx * width + relativeOffset.x * width + pixelOffset.x;
		float y = cy + sy * height + relativeOffset.y * height + pixelOffset.y;
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
		if (runOnlyOnce) enabled = false;
	}
}
