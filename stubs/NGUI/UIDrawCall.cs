// Stands in for NGUI's UIDrawCall: the render batch of a panel (nothing is rendered, so none is made).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

	public Material dynamicMaterial { get; set; }

	public int finalRenderQueue { get; set; }
}
