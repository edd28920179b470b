// Stands in for NGUI's UISlider: a progress bar whose old name for value is sliderValue.
using UnityEngine;

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}
