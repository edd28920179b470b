// Stands in for NGUI's UISlider: a progress bar whose old name for value is sliderValue.
using UnityEngine;

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }

	// A drag along the slider moves its value by the part of its width dragged over.
	void OnDrag(Vector2 delta)
	{
		UIWidget w = GetComponent<UIWidget>();
		value += delta.x / (w != null ? w.width : 100f);
	}
}
