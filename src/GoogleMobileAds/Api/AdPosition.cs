/*
 * Screen anchors for an ad. No values are given, so Top is 0 and BottomRight is 5.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the position on the screen where an ad is drawn. 
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
