// Stands in for NGUI's UITable: lays its active children out in rows and columns sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UILayout
{
	public enum Direction { Down, Up }

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;

	// Each cell is as wide as its column's widest child and as tall as its row's tallest, plus padding
	// on every side; each child's widgets are placed at the top-left of its cell. Rows go down from the
	// table's origin, or up from it (each child at the bottom-left of its cell).
	protected override void Arrange(List<Transform> children)
	{
		int n = children.Count;
		if (n == 0) return;
		// columns 0 means no limit: one row.
		int cols = columns > 0 ? columns : n;
		int rows = (n + cols - 1) / cols;
		Bounds[] bounds = new Bounds[n];
		float[] colW = new float[cols];
		float[] rowH = new float[rows];
		for (int i = 0; i < n; ++i)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i], !hideInactive);
			int c = i % cols, r = i / cols;
			colW[c] = Mathf.Max(colW[c], bounds[i].size.x);
			rowH[r] = Mathf.Max(rowH[r], bounds[i].size.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols; ++c)
			{
				int i = r * cols + c;
				if (i >= n) break;
				Bounds b = bounds[i];
				Transform t = children[i];
				t.localPosition = new Vector3(x + padding.x - b.min.x, direction == Direction.Up ? y + padding.y - b.min.y : -(y + padding.y) - b.max.y, t.localPosition.z);
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
	}
}
