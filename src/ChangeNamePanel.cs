/*
 * Pops up a rename dialog. Create instantiates the prefab, stores the old text and calls InitYes,
 * which fills the input with it and sends both buttons to one handler. That handler calls the
 * callback with the content label's text only for the confirm button, then ends the panel either
 * way.
 */
using UnityEngine;


[RequireComponent(typeof(UIComponent))]
public class ChangeNamePanel : MonoBehaviour
{
    public delegate void ChangeNameText(string str);
    const string PANEL_PATH = "GUI/ChangeNamePanel";

    public UILabel content;
    public UIInput input;
    public UIButton yesBtn;
    public UIButton noBtn;

    private ChangeNameText yesFun_;
    private string oldStr_;
    private UIComponent component_;

    public static ChangeNamePanel Create(string oldStr, ChangeNameText yesFun)
    {
        GameObject shell = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        ChangeNamePanel panel = shell.GetComponent<ChangeNamePanel>();
        panel.oldStr_ = oldStr;
        panel.InitYes(yesFun);
        return panel;
    }

    void InitYes(ChangeNameText yesFun)
    {
        component_ = GetComponent<UIComponent>();
        yesFun_ = yesFun;
        input.value = oldStr_;
        input.defaultText = oldStr_;
        EventDelegate.Add(yesBtn.onClick, OnYesBtnClick);
        // The cancel button shares the handler, and UIButton.current tells the two apart.
        EventDelegate.Add(noBtn.onClick, OnYesBtnClick);
    }

    void OnYesBtnClick()
    {
        if (yesFun_ != null && UIButton.current == yesBtn)
        {
            yesFun_(content.text);
        }

        component_.End();
    }
}
