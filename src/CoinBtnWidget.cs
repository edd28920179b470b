/*
 * Shows the player's coin count on a button and opens the store when it is pressed. Clicking
 * suspends the current game panel and hands it to the store. Every awakened widget joins a static
 * list and leaves it on destroy; GetInstance caches the first live entry. The button and its
 * sprite are enabled only when PlayerInfo.IsUseStore is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinBtnWidget : MonoBehaviour 
{
    public static List<CoinBtnWidget> CoinWidgetList = new List<CoinBtnWidget>();

    public UIButton coinBtn;        //button
    public UILabel num;             //数字
    
    private static CoinBtnWidget instanse_;

    public void Init()
    {
        RefreshCoinText();
        SetBtnStatus();
        EventDelegate.Add(coinBtn.onClick, OnCoinBtnClickHandler);
    }

    void Awake()
    {
        Init();
        CoinWidgetList.Add(this);
    }

    void SetBtnStatus()
    {
        bool bStatus = PlayerInfo.GetInstance().IsUseStore;
        coinBtn.enabled = bStatus;

        UISprite sp = coinBtn.gameObject.GetComponent<UISprite>();
        if (sp!=null)
        {
            sp.enabled = bStatus;
        }
    }

    public static CoinBtnWidget GetInstance()
    {
        // A destroyed cached widget compares equal to null under Unity's equality, so the list is
        // scanned again.
        if (instanse_ == null)
        {
            foreach (CoinBtnWidget widget in CoinWidgetList)
            {
                if (widget != null)
                {
                    instanse_ = widget;
                    break;
                }
            }
        }
        return instanse_;
    }

    void OnDestroy()
    {
        CoinWidgetList.Remove(this);
    }

    /// <summary>
    /// 刷新货币数量
    /// </summary>
    public void RefreshCoinText()
    {
        // Prefixing an empty string turns the coin number into text.
        num.text = string.Empty + PlayerInfo.GetInstance().Coin;
    }

    private void OnCoinBtnClickHandler()
    {
        UIComponent curPanel = LevelManager.GetInstance().CurGamePanel;
        if (curPanel != null)
        {
            curPanel.Suspend(true);
        }

        // The panel is passed on even when it is null.
        StoreController.Create().SetSuspendComponent(curPanel);
    }
}
