/*
 * A hint popup that is itself a UIComponent. Create stores the hint text, Init shows it, and the
 * close button calls the inherited End directly.
 */
using UnityEngine;

public class HintIdiomInfoPanelContr : UIComponent
{
    private const string PANEL_PATH = "GUI/HintIdiomInfoPanel";

    public UILabel hintInfo;
    public UIButton closeBtn;
    private string hintStr_;
    public static HintIdiomInfoPanelContr Create(string hintStr)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        HintIdiomInfoPanelContr contr = go.GetComponent<HintIdiomInfoPanelContr>();
        // hintStr_ must be set before Init, because Init copies it into the label once.
        contr.hintStr_ = hintStr;
        contr.Init();
        return contr;
    }

    private void Init()
    {

        hintInfo.text = hintStr_;
        EventDelegate.Add(closeBtn.onClick, OnClose);
    }

    private void OnClose()
    {
        End();
    }
}
