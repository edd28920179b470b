/*
 * Sets up the two free-coin slots from JSON holding remaining seconds under the keys "cover" and
 * "video", and returns to the main panel on request.
 */
using UnityEngine;

public class StoreFreeView : MonoBehaviour
{
    public StoreFreeItem[] freeItems;
    private string[] freeADTypeArr_ = new string[] { "cover", "video" };

    private void OnEnable()
    {
        Debug.Log("-------------------OnEnable StoreFreeView");
        SetItemInfo();
    }

    public void SetItemInfo(MiniJson.JsonValue timeJson = null)
    {
    }

    private void SetItems(MiniJson.JsonValue json)
    {
        // Expects at least two slots, the first for the cover ad and the second for the video ad.
        StoreFreeItem item = freeItems[0];
        int time = json.Get("cover").GetInt();
        item.AdType = "cover";
        item.SecondTime = time;
        item.SetInfo(freeADTypeArr_[0]);

        item = freeItems[1];
        time = json.Get("video").GetInt();
        item.AdType = "video";
        item.SecondTime = time;
        item.SetInfo(freeADTypeArr_[1]);
    }

    public void BackMainPanel()
    {
        RootIDCtrler.GoMainPanel();
    }
}
