/*
 * Debug panel with six buttons, wired in Start, that each make one AdSDK call. The calls show a
 * cover ad, a top or bottom banner, a video or a point ad, or close the banner.
 */
using UnityEngine;

public class DebugAdvertising : MonoBehaviour {

    public UIButton                     playCoverBtn;
    public UIButton                     playTopBannerBtn;
    public UIButton                     playBottomBannerBtn;
    public UIButton                     closeBannerBtn;
    public UIButton                     playVideoBtn;
    public UIButton                     playPointBtn;
	
	void Start () {
        AddBtnsListener();
	}
    private void AddBtnsListener()
    {
        EventDelegate.Add(playCoverBtn.onClick, ShowCoverAD);
        EventDelegate.Add(playTopBannerBtn.onClick, ShowTopBannerAD);
        EventDelegate.Add(playBottomBannerBtn.onClick, ShowBottomBannerAD);
        EventDelegate.Add(closeBannerBtn.onClick, CloseBannerAD);
        EventDelegate.Add(playVideoBtn.onClick, ShowVideoAD);
        EventDelegate.Add(playPointBtn.onClick, ShowPointAD);
    }
    private void ShowCoverAD()
    {
        AdSDK.Instance().ShowCoverAD(0);
    }
    private void ShowTopBannerAD()
    {
        // Top banner passes 1 and bottom banner 0 to the same ShowBannerAD call; every other call
        // passes 0.
        AdSDK.Instance().ShowBannerAD(1);
    }
    private void ShowBottomBannerAD()
    {
        AdSDK.Instance().ShowBannerAD(0);
    }
    private void CloseBannerAD()
    {
        AdSDK.Instance().CloseBannerAd();
    }
    private void ShowVideoAD()
    {
        AdSDK.Instance().ShowVideoAD(0);
    }
    private void ShowPointAD()
    {
        AdSDK.Instance().ShowPointAD(0);
    }
}
