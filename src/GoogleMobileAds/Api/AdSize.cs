namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The size of a banner ad.
    /// </summary>
    public class AdSize
    {
        /// <summary>
        /// A banner as wide as the screen, with a height fitting the device.
        /// </summary>
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }
}
