// Stand-in for the mobile ads plug-in's BannerView: an ad never loads here, so the banner never shows.
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}

		public void Destroy()
		{
		}
	}
}
