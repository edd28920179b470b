/*
 * Share dialog. Create instantiates the prefab, replaces the default text with the given content,
 * and wires four share buttons plus close. Each share handler passes the stored text to the
 * matching ShareManager call.
 */
using System;
using UnityEngine;


public class SharePanel : MonoBehaviour
{
    private const string PANEL_PATH = "GUI/SharePanel";
    public UIButton qqZone;
    public UIButton wechat;
    public UIButton circle;
    public UIButton qqFriend;
	public UIButton close;

    private UIComponent component_;
	/// <summary>
	/// Default text from the language table; Init overwrites it even when the passed content is
	/// null.
	/// </summary>
	private string content_ = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_imgguess.ToString());

    public SharePanel()
	{
    }

	public static SharePanel Create(string content)
	{
		GameObject panel = Instantiate(Resources.Load(PANEL_PATH)) as GameObject;
		SharePanel component = panel.GetComponent<SharePanel>();
		component.Init(content);
		return component;
	}

    private void Awake()
    {
        component_ = GetComponent<UIComponent>();
    }


	private void Init(string content) {
		content_ = content;
		EventDelegate.Add (qqZone.onClick, OnClickQQZoneHandler);
		EventDelegate.Add (wechat.onClick, OnClickWechatHandler);
		EventDelegate.Add (circle.onClick, OnClickCircleHandler);
		EventDelegate.Add (qqFriend.onClick, OnClickQQFriendHandler);
		// Uses component_ from Awake, which has already run when Create calls Init on the
		// instantiated object.
		EventDelegate.Add (close.onClick,component_.End);
	}

	private void OnClickQQZoneHandler() {
		ShareManager.GetInstance().QzoneShare(null,content_,String.Empty,false);
	}

	private void OnClickWechatHandler() {
        ShareManager.GetInstance().WechatShareFriend(null, content_);
	}

	private void OnClickCircleHandler() {
        ShareManager.GetInstance().WechatTimelineShare(null, content_);
    }

	private void OnClickQQFriendHandler() {
		ShareManager.GetInstance().QQShareContent(null, content_, String.Empty, false);
    }
}
