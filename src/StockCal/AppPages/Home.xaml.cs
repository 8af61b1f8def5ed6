/*
 * Home screen of the app: a four-tab menu in which most tap handlers show an interstitial ad and
 * then push a feature page onto the navigation stack. The constructor builds the layout,
 * configures the custom tab bar and starts a background download of index data that is cached
 * through FileHelper. Each tab click handler shows one of the panels stkTab1 to stkTab4 and hides
 * the other three. For the bank entries, the switchOI toggle picks the integer mode passed to the
 * pushed page. The hardware back button opens an exit confirmation overlay instead of leaving the
 * page.
 */
using StockCal.controls;
using StockCal.Helper;
using StockCal.WebService;
using System;
using System.Data.SqlTypes;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        public Home()
        {
            // Must run before anything else here, because tab, switchOI, the stkTab panels and
            // cntExite are only created by the XAML load.
            InitializeComponent();
            this.Title = "Option Strategy";
            // Arguments come in groups of three, one group per tab: a label followed by two image
            // file names, giving four tabs that match the four tab click handlers below.
            tab.InitData("Strategy","strategy.png", "strategyred.png", "Nifty", "stocknutralgray.png", "stocknutralcolor.png","Bank/FS Nifty", "bank.png", "bankred.png", "Tools", "toolgrey.png", "toolred.png");
            // Fire-and-forget: the method is async void and not awaited, so the page finishes
            // building and shows before the download ends, and its failures never reach the
            // constructor.
            GetNiftyIndexValue();
        }

        private async void TapGestureVix_Tapped(object sender, EventArgs e)
        {
            // The ad call comes before the navigation push in every feature handler on this page.
            // Only share, feedback and rate skip the ad.
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new vix() { Title = "Volatility Index " });
        }

        private async void TapGestureMyStrategy_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new StrategyBuilder(null) { Title = "Strategy Builder " });
        }

        private async void TapGestureIndStrategy_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new MainPage() { Title = "Best Strategy" });
        }

        private async void TapGestureMySavedStrategy_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new MyFiles() { Title = "Saved Strategy" });
        }

        private async void TapGestureResult_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new Result());
        }

        private async void TapGestureNiftyPain_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            // The integer chooses the page's mode. The Nifty entries always pass 1, and the bank
            // entries pass 2 or 3 depending on switchOI.
            await this.Navigation.PushAsync(new NiftyPain(1));
        }
        private async void TapGestureNiftyOptionChain_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
          await  this.Navigation.PushAsync(new OptionChain(1));
        }

        private async void TapGestureHairCut_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new Haircut());
        }

        private async void TapGestureBankNiftyPain_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            // Toggled switch gives mode 3 and untoggled gives mode 2. The option chain, heat map
            // and pivot handlers follow the same rule, so a change here should be mirrored there.
            if (switchOI.IsToggled)
            {
               await this.Navigation.PushAsync(new NiftyPain(3));
            }
            else
            {
              await  this.Navigation.PushAsync(new NiftyPain(2));
            }
        }

        private async void TapGestureBankNiftyOptionChain_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            if (switchOI.IsToggled)
            {
              await  this.Navigation.PushAsync(new OptionChain(3));
            }
            else
            {
               await this.Navigation.PushAsync(new OptionChain(2));
            }
        }

        private async void TapGestureNiftyHeat_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new HeatMap(1));
        }
        private async void TapGestureVixTreand_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            // Uses the same mode number 1 as the other Nifty entries.
            await this.Navigation.PushAsync(new IndexTrend(1));
        }

        private async void TapGestureBankNiftyHeat_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            if (switchOI.IsToggled)
            {
               await this.Navigation.PushAsync(new HeatMap(3));
            }
            else
            {
                await this.Navigation.PushAsync(new HeatMap(2));
            }
        }

        private async void TapGesturePainTrend_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            // Unlike the other pain pages, this one takes a boolean rather than a mode number.
            await this.Navigation.PushAsync(new TodayPain(true));
        }

        private async void TapGestureGlobalIndex_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
           await this.Navigation.PushAsync(new WorldIndex());
        }
        private async void TapGestureFII_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new FIIDII());
        }
        private async void TapGestureFIITrend_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
           // The same page serves both FII trend entries: mode 1 here and mode 2 for the stock
           // trend handler below.
           await this.Navigation.PushAsync(new FIIIndexTrend(1));
        }
        private async void TapGestureFIIStockTrend_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new FIIIndexTrend(2));
        }

        private async void TapGestureIndexFuture_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new IndexContracts());
        }

        private async void TapGestureHoliday_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
           await this.Navigation.PushAsync(new HolidayList());
        }

        private async void TapGestureBankNiftyPivot_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            if (switchOI.IsToggled)
            {
                await this.Navigation.PushAsync(new PivotPoint(3));
            }
            else
            {
                await this.Navigation.PushAsync(new PivotPoint(2));
            }
        }

        private async void TapGestureNiftyPivot_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new PivotPoint(1));

        }
        private async void TapGestureInterestCalc_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            // A single InterestCalc page handles three calculators, selected by mode 1, 2 or 3 in
            // this handler and the next two.
            await this.Navigation.PushAsync(new AppPages.tools.InterestCalc(1));
        }

        private async void TapGestureCompInterestCalc_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new AppPages.tools.InterestCalc(2));

        }

        private async void TapGestureDayInterestCalc_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new AppPages.tools.InterestCalc(3));

        }

        private async void TapGestureSipCalc_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new AppPages.tools.SipCaculator());

        }

        private async void TapGestureGreekCalc_Tapped(object sender, EventArgs e)
        {
            GetDeviceInfo.ShowInterstitialAd();
            await this.Navigation.PushAsync(new AppPages.tools.GreekCalc());

        }

        /// <summary>
        /// Shows no ad before sharing, unlike the feature handlers.
        /// </summary>
        private async void TapGestureShare_Tapped(object sender, EventArgs e)
        {
            await CommonFunc.ShareEmail();
        }

        /// <summary>
        /// Asks ServiceHelper for all indices and caches the returned Data string through
        /// FileHelper. Because this is async void, an exception that escaped would have no caller
        /// to catch it, so every failure is swallowed here. A failed request leaves the cached file
        /// untouched, and the app keeps whatever was saved before.
        /// </summary>
        private async void GetNiftyIndexValue()
        {
            try
            {
                ServiceHelper services = new ServiceHelper();
                var jsonResult = await services.GetAllIndices();
                // A null or empty Data field skips the save, so an empty response cannot replace
                // earlier cached data.
                if(!string.IsNullOrEmpty(jsonResult.Data))
                FileHelper.SaveNiftyIndexData(jsonResult.Data);
            }
            catch (Exception)
            {

            }
        }
            private void TapGestureRateME_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Any exception from RateMe is swallowed, so the tap does nothing visible when
                // rating cannot be opened.
                CommonFunc.RateMe();
            }
            catch
            {

            }
        }
        private async void TapGestureFeedback_Tapped(object sender, EventArgs e)
        {
            await CommonFunc.SendFeedbackEmail();
        }
        private void tab_Tab1Click(object sender, EventArgs e)
        {
            // The four tab handlers all keep the same rule: exactly one panel is visible after a
            // click. A fifth tab would need a new panel line added to every handler.
            stkTab1.IsVisible = true;
            stkTab2.IsVisible = false;
            stkTab3.IsVisible = false;
            stkTab4.IsVisible = false;
        }

        private void tab_Tab2Click(object sender, EventArgs e)
        {
            stkTab1.IsVisible = false;
            stkTab2.IsVisible = true;
            stkTab3.IsVisible = false;
            stkTab4.IsVisible = false;
        }

        private void tab_Tab3Click(object sender, EventArgs e)
        {
            stkTab1.IsVisible = false;
            stkTab2.IsVisible = false;
            stkTab3.IsVisible = true;
            stkTab4.IsVisible = false;
        }

        private void tab_Tab4Click(object sender, EventArgs e)
        {
            stkTab1.IsVisible = false;
            stkTab2.IsVisible = false;
            stkTab3.IsVisible = false;
            stkTab4.IsVisible = true;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop or
            // close the page. The user must answer the overlay instead.
            cntExite.IsVisible = true;
            return true;
        }

        private void btnExitYes_Clicked(object sender, EventArgs e)
        {
            // Closing the app is left to GetDeviceInfo, so the page itself does no cleanup before
            // exit.
            GetDeviceInfo.ExitApp();
        }

        private void btnExitNo_Clicked(object sender, EventArgs e)
        {
            // Hiding the overlay is all that is needed to cancel, because the back press was
            // already consumed and the page never left.
            cntExite.IsVisible = false;
        }
    }
}
