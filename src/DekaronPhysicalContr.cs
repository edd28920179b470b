/*
 * Shows the energy row of five star sprites with a minutes:seconds refill countdown.
 * SetPhysicalInfo stores the star count and the remaining time, redraws the stars, and starts the
 * RunTime coroutine fresh each time. RunTime ticks the time down every frame and adds one star
 * when the time runs out. Below five stars it starts itself again with a fixed 600 seconds, and it
 * stops once five are reached. Whenever at least one star is lit, SetStarts asks the owning
 * DekaronsOnceGroup to enable its play button.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

#region interface

#endregion

/// <summary>
/// 人物点赞精力逻辑
/// </summary>
public class DekaronPhysicalContr : MonoBehaviour
{
    public const string XING_ICON = "icon_xin1";
    public const string XING_BG = "icon_xin2";
        
    public UILabel      time;
    public DekaronsOnceGroup parentGrop;

    private int starNum_;               //星星数量 
    private int secondTime_;            //倒计时时间
    public UISprite [] startsArr = new UISprite[5];
    public UISpriteAnimation[] spAniArr = new UISpriteAnimation[5];
    private bool bStart = true;         //倒计时协程没有在跑（在跑时新的时间会重启它）

    public int StarNum     { get { return starNum_; } }

    /// <summary>
    /// 设置精力信息
    /// </summary>
    /// <param name="starNum"> 星星数量</param>
    /// <param name="tm"> 恢复时间 单位ms</param>
    public void SetPhysicalInfo(int starNum, int tm)
    {
        starNum_ = starNum;
        // tm is in milliseconds and integer division truncates it, so 2500 becomes 2 seconds and
        // anything under 1000 becomes 0.
        secondTime_ = tm / 1000;
      
        SetStarts();
        if (bStart ){
            bStart = false;
            StartCoroutine(RunTime()); 
        }else{
            // Stopping every coroutine on this behaviour first means only one countdown is live,
            // so two countdowns never add stars at the same time.
            StopAllCoroutines();
            StartCoroutine(RunTime());
        }
    }

    /// <summary>
    /// 设置星星显示状态
    /// </summary>
    private void SetStarts()
    {
        // Nothing here turns the collider off again, so at zero stars it keeps whatever state it
        // already had.
        if (starNum_ > 0)
        {
            parentGrop.OpenColliderAble();
        }
        for (int i = 0; i < startsArr.Length; ++i)
        {
            UISprite curSprite = startsArr[i];              
            // Stars are filled from the left: with starNum_ = 3, indices 0 to 2 get the full icon
            // and 3 to 4 get the empty background.
            if (i < starNum_)
            {
                curSprite.spriteName = XING_ICON;
                curSprite.enabled = true;
            }
            else
            {
                curSprite.spriteName = XING_BG;
                curSprite.enabled = true;
            }
        }
    }

    /// <summary>
    /// 精力恢复时间显示
    /// </summary>
    private void SetTime()
    {
        // At exactly zero the label is hidden rather than showing "0:0".
        if (secondTime_ == 0) { time.gameObject.SetActive(false); return; }

        int minute = secondTime_ / 60;
        int second = secondTime_ % 60;
        // The seconds are not zero-padded, so 125 seconds displays as "2:5".
        time.text = minute + ":" + second;
        time.gameObject.SetActive(true);
    }

    /// <summary>
    /// 倒计时 （服务器还没有此功能前自己模拟一个）
    /// </summary>
    /// <returns></returns>
    IEnumerator RunTime()
    {        
        // The countdown runs in float seconds reduced by Time.deltaTime, and Convert.ToInt32
        // rounds to the nearest whole number, so 599.6 displays as 600 and 599.4 displays as 599.
        float curRunTime = secondTime_;       // 浮点数有误差
        while (curRunTime >= 0)
        {
            if (secondTime_ <= 0 && starNum_ >= 5)  // 时间到达最大星可以停止
            {
                SetTime();
                bStart = true;
                yield break;
            }
            secondTime_ = System.Convert.ToInt32(curRunTime);
            SetTime();
            yield return 0;             
            curRunTime -= Time.deltaTime;
        }
        // The loop only ends once curRunTime drops below zero, and at that point one star has been
        // regenerated.
        starNum_++;
        SetStarts();

        if (starNum_ >= 5){
            // Clamps to the five-sprite row and marks the countdown as idle, so the next
            // SetPhysicalInfo takes the plain start branch.
            starNum_ = 5;
            bStart = true;
        }else{
            secondTime_ = 600; // 当前版本是精力回复时间固定
            // This starts a new RunTime for the next star, and the current coroutine then
            // finishes, so the chain continues one coroutine at a time.
            StartCoroutine(RunTime());//嵌套运用 
        }
    }
}
