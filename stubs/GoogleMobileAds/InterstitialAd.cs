// Stand-in for the mobile ads plug-in's InterstitialAd: an ad never loads; LoadAd reports the failure through OnAdFailedToLoad.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			if (OnAdFailedToLoad != null)
			{
				OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
			}
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
		}

		public void Destroy()
		{
		}
	}
}
