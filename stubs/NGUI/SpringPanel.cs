// Stands in for NGUI's SpringPanel: springs a panel's position toward a target over time, then reports.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		// Uses scaled Time.deltaTime, so the spring stops moving when the time scale is zero;
		// NGUI's SpringPanel runs on real time and also updates its scroll view's scrollbars.
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 after = before + (target - before) * k;
		Vector3 rest = after - target;
		bool done = rest.x * rest.x + rest.y * rest.y + rest.z * rest.z < 0.01f;
		if (done) after = target;
		t.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			p.clipOffset = new Vector2(co.x - (after.x - before.x), co.y - (after.y - before.y));
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				onFinished();
				current = null;
			}
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
