// Stands in for NGUI's UIAtlas: a sprite atlas reference (no art here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
