// Stand-in for the mobile ads plug-in's AdFailedToLoadEventArgs: the argument of the load-failure event.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
	}
}
