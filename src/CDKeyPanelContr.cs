/*
 * Shows a code-redemption dialog loaded from a Resources prefab. Awake wires the confirm button to
 * OnClickSureBtn and the cancel button to the UIComponent's End, then refreshes the four text
 * pairs. Confirming a non-empty code sends it over the socket to the gift-bag exchange route. The
 * reply comes back to OnReqSuccess or OnReqFail, and each of them shows a top tip.
 */
using MiniJson;
using UnityEngine;

/// <summary>
/// CDKey面板控制器
/// </summary>
public class CDKeyPanelContr : MonoBehaviour
{
    /// <summary> 确定按钮 </summary>
    public UIButton sureBtn;
    /// <summary> 取消按钮 </summary>
    public UIButton cancelBtn;
    /// <summary> 输入框 </summary>
    public UIInput cdkeyInput;
    /// <summary> 标题 </summary>
    public BtnTextPair headline;
    /// <summary> 标题文字 </summary>
    public TitleTextPair headTitle;
    public TitleTextPair text;
    public BtnTextPair sureText;
    private UIComponent component_;
    private static string GUI_PATH = "BaseUI/CDKeyPanel";

    public static CDKeyPanelContr Create()
    {
        // Instantiates the prefab at GUI_PATH and returns the controller found on its root object.
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<CDKeyPanelContr>();
    }

    void Awake()
    {
        component_ = this.GetComponent<UIComponent>();
        EventDelegate.Add(sureBtn.onClick, OnClickSureBtn);
        // Cancel goes straight to the panel's End; only the confirm button does any work.
        EventDelegate.Add(cancelBtn.onClick, component_.End);

        headline.Refresh();
        text.Refresh();
        headTitle.Refresh();
        sureText.Refresh();

    }

    private void OnClickSureBtn()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~鸡和马~" +cdkeyInput.value);
        // Only the exact empty string is rejected here; any other text goes to the server. Local
        // and server rejection both show the same failure tip.
        if (cdkeyInput.value != string.Empty)
        {
            SocketNetCommand command = new SocketNetCommand("/giftBag/exchange", OnReqSuccess, OnReqFail);
            command.UseBalance();
            command.Add("code", cdkeyInput.value);
            SocketManager.GetInstance().Send(command);
        }
        else
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_failed.ToString()));
        }
    }

    public void OnReqSuccess(JsonValue json)
    {
        Debug.Log("兑换成功! " + MiniJson.JsonUtility.ToString(json));
        // rewardInfo arrives as a JSON string, so it is parsed into an object before
        // NetUtility.Progress receives it.
        NetUtility.Progress(MiniJson.JsonUtility.ToObjectFromJS(json.Get("rewardInfo").GetString()));
        TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_succeed.ToString()));
    }

    public void OnReqFail(JsonValue json)
    {
        Debug.Log("兑换失败! " + MiniJson.JsonUtility.ToString(json));
        TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_failed.ToString()));
    }
}
