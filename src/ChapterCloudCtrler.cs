/*
 * Each frame, sets both cloud materials' scroll speed to factor times the scroll view's vertical
 * momentum, and sets both to zero when a drag ends.
 */
using UnityEngine;

public class ChapterCloudCtrler : MonoBehaviour 
{
    public float factor;
    public UIScrollView scrollview;
    public CloudMaterialMove right;
    public CloudMaterialMove left;

	// Use this for initialization
	void Awake () 
    {
        scrollview.onDragFinished = OnDragFinish;
	}

    void OnDragFinish()
    {
        right.speed = 0;
        left.speed = 0;
    }

	// Update is called once per frame
    void Update()
    {
        Vector3 vec = scrollview.currentMomentum;
        right.speed = factor * vec.y;
        left.speed = factor * vec.y;
    }
}
