/*
 * Builds a grid of NGUI cells from a phrase config's string matrix and tracks which open cell is
 * selected while the player fills cells. Init clears the old grid with Reset, then creates one
 * cell per matrix entry as blank, open or closed. A coroutine then replays the appear animation,
 * selects the first open cell, enables open cells' colliders and marks the parent LinkPanel ready.
 * OnItemClicked selects a cell or clears a filled one. SetItem fills the selected cell, checks it
 * against the config's results and moves the selection on through Next. Cells are looked up by
 * grid position in itemDict_, which Next, GetRow and GetCol walk by adding offset vectors.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class LinkMatrix : MonoBehaviour
{
    /// <summary>
    /// Open cells in row-major creation order, so a cell's position here equals its ResultIndex.
    /// </summary>
    private List<LinkMatrixItem> openItemsList_ = new List<LinkMatrixItem>();

    public delegate void ItemChangeDelegate(LinkMatrixItem item);
    /// <summary>
    /// Called after a cell is cleared; setItemFunc is called after a cell is filled.
    /// </summary>
    public ItemChangeDelegate unsetItemFunc;
    public ItemChangeDelegate setItemFunc;
    private delegate void checkDelegate(string outString);

    public static int PHRASE_LENGTH_MAX = 7;
    public static int PHRASE_LENGTH_MIN = 3;

    /// <summary>
    /// A matrix entry equal to this becomes a Blank cell.
    /// </summary>
    private static string BLANK = "--";
    private static string OPEN = "**";
    private static string SPRITENAME_BLANK = "Window";

    public BalluteBar bar;
    public Color blankColor;

    public UITable uiTable;
    public GameObject preItem;
    /// <summary>
    /// One shared border object, reparented onto whichever cell is selected.
    /// </summary>
    public GameObject preBorder;

    private GameObject selectedObj_;
    private LinkPhraseConfig config_;

    private List<GameObject> itemList_ = new List<GameObject>();

    /// <summary>
    /// Keyed by (row, column), so a neighbour is found by adding (1,0) for down or (0,1) for right.
    /// </summary>
    private Dictionary<Vector2, LinkMatrixItem> itemDict_ = new Dictionary<Vector2, LinkMatrixItem>();

    /// <summary>
    /// The first Init repositions the table at once; later ones set repositionNow instead.
    /// </summary>
    private bool firstInit = true;

    /// <summary>
    /// Copies the text and XY2 from inItem into the selected cell and marks it solved. IsRight
    /// compares the text with the config result at the cell's ResultIndex; for example, the third
    /// open cell, with ResultIndex 2, is compared with results[2]. Does nothing when no cell is
    /// selected.
    /// </summary>
    public void SetItem(LinkMatrixItem inItem)
    {
        if (selectedObj_ == null)
        {
            return;
        }

        LinkMatrixItem item = selectedObj_.GetComponent<LinkMatrixItem>();
        item.Text = inItem.Text;
        item.XY2 = inItem.XY2;
        item.IsSolved = true;
        item.IsRight = (item.Text == config_.GetResults()[item.ResultIndex]);

        if (setItemFunc != null)
        {
            setItemFunc(item); 
        }
        // Checked again because the setItemFunc listener runs in between.
        if (selectedObj_ != null)
        {
            Next();
        }
    }

    public List<LinkMatrixItem> GetOpenItemList()
    {
        return openItemsList_; 
    }

    /// <summary>
    /// Open cells that were filled with text that does not match the result.
    /// </summary>
    public List<LinkMatrixItem> GetWrongs()
    {
        List<LinkMatrixItem> items = new List<LinkMatrixItem>();
        foreach (GameObject go in itemList_)
        {
            LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
            if (!item.IsRight && item.IsSolved && item.Type == MatrixType.Open)
            {
                items.Add(item);
            } 
        }
        return items;
    }

    /// <summary>
    /// Open cells not yet right, which covers both empty cells and wrongly filled ones.
    /// </summary>
    public List<LinkMatrixItem> GetNoSolveds()
    {
        List<LinkMatrixItem> items = new List<LinkMatrixItem>();
        foreach (GameObject go in itemList_)
        {
            LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
            if (!item.IsRight && item.Type == MatrixType.Open)
            {
                items.Add(item);
            }
        }
        return items;
    }

    public void OnItemClicked(GameObject go)
    {
        LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
        if (item.IsLock)
        {
            return;
        }
        if (item.IsPrompt)
        {
            return;
        }
        if (item.Type != MatrixType.Open)
        {
            return;
        }
        // The selection moves even when the early return just below leaves the cell unchanged.
        selectedObj_ = go;
        if (item.IsSolved)
        {
            if (string.IsNullOrEmpty(item.Text))
            {
                return;
            }
            
            item.IsSolved = false;
            item.IsRight = false;
            AddBorder(selectedObj_);
            if(unsetItemFunc != null)
            {
                // The listener runs before Text is cleared, so it still sees the word being
                // removed.
                unsetItemFunc(item);
            }
            item.Text = string.Empty; 
            item.lbWord.color = Color.white;
            item.sptBG.spriteName = "btn_null";
        }
        else
        {
            AddBorder(go);
        }
    }

    /// <summary>
    /// Selects the last cell whose ResultIndex matches; with no match the selection is unchanged.
    /// </summary>
    public void ResetItemPoint(int resultIndex)
    {
        foreach (GameObject go in itemList_)
        {
            LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
            if (item.ResultIndex == resultIndex)
            {
                selectedObj_ = go;
            }
        }
    }
    public void Reset()
    {
        // reset
        AddBorder(this.uiTable.transform.parent.gameObject);
        selectedObj_ = null;
        itemDict_.Clear();
        openItemsList_.Clear();
        foreach (GameObject go in itemList_)
        {
            Destroy(go);
        }
        itemList_.Clear();
    }

    public void Init(LinkPhraseConfig config)
    {
        config_ = config;
        Reset();
        string[,] matrix = config.Matrix;

        // The template is active while it is cloned and is switched off afterwards; the border
        // stays hidden until a cell is selected.
        preItem.SetActive(true);
        preBorder.SetActive(false);
        // The first index is the row and the second the column, so a string[4,6] matrix gives 6
        // columns, and XY is (row, column).
        uiTable.columns = matrix.GetUpperBound(1) + 1;
        int resultIndex = 0;

        for (int i = 0; i <= matrix.GetUpperBound(0); ++i)
        {
            for (int j = 0; j <= matrix.GetUpperBound(1); ++j)
            {
                Vector2 vect2 = new Vector2(i, j);
                GameObject itemGO = NGUITools.AddChild(uiTable.gameObject, preItem);
                LinkMatrixItem item = itemGO.GetComponent<LinkMatrixItem>();
                item.XY = vect2;
                itemGO.name = i + "x" + j;
                if (matrix[i, j] == BLANK)
                {
                    item.Type = MatrixType.Blank;
                }
                else if (matrix[i, j].IndexOf(".") > 0)
                {
                    item.Type = MatrixType.Open;
                    item.ResultIndex = resultIndex;
                    item.sptBG.spriteName = "btn_null";
                    resultIndex++;
                    openItemsList_.Add(item);
                } 
                else
                {
                    item.Type = MatrixType.Close;
                    // Only closed cells show matrix text; open cells start empty.
                    item.Text = matrix[i, j];
                }
                itemList_.Add(itemGO);
                itemDict_[vect2] = item;
            }
        } 

        preItem.SetActive(false);

        if (firstInit)
        {
            uiTable.Reposition();
            firstInit = false;
        }
        else
        {
            uiTable.repositionNow = true;
        }

        StartCoroutine(UnactiveItem());
    }

    /// <summary>
    /// Waits a frame, hides every cell, and after 0.2 seconds shows them again and plays the "Donl"
    /// animator state. A yield of a plain number waits one frame, so after another frame it selects
    /// the cell with ResultIndex 0, borders it, enables open cells' colliders and sets the
    /// LinkPanel's IsReady flag.
    /// </summary>
    IEnumerator UnactiveItem()
    {
        yield return 1;
        foreach (GameObject itemObj in itemList_)
        {
            itemObj.active = false;
        } 

        yield return new WaitForSeconds(0.2f);

        foreach (GameObject obj in itemList_)
        {
            obj.active = true;
            obj.GetComponent<Animator>().Play("Donl");
        }

        yield return 10;
        ResetItemPoint(0);
        AddBorder(selectedObj_);
        foreach (GameObject itemObj in itemList_)
        {
            LinkMatrixItem item = itemObj.GetComponent<LinkMatrixItem>();
            if (item.Type == MatrixType.Open)
            {
                itemObj.collider.enabled = true;
            } 
        }

        NGUITools.FindInParents<LinkPanel>(gameObject).IsReady = true;
    }

    public void PlayDonl()
    {
        // Same hide and replay sequence as after Init, but it leaves the selection, colliders and
        // ready flag as they are.
        StartCoroutine(ItemPlayDonl());   
    }

    IEnumerator ItemPlayDonl()
    {
        yield return 1;
        foreach (GameObject itemObj in itemList_)
        {
            itemObj.active = false;
        }

        yield return new WaitForSeconds(0.2f);

        foreach (GameObject obj in itemList_)
        {
            obj.active = true;
            obj.GetComponent<Animator>().Play("Donl");
        }
    }

    /// <summary>
    /// The border is moved under go, centred and set to unit scale, so only one cell shows a border
    /// at a time.
    /// </summary>
    void AddBorder(GameObject go)
    {
        preBorder.transform.parent = go.transform;
        preBorder.transform.localPosition = Vector3.zero;
        preBorder.transform.localScale = new Vector3(1f, 1f, 1f);
        preBorder.active = true;
    }

    /// <summary>
    /// Advances the selection and returns whether a cell was selected. From the current cell it
    /// steps straight down and straight right together, passing over closed and solved open cells
    /// and stopping at blank cells or the grid edge. The nearest unsolved open cell wins, and down
    /// is tried before right at equal distance. For example, from (2,1), if (3,1) is closed and
    /// (2,2) is an unsolved open cell, the queue reaches (2,2) before (4,1). If neither direction
    /// finds one, it falls back to IsThereHasEmpty, then to the first unsolved cell in
    /// openItemsList_.
    /// </summary>
    bool Next()
    {
        // With nothing selected, it picks the first open cell in grid order, whether solved or
        // not, and still returns true.
        if (selectedObj_ == null)
        {
            foreach (GameObject go in itemList_)
            {
                LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
                if (item.Type == MatrixType.Open)
                {
                    selectedObj_ = go;
                    AddBorder(go);
                    break;
                }
            }

            return true;
        }

        LinkMatrixItem curItem = selectedObj_.GetComponent<LinkMatrixItem>();

        // Cleared first so that, if every search fails, nothing stays selected.
        selectedObj_ = null;
        Vector2 down = new Vector2(1, 0);
        Vector2 right = new Vector2(0, 1); 

        Queue<KeyValuePair<LinkMatrixItem, Vector2>> queue = new Queue<KeyValuePair<LinkMatrixItem, Vector2>>();
        
        queue.Enqueue(new KeyValuePair<LinkMatrixItem, Vector2>(curItem, down));
        queue.Enqueue(new KeyValuePair<LinkMatrixItem, Vector2>(curItem, right));

        bool canNext = false;
        while (queue.Count != 0)
        {
            KeyValuePair<LinkMatrixItem, Vector2> kvp = queue.Dequeue();
            LinkMatrixItem item = null;
            
            if (itemDict_.TryGetValue(kvp.Key.XY + kvp.Value, out item))
            {
                if (item.Type == MatrixType.Open && !item.IsSolved)
                { 
                    selectedObj_ = item.gameObject;
                    canNext = true;
                    break;
                }
                else if (item.Type == MatrixType.Close || (item.Type == MatrixType.Open && item.IsSolved))
                {
                    KeyValuePair<LinkMatrixItem, Vector2> p = new KeyValuePair<LinkMatrixItem, Vector2>(item, kvp.Value);
                    queue.Enqueue(p);
                }  
            }
        }  
        
        if (!canNext)
        {
            LinkMatrixItem item = IsThereHasEmpty(curItem);   
            if (item != null)
            {
                selectedObj_ = item.gameObject;   
            }
            else
            {
                foreach (LinkMatrixItem i in openItemsList_)
                {
                    if (!i.IsSolved)
                    {
                        selectedObj_ = i.gameObject;
                        break;
                    }
                }
            } 
        }
        if (selectedObj_ != null)
        {
            AddBorder(selectedObj_);
        }

        return selectedObj_ != null;
    }

    /// <summary>
    /// Searches the current cell's column segment from top to bottom, then its row segment from
    /// left to right, and returns the first unsolved open cell, or null if none.
    /// </summary>
    public LinkMatrixItem IsThereHasEmpty(LinkMatrixItem curItem)
    {
        var row = GetRow(curItem);
        var col = GetCol(curItem);

        foreach (LinkMatrixItem item in col)
        {
            if (item.Type == MatrixType.Open && !item.IsSolved)
            {
                return item;
            } 
        }
        foreach (LinkMatrixItem item in row)
        {
            if (item.Type == MatrixType.Open && !item.IsSolved)
            {
                return item;
            } 
        }

        return null;
    }

    // row
    public List<LinkMatrixItem> GetRow(LinkMatrixItem curItem)
    {
        // Collects curItem and every non-blank cell reachable to the left and right without
        // crossing a blank cell or the grid edge. For example, in a row with blanks at columns 0
        // and 5, a cell at column 2 yields columns 1 to 4.
        List<LinkMatrixItem> row = new List<LinkMatrixItem>();
        row.Add(curItem);
        Vector2 next = new Vector2(0, 1);
        Vector2 prev = new Vector2(0, -1);

        Queue<KeyValuePair<LinkMatrixItem, Vector2>> queue = new Queue<KeyValuePair<LinkMatrixItem, Vector2>>();

        queue.Enqueue(new KeyValuePair<LinkMatrixItem, Vector2>(curItem, next));
        queue.Enqueue(new KeyValuePair<LinkMatrixItem, Vector2>(curItem, prev));

        while (queue.Count != 0)
        {
            KeyValuePair<LinkMatrixItem, Vector2> kvp = queue.Dequeue();
            LinkMatrixItem item = null;
            Vector2 vect2 = kvp.Key.XY + kvp.Value; 

            if (itemDict_.TryGetValue(vect2, out item))
            { 
                if (item.Type != MatrixType.Blank)
                {
                    row.Add(item);
                    KeyValuePair<LinkMatrixItem, Vector2> p = new KeyValuePair<LinkMatrixItem, Vector2>(item, kvp.Value);
                    queue.Enqueue(p);
                }  
            }
        }

        // Sorted by column because the search adds cells from both sides in turns.
        row.Sort(delegate(LinkMatrixItem x, LinkMatrixItem y) 
        { 
            if (x.XY.y > y.XY.y)
            {
                return 1;
            }
            else if (x.XY.y < y.XY.y)
            {
                return -1;
            }

            return 0;
        });

        return row;
    }

    // col;
    public List<LinkMatrixItem> GetCol(LinkMatrixItem curItem)
    {
        // Vertical counterpart of GetRow: collects the non-blank cells above and below until a
        // blank cell or the edge, then sorts them by row.
        List<LinkMatrixItem> col = new List<LinkMatrixItem>();
        col.Add(curItem);
        Vector2 next = new Vector2(1, 0);
        Vector2 prev = new Vector2(-1, 0);

        Queue<KeyValuePair<LinkMatrixItem, Vector2>> queue = new Queue<KeyValuePair<LinkMatrixItem, Vector2>>();

        queue.Enqueue(new KeyValuePair<LinkMatrixItem, Vector2>(curItem, next));
        queue.Enqueue(new KeyValuePair<LinkMatrixItem, Vector2>(curItem, prev));

        while (queue.Count != 0)
        {
            KeyValuePair<LinkMatrixItem, Vector2> kvp = queue.Dequeue();
            LinkMatrixItem item = null;
            Vector2 vect2 = kvp.Key.XY + kvp.Value;
            if (itemDict_.TryGetValue(vect2, out item))
            {
                if (item.Type != MatrixType.Blank)
                {
                    col.Add(item);
                    KeyValuePair<LinkMatrixItem, Vector2> p = new KeyValuePair<LinkMatrixItem, Vector2>(item, kvp.Value);
                    queue.Enqueue(p);
                }
            }
        }
        col.Sort(delegate(LinkMatrixItem x, LinkMatrixItem y) 
        {
            if (x.XY.x > y.XY.x)
            {
                return 1;
            }
            else if (x.XY.x < y.XY.x)
            {
                return -1;
            }

            return 0;
        });

        return col;
    }

}
