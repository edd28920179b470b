/*
 * Shows either the contest countdown or the sign-up button. Init copies the flags and remaining
 * seconds from MatchRemainTimeManager, so it reflects whatever that manager holds at call time.
 * With no contest a notice is shown. A contest that has started counts down to its end, and it
 * shows the sign-up button instead of the countdown label when the player has not signed up. A
 * contest that has not started counts down to its start. When the countdown passes zero, the
 * notice appears if the contest had begun; otherwise the sign-up button appears.
 */
using System;
using UnityEngine;
using System.Collections;
using MiniJson;

public class MatchRemainTimeContr : MonoBehaviour
{
    // 判断赛事是否已经报名
    public MatchPanel matchPanel;

    public UIButton registrationBtn;
    public UILabel matchLb;
    // 是否有赛事
    bool hasMatch_;
    // 赛事是否已经开始
    bool isBegin_;
    // 记录剩余时间
    string ttStr_;
    // 记录赛事开始倒计时、结束倒计时时间
    int matchTime_;

    public void Init()
    {
        hasMatch_ = MatchRemainTimeManager.GetInstance().HasCompetition;
        isBegin_ = MatchRemainTimeManager.GetInstance().IsBegin;
        matchTime_ = MatchRemainTimeManager.GetInstance().RemainTime;
        InitUI();
    }

    void InitUI()
    {
        // Stops any earlier countdown so that calling Init again does not leave two coroutines
        // writing to the label.
        StopAllCoroutines();
        // 报名
        EventDelegate.Add(registrationBtn.onClick, OnJoinMatch);
        if (hasMatch_)
            SetTTStr();
        else
            NoMatch();
    }

    void SetTTStr()
    {
        if (isBegin_)
        {
            ttStr_ = "后结束";
            if (matchPanel.IsSignUp)
            {
                MatchRemainTime();
            }
            else
                MatchPlay();

            // The coroutine runs even while the sign-up button hides the label, so the phase still
            // switches when the time runs out.
            StartCoroutine(MatchRunTime());
        }
        else
        {
            ttStr_ = "后开始";
            MatchRemainTime();
            StartCoroutine(MatchRunTime());
        }
    }

    // 分秒计时
    void SetMatchTime()
    {
        // Example: 3725 s gives "1时2分", 125 s gives "2分", and 45 s gives "45秒", each followed by
        // ttStr_.
        TimeSpan ts = new TimeSpan(0, 0, matchTime_);
        int h = (int)ts.TotalHours;

        string hour = h + "时";
        string minute = ts.Minutes + "分";

        if (h <= 0)
        {
            hour = string.Empty;
            if (ts.Minutes <= 0)
                minute = ts.Seconds + "秒";
        }
        matchLb.text = hour + minute + ttStr_;
    }

    // 计时
    IEnumerator MatchRunTime()
    {
        // Counts down in a double using frame time and rounds it to whole seconds on each frame.
        // This overwrites matchTime_ only; the manager's own countdown is separate.
        double curRunTime = matchTime_;
        while (curRunTime >= 0)
        {
            matchTime_ = Convert.ToInt32(curRunTime);
            SetMatchTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }
        // A started contest that runs out has ended; a contest whose start countdown runs out is
        // now open for sign-up.
        if (isBegin_)
            NoMatch();
        else
            MatchPlay();
    }

    // 可报名，开始报名比赛
    void MatchPlay()
    {
        registrationBtn.gameObject.SetActive(true);
        matchLb.gameObject.SetActive(false);
    }

    // 已经报名，等待赛事开始
    void MatchRemainTime()
    {
        registrationBtn.gameObject.SetActive(false);
        matchLb.gameObject.SetActive(true);
    }

    void NoMatch()
    {
        registrationBtn.gameObject.SetActive(false);
        matchLb.gameObject.SetActive(true);
        matchLb.text = "暂无赛事,敬请期待";
    }
    
    // 报名
    void OnJoinMatch()
    {
        // On success the panel is refreshed and the joined contest id is recorded for the player.
        // On failure the server's respDesc is shown as a tip.
        SocketNetCommand cmd = new SocketNetCommand("/pi/competition/apply_competition",
           (json) =>
           {
               Debug.Log("报名成功：" + MiniJson.JsonUtility.ToString(json));
               // 任务功能--报名次数记录
               TaskManager.GetInstance().UpdateTaskAdd(TaskType.MatchCount, 1);
               TopTipController.Create("报名成功！");
               matchPanel.RefreshInfo();

               PlayerInfo.GetInstance().AddJoinMatchId(json.Get("competitionId").GetInt());
           }, (json) =>
           {
               Debug.Log("报名失败：" + MiniJson.JsonUtility.ToString(json));
               string respDesc=json.Get("respDesc").GetString();
               TopTipController.Create(respDesc);
           });
        cmd.IsSendAgain = true;
        SocketManager.GetInstance().Send(cmd);
    }

}
