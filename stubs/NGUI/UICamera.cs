// Stands in for NGUI's UICamera: only the current touch, whose delta a drag handler reads.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 delta;
	}

	// Whoever delivers OnDrag(delta) sets this first (the Host's input does, as NGUI's camera would).
	public static MouseOrTouch currentTouch;
}
