/*
 * Application root: shows Home inside a NavigationPage, starts the first interstitial load, and
 * holds the service base URL, banner ad unit IDs and the ad-network flag.
 */
using StockCal.AppPages;
using StockCal.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// ServiceHelper appends routes to this by plain concatenation, so it must end with a
        /// slash.
        /// </summary>
        public static string ServiceUrl { get; set; } = "http://localhost:5080/";
        public static string AdmobBanner = "ca-app-pub-3940256099942544/6300978111";
        public static string AdmobBannerExit = "ca-app-pub-3940256099942544/9214589741";

        private static bool isGoogleAd = true;

        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new Home());
            GetDeviceInfo.PrepareInterstitialAd();
        }

        public static bool IsGoogleAd()
        {
            return isGoogleAd;
        }

        /// <summary>
        /// The argument becomes the flag unchanged: true selects Google for the next prepare, false
        /// selects Facebook.
        /// </summary>
        public static void SetLastFailedAD(bool isFaceBookAd)
        {
            isGoogleAd = isFaceBookAd;
        }
    }
}
