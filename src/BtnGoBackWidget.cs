/*
 * Holds the back-button handler: the last widget to run Awake or Init becomes the static CurWidget
 * that BtnGoBackCtrler calls, and a press returns to the previous root through RootIDCtrler.
 */
using UnityEngine;

public class BtnGoBackWidget : MonoBehaviour
{
    public static BtnGoBackWidget CurWidget = null;

    private UIComponent component_;

    public void Init(UIComponent component)
    {
        component_ = component;
        CurWidget = this;
    }

    void Awake()
    {
        component_ = GetComponent<UIComponent>();
        CurWidget = this;
    }

    public void OnBtnGoBackClicked()
    {
        RootIDCtrler.GoBackPreviousRoot();
    }
}
