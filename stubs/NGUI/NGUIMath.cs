// Stands in for NGUI's NGUIMath: the bounds of the widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	// Bounds of the widgets under content, in relativeTo's local space (zero bounds when there are none).
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 c in w.localCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c));
				if (!any) { min = p; max = p; any = true; continue; }
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		if (!any) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
