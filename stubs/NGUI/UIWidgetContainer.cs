// Stands in for NGUI's UIWidgetContainer: the base of buttons, toggles, bars, grids and tables.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
