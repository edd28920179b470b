// Stands in for NGUI's UIGrid: lays its active children out in fixed-size cells, sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UILayout
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected override void Arrange(List<Transform> children)
	{
		int x = 0, y = 0;
		foreach (Transform c in children)
		{
			float z = c.localPosition.z;
			c.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}

	public void ConstrainWithinPanel()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.RestrictWithinBounds(true);
	}
}
