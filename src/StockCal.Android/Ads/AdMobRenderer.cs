/*
 * Shows the shared AdMobView on Android as a native banner, either a Google Mobile Ads view or an
 * Audience Network view depending on App.IsGoogleAd(). OnElementChanged picks the banner unit ID,
 * using the exit unit when the element's Ctlname is "ExitAd". Only when no native control exists
 * yet does it build and load an ad view. It also sets the Forms element's HeightRequest from the
 * screen height in dp, so the layout reserves room for the banner. Both size helpers use the same
 * 400 and 720 dp thresholds, and exceptions during setup are caught and dropped.
 */
using Android.Content;
using Android.Gms.Ads;
using Android.Views;
using StockCal.Droid;
using StockCal.Helper;
using Xamarin.Facebook.Ads;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FacebookAdSize = Xamarin.Facebook.Ads.AdSize;

using AdSize = Android.Gms.Ads.AdSize;
using View = Xamarin.Forms.View;


[assembly: ExportRenderer(typeof(AdMobView), typeof(AdMobRenderer))]
namespace StockCal.Droid
{
    public class AdMobRenderer : ViewRenderer
    {
        public AdMobRenderer(Context context) : base(context) { }
        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            try
            {
               
                string bannerID = App.AdmobBanner;
                try
                {
                    // If NewElement is null or not an AdMobView, the cast gives null and this line
                    // throws; the empty catch then keeps the default banner ID.
                    if ((e.NewElement as AdMobView).Ctlname == "ExitAd")
                    {
                        bannerID = App.AdmobBannerExit;
                    }
                }
                catch
                {

                }
              
                // Control is null only until SetNativeControl runs, so later element changes reuse
                // the first native ad view instead of loading another.
                if (Control == null)
                {
                    
                    if (App.IsGoogleAd())
                    {
                        SHowGoogleAds(bannerID, e);
                    }
                    else
                    {
                        SHowFaceBookAds(bannerID, e);
                    }
                }
                // The base call comes after SetNativeControl, so the base renderer sees the native
                // view that was just attached.
                base.OnElementChanged(e);
            }
            catch { } 
        }

        private void SHowGoogleAds(string bannerID, ElementChangedEventArgs<View> e)
        {
            var ad = new Android.Gms.Ads.AdView(Context)
            {
                AdSize = AdSize.SmartBanner,
                AdUnitId = bannerID
            };
            ad.LoadAd(new AdRequest.Builder().Build());
            (e.NewElement as AdMobView).HeightRequest = GetSmartBannerDpHeight();
            SetNativeControl(ad);
        }
        private int GetSmartBannerDpHeight()
        {
            // Example: 1920 px at density 3.0 is 640 dp, which falls in the 400–720 range and
            // gives a height of 50.
            var dpHeight = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
            if (dpHeight <= 400)
            {
                return 32;
            }
            if ((dpHeight > 400) && (dpHeight <= 720))
            {
                return 50;
            }
            return 90;
        }
        private void SHowFaceBookAds(string bannerID, ElementChangedEventArgs<View> e)
        {
            Xamarin.Facebook.Ads.AdView adView = new Xamarin.Facebook.Ads.AdView(Context, bannerID, GetAdSize())
            {
                LayoutParameters = new Android.Views.ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            };
            adView.LoadAd();
            (e.NewElement as AdMobView).HeightRequest = GetSmartBannerDpHeight();
            SetNativeControl(adView);
        }
        /// <summary>
        /// Uses the same dp thresholds as GetSmartBannerDpHeight, so the Audience Network banner
        /// size and the HeightRequest set beside it come from the same screen bucket.
        /// </summary>
        private FacebookAdSize GetAdSize()
        {
            var dpHeight = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
            if (dpHeight <= 400)
            {
                return FacebookAdSize.Banner32050;
            }
            if ((dpHeight > 400) && (dpHeight <= 720))
            {
                return FacebookAdSize.BannerHeight50;
            }
            return FacebookAdSize.BannerHeight90;
        }
    }
}
