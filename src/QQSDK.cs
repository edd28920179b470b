/*
 * Routes login, logout, share, user-info, appraise and bundle-version requests through a pair of
 * overloads for each command. The public overload that takes callbacks stores them under the
 * command's enum name in dictionaries obtained from SDKCallbackContr. It then calls the virtual
 * overload, which a platform subclass can override. The base virtual versions only log, and most
 * of them also call DisposLocalCommand, which fetches a canned JSON reply from QQSDKLocalReflect
 * and hands it to SDKCallbackContr.ProgressCallback. The callbacks are stored before the request
 * runs so that a reply, even an immediate local one, can find them.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class QQSDK : SDK
{
    public enum EnvirType
    {
        unity, android, ios
    }
    /// <summary>
    /// Static and shared by every instance; it stays unity unless startup code changes it, as
    /// QQSDKHelper does on Android.
    /// </summary>
    public static EnvirType CurEnvirType = EnvirType.unity;

    /// <summary>
    /// Casts the object last stored by the SDK constructor, so it returns whichever SDK-derived
    /// object was constructed most recently, or null if none has been.
    /// </summary>
    public static QQSDK GetInstance()
    {
        return (QQSDK)instance_;
    }

    /// <summary>
    /// Field initializers run on every construction, so each QQSDK fetches these dictionaries from
    /// SDKCallbackContr when it is created.
    /// </summary>
    private Dictionary<string, SDKCallbackContr.SuccessDelegate> successDict_ = SDKCallbackContr.Instance().GetSuccessDict();
    private Dictionary<string, SDKCallbackContr.ErrorDelegate> errorDict_ = SDKCallbackContr.Instance().GetErrorDict();

    /// <summary>
    /// Uses the enum name as the lookup key, so CommandCode.Login looks up the entry whose
    /// "command" is "Login". A null or empty reply means no callback is fired.
    /// </summary>
    public void DisposLocalCommand(SDKCallbackContr.CommandCode commandCode)
    {
        string realValue = QQSDKLocalReflect.GetInstance().GetCommandLocal(commandCode.ToString());
        if (!string.IsNullOrEmpty(realValue))
        {
            SDKCallbackContr.Instance().ProgressCallback(realValue);
        }
    }

    public override void Quit()
    {
        Debug.Log("[QQSDK Base]Quit");
    }

    /// <summary>
    /// A hook for platform subclasses; the base version only logs the name it was given.
    /// </summary>
    public virtual void SetGameObject(string gameObjectName)
    {
        Debug.Log("[QQSDK Base]SetGameObject");
    }
    /// <summary>
    /// Also a hook that only logs in the base class; the helper calls it with debug on and the
    /// dialog off.
    /// </summary>
    public virtual void SetDebugMode(bool isDebugMode, bool isShowDialog)
    {
        Debug.Log("[QQSDK Base]SetDebugMode");
    }



    /// <summary>
    /// Storing by key replaces any earlier callback for Login, so only the most recently passed
    /// pair is kept for each command.
    /// </summary>
    public void DoLogin(string type, bool value, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.Login.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.Login.ToString()] = errorFunc;
        DoLogin(type, value);
    }

    /// <summary>
    /// Subclasses override this to call the native platform; the base version answers from the
    /// local config instead.
    /// </summary>
    public virtual void DoLogin(string type, bool value)
    {
        Debug.Log("[QQSDK Base]DoLogin");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.Login);
    }



    /// <summary>
    /// Uses the same store-then-invoke order as DoLogin, keyed under "Logout".
    /// </summary>
    public void DoLogout(string type, bool value ,SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.Logout.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.Logout.ToString()] = errorFunc;
        DoLogout(type ,value);
    }

    public virtual void DoLogout(string type, bool value)
    {
        Debug.Log("[QQSDK Base]DoLogout");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.Logout);
    }


    /// <summary>
    /// Stores the callbacks under "Appraise" before calling the overridable overload.
    /// </summary>
    public void Appraise(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {

        Debug.Log("[QQSDK Base]Appraise ~~~~~~");
        successDict_[SDKCallbackContr.CommandCode.Appraise.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.Appraise.ToString()] = errorFunc;
        Appraise();
    }

    /// <summary>
    /// Unlike the other base requests, this does not call DisposLocalCommand, so the base class
    /// never fires the stored Appraise callbacks.
    /// </summary>
    public virtual void Appraise()
    {
        Debug.Log("[QQSDK Base]Appraise");
    }



    /// <summary>
    /// The type argument goes only to the virtual overload; the callbacks are stored under
    /// "UserInfo".
    /// </summary>
    public void GetUserInfo(string type, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.UserInfo.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.UserInfo.ToString()] = errorFunc;
        GetUserInfo(type);
    }

    public virtual void GetUserInfo(string type)
    {
        Debug.Log("[QQSDK Base]GetUserInfo");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.UserInfo);
    }



    /// <summary>
    /// The JSON payload goes unchanged to the virtual overload, which a subclass may forward to the
    /// platform.
    /// </summary>
    public void QQShareApp(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.QQShareApp.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QQShareApp.ToString()] = errorFunc;
        QQShareApp(strJson);
    }

    /// <summary>
    /// The base version ignores strJson; the local reply depends only on the command name.
    /// </summary>
    public virtual void QQShareApp(string strJson)
    {
        Debug.Log("[QQSDK Base]QQShareApp");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.QQShareApp);
    }



    public void QQShareContent(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.QQShareContent.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QQShareContent.ToString()] = errorFunc;
        QQShareContent(strJson);
    }

    public virtual void QQShareContent(string strJson)
    {
        Debug.Log("[QQSDK Base]QQShareContent");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.QQShareContent);
    }




    public void QzoneShare(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.QzoneShare.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QzoneShare.ToString()] = errorFunc;
        QzoneShare(strJson);
    }

    public virtual void QzoneShare(string strJson)
    {
        Debug.Log("[QQSDK Base]QzoneShare");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.QzoneShare);
    }



    public void QWeiboShare(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.QWeiboShare.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QWeiboShare.ToString()] = errorFunc;
        QWeiboShare(strJson);
    }

    public virtual void QWeiboShare(string strJson)
    {
        Debug.Log("[QQSDK Base]QWeiboShare");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.QWeiboShare);
    }



	/// <summary>
	/// Every remaining share and invite method follows this pattern: store the callbacks under the
	/// command's name, then call the matching virtual method.
	/// </summary>
	public void WechatTimeline(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
	{
        successDict_[SDKCallbackContr.CommandCode.WechatTimeline.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatTimeline.ToString()] = errorFunc;
        WechatTimeline(strJson);
	}

    public virtual void WechatTimeline(string strJson)
    {
        Debug.Log("[QQSDK Base]WechatTimeline");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.WechatTimeline);
    }


	
	public void WechatTimelineImg(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
	{
        successDict_[SDKCallbackContr.CommandCode.WechatTimelineImg.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatTimelineImg.ToString()] = errorFunc;
        WechatTimelineImg(strJson);
	}

    /// <summary>
    /// Each share or invite command has its own key, so pending callbacks for different commands do
    /// not overwrite one another.
    /// </summary>
    public virtual void WechatTimelineImg(string strJson)
    {
        Debug.Log("[QQSDK Base]WechatTimelineImg");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.WechatTimelineImg);
    }


	
	public void WechatFriendImg(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
	{
        successDict_[SDKCallbackContr.CommandCode.WechatFriendImg.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatFriendImg.ToString()] = errorFunc;
        WechatFriendImg(strJson);
	}

    public virtual void WechatFriendImg(string strJson)
    {
        Debug.Log("[QQSDK Base]WechatFriendImg");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.WechatFriendImg);
    }

    /// <summary>
    /// Keyed under "WechatFriend", which is separate from the "WechatFriendImg" entry.
    /// </summary>
    public void WechatFriend(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
	{
        successDict_[SDKCallbackContr.CommandCode.WechatFriend.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatFriend.ToString()] = errorFunc;
        WechatFriend(strJson);
	}

    public virtual void WechatFriend(string strJson)
    {
        Debug.Log("[QQSDK Base]WechatFriend");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.WechatFriend);
    }

    public void WechatInviteTimeline(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.WechatInviteTimeline.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatInviteTimeline.ToString()] = errorFunc;
        WechatInviteTimeline(strJson);
    }

    public virtual void WechatInviteTimeline(string strJson)
    {
        Debug.Log("[QQSDK Base]WechatInviteTimeline");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.WechatInviteTimeline);
    }

    public void WechatInviteFriend(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.WechatInviteFriend.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatInviteFriend.ToString()] = errorFunc;
        WechatInviteFriend(strJson);
    }

    public virtual void WechatInviteFriend(string strJson)
    {
        Debug.Log("[QQSDK Base]WechatInviteFriend");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.WechatInviteFriend);
    }

    /// <summary>
    /// Stores the callbacks under "BundleVersion"; with the base class the version string comes
    /// from the local config.
    /// </summary>
    public void GetBundleVersion(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {

        Debug.Log("[QQSDK Base]GetBundleVersion ~~~~~~");
        successDict_[SDKCallbackContr.CommandCode.BundleVersion.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.BundleVersion.ToString()] = errorFunc;
        GetBundleVersion();
    }

    public virtual void GetBundleVersion()
    {
        Debug.Log("[QQSDK Base]GetBundleVersion");
        //local
        DisposLocalCommand(SDKCallbackContr.CommandCode.BundleVersion);
    }
}
