/*
 * Lobby main panel. Awake hides the share and store buttons when they are switched off, wires
 * every button to a handler that opens its panel, and registers for resume events and match-time
 * updates. Start runs the login controller. Once the game UI is shown, DelayShow refreshes the
 * task badge and match countdown after 1.2 seconds. MatchRemainTimeHandle shows or hides the
 * countdown label and refreshes it every 60 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 大厅主面板
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class MainPanel : MonoBehaviour
{
    static string GUI_PATH = "BaseUI/MainPanel";
    private string countDownStr = string.Empty;

    public UITexture uisprite;
    public UIButton experienceBtn;
    public UIButton matchBtn;
    public UIButton dekaronBtn;
    public UIButton settingsBtn;
    public UIButton shareBtn;
    public UIButton classroomBtn;
    public UIButton informationBtn;
    public UIButton rankingBtn;
    public UIButton achieveBtn;
    public UIButton storeBtn;
    public UILabel matchTime;
    public GameObject matchAward;
    public MainLoginContr loginContr;
    public UIButton debugBtn;
    public UILabel uiTaskedNum;

    void Awake()
    {
        // Turns off the device's screen sleep timeout.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        bool shareOff = PlatformSpecificContr.Instance().ShareOff;
        if (shareOff)
        {
            shareBtn.gameObject.SetActive(false);
        }
        matchTime.text = string.Empty;

        EventDelegate.Add(experienceBtn.onClick, IntoExperience);
        EventDelegate.Add(classroomBtn.onClick, IntoClassroom);
        EventDelegate.Add(informationBtn.onClick, IntoInformation);
        EventDelegate.Add(achieveBtn.onClick, IntoAchieve);
        EventDelegate.Add(rankingBtn.onClick, IntoRanking);
        EventDelegate.Add(debugBtn.onClick, OpenDebugPanel);
        storeBtn.gameObject.SetActive(PlayerInfo.GetInstance().IsUseStore);
        EventDelegate.Add(storeBtn.onClick, IntoStore);
        EventDelegate.Add(settingsBtn.onClick, IntoSettings);
        EventDelegate.Add(shareBtn.onClick, IntoShare);
        EventDelegate.Add(matchBtn.onClick, IntoMatch);
        EventDelegate.Add(dekaronBtn.onClick, IntoPK);

        GetComponent<UIComponent>().AddEventListener("OnResume", OnResume, GetInstanceID().ToString());

        // Hands MatchRemainTimeHandle to the manager as its success callback. OnResume covers the
        // case where loading has already finished.
        MatchRemainTimeManager.GetInstance().RemainTimeGetSuccessFunc = MatchRemainTimeHandle;

        
    }

    void Start()
    {
        // The delegate runs inside ShowGameUI, which happens at once or after a login choice.
        loginContr.Init(delegate()
        {
            StartCoroutine(DelayShow());
        });
    }

    private IEnumerator DelayShow() {
        yield return new WaitForSeconds(1.2f);
        OnResume(null);
    }

    void OnResume(GameObject go) {
        // 更新已完成任务数量
        int count = TaskManager.GetInstance().FinishedTaskNum;
        uiTaskedNum.text = count.ToString();
        // The badge's parent is hidden when no tasks are finished.
        uiTaskedNum.transform.parent.gameObject.SetActive(count != 0);

        if (MatchRemainTimeManager.GetInstance().IsLoadDone)
        {
            MatchRemainTimeHandle();
        }
    }

    public static MainPanel Create()
	{
        GameObject panel = Instantiate(Resources.Load(GUI_PATH)) as GameObject;
		return panel.GetComponent<MainPanel>();
	}

    //体验课堂
    private void IntoExperience()
    {
        ChapterPanel.Create(false);
    }

    //经典课堂
    private void IntoClassroom()
    {
        ClassicalIdiomStoriesPanel.Create();
    }

    //成语资讯
    private void IntoInformation()
    {
        InformationPanel.Create();
    }

    //成就大厅
    private void IntoAchieve()
    {
        TaskPanel.Create();
    }

    //排行榜
    private void IntoRanking()
    {
        MainRankListsPanel.Create();
    }

    //商店
    private void IntoStore()
    {
        StoreController.Create();
    }

    //偏好配置
    private void IntoSettings()
    {
        GameSettingPanel.Create();
    }

    //炫耀一下
    private void IntoShare()
    {
        InvitationPanel.Create();
    }

    //时时竞技
    private void IntoMatch()
    {
        // Requests the competition data over the socket. The match panel opens only on success; a
        // failure is only logged.
        SocketNetCommand cmd = new SocketNetCommand("/pi/competition/get_apply", delegate(MiniJson.JsonValue json)
        {
            Debug.Log("获取赛事信息成功：" + MiniJson.JsonUtility.ToString(json));
            MatchPanel.Create(json);
        }, delegate(MiniJson.JsonValue json)
        {
            Debug.Log("获取赛事信息失败：" + MiniJson.JsonUtility.ToString(json));
        });
        cmd.IsSendAgain = true;
        SocketManager.GetInstance().Send(cmd);
    }

    //挑战擂台
    private void IntoPK()
    {
        PKPanel.Create();
    }

    // 比赛剩余时间处理
    private void MatchRemainTimeHandle()
    {
        // 无比赛
        if (!MatchRemainTimeManager.GetInstance().HasCompetition)
        {
            matchTime.gameObject.SetActive(false);
        }
        else
        {
            matchTime.gameObject.SetActive(true);
            if (MatchRemainTimeManager.GetInstance().IsBegin)
            {
                // The format is chosen here, and RefreshMatchRemainTime fills {0} immediately and
                // then every 60 seconds.
                countDownStr = "距离结束还有 : {0}";
            }
            else
            {
                countDownStr = "距离开赛还有 : {0}";
            }

            InvokeRepeating("RefreshMatchRemainTime", 0, 60);
        }
    }

    private void RefreshMatchRemainTime()
    {
        System.TimeSpan ts = new System.TimeSpan(0, 0, MatchRemainTimeManager.GetInstance().RemainTime);
        // Shows whole hours and the minute component without zero padding: 3725 seconds is 1 hour
        // 2 minutes, shown as 1:2.
        string remainTimeStr = (int)ts.TotalHours + ":" + ts.Minutes;
        matchTime.text = string.Format(countDownStr, remainTimeStr);
    }

    private void OpenDebugPanel()
    {
        DebugPanel.Create();
    }
}
