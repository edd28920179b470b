/*
 * Login prompt panel. Create stores two optional callbacks and wires the buttons. Both account
 * buttons run callFun_ and the quick button runs closeFun_, and each choice then ends the panel
 * through its UIComponent.
 */
using UnityEngine;

public class TipLoginPanel : MonoBehaviour
{
    private const string PANEL_PATH = "GUI/TipLoginPanel";

    public UIGrid btnGrid;
    public UIButton quickBtn;
    public UIButton qqBtn;
    public UIButton qihooBtn;

    private EventDelegate.Callback callFun_;
    private EventDelegate.Callback closeFun_;

    private UIComponent component_;

    public static TipLoginPanel Create(EventDelegate.Callback callFun = null, EventDelegate.Callback closeFun = null)
    {
        GameObject panel = Instantiate(Resources.Load(PANEL_PATH)) as GameObject;
        TipLoginPanel component = panel.GetComponent<TipLoginPanel>();
        // The callbacks are set before Init so they are in place once the buttons are wired;
        // CloseBoxPanel needs the component_ that Init sets.
        component.callFun_ = callFun;
        component.closeFun_ = closeFun;
        component.Init();
        return component;
    }

    public void CloseBoxPanel()
    {
        component_.End();
    }

    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        // Lays the buttons out in cells 170 wide, and Reposition applies the new width at once.
        btnGrid.cellWidth = 170;
        btnGrid.Reposition();
        EventDelegate.Add(quickBtn.onClick, OnQuickBtn);
        EventDelegate.Add(qihooBtn.onClick, OnLoginBtn);
        EventDelegate.Add(qqBtn.onClick, OnLoginBtn);
    }

    private void OnLoginBtn()
    {
        if (callFun_ != null)
        {
            callFun_();
        }
        CloseBoxPanel();
    }

    private void OnQuickBtn()
    {
        if (closeFun_ != null)
        {
            closeFun_();
        }
        CloseBoxPanel();
    }
}
