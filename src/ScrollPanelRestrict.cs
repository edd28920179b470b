/*
 * Keeps a clipped panel within an upper scroll limit. Awake sizes the clip rect to the adjusted
 * screen, and Update snaps the offset back to restrictY whenever it goes past it. GoY moves the
 * clip offset and moves the transform the opposite way.
 */
using UnityEngine;

/// <summary>
/// 滚动Panel限制类
/// </summary>
public class ScrollPanelRestrict : MonoBehaviour
{
	public UIPanel rollView;
	public float restrictY;

    private Transform rollTrans_;

    private void Awake()
    {
        rollView.SetRect(0.0f, 0.0f, AdjustScreen.width, AdjustScreen.length);
        rollTrans_ = rollView.transform;
    }
	// Update is called once per frame
	private void Update ()
    {
        float overshoot = rollView.clipOffset.y - restrictY;
        if (overshoot > 0)
        {
            GoY(restrictY);
        }
    }

	public void GoY(float vy)
	{
        rollView.clipOffset = new Vector2(0, vy);
        rollTrans_.localPosition = new Vector3(0, -vy, 0);
	}
}
