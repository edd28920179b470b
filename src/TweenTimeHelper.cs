/*
 * Exposes the local positions of two assigned transforms as read-only properties, read fresh on
 * each access.
 */
using UnityEngine;

public class TweenTimeHelper : MonoBehaviour {

    public Transform from;
    public Transform to;

    public Vector3 FromLocalPosition
    {
        get
        {
            return from.localPosition;
        }
    }

    public Vector3 ToLocalPosition
    {
        get
        {
            return to.localPosition;
        }
    }
}
