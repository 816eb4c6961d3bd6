/*
 * Turns the callbacks an ad client makes through IAdListener into public C# events. The Fire
 * methods are implemented explicitly, so only code holding the object as an IAdListener can raise
 * them. Each one does nothing when no handler is attached.
 */
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The events of an ad, raised when its client reports to it as its IAdListener.
    /// </summary>
    public abstract class AdEvents : IAdListener
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        /// <summary>
        /// Receives the event's delegate by value, so the null check and the call use the same copy
        /// even if a handler is removed in between.
        /// </summary>
        private void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        void IAdListener.FireAdLoaded() { Raise(AdLoaded); }

        void IAdListener.FireAdFailedToLoad(string message)
        {
            EventHandler<AdFailedToLoadEventArgs> handler = AdFailedToLoad;
            if (handler != null)
                handler(this, new AdFailedToLoadEventArgs { Message = message });
        }

        void IAdListener.FireAdOpened() { Raise(AdOpened); }

        void IAdListener.FireAdClosing() { Raise(AdClosing); }

        void IAdListener.FireAdClosed() { Raise(AdClosed); }

        void IAdListener.FireAdLeftApplication() { Raise(AdLeftApplication); }
    }
}
