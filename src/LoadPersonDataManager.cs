/*
 * Loads local player data in stages, then syncs player info with the server and rebuilds dependent
 * managers from the reply. The Load coroutine updates task progress, bag data and the transcript
 * log one frame apart, and FinishLoad records the current gpId before sending the boot-time sync.
 * On success, NetSyncRequestSuccess reloads PlayerInfo from the reply and deletes or writes the
 * user-data cache file depending on how userId and gpId changed. On the boot sync only, it also
 * runs FinishNetSync, which can rename log files or restart Load. It then fires any pending login
 * callback once. The three private fields carry state from the request to its reply.
 */
using UnityEngine;
using System.Collections;
using MiniJson;
using System.IO;

public class LoadPersonDataManager : MonoBehaviour
{
    private static LoadPersonDataManager instance_ = null;

    /// <summary>
    /// Starts true and is reset on the first successful sync, so FinishNetSync runs once for each
    /// sync that was sent with the flag set.
    /// </summary>
    private bool isBootFirsetSync_ = true;

    private SDKCallbackContr.SuccessDelegate loginSuccess_ = null;

    /// <summary>
    /// The gpId captured in FinishLoad, which SwitchLog compares with the gpId loaded from the
    /// server reply.
    /// </summary>
    private string preGpId_ = string.Empty;

    private void Awake()
    {
        instance_ = this;
    }
    public static LoadPersonDataManager GetInstance()
    {
        return instance_;
    }

    public void OnStart()
    {
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        TaskManager.GetInstance().ProgressTask();

        // Unity treats a yielded value that is not a yield instruction as a wait of one frame, so
        // each loading step runs on its own frame.
        yield return 5;

        BagManager.GetInstance().LoadJson();

        yield return 5;

        TranscriptLogManager.GetInstance().LoadJson();

        FinishLoad();
    }

    void FinishLoad()
    {
        preGpId_ = PlayerInfo.GetInstance().GpId;

        // The bool arguments select the three-parameter overload, which marks this as the boot
        // sync and routes the reply to NetSyncRequestSuccess.
        NetSync(false, true);
    }

    public void NetSync(NetCallbackFun.NetDelegate success = null, bool bSendAgain = false)
    {
        SocketNetCommand net = new SocketNetCommand("/pi/users/update_info", success);
        net.IsSendAgain = bSendAgain;
        // PlayerInfo fills in the request body, so the request carries whatever player state is
        // current when it is sent.
        PlayerInfo.GetInstance().FillSyncInfo(net);
        SocketManager.GetInstance().Send(net);
    }

    //开启新商城
    void StoreSwitch()
    {
        SocketNetCommand net = new SocketNetCommand("/pi/order/storeSwitch",
        (JsonValue json) =>
        {
            PlayerInfo.GetInstance().IsUseStore = true;
            Debug.Log("开启商城 " + MiniJson.JsonUtility.ToString(json));
        },
        (JsonValue json) =>
        {
            PlayerInfo.GetInstance().IsUseStore = false;
            Debug.Log("关闭商城 " + MiniJson.JsonUtility.ToString(json));
        }
        );
        SocketManager.GetInstance().Send(net);
    }

    public void NetSync(bool bSendAgain, bool isBootFirsetSync = false, SDKCallbackContr.SuccessDelegate loginSuccess = null)
    {
        // The callback and flag are kept on the instance because the reply arrives later, in
        // NetSyncRequestSuccess.
        loginSuccess_ = loginSuccess;
        isBootFirsetSync_ = isBootFirsetSync;

        NetSync(new  NetCallbackFun.NetDelegate(NetSyncRequestSuccess), bSendAgain);
    }

