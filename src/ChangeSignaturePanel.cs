/*
 * Pops up a signature-editing dialog. Create loads the prefab, stores the previous text and calls
 * InitYes, which fills the input with it and routes both buttons to one handler. The handler hands
 * the content label's text to the callback only when the confirm button was the one clicked, and
 * it always ends the panel afterwards.
 */
using UnityEngine;


[RequireComponent(typeof(UIComponent))]
public class ChangeSignaturePanel : MonoBehaviour
{
    public delegate void ChangeSignatureText(string str);
    const string PANEL_PATH = "GUI/ChangeSignaturePanel";

    public UILabel content;
    public UIInput input;
    public UIButton yesBtn;
    public UIButton noBtn;

    private ChangeSignatureText yesFun_;
    private string oldStr_;
    private UIComponent component_;

    public static ChangeSignaturePanel Create(string oldStr, ChangeSignatureText yesFun)
    {
        GameObject shell = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        ChangeSignaturePanel panel = shell.GetComponent<ChangeSignaturePanel>();
        panel.oldStr_ = oldStr;
        panel.InitYes(yesFun);
        return panel;
    }

    void InitYes(ChangeSignatureText yesFun)
    {
        component_ = GetComponent<UIComponent>();
        yesFun_ = yesFun;
        input.value = oldStr_;
        input.defaultText = oldStr_;
        EventDelegate.Add(yesBtn.onClick, OnYesBtnClick);
        // Both buttons share the handler, and UIButton.current decides whether the callback runs.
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
