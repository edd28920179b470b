/*
 * Base ad interface with one shared instance. Each public Show or Close overload stores the
 * caller's success and error callbacks in dictionaries obtained from SDKCallbackContr, then calls
 * the matching virtual overload, which in this class only logs. Platform subclasses override the
 * virtual overloads to show real ads. Every overload uses the ShowAD command name as its key, so a
 * later call replaces the callbacks stored by an earlier one, whatever kind of ad either call was
 * for.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdSDK
{
    public bool force;
    public enum FreeGiftType { ROULETTE = 0 }
    /// <summary>
    /// Both dictionaries are fetched from the callback controller when this object is built, and
    /// callbacks are written into them by command name.
    /// </summary>
    private Dictionary<string, SDKCallbackContr.SuccessDelegate> successDict_ = SDKCallbackContr.Instance().GetSuccessDict();
    private Dictionary<string, SDKCallbackContr.ErrorDelegate> errorDict_ = SDKCallbackContr.Instance().GetErrorDict();

    /// <summary>
    /// Every constructor run, a subclass's included, makes the new object the shared instance and
    /// replaces any earlier one.
    /// </summary>
    public AdSDK() { instance_ = this; }

    protected static AdSDK instance_ = null;
    public static AdSDK Instance()
    {
        // A base instance is created lazily only when nothing was built before, so a subclass
        // object built earlier is returned instead.
        if (instance_ == null)
        {
            instance_ = new AdSDK();
        }
        return instance_;
    }

    /// <summary>
    /// The base versions of Quit, SetGameObject, SetDebugMode and the virtual ad overloads only
    /// log; subclasses override them.
    /// </summary>
    public virtual void Quit()
    {
        Debug.Log("[AdSDK Base]Quit");
    }

    public virtual void SetGameObject(string gameObjectName)
    {
        Debug.Log("[AdSDK Base]SetGameObject");
    }

    public virtual void SetDebugMode(bool isDebugMode, bool isShowDialog)
    {
        Debug.Log("[AdSDK Base]SetDebugMode");
    }

    /// <summary>
    /// 调用全屏广告
    /// </summary>
    public void ShowCoverAD(int postInt, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        // The callbacks are stored before the virtual overload runs, so they are already in place
        // when it starts.
        successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
        this.ShowCoverAD(postInt);
    }

    public virtual void ShowCoverAD(int postInt)
    {
        Debug.Log("[AdSDK Base]ShowCoverAD");
    }

    /// <summary>
    /// 调用广告条
    /// </summary>
    public void ShowBannerAD(int postInt, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
        this.ShowBannerAD(postInt);
    }

    public virtual void ShowBannerAD(int postInt)
    {
        Debug.Log("[AdSDK Base]ShowBannerAD");
    }

    /// <summary>
    /// 关闭广告条
    /// </summary>
    public void CloseBannerAd(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        // Closing the banner registers its callbacks under the same ShowAD key that showing an ad
        // uses.
        successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
        this.CloseBannerAd();
    }

    public virtual void CloseBannerAd()
    {
        Debug.Log("[AdSDK Base]CloseBannerAd");
    }

    /// <summary>
    /// Shows the video AD.
    /// </summary>
    /// <param name="postInt">Post int.</param>
    /// <param name="func">Func.</param>
    /// <param name="errorFunc">Error func.</param>
    public void ShowVideoAD(int postInt, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
        this.ShowVideoAD(postInt);
    }

    public virtual void ShowVideoAD(int postInt)
    {
        Debug.Log("[AdSDK Base]ShowVideoAD");
    }

    /// <summary>
    /// Point ads follow the same pattern: store both callbacks under ShowAD, then call the virtual
    /// overload.
    /// </summary>
    public void ShowPointAD(int postInt, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
    {
        successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
        this.ShowPointAD(postInt);
    }

    public virtual void ShowPointAD(int postInt)
    {
        Debug.Log("[AdSDK Base]ShowPointAD");
    }
}
