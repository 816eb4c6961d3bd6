using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the event arguments that are received in an
    /// event when an ad fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the failure reason.
        /// </summary>
        public string Message { get; set; }
    }
}
