/*
 * Holds the background sprite and text label of one entry; it has no behaviour of its own.
 */
using UnityEngine;

public class PKRanLookUnit : MonoBehaviour
{
    public UISprite bgSprite;
    public UILabel contentLabel;
}
