/*
 * Static front for IDeviceHelper: each method fetches the DependencyService implementation, which
 * is DeviceHelper on Android, and forwards the call to it.
 */
using Xamarin.Forms;

namespace StockCal.Helper
{
    public static class GetDeviceInfo
    {
        public static void PrepareInterstitialAd()
        {
            DependencyService.Get<IDeviceHelper>().PrepareInterstitialAd();
        }

        public static void ShowInterstitialAd()
        {
            DependencyService.Get<IDeviceHelper>().ShowInterstitialAd();
        }

        public static void ExitApp()
        {
            DependencyService.Get<IDeviceHelper>().ExitApp();
        }
    }
}
