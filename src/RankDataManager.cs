/*
 * Caches leaderboard data from the server in a lazily created singleton. DataIsFull either answers
 * from the cache through the stored success callback or sends a RANK_LIST request through
 * SocketManager. The reply lands in SetNewData, which shows a retry dialog when the server reports
 * that it is refreshing; otherwise it records the next refresh time and rebuilds the caches
 * through Init before calling back. Player ranks are keyed by rank type and leaderboards by the
 * keys of rankList, and RankListPanel reads both by game type name. Both callbacks are shared
 * fields, so the latest DataIsFull call decides who is notified.
 */
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// 数据管理类
/// </summary>
public class RankDataManager
{
    /// <summary>
    /// A reply's sc field equal to this value makes SetNewData show the retry dialog instead of
    /// reading data.
    /// </summary>
    public const int SERVER_REFERSHING = 1010; //服务器正在刷新

    public delegate void CallBackFun();

    /// <summary>
    /// 数据获取完成后的回调
    /// </summary>
    private CallBackFun callBack_ = null;
    /// <summary>
    /// 数据获取超时后的回调
    /// </summary>
    private CallBackFun failSend_ = null;
    /// <summary>
    /// 下次预定刷新时间
    /// </summary>
    private System.DateTime refershTime_;

    /// <summary>
    /// Write-only setters; DataIsFull also overwrites both callbacks, so a value set here lasts
    /// only until the next DataIsFull call.
    /// </summary>
    public CallBackFun CallBack
    {
        set { callBack_ = value; }
    }
    public CallBackFun FailSend
    {
        set { failSend_ = value; }
    }

    private Dictionary<string, RankDataConfig> playerRanks_ = new Dictionary<string, RankDataConfig>();
    private Dictionary<string, List<RankDataConfig>> rankListMap_ = new Dictionary<string, List<RankDataConfig>>();

    private static RankDataManager instance_ = null;

    /// <summary>
    /// Whole minutes until the planned refresh, truncated toward zero and raised to at least 1: 2.7
    /// minutes left gives 2, and an overdue time gives 1.
    /// </summary>
    public int RefershDeltaTime()
    {
        UnityEngine.Debug.Log("当前时间：" + System.DateTime.Now + "预定刷新时间：" + refershTime_ + "剩余刷新时间：" + (refershTime_.Minute - System.DateTime.Now.Minute));

        System.TimeSpan span = refershTime_ - System.DateTime.Now;
        int detime = (int)span.TotalMinutes;
        if (detime <= 0)
        {
            detime = 1;
        }
        return detime;
    }

    /// <summary>
    /// 判断当前是否需要刷新
    /// </summary>
    public bool TestTimeIsRefersh()
    {
        UnityEngine.Debug.Log("当前时间：" + System.DateTime.Now + "预定刷新时间：" + refershTime_ + "判断结果：" + (System.DateTime.Now > refershTime_));
        // Compares local time with refershTime_; before any successful SetNewData the field holds
        // default(DateTime), so this returns true.
        return (System.DateTime.Now > refershTime_);
    }

    private RankDataManager()
    {
    }

