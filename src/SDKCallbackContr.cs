/*
 * Receives platform SDK results as JSON strings and routes each one to callbacks registered by
 * command name. ProgressCallback reads "command", "sc" and "root". It calls the success delegate
 * with the root object on "Success" and the error delegate with the root string on "Error" or
 * "Cancel". Other codes are ignored. Other code registers callbacks by writing into the
 * dictionaries returned by GetSuccessDict and GetErrorDict. The instance is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class SDKCallbackContr : MonoBehaviour
{
    public static string NAME_CALLBACK = "ProgressCallback";


    private static SDKCallbackContr instance_;
    public static SDKCallbackContr Instance() { return instance_; }
    private void Awake() { instance_ = this; }

    /// <summary>
    /// Returns the live dictionary, not a copy. Callers add or replace entries in it to register
    /// handlers.
    /// </summary>
    public Dictionary<string, SuccessDelegate> GetSuccessDict()
    {
        return successDict_;
    }

    public Dictionary<string, ErrorDelegate> GetErrorDict()
    {
        return errorDict_;
    }

    /// <summary>
    /// 平台回调。
    /// 已知平台：微信SDK，QQ SDK。
    /// </summary>
    /// <param name="strJson"></param>
    public void ProgressCallback(string strJson)
    {
        Debug.Log("[SDK Callback]" + strJson);

        JsonValue json = JsonUtility.ToObject(strJson);
        string command = json.Get("command").GetString();
        string resultCode = json.Get("sc").GetString();

        SuccessDelegate successFunc;
        ErrorDelegate errorFunc;

        switch (resultCode)
        {
            case "Success":
                JsonValue data = json.Get("root");
                // A command with no registered entry, or a null one, is dropped. Entries are never
                // removed here, so a handler stays registered for later callbacks with the same
                // command.
                if (successDict_.TryGetValue(command, out successFunc))
                {
                    if (successFunc != null)
                        successFunc(data);
                }
                break;
            case "Error":
                string strError = json.Get("root").GetString();
                if (errorDict_.TryGetValue(command, out errorFunc))
                {
                    if (errorFunc != null)
                        errorFunc(strError);
                }
                break;
            // Cancel is routed to the same error delegate as Error, so handlers cannot tell the
            // two apart except by the root text.
            case "Cancel":
                string strCancel = json.Get("root").GetString();
                if (errorDict_.TryGetValue(command, out errorFunc))
                {
                    if (errorFunc != null)
                        errorFunc(strCancel);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 当平台回调返回为非Success时的状态
    /// </summary>
    public delegate void ErrorDelegate(string error);

    /// <summary>
    /// 当平台回调返回为Success时的状态
    /// </summary>
    public delegate void SuccessDelegate(JsonValue json);

    /// <summary>
    /// 平台命令码
    /// </summary>
    public enum CommandCode
    {
        Login,
        Logout,
        UserInfo,
        QQShareApp,
        QQShareContent,
        QzoneShare,
        QWeiboShare,
        WechatTimeline,
        WechatFriend,
        WechatInviteTimeline,
        WechatInviteFriend,
        ShowAD,
        PayComplete,
        Appraise,
        BundleVersion,
        PhoneNumber,
        WechatTimelineImg,
        WechatFriendImg
    }

    // =============================================================================

    private Dictionary<string, SuccessDelegate> successDict_ = new Dictionary<string, SuccessDelegate>();
    private Dictionary<string, ErrorDelegate> errorDict_ = new Dictionary<string, ErrorDelegate>();

}
