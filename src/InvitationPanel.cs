/*
 * Share panel opened from the lobby. Create loads the prefab from Resources, stores the optional
 * share text and returns the component. The four share handlers pass that text to the matching
 * ShareManager call. OnClose ends the attached UIComponent, and CaptureScreenshot saves an image
 * of the panel's own screen area.
 */
using System;
using UnityEngine;


/// <summary>
/// 大厅分享面板
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class InvitationPanel : MonoBehaviour {

    public UIButton closeBtn;
    public UIButton friend;
    public UIButton happyNet;
    public UIButton renren;
    public UIButton sina;
    public UIButton tencent;
	private string shareContent_;
    static string GUI_PATH = "GUI/InvitationPanel";

    public static InvitationPanel Create(string shareContent = null)
    {
        GameObject panel = Instantiate(Resources.Load(GUI_PATH)) as GameObject;
        InvitationPanel component = panel.GetComponent<InvitationPanel>();
        // shareContent may be null here, since MainPanel calls Create with no argument. The null
        // is passed unchanged to every share call.
        component.Init (shareContent);
        return component;
    }

	private void Init(string shareContent){
		shareContent_ = shareContent;
	}

    public void OnClose()
    {
        GetComponent<UIComponent>().End();
    }

    //微信好友
    public void WechatFriend()
    {
		ShareManager.GetInstance().WechatInviteFriend(null,shareContent_);
    }

    //微信朋友圈
    public void WechatTimeline()
    {
		ShareManager.GetInstance().WechatInviteTimeline(null,shareContent_);
    }

    //QQ好友
    public void QQShareContent()
    {
        ShareManager.GetInstance().QQShareContent(null, shareContent_, String.Empty, true);
    }
    //QQ朋友圈
    public void QzoneShare()
    {
		ShareManager.GetInstance().QzoneShare(null, shareContent_, String.Empty, true);
    }  

    public void CaptureScreenshot()
    {
        Rect captureRect = CaptureScreen.MakeRectForGameObject(this.gameObject);
        // The callback only logs the written file path; the texture is not used further.
        CaptureScreen.GetInstance().CaptureScreenshotToFile(captureRect, delegate(Texture2D textrue, string filePath)
            {
                Debug.Log("filePath" + filePath);
            }
        );
    }
}