    private void NetSyncRequestSuccess(JsonValue json)
    {
        Debug.Log("同步玩家资料成功:" + MiniJson.JsonUtility.ToString(json));

        JsonValue userJson = json;

        // The cached login id, the reply's userId and the gpId are all read before
        // PlayerInfo.Load, so the values from before the reload can be compared with the gpId read
        // after it.
        string plyLoginIdCatch = PlayerInfo.GetInstance().LoginIdCatch;
        string loginID = userJson.Get("userId").GetString();

        string gpID = PlayerInfo.GetInstance().GpId;

        PlayerInfo.GetInstance().Load(userJson);//下边的json中有时候没有userId，所以写在json传进去的前边以免把刚接收到的userID覆盖掉

        string gpIDBack = PlayerInfo.GetInstance().GpId;

        Debug.Log("!PlayerInfo.GetInstance().IsPlatformLogin~~~~~~~~~~~" + !PlayerInfo.GetInstance().IsPlatformLogin);

        Debug.Log("plyLoginIdCatch是：" + plyLoginIdCatch + "loginID是：" + loginID + "gpIDCur是：" + gpIDBack + "gpID是：" + gpID);

        // This runs only when the USER_LOGIN flag is set, no login id was cached, the reply has a
        // userId and gpId did not change. It clears the flag and deletes the .bjs cache file, but
        // only if that file's gpId equals the current one.
        if (PlayerInfo.USER_LOGIN && plyLoginIdCatch == string.Empty && loginID != string.Empty && gpIDBack == gpID)//这个判断处理的问题比较多
        {
            PlayerInfo.USER_LOGIN = false;

            string datapathcache = PlayerInfo.USER_DATA_CACHE_PATH + ".bjs";
            string finalPathCache = HTUtility.GetWritablePath(datapathcache);

            Debug.Log(finalPathCache + "文件存在否？" + File.Exists(finalPathCache));

            JsonValue cacheData = HTUtility.ReadJsonFromFile(PlayerInfo.USER_DATA_CACHE_PATH);
            if (cacheData != null && !cacheData.IsNull() && cacheData.GetLength() != 0)
            {
                string cacheGPID = cacheData.Get("gpId").GetString();
                Debug.Log("(cacheGPID == gpIDCur): " + (cacheGPID == gpIDBack));
                if (cacheGPID == gpIDBack)
                {
                    HTUtility.RemoveFile(finalPathCache);
                }
            }

            Debug.Log("文件删掉否？" + File.Exists(finalPathCache));
        }

        string datapath = PlayerInfo.USER_DATA_PATH + ".json";
        string finalPath = HTUtility.GetWritablePath(datapath);
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~文件在哪里？" + File.Exists(finalPath));
        // A reply without userId that changed gpId copies the current user-data file into the
        // cache path.
        if (loginID == string.Empty && gpIDBack != gpID)
        { 
            Debug.Log("我进来了！");
            JsonValue userda = HTUtility.ReadJsonFromFile(PlayerInfo.USER_DATA_PATH);
            HTUtility.WriteJsonToFile(userda, PlayerInfo.USER_DATA_CACHE_PATH);
        }
        string finalPathTwo = HTUtility.GetWritablePath(PlayerInfo.USER_DATA_CACHE_PATH + ".json");
        Debug.Log(File.Exists(finalPathTwo) + "~~~~~~~~~~~~~~~~~~~~~~~~路径在哪里？" + finalPathTwo);

        if (isBootFirsetSync_)
        {
            isBootFirsetSync_ = false;

            FinishNetSync();
        }

        LevelDataLogManager.Instance().Clear();
        BaseDataManager.Instance().InitData();

        TaskManager.GetInstance().ProgressTask();
        TaskManager.GetInstance().GetLog().Download();

        TranscriptLogManager.GetInstance().LoadJson();


        // The login callback receives null and is cleared, so each registered callback fires at
        // most once.
        if (loginSuccess_ != null)
        {
            loginSuccess_(null);
            loginSuccess_ = null;
        }

        MatchRemainTimeManager.GetInstance().Init();

    }

    //在NetSync所有都完成之后做一些事
    private void FinishNetSync()
    {
        SwitchLog();
		
        bool shareOff = PlatformSpecificContr.Instance().ShareOff;
        bool isPlatform = PlayerInfo.GetInstance().IsPlatform;
        string loginStr = PlayerInfo.GetInstance().LoginTypeStr;
        // The daily sign-in request is sent only when sharing is off, the player is on a platform
        // account, or the login type string is "visitors".
        if (shareOff || isPlatform || loginStr == "visitors")
        {
            EveryDaySignInPanel.OnRequest();
        }
    }

    ///出现日志逻辑原因不明，所以在这里处理一下，如果进行过统一设置接口并且登录成功后，gp和当前的不同则
    ///拷贝文件到新gp的命名下，删掉
    private void SwitchLog()
    {
        string logbase = "*Log_.bjs";
        string endbase = ".bjs";

        // Nothing happens when the gpId is unchanged. A change from an empty gpId renames the log
        // files, and a change from a non-empty gpId reruns Load, whose FinishLoad stores the new
        // gpId so the next comparison matches.
        if (preGpId_ != PlayerInfo.GetInstance().GpId)
        {
            if (string.IsNullOrEmpty(preGpId_))
            {
                DirectoryInfo TheFolder = new DirectoryInfo(HTUtility.GetWritablePath(""));
                // For "TaskLog_.bjs", LastIndexOf gives 8 and endStr ".bjs", and indexMid is 4 + 4
                // = 8. Because 8 + 4 equals the length of 12, the name has no gpId suffix and is
                // renamed to "TaskLog_" + GpId + ".bjs".
                foreach (FileInfo logName in TheFolder.GetFiles(logbase))
                {
                    string indexName = logName.Name;
                    int endIndex = indexName.LastIndexOf(".");
                    string endStr = indexName.Substring(endIndex);
                    int indexMid = (indexName.IndexOf("Log_") + 4);
                    if (indexMid + endStr.Length == indexName.Length)
                    {
                        string oldFilePath = indexName.Substring(0, indexMid) + PlayerInfo.GetInstance().GpId + endbase;
                        // The content is copied and the old file removed only if no file already
                        // exists under the new name, so an existing log is never overwritten.
                        if (!File.Exists(HTUtility.GetWritablePath(oldFilePath)))
                        {
                            string content = HTUtility.ReadFile(HTUtility.GetWritablePath(indexName));
                            Debug.Log("最开始的文件路径到底是哪里：" + HTUtility.GetWritablePath(oldFilePath));
                            HTUtility.WriteFile(HTUtility.GetWritablePath(oldFilePath), content);
                            HTUtility.RemoveFile(HTUtility.GetWritablePath(indexName));
                        }
                    }
                }
            }
            else
            {
                StartCoroutine(Load());
            }
        }

    }

}
