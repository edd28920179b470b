/*
 * Share panel. The share text is read from LanguageManager by a field initializer when the
 * component is constructed. Awake caches the UIComponent so that Init, called by Create, can bind
 * the close button to its End. The four share buttons each pass the same text to a different
 * ShareManager method.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour
{
    public UIButton qqZone;
    public UIButton wechat;
    public UIButton circle;
    public UIButton qqFriend;
    public UIButton close;

    //成员变量
    private UIComponent component_;
    private string content_ = LanguageManager.GetInstance().GetText(LanguageBasicKey.
                                    dialog_share_content_imgguess.ToString());
    private static string PANEL_PATH = "GUI/HelpPanel";
    
    public static HelpPanel Create(string imageName = null, string content = null)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        HelpPanel contr = go.GetComponent<HelpPanel>();
        contr.Init();
        return contr;
    }

    private void Awake()
    {
        // For an active prefab, Awake runs during Instantiate, before Create calls Init, so
        // component_ is ready when close is wired.
        component_ = GetComponent<UIComponent>();
    }

    private void Init()
    {
        EventDelegate.Add(qqZone.onClick, OnClickQQZoneHandler);
        EventDelegate.Add(wechat.onClick, OnClickWechatHandler);
        EventDelegate.Add(circle.onClick, OnClickCircleHandler);
        EventDelegate.Add(qqFriend.onClick, OnClickQQFriendHandler);
        EventDelegate.Add(close.onClick, component_.End);
    }


    private void OnClickQQZoneHandler()
    {
        // All four share handlers send the same content_, which was fixed when the panel was
        // constructed.
        ShareManager.GetInstance().GuessQzoneShare(content_);
    }

    private void OnClickWechatHandler()
    {
        ShareManager.GetInstance().GuessWechatShareFriend(content_);
    }

    private void OnClickCircleHandler()
    {
        ShareManager.GetInstance().GuessWechatTimelineShare(content_);
    }

    private void OnClickQQFriendHandler()
    {
        ShareManager.GetInstance().GuessQQShare(content_);
    }
}
