/*
 * Audience Network counterpart of the Google interstitial listener. It derives from
 * Java.Lang.Object so the Java SDK can call it through IInterstitialAdListener. Dismissal raises
 * EventAdClosed, and an error calls App.SetLastFailedAD(true). The other callbacks are left empty
 * but must exist to satisfy the interface.
 */
using System;
using Android.Gms.Ads;
using Xamarin.Facebook.Ads;
using Java.Lang;
using AdError = Xamarin.Facebook.Ads.AdError;
using IAd = Xamarin.Facebook.Ads.IAd;


namespace StockCal.Droid
{
    class InterstitialFaceBookAdListener : Java.Lang.Object, IInterstitialAdListener
    {
        private Xamarin.Facebook.Ads.InterstitialAd adFacebook;

        public event EventHandler EventAdClosed;

        public InterstitialFaceBookAdListener(Xamarin.Facebook.Ads.InterstitialAd adFacebook)
        {
            this.adFacebook = adFacebook;
        }

        public void OnAdClicked(IAd p0)
        {
        }

        public void OnAdLoaded(IAd p0)
        {

        }

        public void OnError(IAd p0, AdError p1)
        {
            App.SetLastFailedAD(true);
        }

        public void OnInterstitialDismissed(IAd p0)
        {
            // The event arguments are null, so subscribers must not read anything from them.
            EventAdClosed?.Invoke(this, null);
        }

        public void OnInterstitialDisplayed(IAd p0)
        {
        }

        public void OnLoggingImpression(IAd p0)
        {
        }
    }
}
