using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdSDKHelper : MonoBehaviour
{
    public static int FULL_SHOW_NUM = 8;
    private static AdSDKHelper instance_;
    public InterstitialAd Interstitial;//Interstitial广告类
    // Use this for initialization
    public AdSDKHelper()
    {
    }
    
    void Awake()
    {
        instance_ = this;
    }

    public static AdSDKHelper GetInstance()
    {
        return instance_;
    }

	private void Start () {
				
        AdSDK sdkObj_ = new AdSDK();

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		} else if (Application.platform == RuntimePlatform.Android) {
						sdkObj_ = new AndroidAdSDK();
			if (GamePlatform.GetInstance().IsAdmobAD())
			{
				RequestInterstitial();
			}
        }
	}

    /// <summary>
    /// Requests the interstitial.
    /// </summary>
	private void RequestInterstitial()
	{
        Debug.Log("[AdSDKHelper]RequestInterstitial");
        string INTERSTITIAL_AD_ID = AdmobHelper.GetInstance().INTERSTITIAL_AD_ID;
        Interstitial = new InterstitialAd(INTERSTITIAL_AD_ID);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        //Called when an ad request failed to load.Interstitial广告请求失败事件
        this.Interstitial.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;
        //Called when an ad is received.Interstitial广告请求成功事件
        this.Interstitial.OnAdLoaded += Interstitial_OnAdLoaded;

        // Load the interstitial with the request.
        Interstitial.LoadAd(request);
	}

    /// <summary>
    /// Interstitial广告请求成功事件
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">The e.</param>
    void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("[AdSDKHelper]Interstitial_OnAdLoaded");

    }

    /// <summary>
    /// Interstitial广告请求失败事件
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">The e.</param>
    void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("[AdSDKHelper]Interstitial_OnAdFailedToLoad");
    }

    /// <summary>
    /// 广告加载第二次
    /// </summary>
    public void LoadAdSecondTime()
    {
        AdRequest request = new AdRequest.Builder().Build();
        Interstitial.LoadAd(request);
    }
}
