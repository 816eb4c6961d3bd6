namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender values for demographic targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, the default for an unset value.
        /// </summary>
        Unknown = 0,

        Male = 1,

        Female = 2
    }
}
