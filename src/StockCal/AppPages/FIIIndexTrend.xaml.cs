/*
 * Loads foreign institutional investor futures and options positions from a web service and shows
 * them on a page with two tabs, one for index and one for stock positions, each holding charts and
 * list tables. OnAppearing checks connectivity and shows a busy overlay, then PopulateData fetches
 * the records, fills in the net long fields and binds six chart series and four lists. The
 * constructor sets list item templates and can preselect the second tab. Tap handlers switch each
 * section between its chart and its data table.
 */
using StockCal.WebService;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FIIIndexTrend : ContentPage
    {
        /// <summary>
        /// Tab selector passed by the caller; only the value 2 changes behavior, opening the stock
        /// tab at construction.
        /// </summary>
        private int ID;

        public FIIIndexTrend(int id)
        {
            InitializeComponent();
            ID = id;
            Title = "FII Position in F&O";
            tab.InitData("Index", "strategy.png", "strategyred.png", "Stock", "stocknutralgray.png", "stocknutralcolor.png");
            // Each list gets its own item template, so a row shows the fields for its section even
            // though all four lists later bind to the same records.
            lstResult.ItemTemplate = new DataTemplate(() => CreateTrendCell("IndexLong", "IndexShort", "NetLong"));
            lstResult2.ItemTemplate = CreateIndexOptionTrendTemplate();
            lstStockResult.ItemTemplate = CreateStockTrendTemplate();
            lstStockResult2.ItemTemplate = CreateStockOptionTemplate();
            if (ID == 2)
            {
                // Calls the handler directly with null arguments; this works because the handler
                // ignores them.
                tab_Tab2Click(null, null);
            }

        }

        private void tab_Tab1Click(object sender, EventArgs e)
        {
            stkTab1.IsVisible = true;
            stkTab2.IsVisible = false;
        }

        private void tab_Tab2Click(object sender, EventArgs e)
        {
            stkTab1.IsVisible = false;
            stkTab2.IsVisible = true;
        }

        protected async override void OnAppearing()
        {
            // Without internet the page alerts and stops, so the overlay is never shown and
            // nothing is fetched.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Connectivity", "Please connect to internet.", "Ok");
                return;
            }

            overlay.IsVisible = true;
            // Waits briefly after showing the overlay before the fetch starts; PopulateData is not
            // awaited because it returns void.
            await System.Threading.Tasks.Task.Delay(300);

            PopulateData();
        }

        private async void PopulateData()
        {
            try
            {
                overlay.IsVisible = true;

                var serviceHelper = new ServiceHelper();
                var response = await serviceHelper.GetFIIIndexTrend();


                // An empty or null payload hides the overlay itself before returning, since the
                // shared hide at the end of the method is skipped by this return.
                if (string.IsNullOrEmpty(response.Data))
                {
                    overlay.IsVisible = false;
                    await DisplayAlert("Info", "Data not available.", "OK");
                    return;
                }

                var dt = Newtonsoft.Json.JsonConvert.DeserializeObject<List<StockIndexFutureFII>>(response.Data);
                foreach (var i in dt)
                {
                    // Net positions are long minus short, so IndexLong 120 and IndexShort 80 give
                    // NetLong 40, and the result is negative when shorts exceed longs.
                    i.NetLong = i.IndexLong - i.IndexShort;
                    i.NetIndexOptionLong = i.IndexOptionLong - i.IndexOptionShort;
                    i.NetStockLong = i.StockLong - i.StockShort;
                    i.NetStockOptionLong = i.StockOptionLong - i.StockOptionShort;
                }

                List<FiiDiiLineEntity> dailyfiioutput = new List<FiiDiiLineEntity>();
                List<FiiDiiLineEntity> dailyfiioplongoutput = new List<FiiDiiLineEntity>();
                List<FiiDiiLineEntity> dailyfiiopshortoutput = new List<FiiDiiLineEntity>();

                // Chart series are built from a copy sorted by ActionDate, oldest first, so the x
                // axis runs in time order; the lists below bind to the unsorted records in service
                // order.
                var list = dt.OrderBy(x => x.ActionDate).ToList();
                List<FiiDiiLineEntity> dailyStockfiioutput = new List<FiiDiiLineEntity>();
                List<FiiDiiLineEntity> dailyStockfiioplongoutput = new List<FiiDiiLineEntity>();
                List<FiiDiiLineEntity> dailyStockfiiopshortoutput = new List<FiiDiiLineEntity>();

                foreach (var i in list)
                {
                    // Each point pairs the date, formatted as day, abbreviated month and
                    // four-digit year, with one value converted to double. The index charts plot
                    // net futures and the raw option long and short counts.
                    dailyfiioutput.Add(new FiiDiiLineEntity(i.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(i.NetLong)));

                    dailyfiioplongoutput.Add(new FiiDiiLineEntity(i.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(i.IndexOptionLong)));

                    dailyfiiopshortoutput.Add(new FiiDiiLineEntity(i.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(i.IndexOptionShort)));

                    // The stock charts follow the same pattern, plotting net stock futures and the
                    // raw stock option long and short values.
                    dailyStockfiioutput.Add(new FiiDiiLineEntity(i.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(i.NetStockLong)));

                    dailyStockfiioplongoutput.Add(new FiiDiiLineEntity(i.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(i.StockOptionLong)));

                    dailyStockfiiopshortoutput.Add(new FiiDiiLineEntity(i.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(i.StockOptionShort)));
                }

                chrtFII.ItemsSource = dailyfiioutput;

                chrtFIIOptionLong.ItemsSource = dailyfiioplongoutput;

                chrtFIIOptionShort.ItemsSource = dailyfiiopshortoutput;

                // Both index lists share the same record list and show different fields through
                // their templates.
                lstResult.ItemsSource = dt;
                lstResult2.ItemsSource = dt;

                chrtFIIStock.ItemsSource = dailyStockfiioutput;

                chrtFIIStockOptionLong.ItemsSource = dailyStockfiioplongoutput;

                chrtFIIStockOptionShort.ItemsSource = dailyStockfiiopshortoutput;

                lstStockResult.ItemsSource = dt;
                lstStockResult2.ItemsSource = dt;
            }
            catch (Exception ex)
            {
                // Any failure during fetch, parsing or binding ends up here, and the overlay is
                // still hidden afterwards by the following line.
                await DisplayAlert("Error", "Unable to process your request, try again.", "OK");
            }
            overlay.IsVisible = false;
        }
        void TapGestureDataTable_Tapped(System.Object sender, System.EventArgs e)
        {
            // Showing the chart and showing the table are flipped together, so exactly one of them
            // is visible as long as they start in opposite states.
            stkChart1.IsVisible = !stkChart1.IsVisible;
            stkChart1Data.IsVisible = !stkChart1Data.IsVisible;
            if (stkChart1.IsVisible)
            {
                // While the chart is shown the icon is table.png, and while the table is shown it
                // is the other image.
                imgInd.Source = ImageSource.FromFile("table.png");
            }
            else
            {
                imgInd.Source = ImageSource.FromFile("stocknutralcolor.png");
            }
        }

        void TapGestureDataTable2_Tapped(System.Object sender, System.EventArgs e)
        {
            // Handles the option section of the index tab with the same toggling as the futures
            // section.
            stkChart2.IsVisible = !stkChart2.IsVisible;
            stkChart2Data.IsVisible = !stkChart2Data.IsVisible;
            if (stkChart2.IsVisible)
            {
                imgOption.Source = ImageSource.FromFile("table.png");
            }
            else
            {
                imgOption.Source = ImageSource.FromFile("stocknutralcolor.png");
            }
        }

        void TapGestureDataTableStock_Tapped(System.Object sender, System.EventArgs e)
        {
            // Handles the futures section of the stock tab with the same chart and table toggling.
            stkStockDataChart1.IsVisible = !stkStockDataChart1.IsVisible;
            stkStockChart1Data.IsVisible = !stkStockChart1Data.IsVisible;
            if (stkStockDataChart1.IsVisible)
            {
                imgStoclInd.Source = ImageSource.FromFile("table.png");
            }
            else
            {
                imgStoclInd.Source = ImageSource.FromFile("stocknutralcolor.png");
            }
        }

        void TapGestureStockDataTableOption_Tapped(System.Object sender, System.EventArgs e)
        {
            // Handles the option section of the stock tab in the same way.
            stkStockChart2.IsVisible = !stkStockChart2.IsVisible;
            stkStockChart2Data.IsVisible = !stkStockChart2Data.IsVisible;
            if (stkStockChart2.IsVisible)
            {
                imgStockOption.Source = ImageSource.FromFile("table.png");
            }
            else
            {
                imgStockOption.Source = ImageSource.FromFile("stocknutralcolor.png");
            }
        }
    }
}
