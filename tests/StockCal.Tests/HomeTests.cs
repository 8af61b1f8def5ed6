/*
 * Tests the Home page the app starts on: its tabs of tiles, the interstitial shown on the way to
 * each page, the device-service tiles and the exit prompt on back. The tests reach the page as the
 * root of the navigation stack and tap tiles by their text through PageTest helpers. Direct UI
 * changes go through OnUi so they run on the UI thread.
 */
using System;
using System.Linq;
using StockCal.AppPages;
using StockCal.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace StockCal.Tests
{
    public class HomeTests : PageTest
    {
        /// <summary>
        /// Home stays at the root of the stack, so this property still finds it while other pages
        /// are pushed on top.
        /// </summary>
        Home Home => (Home)Navigation.NavigationStack[0];

        [Fact]
        public void StartShowsHomeAndSavesAllIndices()
        {
            Assert.Same(App, Application.Current);
            Assert.Equal("Option Strategy", Navigation.CurrentPage.Title);
            Assert.True(Named<StackLayout>(Home, "stkTab1").IsVisible);
            // Start-up fetches all indices and saves them, so the saved text must already contain
            // the INDIA VIX entry.
            Assert.Contains("\"INDIA VIX\"", FileHelper.ReadNiftyIndexData());
        }

        [Fact]
        public void EveryTileOpensItsPageAfterAnInterstitial()
        {
            // Opens taps a tile and checks the new page's title exactly, trailing spaces included,
            // plus an optional type or tab check. It then expects the ad network to have flipped,
            // since an interstitial ran first, and pops back so the next tile is tapped on Home
            // again.
            void Opens(string tile, string title, Func<Page, bool> check = null)
            {
                bool google = App.IsGoogleAd();
                Tap(Home, tile);
                var page = Navigation.CurrentPage;
                Assert.Equal(title, page.Title);
                Assert.True(check == null || check(page), tile);
                Assert.NotEqual(google, App.IsGoogleAd());
                OnUi(() => Navigation.PopAsync());
            }

            Opens("VIX Range", "Volatility Index ", p => p is vix);
            Opens("Strategy Builder", "Strategy Builder ", p => p is StrategyBuilder);
            Opens("Best Strategy", "Best Strategy", p => p is MainPage);
            Opens("Saved Strategy", "Saved Strategy", p => p is MyFiles);

            // Choosing a tab hides the first tab's tiles, and the tile texts then open pages for
            // that index.
            Tap(Home, "Nifty");
            Assert.False(Named<StackLayout>(Home, "stkTab1").IsVisible);
            // Tile text and page title differ here: Option Pain leads to an Option Interest page
            // and Option Chain OI to an Option Pain page.
            Opens("Option Pain", "Nifty Option Interest");
            Opens("Option Chain OI", "Nifty Option Pain");
            Opens("Heat Map", "Nifty 50 Summary");
            Opens("Today Pain Trend", "Today Pain trend");
            Opens("Pivot Point", "Nifty 50 Pivot Point");
            Opens("VIX Trend", "VIX Trend");
            Opens("FII DII", "FII and DII trade value");
            Opens("FII Index F&O", "FII Position in F&O", p => Named<StackLayout>(p, "stkTab1").IsVisible);
            Opens("FII Stock F&O", "FII Position in F&O", p => Named<StackLayout>(p, "stkTab2").IsVisible);
            Opens("Participant OI", "Participant Open Interest");
            Opens("Global Indices", "Major global indices");
            Opens("NSE Holidays", "NSE Trading Holidays");
            Opens("Results", "Results Calendar");

            Tap(Home, "Bank/FS Nifty");
            Opens("Option Pain", "Bank Nifty Option Interest");
            Opens("Option Chain OI", "Bank Nifty Option Pain");
            Opens("Heat Map", "Bank Nifty Summary");
            Opens("Pivot Point", "Bank Nifty Pivot Point");
            // The switch on the Bank/FS tab moves the same four tiles from Bank Nifty to Nifty
            // Financial Service.
            OnUi(() => Named<Switch>(Home, "switchOI").IsToggled = true);
            Opens("Option Pain", "Nifty Financial Service Option Interest");
            Opens("Option Chain OI", "Nifty Financial Service Option Pain");
            Opens("Heat Map", "Nifty Financial Service Summary");
            Opens("Pivot Point", "Nifty Financial Service Pivot Point");

            Tap(Home, "Tools");
            Opens("Simple Interest", "Simple Interest Calculator");
            Opens("Compound Interest", "Compound Interest Calculator");
            Opens("Daily Interest", "Daily Interest Calculator");
            Opens("SIP Calculator", "SIP Calculator");
            Opens("Options Calculator", "Options Calculator");
            Opens("Haircut", "Haircut percentage");
        }

        [Fact]
        public void ShareRateAndFeedbackReachTheDeviceServices()
        {
            // Share, Rate Me and Feedback add their requests to Platform.Requests in this order
            // and push no page.
            Tap(Home, "Tools");
            Tap(Home, "Share");
            Tap(Home, "Rate Me");
            Tap(Home, "Feedback");
            Assert.Equal(3, Platform.Requests.Count);
            Assert.StartsWith("Share: StockCal", Platform.Requests[0]);
            Assert.Equal("Open: https://play.google.com/store/apps/details?id=com.stockcal", Platform.Requests[1]);
            Assert.StartsWith("Email to ", Platform.Requests[2]);
            Assert.Same(Home, Navigation.CurrentPage);
        }

        [Fact]
        public void BackAsksBeforeExiting()
        {
            var exit = Named<ContentView>(Home, "cntExite");
            // Back is handled on Home, which returns true and shows the exit view instead of
            // leaving. No hides that view, and Yes finishes the activity.
            Assert.True(Home.SendBackButtonPressed());
            Assert.True(exit.IsVisible);
            Click(Home, "No");
            Assert.False(exit.IsVisible);
            Assert.False(Activity.IsFinishing);
            Home.SendBackButtonPressed();
            Click(Home, "Yes");
            Assert.True(Activity.IsFinishing);
        }
    }
}
