namespace GoogleMobileAds.Api
{

    /// <summary>
    /// The position of a Google mobile ads banner view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// The banner is anchored to the top edge of the screen.
        /// </summary>
        Top,
        
        Bottom
    }

}
