/*
 * Tests how the app chooses between the Google and Facebook ad networks. The flag set by
 * App.SetLastFailedAD decides which network goes first, and interstitials then alternate on each
 * showing. AdMobRenderer picks the banner's network, unit and height from the screen size carried
 * by a Context built in the test.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using StockCal.Droid;
using StockCal.Helper;
using Xunit;

namespace StockCal.Tests
{
    public class AdTests : PageTest
    {
        [Fact]
        public void AFailedNetworkHandsTheNextAdToTheOther()
        {
            // With the last ad marked failed, the prepared interstitial is not Google's. Each
            // ShowInterstitialAd then flips IsGoogleAd, so two showings bring it back to false.
            App.SetLastFailedAD(true);
            GetDeviceInfo.PrepareInterstitialAd();
            Assert.False(App.IsGoogleAd());
            GetDeviceInfo.ShowInterstitialAd();
            Assert.True(App.IsGoogleAd());
            GetDeviceInfo.ShowInterstitialAd();
            Assert.False(App.IsGoogleAd());
        }

        /// <summary>
        /// Gives the renderer a Context whose display metrics describe the screen, and returns the
        /// view so the HeightRequest set during SetElement can be read.
        /// </summary>
        static AdMobView Render(AdMobView view, int heightPixels, float density, out AdMobRenderer renderer)
        {
            var context = new Context { Resources = new Resources { DisplayMetrics = new DisplayMetrics { HeightPixels = heightPixels, Density = density } } };
            renderer = new AdMobRenderer(context);
            renderer.SetElement(view);
            return view;
        }

        [Fact]
        public void BannerTakesItsUnitNetworkAndHeightFromTheScreen()
        {
            App.SetLastFailedAD(true);
            // Height over density is 1920/3 = 640 here, 2400/2 = 1200 for the tall screen and
            // 600/2 = 300 for the small one; these map to banner heights 50, 90 and 32.
            var exit = Render(new AdMobView { Ctlname = "ExitAd" }, 1920, 3, out var renderer);
            var google = Assert.IsType<Android.Gms.Ads.AdView>(renderer.Control);
            Assert.Equal(App.AdmobBannerExit, google.AdUnitId);
            Assert.Equal(Android.Gms.Ads.AdSize.SmartBanner, google.AdSize);
            Assert.Equal(50, exit.HeightRequest);

            var tall = Render(new AdMobView(), 2400, 2, out renderer);
            Assert.Equal(App.AdmobBanner, ((Android.Gms.Ads.AdView)renderer.Control).AdUnitId);
            Assert.Equal(90, tall.HeightRequest);

            // Clearing the failure flag switches the banner to Facebook, which still takes its
            // placement id from App.AdmobBanner.
            App.SetLastFailedAD(false);
            var small = Render(new AdMobView(), 600, 2, out renderer);
            var facebook = Assert.IsType<Xamarin.Facebook.Ads.AdView>(renderer.Control);
            Assert.Equal(Xamarin.Facebook.Ads.AdSize.Banner32050, facebook.AdSize);
            Assert.Equal(App.AdmobBanner, facebook.PlacementId);
            Assert.Equal(32, small.HeightRequest);
        }
    }
}
