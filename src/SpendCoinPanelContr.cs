/*
 * Yes/no dialog with a hint text. Create suspends the game and shows the panel. Either button
 * resumes the game and ends the component, but the callback runs only for yes.
 */
using UnityEngine;

public class SpendCoinPanelContr : UIComponent
{
    private const string PANEL_PATH = "GUI/SpendCoinPanel";

    public UILabel hintText;
    public UIButton yesBtn;
    public UIButton noBtn;
    private string hintStr_;
    private UIEventListener.VoidDelegate yesFun_;

    public SpendCoinPanelContr()
    {
    }

    // Use this for initialization
    public static SpendCoinPanelContr Create(UIEventListener.VoidDelegate yesFun, string hintStr)
    {
        GameManager.GetInstance().Suspend = true;

        GameObject panel = Instantiate(Resources.Load(PANEL_PATH)) as GameObject;
        SpendCoinPanelContr component = panel.GetComponent<SpendCoinPanelContr>();
        // Set before Init, which copies it into the label.
        component.hintStr_ = hintStr;
        component.Init(yesFun);
        return component;
    }

    private void Init(UIEventListener.VoidDelegate yesFun)
    {
        yesFun_ = yesFun;

        hintText.text = hintStr_;
        EventDelegate.Add(yesBtn.onClick, OnCloseDlg);
        EventDelegate.Add(noBtn.onClick, OnCloseDlg);
    }

    private void OnCloseDlg()
    {
        // Both buttons share this handler, so UIButton.current tells which one was pressed.
        if (yesFun_ != null && UIButton.current == yesBtn)
        {
            yesFun_(UIButton.current.gameObject);
        }
        GameManager.GetInstance().Suspend = false;

        End();
    }
}
