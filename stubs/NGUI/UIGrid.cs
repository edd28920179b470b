// Stands in for NGUI's UIGrid: lays its active children out in fixed-size cells, sorted by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = true;
	public bool hideInactive = true;

	bool mReposition;
	bool mStarted;

	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void OnEnable()
	{
		if (mStarted) mReposition = true;
	}

	void Update()
	{
		if (mReposition) Reposition();
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		if (sorted) list = list.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		return list;
	}

	public void Reposition()
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform c in GetChildList())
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