    public static RankDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new RankDataManager();
        }
        return instance_;
    }

    /// <summary>
    /// Merges into the existing dictionaries without clearing them: keys present in this reply are
    /// replaced and other keys are kept, and only ClearDataInfo empties them.
    /// </summary>
    public void Init(JsonValue json)
    {
        //个人排行
        JsonValue playerRankJson = json.Get("playerRankList");
        UnityEngine.Debug.Log("20007个人排行信息：   " + JsonUtility.ToString(playerRankJson));
        for (int i = 0; i < playerRankJson.GetLength(); i++)
        {
            JsonValue rankJson = playerRankJson.Get(i);
            RankDataConfig conf = new RankDataConfig();
            conf.Init(rankJson);
            // A later entry with the same RankType overwrites an earlier one.
            playerRanks_[conf.RankType] = conf;
        }

        //排行榜
        JsonValue rankListMap = json.Get("rankList");
        List<RankDataConfig> rankDatas = null;
        string[] keys = rankListMap.GetKeys();
        for (int i = 0; i < keys.Length; i++)
        {
            // Each rankList key gets a new list, so a leaderboard is replaced as a whole rather
            // than appended to.
            rankDatas = new List<RankDataConfig>();
            string rankKey = keys[i];
            JsonValue rankList = rankListMap.Get(rankKey);
            for (int j = 0; j < rankList.GetLength(); j++)
            {
                JsonValue rankJson = rankList.Get(j);
                RankDataConfig conf = new RankDataConfig();
                conf.Init(rankJson);
                rankDatas.Add(conf);
            }
            rankListMap_[rankKey] = rankDatas;
        }
    }

    /// <summary>
    /// 获得某类游戏排行榜
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public List<RankDataConfig> GetRankListForKey(string key)
    {
        // Returns null for an unknown key rather than an empty list; GetPlayerRankForKey below
        // behaves the same way.
        List<RankDataConfig> rankList = null;
        if (rankListMap_.ContainsKey(key))
        {
            rankList = rankListMap_[key];
        }
        return rankList;
    }

    /// <summary>
    /// 获得某类游戏个人排行
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public RankDataConfig GetPlayerRankForKey(string key)
    {
        RankDataConfig rankData = null;
        if (playerRanks_.ContainsKey(key))
        {
            rankData = playerRanks_[key];
        }
        return rankData;
    }

    /// <summary>
    /// 数据是否存在
    /// </summary>
    public void DataIsFull(CallBackFun callFun, CallBackFun failSend)
    {
        callBack_ = callFun;
        failSend_ = failSend;

        // Requests fresh data when either cache is empty or the refresh time has passed; otherwise
        // the success callback runs at once and synchronously. After a request, the callbacks run
        // later from SetNewData, ServerRefershing or FailSendCall.
        if (playerRanks_.Count <= 0 || rankListMap_.Count <= 0 || TestTimeIsRefersh())
        {
            ResetData();
        }
        else
        {
            if (null != callBack_)
            {
                callBack_();
            }
        }
    }

    public void ClearDataInfo()
    {
        playerRanks_.Clear();
        rankListMap_.Clear();
    }

    /// <summary>
    /// 重新获取数据
    /// </summary>
    public void ResetData()
    {
        // SetNewData handles a reply and FailSendCall a failed send; this method does not touch
        // the caches itself.
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.RANK_LIST, SetNewData, FailSendCall);
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// 重新设置数据
    /// </summary>
    public void SetNewData(JsonValue json)
    {
        int messageCode = json.Get("sc").GetInt();
        UnityEngine.Debug.Log("排行榜刷新状态：   " + messageCode);
        if (SERVER_REFERSHING == messageCode)
        {
            ServerRefershing();
            return;
        }

        // time is the number of minutes until the next planned refresh: 30 sets refershTime_ to
        // now plus 30 minutes, which TestTimeIsRefersh and RefershDeltaTime compare against.
        int refreshTime = json.Get("time").GetInt();
        refershTime_ = System.DateTime.Now.AddMinutes(refreshTime);
        UnityEngine.Debug.Log(refreshTime + "排行榜预定更新时间：   " + refershTime_);
        // Init runs before the callback, so the caller reads the updated maps.
        Init(json);

        if (callBack_ != null)
        {
            callBack_();
        }
    }

    /// <summary>
    /// 服务器正在刷新，在发一次
    /// </summary>
    private void ServerRefershing()
    {
        string message = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_prompt_rankrror_sendagain.ToString());

        // The first handler resends the request. The second falls back to the cache: it calls the
        // success callback if both maps hold data and the failure callback otherwise.
        ConfirmDlg.CreateConfirm(delegate(UnityEngine.GameObject go) { ResetData(); },
                                 delegate(UnityEngine.GameObject go)
                                 {
                                     if (playerRanks_.Count <= 0 || rankListMap_.Count <= 0)
                                     {
                                         if (failSend_ != null)
                                         {
                                             failSend_();
                                         }
                                     }
                                     else
                                     {
                                         if (callBack_ != null)
                                         {
                                             callBack_();
                                         }
                                     }
                                 },
                                 message);
    }

    public void FailSendCall(JsonValue json)
    {   
        // The failure JSON is not read; only failSend_ is invoked, if set.
        if (failSend_ != null)
        {
            failSend_();
        }
    }
}
