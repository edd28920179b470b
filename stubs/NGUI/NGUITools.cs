// Stands in for NGUI's NGUITools: the helper functions the game calls (child creation, depth, lookups).
using UnityEngine;

public static class NGUITools
{
	// Nothing is heard here, so no AudioSource is made.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		return null;
	}

	// Instantiates the prefab under the parent at local zero, scale one, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localEulerAngles = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// Shifts the depth of every panel under go (or, if there are none, of every widget) by adjustment.
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null) return 0;
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		if (panels.Length > 0)
		{
			foreach (UIPanel p in panels) p.depth = p.depth + adjustment;
			return adjustment;
		}
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget w in widgets) w.depth = w.depth + adjustment;
		return widgets.Length > 0 ? adjustment : 0;
	}
}
