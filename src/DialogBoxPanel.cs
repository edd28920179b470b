/*
 * A generic two-button dialog. Create loads the prefab from guiPath, or the default path when that
 * is null or empty, and stores the hint text, button text and two callbacks. Init then writes the
 * texts and routes the yes and close buttons to those callbacks. Neither button closes the dialog
 * by itself; a caller's callback has to call CloseBoxPanel.
 */
using UnityEngine;

#region interface

#endregion

public class DialogBoxPanel : MonoBehaviour
{
    private const string PANEL_PATH = "GUI/DialogBoxPanel";

    public BJLabel contents;
    public UIButton closeBtn;
    public UIButton yesBtn;
    public BJLabel yesLab;

    private string hintStr_;
    private string btnStr_;
    private EventDelegate.Callback callFun_;
    private EventDelegate.Callback closeFun_;

    private UIComponent component_;
    
    public static DialogBoxPanel Create(string hintStr = "", string btnStr = "", EventDelegate.Callback callFun = null, EventDelegate.Callback closeFun = null,  string guiPath = null)
    {
        string path = guiPath;
        if(string.IsNullOrEmpty(path)) { path = PANEL_PATH; }
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(path));
        DialogBoxPanel contr = go.GetComponent<DialogBoxPanel>();
        contr.hintStr_ = hintStr;
        contr.btnStr_ = btnStr;
        contr.callFun_ = callFun;
        contr.closeFun_ = closeFun;
        contr.Init();
        return contr;
    }

    public void CloseBoxPanel()
    {
        // component_ is only set by Init, so CloseBoxPanel works only on dialogs built through
        // Create.
        component_.End();
    }

    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        if (contents !=null)
        {
            contents.text = hintStr_;          
        }
        if (yesLab != null)
        {
            yesLab.text = btnStr_;
        }
        // Both handlers only invoke the stored callbacks and skip null ones, so a dialog created
        // without callbacks stays open on every click.
        EventDelegate.Add(yesBtn.onClick, OnYesBtn);
        EventDelegate.Add(closeBtn.onClick, OnClose);
    }
    private void OnYesBtn()
    {
        if (callFun_ != null)
        {
            callFun_();
        }
    }

    private void OnClose()
    {
        if (closeFun_ != null)
        {
            closeFun_();
        }
    }
}
