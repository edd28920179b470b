// Stands in for NGUI's UIFont: a bitmap font reference (no art here).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
