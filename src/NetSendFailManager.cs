/*
 * Turns a failed request's status code into an on-screen tip, using the caller's message or a
 * localized default. A single lazily created instance serves all callers. The coin shortage code
 * also pauses the running game panel and opens the store.
 */
using UnityEngine;

public class NetSendFailManager 
{
    /// <summary>
    /// -2000 equals NetStatusCode.NET_ERROR, and 1000 equals NOT_ENOUGH_MONEY.
    /// </summary>
    public const short NO_NET = -2000;//咩有网
    public const short NO_COIN = 1000;//无金币
    public const short NO_HEART = 1006;//无体力值
    public const short NO_PK_ROOM = 1002;//PK房间数量不足
    NetSendFailManager() { }

    static NetSendFailManager instance_ = null;
    public static NetSendFailManager Instance()
    {
        // The private constructor makes this the only way to get an instance.
        if (instance_ == null) { instance_ = new NetSendFailManager(); }
        return instance_;
    }

    public void DisposeFailInfo(int scNum, string er = null)
    {
        string str = er;
        switch (scNum)
        {
            case NO_NET:
                if (str == null)
                {
                    str = LanguageManager.GetInstance().GetText(LanguageBasicKey.tips_noNet.ToString());
                }
                WeakTipController.Create(str);

                break;
            case NO_COIN:
                if (str == null)
                {
                    str = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_no_enough_coin.ToString());
                }

                WeakTipController.Create(str);
                // The current panel is paused and passed to the store through SetSuspendComponent,
                // even when it is null.
                UIComponent ui = LevelManager.GetInstance().CurGamePanel;
                if (ui != null)
                {
                    ui.Suspend(true);
                }
                StoreController.Create().SetSuspendComponent(ui);

                break;
            case NO_HEART:
                if (str == null)
                {
                    str = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_no_heart.ToString());
                }
                WeakTipController.Create(str);

                break;
            case NO_PK_ROOM:
                if (str == null)
                {
                    str = LanguageManager.GetInstance().GetText(LanguageGameError.pk_no_room.ToString());
                }
                WeakTipController.Create(str);

                break;
            default:
                // For an unknown code with no message, a log line is written and the tip is still
                // created with null text.
                if (str == null)
                {
                    Debug.Log("无对应提示~~~~~~~~~");
                }
                WeakTipController.Create(str);

                break;
        }
    }
}
