/*
 * Main PK screen, filled when Create instantiates it. It shows the player's name, signature, star
 * bar and avatar, wires the three tabs, opens the tab chosen by the static ACTIVE_TAB_NUM, and
 * asks the server for a weekly ranking reward. Each tab click sends that tab's info request and
 * passes the reply to the matching view's Init. Other code, e.g. PKCreateViewContr after starting
 * a game, sets ACTIVE_TAB_NUM to choose the tab for the next opening; SetTabActive resets it to 1
 * after reading it. The practice button opens DekaronPanel after two chained checks.
 */
using UnityEngine;

public class PKPanel : MonoBehaviour
{
    public const string SIGNET_WIN = "ui_win";
    public const string SIGNET_FAIL = "ui_fail";

    public UILabel nickname;
    public UISprite headSpr;
    public UITexture headPic;
    public GameObject headBG;
    public UILabel signature;
    public UpScheduleContr upSchedule;
    public UIButton tab1;
    public UIButton tab2;
    public UIButton tab3;
    public PKChallengeViewContr challengeView;
    public PKCreateViewContr createView;
    public PKRecordViewContr recordView;
    public UIButton practiceBtn;

    public Animation bellAni;

    private UIComponent component_;

    private static string GUI_PATH = "PK/PKPanel";
    /// <summary>
    /// Read once per Init; any value other than 2 or 3 opens the challenge tab.
    /// </summary>
    public static int ACTIVE_TAB_NUM = 1;
    public static PKPanel Create()
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        PKPanel panel = obj.GetComponent<PKPanel>();
        panel.Init();
        return panel;
    }

    private void Init()
    {
        SetUserInfo();
        SetTabsEvent();
        SetTabActive();
        EventDelegate.Add(practiceBtn.onClick, IntoDekaron);
        component_ = GetComponent<UIComponent>();
        SelWeekAward();
    }

    //查询排行榜奖励
    private void SelWeekAward()
    {
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_WEEK_AWARD, (json) =>
        {
            Debug.Log("返回周榜奖励：" + MiniJson.JsonUtility.ToString(json));
            int awardCoin = json.Get("awardCoin").GetInt();
            // A reward popup appears only when awardCoin > 0. E.g. rank 3 and 500 coins show a
            // message with rank 3 and a coin text of 500 plus a fixed suffix; confirming it calls
            // DrawWeekAward.
            if (awardCoin > 0)
            {
                PKWeekAwardPanel.Create("恭喜你在上周PK周榜中排名第" + json.Get("rank").GetInt() + "名", awardCoin + "/0|", DrawWeekAward);
            }
        }, ReqFail);
        SocketManager.GetInstance().Send(command);
    }

    private void DrawWeekAward()
    {
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_DRAW_WEEK_AWARD, (json) =>
        {
            Debug.Log("领取周榜奖励：" + MiniJson.JsonUtility.ToString(json));
            // The coins added come from the claim reply's awardCoin, not from the earlier query.
            PlayerInfo.GetInstance().AddCoin(json.Get("awardCoin").GetInt());
            ShowGoldPanel.Create();
        }, ReqFail);
        // Like the tab requests this command sets IsSendAgain, while the reward query does not.
        command.IsSendAgain = true;
        SocketManager.GetInstance().Send(command);
    }

    private void IntoDekaron()
    {
        // Read before the asynchronous calls and captured by the callbacks; the task is counted
        // only from chapter 2 onward.
        int dataChapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        // DekaronPanel opens only after DataIsFull and then SendPhysical invoke their first
        // callbacks; the other callbacks are empty, so nothing happens on those paths.
        RankDataManager.Instance().DataIsFull(() =>
        {
            PowerDataManager.GetInstance().SendPhysical(() =>
            {
                DekaronPanel.Create(true);
                // 任務
                if (dataChapterId >= 2)
                {
                    TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceDekaron, 1);
                    TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceDekaron, null);
                }
            }, () =>
            {

            });

        }, () =>
        {

        });

    }

    private void SetTabActive()
    {
        UIToggle cha = tab1.GetComponent<UIToggle>();
        UIToggle cre = tab2.GetComponent<UIToggle>();
        UIToggle res = tab3.GetComponent<UIToggle>();
        // startsActive sets each toggle's initial state, and each case also requests the data for
        // the chosen tab.
        switch (ACTIVE_TAB_NUM)
        {
            case 1:
                cha.startsActive = true;
                cre.startsActive = false;
                res.startsActive = false;
                ChallengeInfo();
                break;
            case 2:
                cha.startsActive = false;
                cre.startsActive = true;
                res.startsActive = false;
                CreateInfo();
                break;
            case 3:
                cha.startsActive = false;
                cre.startsActive = false;
                res.startsActive = true;
                RecordInfo();
                break;
            default:
                cha.startsActive = true;
                cre.startsActive = false;
                res.startsActive = false;
                ChallengeInfo();
                break;
        }
        // Reset so that later openings show the challenge tab unless ACTIVE_TAB_NUM is set again.
        ACTIVE_TAB_NUM = 1;
    }

    private void SetUserInfo()
    {
        nickname.text = PlayerInfo.GetInstance().Name;
        signature.text = PlayerInfo.GetInstance().Signature;
        upSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar, PlayerInfo.GetInstance().PkStarSum);

        Texture2D tex = PlayerInfo.GetInstance().HeadPic;
        // Without a head texture the default headSpr stays as in the prefab.
        if (tex != null)
        {
            headPic.mainTexture = tex;
            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }
    }

    private void SetTabsEvent()
    {
        // Each click sends a new request; replies are not cached.
        EventDelegate.Add(tab1.onClick, ChallengeInfo);
        EventDelegate.Add(tab2.onClick, CreateInfo);
        EventDelegate.Add(tab3.onClick, RecordInfo);
    }


    //--------------------------------------------------网络事件处理--------------------------------------------------
    //请求我查找的挑战数据
    private void ChallengeInfo()
    {
        // The three tab requests differ only in URL and success handler; each reply goes straight
        // to the matching view's Init.
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_CHALLENGE_INFO, ChallengeInfoReqSuccess, ReqFail);
        command.IsSendAgain = true;
        SocketManager.GetInstance().Send(command);
    }

    private void ChallengeInfoReqSuccess(MiniJson.JsonValue json)
    {
        Debug.Log("返回我查找的挑战数据：" + MiniJson.JsonUtility.ToString(json));
        challengeView.Init(json);
    }

    //请求我创建的挑战数据
    private void CreateInfo()
    {
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_CREATE_INFO, CreateInfoReqSuccess, ReqFail);
        command.IsSendAgain = true;
        SocketManager.GetInstance().Send(command);
    }

    private void CreateInfoReqSuccess(MiniJson.JsonValue json)
    {
        Debug.Log("返回我创建的挑战数据：" + MiniJson.JsonUtility.ToString(json));
        createView.Init(json);
    }

    //请求记录数据
    private void RecordInfo()
    {
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_RECORD_INFO, RecordInfoReqSuccess, ReqFail);
        command.IsSendAgain = true;
        SocketManager.GetInstance().Send(command);
    }

    private void RecordInfoReqSuccess(MiniJson.JsonValue json)
    {
        Debug.Log("返回记录数据：" + MiniJson.JsonUtility.ToString(json));
        recordView.Init(json);
    }

    /// <summary>
    /// Only logs; the views keep their previous content.
    /// </summary>
    private void ReqFail(MiniJson.JsonValue json)
    {
        Debug.Log("请确认网络状态！");
    }

    //-----------------------------------------------------------------

    public void OnPKRankList()
    {
        PKRankListPanel.Create();
    }

    public void OnHelp()
    {
        // Each call creates a new help panel instance.
        PKHelpPanel.Create();
    }

    private static RankDataManager.CallBackFun pm;

}
