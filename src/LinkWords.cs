/*
 * Manages the grid of candidate character tiles. Init shuffles the candidates and clones one tile
 * per character. Tapping a tile hands it to the matrix through unsetItemFunc and empties it, and
 * SetItem refills the tile whose grid position matches a cleared cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinkWords : MonoBehaviour
{
    private static int ROW = 8;
    private static int COL = 3;
    public LinkMatrix.ItemChangeDelegate unsetItemFunc;
    public UITable uiTable;
    public GameObject preItem;
    private LinkPhraseConfig config_;
    private List<GameObject> itemList_ = new List<GameObject>();

    public void Reset()
    {
        foreach (GameObject item in itemList_)
        {
            DestroyImmediate(item);
        }
        itemList_.Clear();
    }

    /// <summary>
    /// Tiles are numbered down columns of ROW, so index 10 becomes column 1, row 2; SetItem later
    /// finds the tile by that XY2. The prefab is enabled only while cloning, so the copies start
    /// active.
    /// </summary>
    public void Init(LinkPhraseConfig config)
    {
        config_ = config;
        Reset();
        List<string> words = config_.GetCandidatesWords();
        MyMathf.confuseList<string>(words);
        preItem.active = true;
        for (int i = 0; i < words.Count; i++)
        {
            GameObject itemObj = NGUITools.AddChild(uiTable.gameObject, preItem);
            LinkMatrixItem item = itemObj.GetComponent<LinkMatrixItem>();
            int xIndex = i / ROW;
            int yIndex = i % ROW;
            itemObj.name = xIndex + "x" + yIndex;
            item.XY2 = new Vector2(xIndex, yIndex);
            item.Text = words[i];
            itemList_.Add(itemObj);
        }
        uiTable.repositionNow = true;
        preItem.active = false;
        StartCoroutine(UnactiveItem());
    }

    /// <summary>
    /// Matches on XY2, so a tile is restored only if inItem carries that tile's position.
    /// </summary>
    public void SetItem(LinkMatrixItem inItem)
    {
        foreach (GameObject itemObj in itemList_)
        {
            LinkMatrixItem item = itemObj.GetComponent<LinkMatrixItem>();

            if (inItem.XY2 == item.XY2)
            {
                item.Text = inItem.Text;
                item.IsSolved = false;
                item.active = true;
                Debug.Log("DD" + item.Text);
            }
        }
    }

    public int GetSolvedCount()
    {
        int count = 0;
        foreach (GameObject itemObj in itemList_)
        {
            LinkMatrixItem item = itemObj.GetComponent<LinkMatrixItem>();
            if (item.IsSolved)
            {
                count ++;
            }
        }
        return count;
    }

    /// <summary>
    /// 获取错误项
    /// </summary>
    public List<LinkMatrixItem> GetWrongs(List<string> rightResult)
    {
        // Keeps tiles that still show a character not among the answers. An item lands in excluded
        // once per matching result, and the extra Remove calls find nothing. Returns null instead
        // of an empty list.
        List<LinkMatrixItem> items = new List<LinkMatrixItem>();
        List<LinkMatrixItem> excluded = new List<LinkMatrixItem>();
        foreach (GameObject itemObj in itemList_)
        {
            LinkMatrixItem item = itemObj.GetComponent<LinkMatrixItem>();
            items.Add(item);
        }
        foreach (LinkMatrixItem item in items)
        {
            foreach (var text in rightResult)
            {
                if (text == item.Text || !item.active || item.Text == string.Empty)
                {
                    excluded.Add(item);
                }
            }
        }

        foreach (var item in excluded)
        {
            items.Remove(item);
        }
        if (items.Count == 0)
        {
            return null;
        }

        return items;
    }

    public void OnItemClicked(GameObject go)
    {
        // Ignored before the panel is ready, once as many tiles are used as there are answer
        // cells, or for an empty tile. The callback runs before the text is cleared so the
        // receiver still reads the character.
        if (!NGUITools.FindInParents<LinkPanel>(this.gameObject).IsReady)
        {
            return;
        }
        if (GetSolvedCount() >= config_.GetResults().Count)
        {
            return;
        }
        LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
        if (string.IsNullOrEmpty(item.Text))
        {
            return;
        }
        if (unsetItemFunc != null)
        {
            unsetItemFunc(item);
        }
        item.IsSolved = true;
        item.active = false;
        item.Text = string.Empty;
    }

    /// <summary>
    /// 删除错误项
    /// </summary>
    public void DeleteWrongItem(GameObject go)
    {
        // Clears the tile without calling unsetItemFunc, so its character leaves play instead of
        // moving to the matrix.
        if (!NGUITools.FindInParents<LinkPanel>(this.gameObject).IsReady)
        {
            return;
        }
        LinkMatrixItem item = go.GetComponent<LinkMatrixItem>();
        if (string.IsNullOrEmpty(item.Text))
        {
            return;
        }
        item.active = false;
        item.Text = string.Empty;
    }

    /// <summary>
    /// 寻找词句
    /// </summary>
    public LinkMatrixItem FindWord(string word)
    {
        // Returns the first tile whose text matches, or null.
        foreach (GameObject itemObj in itemList_)
        {
            LinkMatrixItem item = itemObj.GetComponent<LinkMatrixItem>();
            if (item.Text == word)
            {
                return item;
            }
        }
        return null;
    }

    //一帧播放一个 或一行 分步骤 显示
    System.Collections.IEnumerator UnactiveItem()
    {
        // Yielding a number waits one frame, which lets the table lay out before the tiles are
        // hidden. After 0.2s the tiles reappear with the Donl animation, and their colliders are
        // enabled a frame later.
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
        foreach (GameObject itemObj in itemList_)
        {
            itemObj.collider.enabled = true;
        }
    }
}
