// Stands in for NGUI's UIRect: the abstract base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	GameObject mGo;

	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

	public abstract float alpha { get; set; }
}
