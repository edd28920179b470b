/*
 * Android version of the ad interface. It reads an activity object from a Java class's static
 * mActivity field and either calls Java methods on it or uses the Google Mobile Ads plugin,
 * depending on which network GamePlatform reports. Show methods return without showing when
 * PlayerInfo.IsHasBuyCoin is set, and video and point ads also return when AdShowOff is set. AdMob
 * interstitials come from the object AdSDKHelper loads, while banners are created here and kept in
 * bannerView so they can be closed.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AndroidAdSDK : AdSDK
{

    AndroidJavaClass sdkClass_;

    AndroidJavaObject sdkObj_;

    private BannerView bannerView;

    public AndroidAdSDK()
    {
        // Building this object requires that Java class in the running Android player; the base
        // constructor also makes this object the shared AdSDK instance.
        sdkClass_ = new AndroidJavaClass("com.evvivio.pocketidom.UnityPlayerNativeActivity");
        sdkObj_ = sdkClass_.GetStatic<AndroidJavaObject>("mActivity");

    }


    public override void Quit()
    {
        // Quitting calls onDestroy on the Java activity object.
        sdkObj_.Call("onDestroy");
    }

    public override void SetGameObject(string gameObjectName)
    {
        // The Java side's static SetGameObject receives the object name together with
        // SDKCallbackContr.NAME_CALLBACK.
        sdkClass_.CallStatic("SetGameObject", gameObjectName, SDKCallbackContr.NAME_CALLBACK);
    }


    public override void ShowCoverAD(int postInt)
    {
        if (PlayerInfo.GetInstance().IsHasBuyCoin)
        {
            return;
        }
        Debug.Log("[AndroidAdSDK] + ShowCoverAD");
        // If neither network flag is set, nothing is shown.
        if (GamePlatform.GetInstance().IsAdmobAD())
        {
			ShowAdmobCoverAD();
        }
        else if (GamePlatform.GetInstance().IsGDTAD())
		{
            sdkObj_.Call("ShowGDTCoverAD");
        }
        
    }

    public override void ShowBannerAD(int postInt)
	{
		if (PlayerInfo.GetInstance().IsHasBuyCoin) {
						return;
				}
        Debug.Log("[AndroidAdSDK] + ShowBannerAD" + postInt);
        if (GamePlatform.GetInstance().IsAdmobAD())
        {
            ShowAdmobBannerAD();
        }
        else if (GamePlatform.GetInstance().IsGDTAD())
        {
            // postInt is passed on to the Java banner call, but the AdMob path ignores it.
            sdkObj_.Call("ShowGDTBannerAD", postInt);
        }
	}

	public override void CloseBannerAd ()
	{
		Debug.Log("[AndroidAdSDK]CloseBannerAd");
        // Closing does not check IsHasBuyCoin, so a banner closes whatever the purchase state.
        if (GamePlatform.GetInstance().IsAdmobAD())
        {
            DestroyAdmobBannerAD();
        }
        else if (GamePlatform.GetInstance().IsGDTAD())
        {
            sdkObj_.Call("CloseGDTBannerAD");
        }
	}

    /// <summary>
    /// 视屏广告
    /// </summary>
    public override void ShowVideoAD(int postInt)
    {
        if (PlayerInfo.GetInstance().IsHasBuyCoin)
        {
            return;
        }

        if (PlatformSpecificContr.Instance().AdShowOff)
        {
            return;
        }
        Debug.Log("[AndroidAdSDK] + ShowVideoAD" + postInt);
        // The video ad calls the Java PlayOtherCoverAD method with no network check; postInt
        // appears only in the log.
        sdkObj_.Call("PlayOtherCoverAD");
    }

    /// <summary>
    /// 展示积分墙
    /// </summary>
    /// <param name="postInt"></param>
    public override void ShowPointAD(int postInt)
    {
        if (PlayerInfo.GetInstance().IsHasBuyCoin)
        {
            return;
        }

        if (PlatformSpecificContr.Instance().AdShowOff)
        {
            return;
        }
        Debug.Log("[AndroidAdSDK] + ShowPointAD" + postInt);
        // Point ads also bypass the network check and pass postInt to the Java ShowPointAd method.
        sdkObj_.Call("ShowPointAd", postInt);
    }



    #region admob

    /// <summary>
    /// Shows the admob banner AD.
    /// </summary>
    private void ShowAdmobBannerAD()
    {
        string BANNER_AD_ID = AdmobHelper.GetInstance().BANNER_AD_ID;
        // Each call builds a new smart-size banner at the top of the screen and stores it in
        // bannerView, replacing the previous reference.
        bannerView = new BannerView(BANNER_AD_ID, AdSize.SmartBanner, AdPosition.Top);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
        bannerView.Show();
    }

    /// <summary>
    /// Shows the admob cover AD.
    /// </summary>
    private void ShowAdmobCoverAD()
    {
        Debug.Log("[AndroidAdSDK]ShowAdmobCoverAD");
        // Only an interstitial that has finished loading is shown. This needs AdSDKHelper's
        // instance and its Interstitial to exist, and AdSDKHelper creates the Interstitial only on
        // Android when AdMob is enabled.
        if (AdSDKHelper.GetInstance().Interstitial.IsLoaded())
        {
            AdSDKHelper.GetInstance().Interstitial.Show();
        }
    }

    private void CloseAdmobBannerAD()
    {
        Debug.Log("[AndroidAdSDK]ShowAdmobCoverAD");
        // The null check covers a hide call made before any banner was shown.
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Destroies the admob cover AD.
    /// </summary>
    private void DestroyAdmobCoverAD()
    {
        Debug.Log("[AndroidAdSDK]DestroyAdmobCoverAD");
        if (AdSDKHelper.GetInstance().Interstitial != null)
        {
            AdSDKHelper.GetInstance().Interstitial.Destroy();
        }
    }

    /// <summary>
    /// Destroies the admob banner AD.
    /// </summary>
    private void DestroyAdmobBannerAD()
    {
        Debug.Log("[AndroidAdSDK]DestroyAdmobBannerAD");
        // The null check covers a close made before any banner was shown; the reference is kept
        // after Destroy.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    #endregion
}
