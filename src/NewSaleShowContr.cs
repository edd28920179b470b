/*
 * Holds the UI for a timed discount: a container, a button and a countdown label. SetDiscountTime
 * formats discountTime_ seconds as text. DiscountRunTime counts that value down each frame and
 * hides the container once it drops below zero. The coin handler suspends the current game panel
 * before opening the store.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 新手特惠(和是否是新手无关)
/// </summary>
public class NewSaleShowContr : MonoBehaviour 
{
    public GameObject noviceDiscountObj;                   //新手特惠
    public UIButton noviceDiscountBtn;                     //新手特惠按钮
    public UILabel discountTime;                           //新手特惠时间

    private int discountTime_;

	void Start () 
    {
        if (false)
        {
            Init();
        }
	}

    private void Init()
    { 
        
    }

    //商店
    private void OnCoinBtnClickHandler()
    {
        //面板挂起
        UIComponent comp = LevelManager.GetInstance().CurGamePanel;
        if (comp != null)
        {
            comp.Suspend(true);
        }

        // The store receives the suspended panel, or null when there was no current panel.
        StoreController.Create().SetSuspendComponent(comp);
    }

    private void SetDiscountTime()
    {
        System.TimeSpan time = new System.TimeSpan(0, 0, discountTime_);
        string dayStr = time.Days + "d:";
        string hourStr = time.Hours + "h:";
        string minuteStr = time.Minutes + "m:";
        string secondStr = time.Seconds + "s";
        // Leading zero units are dropped: 3725 seconds gives "1h:2m:5s" and 45 gives "45s". The
        // minutes are dropped only when the hours are also zero, so 3605 gives "1h:0m:5s". The
        // label is also activated whenever less than a day remains.
        if (time.Days <= 0)
        {
            discountTime.gameObject.SetActive(true);
            dayStr = string.Empty;
            if (time.Hours <= 0)
            {
                hourStr = string.Empty;
                if (time.Minutes <= 0)
                {
                    minuteStr = string.Empty;
                }
            }
        }
        discountTime.text = dayStr + hourStr + minuteStr + secondStr;
    }

    IEnumerator DiscountRunTime()
    {
        float curRunTime = discountTime_;
        while (curRunTime >= 0)
        {
            // Convert.ToInt32 rounds to the nearest integer, so 2.6 seconds remaining shows as 3.
            discountTime_ = System.Convert.ToInt32(curRunTime);
            SetDiscountTime();
            // Yields for one frame, so the label refreshes every frame and deltaTime is subtracted
            // once per frame.
            yield return 0;
            curRunTime -= Time.deltaTime;
        }
        noviceDiscountObj.SetActive(false);
    }
}
