/*
 * Android implementation of the app's interstitial ads and exit, registered with the Xamarin.Forms
 * DependencyService so shared code reaches it through GetDeviceInfo. PrepareInterstitialAd builds
 * and loads one interstitial from the network that App.IsGoogleAd currently picks, and that ad's
 * close event calls it again, so a fresh ad loads after each one shown. ShowInterstitialAd shows
 * whichever held ad is loaded, and otherwise may re-prepare on the other network.
 */
using Android.App;
using Android.Gms.Ads;
using StockCal.Droid;
using StockCal.Helper;
using Xamarin.Forms;

[assembly: Dependency(typeof(DeviceHelper))]
namespace StockCal.Droid
{
    public class DeviceHelper : IDeviceHelper
    {
        private const string AdmobInterstitial = "ca-app-pub-3940256099942544/1033173712";
        private const string FaceBookInterstitial = "IMG_16_9_APP_INSTALL#StockCalInterstitial";

        private Android.Gms.Ads.InterstitialAd googleAd;
        private Xamarin.Facebook.Ads.InterstitialAd faceBookAd;

        public void PrepareInterstitialAd()
        {
            // Clearing both first leaves at most one field set, so googleAd != null tells
            // ShowInterstitialAd which network the last prepare used.
            googleAd = null;
            faceBookAd = null;
            if (App.IsGoogleAd())
            {
                googleAd = new Android.Gms.Ads.InterstitialAd(Forms.Context) { AdUnitId = AdmobInterstitial };
                var listener = new InterstitialAdListener(googleAd);
                listener.EventAdClosed += (s, e) => PrepareInterstitialAd();
                googleAd.AdListener = listener;
                googleAd.LoadAd(new AdRequest.Builder().Build());
            }
            else
            {
                faceBookAd = new Xamarin.Facebook.Ads.InterstitialAd(Forms.Context, FaceBookInterstitial);
                var listener = new InterstitialFaceBookAdListener(faceBookAd);
                listener.EventAdClosed += (s, e) => PrepareInterstitialAd();
                faceBookAd.SetAdListener(listener);
                faceBookAd.LoadAd();
            }
        }

        public void ShowInterstitialAd()
        {
            if (googleAd != null && googleAd.IsLoaded)
            {
                googleAd.Show();
            }
            else if (faceBookAd != null && faceBookAd.IsAdLoaded)
            {
                faceBookAd.Show();
            }
            else if (App.IsGoogleAd() != (googleAd != null))
            {
                // the ad failed to load, so the other network prepares the next one; one still loading is left to load
                PrepareInterstitialAd();
            }
        }

        public void ExitApp()
        {
            ((Activity)Forms.Context).FinishAffinity();
        }
    }
}
