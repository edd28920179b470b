// Stand-in for the mobile ads plug-in's AdRequest: an empty ad request, made by its Builder.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
