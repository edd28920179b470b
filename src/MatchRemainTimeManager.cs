/*
 * A single scene component that fetches contest timing from the server and keeps a once-per-second
 * countdown of the remaining seconds. Init sends the request. The success handler stores the flags
 * and the seconds, starts the tick when time remains, calls RemainTimeGetSuccessFunc and then
 * marks loading as done. When the tick reaches zero it stops and requests the timing again, so the
 * flags refresh for the next phase.
 */
using UnityEngine;
using MiniJson;

public class MatchRemainTimeManager : MonoBehaviour
{
    // 赛事加载成功回调
    public EventDelegate.Callback RemainTimeGetSuccessFunc=null;

    // 实例化
    static MatchRemainTimeManager instance_;
    // 判断是否接受过赌场领取的金币, 每人每天领一次
    bool hasReceived_;
    // 是否有赛事
    bool hasCompetition_;
    // 是否开始比赛
    bool isBegin_;
    // 剩余倒计时
    int remainTime_;
    // 是否在计时
    bool isStartCountDown_; 
    // 赛事时间是否加载完成
    bool isLoadDone_;

    void Awake()
    {
        // A second instance logs an error but still replaces the first as the one returned by
        // GetInstance.
        if (instance_)
            Debug.LogError("Constructor twice!!!");
        instance_ = this;
    }

    public static MatchRemainTimeManager GetInstance()
    {
        return instance_;
    }

    public void Init()
    { 
        GetMatchTime();
    }

    // 获取比赛时间
    void GetMatchTime()
    {
        // No failure callback is given, so a failed request leaves the fields and isLoadDone_ as
        // they were.
        var cmd = new SocketNetCommand("/pi/competition/get_remain_time", GetMatchTimeSuccess, null);
        cmd.IsSendAgain = false; 
        SocketManager.GetInstance().Send(cmd);
    }

    // 获取比赛时间成功
    void GetMatchTimeSuccess(JsonValue json)
    {
        Debug.Log("获取赛事时间成功：" + MiniJson.JsonUtility.ToString(json));
        hasReceived_ = json.Get("hasReceived").GetInt() == 1 ? true : false;
        hasCompetition_ = json.Get("hasCompetition").GetInt() == 1 ? true : false;
        isBegin_ = json.Get("isBegin").GetInt() == 1 ? true : false;
        remainTime_ = json.Get("remainTime").GetInt();
        
        // Example: a remainTime of 90 starts the tick with no delay, so the first call drops it to
        // 89 at once, then by 1 each second.
        isStartCountDown_ = remainTime_ > 0 ? true : false;
        // 开始比赛 倒计时
        if (isStartCountDown_)
            InvokeRepeating("StartCountDown", 0f, 1.0f);

        // The callback runs before isLoadDone_ is set, so code inside it still sees IsLoadDone as
        // false.
        if (RemainTimeGetSuccessFunc != null)
            RemainTimeGetSuccessFunc();

        isLoadDone_ = true;
    }

    public bool IsLoadDone { get { return isLoadDone_; } }

    public bool HasReceived { get { return hasReceived_; } set { hasReceived_ = value; } }
    public bool HasCompetition { get { return hasCompetition_; } }
    public bool IsBegin { get { return isBegin_; } }
    public int RemainTime { get { return remainTime_; } }

    // 0=结束计时
    void StartCountDown()
    {
        remainTime_ -= 1;
        if (remainTime_ <= 0)
        {
            //剩余时间为0, 关掉计时器
            isStartCountDown_ = false;
            CancelInvoke("StartCountDown");
            GetMatchTime();
            // Zeroed after the new request is sent; the reply overwrites it with the next phase's
            // time.
            remainTime_ = 0;
        }
    }
}
