/*
 * Shows one free-coin slot with a countdown. While seconds remain, the label shows the time and
 * the button is hidden; at zero, the button appears. Pressing the button waits one second and then
 * shows a cover ad or a video ad, depending on the slot's ad type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreFreeItem : MonoBehaviour
{
    public StoreFreeView parContr; //上一层物体控制器
    public UIButton drawBtn;
    public UILabel timeLb;
    private string adType_ = string.Empty;

    public int SecondTime
    {
        set
        {
            secondTime_ = value;
            SetTime();
        }
    }

    public string AdType
    {
        set
        {
            adType_ = value;
        }
    }

    /// <summary>
    /// RunTime reads secondTime_ once when it starts, so SecondTime should be set before this call.
    /// </summary>
    public void SetInfo(string adType)
    {
        adType_ = adType;
        SetTime();
        //倒计时
        StartCoroutine(RunTime());
    }
    //领取免费金币
    public void OnDrawBtn()
    {
        SendSeverCoin();
    }

    private void SendSeverCoin()
    {
        StartCoroutine(ShowAD());
    }
    //设定时间值
    private void SetTime()
    {
        if (secondTime_ == 0)
        {
            timeLb.gameObject.SetActive(false);
            drawBtn.gameObject.SetActive(true);
        }
        else
        {
            // For example, 125 seconds gives 2 and 5, shown as "2m:5s"; under a minute only
            // seconds show, such as "45s".
            int minuteTime = secondTime_ /60;
            int secTime = secondTime_ %60;
            string minStr = minuteTime>0?minuteTime+"m:":string.Empty;
            string secStr = secTime+"s";
            timeLb.text = minStr + secStr;
            timeLb.gameObject.SetActive(true);
            drawBtn.gameObject.SetActive(false);
        }
    }

    //时间计时
    IEnumerator RunTime()
    {
        // Counts down by frame time from the starting seconds. Convert.ToInt32 rounds to the
        // nearest whole number, so the label switches to the button once half a second or less
        // remains. The loop ends when the value drops below zero.
        float curRunTime = (float)(secondTime_);
        while(curRunTime >= 0)
        {
            secondTime_ = System.Convert.ToInt32(curRunTime);
            SetTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }
        drawBtn.gameObject.SetActive(true);
    }
    private int secondTime_;
    //显示广告
    private IEnumerator ShowAD()
    {
        yield return new WaitForSeconds(1.0f);
        // Any ad type other than "cover" or "video" falls back to a cover ad, and every case uses
        // the ROULETTE gift type.
        switch(adType_)
        {
            case "cover":
                AdSDK.Instance().ShowCoverAD((int)AdSDK.FreeGiftType.ROULETTE);
                break;
            case "video":
                AdSDK.Instance().ShowVideoAD((int)AdSDK.FreeGiftType.ROULETTE);
                break;
            default:
                AdSDK.Instance().ShowCoverAD((int)AdSDK.FreeGiftType.ROULETTE);
                break;
        }
        
    }
}
