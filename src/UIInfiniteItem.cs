/*
 * One cell of an infinite scroller. It destroys itself when it leaves a window around the panel
 * and reports its index to the scroller's drag-delete handler. Its min, max, index, arrangement
 * and on fields are set by UIInfiniteScroller.AddItem.
 */
using UnityEngine;

public class UIInfiniteItem : MonoBehaviour {
    Transform tr;
    public int index;
    [HideInInspector]
    public bool on;
    Transform panel;
    void Start()
    {
        tr = transform;
        panel = transform.parent;
        // The item must be a direct child of a UIInfiniteScroller, and the handler is read only
        // once, here.
        OnDragDelItemEve = transform.parent.GetComponent<UIInfiniteScroller>().onDragDelItemEventHandler;
    }
    public float min = -100;
    public float max = 500;
    [HideInInspector]
    public UIInfiniteScroller.Arrangement arrangement;
    UIInfiniteScroller.OnItemHandler OnDragDelItemEve;
    void OnOutside()
    {
        // Destroy is deferred to the end of the frame, so gameObject is still valid in the
        // callback below.
        Destroy(gameObject);
        if (OnDragDelItemEve != null)
        {
            OnDragDelItemEve(gameObject, index);
        }
    }

	void Update ()
    {
        // The item offset plus the panel's scroll offset gives its position in the scroller's
        // space.
        Vector3 pos = tr.localPosition+panel.localPosition;
        //路过
        if (arrangement == UIInfiniteScroller.Arrangement.Horizontal)
        {
            if (pos.x >max || pos.x <min)
            {
                // Items flagged on, the first and the last, are never removed.
                if (!on)
                {
                    OnOutside();
                }
            }
        }
        else
        {
			 // *注意 * uiscollView虽说会把子编求对齐整数，但仅仅影响其本地坐标。

			if( Mathf.Floor(pos.y) >max || Mathf.Ceil(pos.y) <min)
			{
				if (!on)
				{
					OnOutside();
				}
			}
        }


	}	
}
