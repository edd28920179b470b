/*
 * Opens the store panel from a Resources prefab, fills its grid with one item per store entry from
 * StoreManager, and closes through its UIComponent. Create returns null without building anything
 * when PlayerInfo has the store turned off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreController : MonoBehaviour
{
    public GameObject preItem;
    public UIGrid tabel;
    public UIButton btnClose;

    private UIComponent uiComponent_;
    private static string GUI_STORE_PATH = "GUI/StorePanel";
    /// <summary>
    /// The same value is passed to every item through StoreItemCtrle.Init.
    /// </summary>
    private float discount_ = 10;
    private List<StoreItemCtrle> itemsList_ = new List<StoreItemCtrle>();

    public static StoreController Create()
    {
        if(!PlayerInfo.GetInstance().IsUseStore)
        {
            return null;
        }
        GameObject g = (GameObject)Instantiate(Resources.Load(GUI_STORE_PATH));
        StoreController controller = g.GetComponent<StoreController>();
        controller.Init();
        return controller;
    }

    /// <summary>
    /// Reuses the items made by InitGUI in the same iteration order. If the store data has grown
    /// since then, the index runs past the end of itemsList_.
    /// </summary>
    private void RefreshItems()
    {
        int ID = 0;
        foreach (StoreConfig data in StoreManager.GetInstance().GetStoreData().Values)
        {
            StoreItemCtrle item = itemsList_[ID];
            item.Init(data,discount_);
            ID++;
        }
    }

    public void SetSuspendComponent(UIComponent uiComponent)
    {
        uiComponent_ = uiComponent;
    }

    private void Init()
    {
        EventDelegate.Add(btnClose.onClick, OnEnd);
        InitGUI();
    }

    private void InitGUI()
    {
        int ID = 0;
        //item
        foreach (StoreConfig data in StoreManager.GetInstance().GetStoreData().Values)
        {
            GameObject item = NGUITools.AddChild(tabel.gameObject, preItem);
            item.SetActive(true);
            // Appends the index to the clone's name; for example, the third item gets 2 appended.
            item.name = item.name + ID;
            ID++;
            StoreItemCtrle itemScript = item.GetComponent<StoreItemCtrle>();
            itemScript.Init(data,discount_);
            itemsList_.Add(itemScript);
        }

        if (tabel != null)
        {
            // The grid is hidden here and shown again half a second later with repositionNow set,
            // so the items appear after being laid out.
            tabel.gameObject.SetActive(false);
            // The coroutine is started by name, so renaming LastUpdate stops it from being found.
            StartCoroutine("LastUpdate");
        }
    }

    IEnumerator LastUpdate()
    {
        yield return new WaitForSeconds((float)0.5);
        tabel.gameObject.SetActive(true);
        tabel.repositionNow = true;
    }

    /// <summary>
    /// Resumes the component that opened the store, if one was given through SetSuspendComponent,
    /// before ending this panel.
    /// </summary>
    private void OnEnd()
    {
        if (uiComponent_ != null)
        {
            uiComponent_.Suspend(false);
        }
        this.GetComponent<UIComponent>().End();
    }
}
