// Stands in for what NGUI's UIGrid and UITable share: they lay their active children out, sorted by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UILayout : UIWidgetContainer
{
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

	void LateUpdate()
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
		// Names are sorted ordinally, so "Z" comes before "a"; NGUI uses string.Compare, which is
		// culture-aware and puts "a" first.
		if (sorted) list = list.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		return list;
	}

	public void Reposition()
	{
		mReposition = false;
		Arrange(GetChildList());
	}

	protected abstract void Arrange(List<Transform> children);
}
