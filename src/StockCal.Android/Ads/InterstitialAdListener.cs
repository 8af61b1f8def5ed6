/*
 * Passes Google interstitial callbacks on to the app. Closing the ad raises EventAdClosed so the
 * caller can go on, and a load failure calls App.SetLastFailedAD(false).
 */
using System;
using Android.Gms.Ads;
using Xamarin.Facebook.Ads;
using Java.Lang;
using AdError = Xamarin.Facebook.Ads.AdError;
using IAd = Xamarin.Facebook.Ads.IAd;

namespace StockCal.Droid
{
    class InterstitialAdListener : Android.Gms.Ads.AdListener
    {
        private readonly Android.Gms.Ads.InterstitialAd _ad;

        public event EventHandler EventAdClosed;
        public InterstitialAdListener(Android.Gms.Ads.InterstitialAd ad)
        {
            _ad = ad;
        }

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();

        }
        public override void OnAdClosed()
        {
            EventAdClosed?.Invoke(this, null);

        }

        /// <summary>
        /// Passes false here, while the Audience Network listener passes true from its error
        /// callback.
        /// </summary>
        public override void OnAdFailedToLoad(int p0)
        {
            App.SetLastFailedAD(false);
        }
    }
}
