/*
 * Carries the text message describing why an ad failed to load.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
