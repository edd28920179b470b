/*
 * Debug panel loaded from resources by Create. Its buttons close it through its UIComponent or
 * delete the saved user data files.
 */
using UnityEngine;

public class DebugPanel : MonoBehaviour {
    static string GUI_PATH = "_Debug/DebugPanel";

    public UIButton                     closeBtn;
    public UIButton                     removeUserdataBtn;

    UIComponent      component_;

    public static DebugPanel Create()
    {
        GameObject baseObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        DebugPanel component = baseObj.GetComponent<DebugPanel>();
        // Buttons are wired only here, so an instance not made through Create has no listeners.
        component.Init();

        return component;
    }

    void Init()
    {
        component_ = this.GetComponent<UIComponent>();
        
        EventDelegate.Add(closeBtn.onClick, component_.End);
        EventDelegate.Add(removeUserdataBtn.onClick, RemoveUserdata);
    }

    void RemoveUserdata()
    {
        // Only the two files are deleted; data already loaded in memory is left as is, and the tip
        // asks for a restart.
        HTUtility.RemoveFile(HTUtility.GetWritablePath("userdata.bjs"));
        HTUtility.RemoveFile(HTUtility.GetWritablePath("userdataCache.bjs"));
        WeakTipController.Create("数据清除成功，请重新进入程序！");
    }
}
