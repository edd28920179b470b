// Stand-in for the mobile ads plug-in's AdSize: only the smart banner size.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static AdSize SmartBanner = new AdSize();
	}
}
