/*
 * Singleton that requests the player's heart counts and timers from the server and caches them by
 * type. SendPhysical stores the success and failure callbacks and sends the socket command.
 * SetPhysical rebuilds the cache from the reply and then fires the success callback, while
 * SendPhysicalFail fires the failure one. GetPhysicalInfoForKey reads the cache.
 */
using System.Collections.Generic;

public class PowerDataManager
{
    private CallBackFun callBack_;
    private CallBackFun failSend_;
    private Dictionary<string, PowerInfo> physicalInfoMap_ = new Dictionary<string, PowerInfo>();

    private static PowerDataManager instance_ = null;
    public static PowerDataManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new PowerDataManager();
        }
        return instance_;
    }

    public CallBackFun CallBack
    {
        set { callBack_ = value; }
    }

    public CallBackFun FailSend
    {
        set { failSend_ = value; }
    }

    public void SendPhysical(CallBackFun callFun, CallBackFun failSend)
    {
        // Each call replaces the callbacks of any earlier request.
        callBack_ = callFun;
        failSend_ = failSend;

        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.DEKARON_RED_HEART, SetPhysical, SendPhysicalFail);
        SocketManager.GetInstance().Send(command);
    }

    public void SetPhysical(MiniJson.JsonValue json)
    {
        // Clearing first makes types missing from the newest reply disappear. A repeated type
        // keeps its last entry.
        physicalInfoMap_.Clear();
        MiniJson.JsonValue list = json.Get("redHeartList");
        for (int i = 0; i < list.GetLength(); i++)
        {
            MiniJson.JsonValue item = list.Get(i);
            string type = item.Get("type").GetString();
            int count = item.Get("count").GetInt();
            int time = item.Get("remainTime").GetInt();

            PowerInfo info = new PowerInfo(count, time);
            physicalInfoMap_[type] = info;
        }

        if (callBack_ != null)
        {
            callBack_();
        }
    }

    private void SendPhysicalFail(MiniJson.JsonValue json)
    {
        if (failSend_ != null)
        {
            failSend_();
        }
    }

    public PowerInfo GetPhysicalInfoForKey(string key)
    {
        // Unknown keys, including any read before the first reply, yield a zero count and zero
        // remaining time.
        PowerInfo info = new PowerInfo(0, 0);
        if (physicalInfoMap_.ContainsKey(key))
        {
            info = physicalInfoMap_[key];
        }
        return info;
    }

    public delegate void CallBackFun();
}

public struct PowerInfo
{
    public int count;
    public int remainTime;

    public PowerInfo(int count, int remainTime)
    {
        this.count = count;
        this.remainTime = remainTime;
    }
}
