/*
 * Loads the day's pain trend through ServiceHelper and plots it as time-labelled points, with the
 * expiry date shown beside the chart. OnAppearing shows the overlay, waits 300 ms and then starts
 * PopulateData, which also runs again on each tap.
 */
using Newtonsoft.Json;
using StockCal.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TodayPain : ContentPage
    {
        /// <summary>
        /// Passed unchanged to GetNiftyPainTrend on every load.
        /// </summary>
        bool IsNifty;
        public TodayPain(bool isNifty)
        {
            InitializeComponent();
            IsNifty = isNifty;
            this.Title = "Today Pain trend";
        }

        protected override async void OnAppearing()
        {
            overlay.IsVisible = true;
            await Task.Delay(300);
            PopulateData();
        }

        /// <summary>
        /// API call
        /// </summary>
        async void PopulateData()
        {
            try
            {
                overlay.IsVisible = true;
                ServiceHelper sh = new ServiceHelper();
                var data = await sh.GetNiftyPainTrend(IsNifty);

                var items = JsonConvert.DeserializeObject<List<PainEntity>>(data.Data);
                List<ModelPain> modelPains = new List<ModelPain>();

                foreach (var item in items)
                {
                    // Each point is labelled with its time only, such as "2:30 PM".
                    modelPains.Add(new ModelPain(item.PainDate.ToString("h:mm tt"), item.Pain));
                }

                // The expiry comes from the first item, so an empty list throws here and goes to
                // the alert.
                lblExp.Text = items[0].NSEExpiryDate.ToString("dd MMM yyyy");
                chrtCallSeries.ItemsSource = modelPains;
                // With a highest pain of 18000, the axis runs from 17500 to 18100.
                chartAxis.Minimum = items.Max(x => x.Pain) - 500;
                chartAxis.Maximum = items.Max(x => x.Pain) + 100;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message + "Unable to process your request, try again.", "OK");
            }
            // Hides the overlay after success or after the alert is dismissed.
            overlay.IsVisible = false;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PopulateData();
        }
    }
}
