/*
 * Lays out a list of total cells for an NGUI scroll view but only instantiates the items near the
 * visible area. Reposition sizes the BoxCollider to span every cell, so the view can drag across
 * the whole list. It then creates the first and last items and enables Update. Each frame, Update
 * ensures items from one cell before the scroll position up to bundle cells after it. Items
 * destroy themselves through UIInfiniteItem when far off-screen, and AddItem recreates them on
 * return because a destroyed item reads as false in itemList.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIScrollView))]

public class UIInfiniteScroller : MonoBehaviour {

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnItemHandler(GameObject sender, int index);

    public Transform panel;
    public GameObject itemPrefab;
    
    public int total = 100;
    /// <summary>
    /// Number of cells that fit the panel, recomputed by SetBundle.
    /// </summary>
    private int bundle = 3;

    public float posX ;
    public float posY ;
    public float cellWidth = 102;
    public float cellHeight = 102;
    public float softness;

    public Arrangement arrangement;
    public OnItemHandler onAddItemEventHandler;
    public OnItemHandler onDragDelItemEventHandler;

    GameObject[] itemList;
    Vector3 dir = Vector3.right;
	private bool bPanelRestart_ = true;
    
    public void Reposition( bool bReStart )
    {
        PurgeChildren(gameObject);
		// When true, the scroll view jumps back to the start.
		if (bReStart) {
						panel.GetComponent<UIScrollView> ().SetDragAmount(0, 0, false);
				}
        BoxCollider collider = this.collider as BoxCollider;
        if (arrangement == Arrangement.Horizontal)
        {
            dir = Vector3.right;
            collider.size = new Vector3(cellWidth * total, cellHeight, 1);
	            // Cells start at 0 and step one cell apart, so the centre sits half the span minus
	            // half a cell from the origin; for total 10 and width 102 that is 459.
	            collider.center = new Vector3(cellWidth * (total - 1) / 2, 0, 0);
        }
        else
        {
            dir = Vector3.up;
            // Vertical items run downward, hence the negative size and centre.
            collider.size = new Vector3(cellWidth, -cellHeight * total, 1);
	            collider.center = new Vector3(0, -cellHeight * (total - 1) / 2, 0);
        }
        if (total != 0)
        {
            itemList =new GameObject[total];
            AddItem(0); //minItem
            AddItem(total - 1);//maxItem
            // Update stays idle until a layout with items has allocated itemList.
            fire = true;
        }
    }


    float panelWidth_ = 0;
    float panelHeight_ = 0;

    public void Reposition()
    {
		if (total <= 0) {
						// Reposition(bool) called directly uses the panel size and bundle from the
						// last SetBundle.
						return;
				}
        SetBundle();
        Reposition( true );
    }

    public void Clear()
    {
        // With total 0, Update keeps running, but AddItem rejects every index.
        total = 0;
        SetBundle();
        PurgeChildren(gameObject);
    }

    private void AddItem(int seq)
    {
        if (seq < 0||seq>=total)
        {
            return;
        }
        if (itemList[seq])
        {
            return;
        }
        GameObject item = NGUITools.AddChild(gameObject, itemPrefab);
       
        // Horizontal item n sits n × cellWidth to the right; vertical item n sits n × cellHeight
        // below the origin.
        item.transform.localPosition = dir * seq * (arrangement == Arrangement.Horizontal ? cellWidth : -cellHeight);
        	
        if (onAddItemEventHandler != null)
        {
            onAddItemEventHandler(item, seq);
        }

        item.name = "item_" + seq;
        UIInfiniteItem infiniteItem = item.GetComponent<UIInfiniteItem>();
        // The horizontal window runs from one cell left to bundle cells right. The vertical window
        // is half the panel plus 1.5 cells each way; for example, panel height 800 and cell 102
        // give ±553. Both depend on SetBundle having run first.
        infiniteItem.min = arrangement == Arrangement.Horizontal ? -cellWidth : -Mathf.Ceil(panelHeight_ / 2 + cellHeight * 1.5f);
        infiniteItem.max = arrangement == Arrangement.Horizontal ? bundle * cellWidth : Mathf.Ceil(panelHeight_ / 2 + cellHeight * 1.5f);
        infiniteItem.index = seq;
        infiniteItem.arrangement = arrangement;
		// The first and last items are pinned, so they never destroy themselves.
		if (seq == 0 || seq == total - 1) {
			infiniteItem.on=true;
		}
        itemList[seq] = item;
    }

    private void SetBundle()
    {

        panelWidth_ = panel.GetComponent<UIPanel>().width;
        panelHeight_ = panel.GetComponent<UIPanel>().height;
        if (arrangement == Arrangement.Horizontal)
        {
            // For example, a width of 720 with 102-wide cells gives ceil(7.06) = 8.
            bundle = Mathf.CeilToInt(panelWidth_ / cellWidth);
        }
        else
        {
            bundle = Mathf.CeilToInt(panelHeight_ / cellHeight);
        }
    }

    bool fire;

    void Update()
    {
        if (fire)
        {
            int center = 0;
            if (arrangement == Arrangement.Horizontal)
            {
                posX = panel.localPosition.x;
                // For example, panel x = -510 with 102-wide cells gives center 5, so indices 4 to
                // 12 are ensured when bundle is 8.
                center = Mathf.Abs(Mathf.FloorToInt(posX / cellWidth));
            }
            else
            {
                posY = panel.localPosition.y;
                // softness shifts which cell counts as the first visible one.
                center = Mathf.Abs(Mathf.FloorToInt((posY + softness) / cellHeight));
            }
            for (int offset = -1; offset < bundle; offset++)
            {
                int seq = offset + center;

                AddItem(seq);
            }
        }
    }

    void PurgeChildren( GameObject go )
    {
		for ( int i = 0; i < go.transform.childCount; ++i )
		{
			GameObject child = go.transform.GetChild(i).gameObject;

			// Only active children are destroyed, and inactive ones stay. Destroy is deferred, so
			// childCount stays fixed during the loop.
			if ( child.active )
					Destroy( child);
		}
    }	
}
