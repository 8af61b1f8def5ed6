/*
 * Declares operations to prepare and show an interstitial ad and to exit the app.
 */
namespace StockCal.Helper
{
    public interface IDeviceHelper
    {
        void PrepareInterstitialAd();
        void ShowInterstitialAd();
        void ExitApp();
    }
}
