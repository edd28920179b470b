/*
 * Shows a modal panel for a single bag item with its count, icon, name and description. When the
 * item is in stock, the button uses one. When it is out of stock, the button buys it for the
 * item's coin cost. Create loads the prefab from Resources, copies the callbacks and options onto
 * the new component, then runs Init. Using or buying the item calls the success callback. Closing,
 * or letting the optional countdown run out, calls the fail callback. Each path ends the panel
 * through its UIComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropPanel : MonoBehaviour
{
    public UILabel lbTitle;
    public UILabel propCount;
    public UISprite propImg;
    public UILabel lbDec;
    public UIButton btn;
    public BJLabel lbBtn;
    public UIButton closeBtn;

    public UILabel remainTimeLb;

    private UIComponent component_;

    private static string PROP_PATH = "BaseUI/PropPanel";

    static PropPanel instance_;

    BagType curType_;
    BagCell cell_;
    int time_;
    int sc_;

    int costCoin_;
    int coin_;

    UIEventListener.VoidDelegate successFunc_;
    UIEventListener.VoidDelegate failFunc_;

    int modelType_;

    int remainTime_;

    /// <summary>
    /// The panel is instantiated and initialized here. The caller receives an instance whose button
    /// is already wired.
    /// </summary>
    public static PropPanel Create(int time, BagType curType, UIEventListener.VoidDelegate successFunc, UIEventListener.VoidDelegate failFunc, int modelType = 0, int remainTime = 0)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(PROP_PATH));
        PropPanel instance = go.GetComponent<PropPanel>();
        instance.component_ = go.GetComponent<UIComponent>();
        instance.successFunc_ = successFunc;
        instance.failFunc_ = failFunc;
        instance.curType_ = curType;
        instance.time_ = time;
        instance.modelType_ = modelType;
        instance.remainTime_ = remainTime;
        instance.Init();

        return instance;
    }

    private void Init()
    {
        component_ = GetComponent<UIComponent>();

        EventDelegate.Add(closeBtn.onClick, EndFunc);

        // All displayed data and costCoin_ come from the bag cell for curType_, looked up once at
        // creation.
        cell_ = BagManager.GetInstance().GetBagCellByID(curType_);
        propCount.text = cell_.Num.ToString();
        propImg.spriteName = cell_.SpriteName;
        lbTitle.text = cell_.Name;
        lbDec.text = cell_.Desc;

        costCoin_ = cell_.Cost;

        // show Button
        if (cell_.Num > 0)
        {
            lbBtn.text = LanguageManager.GetInstance().GetText(LanguageBagKey.prop_useProp.ToString());
            EventDelegate.Add(btn.onClick, OnClickBtnUseHandler);
        }
        // buy button
        else
        {
            ConectJumpWindow();
        }

        // A positive remainTime starts the auto-close countdown and reveals its label. With zero
        // the panel stays until closed.
        if (remainTime_ > 0)
        {
            StartCoroutine("RemainTimeClose");
            remainTimeLb.gameObject.SetActive(true);
        }
    }

    private void OnClickBtnUseHandler()
    {
        // Reduce 1 when click prop .
        cell_.DecNum(1);

        // Called without a null check, unlike the buy path, so callers reaching this path must
        // pass a success callback.
        successFunc_(null);

        component_.End();
    }

    private void OnClickBtnBuyHandler()
    {
        ConnectState();
    }

    #region 购买商品的状态
    public void ConnectState()
    {
        // Buying needs a balance of at least the cell cost. Otherwise only a short tip is shown
        // and the panel stays open.
        if (PlayerInfo.GetInstance().Coin < costCoin_ )
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_no_enough_coin.ToString()));
        }
        else
        {
            PlayerInfo.GetInstance().DecCoin(costCoin_);
            cell_.DecNum(1);
            if (null != successFunc_)
            {
                successFunc_(null);
            }
            component_.End();
        }
    }
    #endregion

    public void ConectJumpWindow()
    {
        // The cost is formatted into the localized buy text. The use handler is removed first, so
        // a click triggers only the purchase.
        lbBtn.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBagKey.prop_buyProp.ToString()), costCoin_);
        EventDelegate.Remove(btn.onClick, OnClickBtnUseHandler);
        EventDelegate.Add(btn.onClick, OnClickBtnBuyHandler);
    }

    private void EndFunc()
    {
        if (null != failFunc_)
        {
            failFunc_(null);
        }
        component_.End();
    }

    /// <summary>
    /// Counts down by frame time, showing the rounded whole seconds each frame. When the time drops
    /// below zero, the panel closes through EndFunc, so the fail callback fires.
    /// </summary>
    IEnumerator RemainTimeClose()
    {
        float curRunTime = remainTime_;
        while (curRunTime >= 0)
        {
            remainTime_ = Convert.ToInt32(curRunTime);
            SetRemainTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }

        EndFunc();
    }

    void SetRemainTime()
    {
        remainTimeLb.text = remainTime_ + "秒后自动关闭！";
    }
}
