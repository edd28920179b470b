/*
 * The QQ SDK on Android: every call goes to the game's Java activity, which answers through
 * SDKCallbackContr's ProgressCallback on the GameObject given to SetGameObject.
 */
using UnityEngine;

/// <summary>
/// Most overrides pass their arguments unchanged to the Java method of the same name on the
/// activity. Quit calls the activity's onDestroy, and SetGameObject calls a static method on the
/// class.
/// </summary>
public class QQAndroidSDK : QQSDK
{
	private AndroidJavaClass sdkClass_;
	private AndroidJavaObject sdkObj_;

	/// <summary>
	/// Looks up the Java class by name and reads its static mActivity field once; every instance
	/// call then goes to that object.
	/// </summary>
	public QQAndroidSDK()
	{
		sdkClass_ = new AndroidJavaClass("com.evvivio.pocketidom.UnityPlayerNativeActivity");
		sdkObj_ = sdkClass_.GetStatic<AndroidJavaObject>("mActivity");
	}

	public override void Quit()
	{
		sdkObj_.Call("onDestroy");
	}

	public override void SetGameObject(string gameObjectName)
	{
		// Passes both the GameObject name and SDKCallbackContr.NAME_CALLBACK to the Java class's
		// static SetGameObject.
		sdkClass_.CallStatic("SetGameObject", gameObjectName, SDKCallbackContr.NAME_CALLBACK);
	}

	public override void SetDebugMode(bool isDebugMode, bool isShowDialog)
	{
		sdkObj_.Call("SetDebugMode", isDebugMode, isShowDialog);
	}

	public override void DoLogin(string type, bool value)
	{
		sdkObj_.Call("DoLogin", type, value);
	}

	public override void DoLogout(string type, bool value)
	{
		sdkObj_.Call("DoLogout", type, value);
	}

	public override void Appraise()
	{
		sdkObj_.Call("Appraise");
	}

	public override void GetUserInfo(string type)
	{
		sdkObj_.Call("GetUserInfo", type);
	}

	public override void QQShareApp(string strJson)
	{
		// The JSON string goes to Java as it is, without being parsed on the C# side; the other
		// share methods work the same way.
		sdkObj_.Call("QQShareApp", strJson);
	}

	public override void QQShareContent(string strJson)
	{
		sdkObj_.Call("QQShareContent", strJson);
	}

	public override void QzoneShare(string strJson)
	{
		sdkObj_.Call("QzoneShare", strJson);
	}

	public override void QWeiboShare(string strJson)
	{
		sdkObj_.Call("QWeiboShare", strJson);
	}

	public override void WechatTimeline(string strJson)
	{
		sdkObj_.Call("WechatTimeline", strJson);
	}

	public override void WechatTimelineImg(string strJson)
	{
		sdkObj_.Call("WechatTimelineImg", strJson);
	}

	public override void WechatFriendImg(string strJson)
	{
		sdkObj_.Call("WechatFriendImg", strJson);
	}

	public override void WechatFriend(string strJson)
	{
		sdkObj_.Call("WechatFriend", strJson);
	}

	public override void WechatInviteTimeline(string strJson)
	{
		sdkObj_.Call("WechatInviteTimeline", strJson);
	}

	public override void WechatInviteFriend(string strJson)
	{
		sdkObj_.Call("WechatInviteFriend", strJson);
	}

	public override void GetBundleVersion()
	{
		// Returns nothing to C#; the call itself yields no version.
		sdkObj_.Call("GetBundleVersion");
	}
}
