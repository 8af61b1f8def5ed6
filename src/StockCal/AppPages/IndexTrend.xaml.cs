using System;
using System.Collections.Generic;
using System.Linq;
using StockCal.WebService;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexTrend : ContentPage
    {
        int ID = 1;
        public IndexTrend(int id)
        {
            InitializeComponent();
            Title = "VIX Trend";
            ID = id;
        }
        /// <summary>
        /// Same flow as the contracts page. When offline, the overlay is never shown and nothing
        /// loads.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess !=NetworkAccess.Internet)
            {
                await DisplayAlert("Connectivity", "Please connect to internet.", "Ok");
                return;
            }
            overlay.IsVisible = true;
            // This short pause lets the overlay render before the request begins.
            await System.Threading.Tasks.Task.Delay(300);
            PopulateData();

        }
        async void PopulateData()
        {
            try
            {
                overlay.IsVisible = true;

                ServiceHelper serviceHelpers = new ServiceHelper();
                ServiceResponse serviceResponse = await serviceHelpers.GetIndexTrend();
                if (string.IsNullOrEmpty(serviceResponse.Data))
                {
                    overlay.IsVisible = false;
                    await DisplayAlert("Info", "Data not available.", "OK");
                    return;
                }

                // Sorted ascending by createddate so the category axis and the table run oldest
                // first. Chart labels come from PullDate, so they follow createddate order. A JSON
                // body of "null" makes OrderBy throw, which ends in the error alert.
                List<StockIndexTrend> all = JsonConvert.DeserializeObject<List<StockIndexTrend>>(serviceResponse.Data).OrderBy(x => x.createddate).ToList();
                List<FiiDiiLineEntity> viixdata = new List<FiiDiiLineEntity>();
                foreach (var a in all)
                {
                    // A Vix value that cannot be converted throws, and the whole load falls to the
                    // error alert with the chart unchanged.
                    viixdata.Add(new FiiDiiLineEntity(a.PullDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(a.Vix)));
                }
                chrtVix.ItemsSource = viixdata;
                lstResult.ItemsSource = all;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Unable to process your request, try again.", "OK");
            }


            // Runs after both success and a caught error, so the overlay never stays up after a
            // failed load.
            overlay.IsVisible = false;
        }

        private void TapGestureClose_Tapped(object sender, EventArgs e)
        {
            cntOPtionTable.IsVisible = false;
        }

        private void TapGestureDataTable_Tapped(object sender, EventArgs e)
        {
            this.cntOPtionTable.IsVisible = true;
        }
    }
}
