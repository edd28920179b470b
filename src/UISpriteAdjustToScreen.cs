/*
 * Switches the attached sprite to sliced and sizes it to AdjustScreen's width and length once, in
 * Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAdjustToScreen : MonoBehaviour {

	UISprite spt_;
	void Awake () {
		spt_ = GetComponent<UISprite>();

		spt_.type = UIBasicSprite.Type.Sliced;
		spt_.width = AdjustScreen.width;
		spt_.height = AdjustScreen.length;
	}

}
