/*
 * Shows the weekly reward popup. Create loads the prefab, stores the message, the coin text and
 * the callback, and Init fills the labels and wires the confirm button. Confirming runs the
 * callback, if one was given, and then ends the panel through its UIComponent.
 */
using UnityEngine;

public class PKWeekAwardPanel : MonoBehaviour
{
    private const string PANEL_PATH = "PK/PKWeekAwardPanel";
    private string contentStr_ = string.Empty;
    private string coinStr_ = string.Empty;
    public UILabel contentLb;
    public BJLabel coinLb;
    public UIButton sureBtn;
    private EventDelegate.Callback sureCall_;

    private UIComponent component_;

    public static PKWeekAwardPanel Create(string contentStr, string coinStr, EventDelegate.Callback sureCall)
    {
        GameObject ga = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        PKWeekAwardPanel s = ga.GetComponent<PKWeekAwardPanel>();
        s.contentStr_ = contentStr;
        s.coinStr_ = coinStr;
        s.sureCall_ = sureCall;
        s.Init();
        return s;
    }

    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        contentLb.text = contentStr_;
        coinLb.text = coinStr_;
        EventDelegate.Add(sureBtn.onClick, OnSureBtn);
    }

    /// <summary>
    /// A null callback is allowed; the panel still closes.
    /// </summary>
    private void OnSureBtn()
    {
        if (sureCall_ != null)
        {
            sureCall_();
        }
        component_.End();
    }
}
