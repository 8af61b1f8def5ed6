/*
 * Results calendar page: each time it appears it checks for internet, shows the overlay, fetches
 * the list through ServiceHelper and colours every row by whether its date is before, on or after
 * today.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using StockCal.WebService;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Result : ContentPage
    {
        public Result()
        {
            InitializeComponent();
            Title = "Results Calendar";
        }

        protected override async void OnAppearing()
        {
            // Without internet it returns before the overlay shows, so nothing is fetched and any
            // list from an earlier visit stays.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Connectivity", "Please connect to internet.", "Ok");
                return;
            }
            overlay.IsVisible = true;
            // The delay yields to the UI loop so the overlay can appear before loading;
            // PopulateData is then started without being awaited.
            await System.Threading.Tasks.Task.Delay(300);
            PopulateData();
        }

        private async void PopulateData()
        {
            try
            {
                ServiceHelper sh = new ServiceHelper();
                var resp = await sh.GetResults();
                // GetData leaves Data empty on a failing status or HttpRequestException, so this
                // branch covers network failures as well as an empty answer.
                if (string.IsNullOrEmpty(resp.Data))
                {
                    overlay.IsVisible = false;
                    await DisplayAlert("Info", "Data not available.", "OK");
                    return;
                }

                var data = JsonConvert.DeserializeObject<List<ResultEntity>>(resp.Data);
                DateTime today = DateTime.Today;
                foreach (var item in data)
                {
                    if (item.ResultDate < today)
                        item.BackColor = "#F0F0F0";
                    else if (item.ResultDate > today)
                        item.BackColor = "#99CCFF";
                    else
                        item.BackColor = "#FFCCFF";
                }
                lstResult.ItemsSource = data;
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Unable to process your request, try again.", "OK");
            }
            overlay.IsVisible = false;
        }
    }
}
