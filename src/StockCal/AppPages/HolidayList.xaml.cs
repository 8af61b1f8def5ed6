/*
 * Shows a list of trading holidays. When the page appears and internet access is available, it
 * shows a busy overlay, fetches the holidays through ServiceHelper and deserializes the JSON. Each
 * entry is tagged with its weekday and a background color relative to today before being bound to
 * the list. The overlay is hidden on each exit path of PopulateData.
 */
using System;
using StockCal.WebService;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace StockCal.AppPages
{
    public partial class HolidayList : ContentPage
    {
        public HolidayList()
        {
            InitializeComponent();
            Title = "NSE Trading Holidays";
        }

        protected override async void OnAppearing()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Connectivity", "Please connect to internet.", "Ok");
            }
            else
            {
                overlay.IsVisible = true;
                await System.Threading.Tasks.Task.Delay(300);
                // PopulateData is async void and not awaited, so OnAppearing returns while loading
                // continues; its failures are caught inside.
                PopulateData();
            }
            
        }
        private async void PopulateData()
        {
            try
            {
                overlay.IsVisible = true;
                ServiceHelper sh = new ServiceHelper();
                var resp = await sh.GetHolidayList();
                if(string.IsNullOrEmpty(resp.Data))
                {
                    // Hidden here because the return skips the final hide.
                    overlay.IsVisible = false;
                    await DisplayAlert("Info", "Data not available.", "OK");
                    return;
                }

                var data = JsonConvert.DeserializeObject<List<HoildayEntity>>(resp.Data);
                // Today at midnight; earlier holidays get grey, later ones blue, and one exactly
                // equal gets pink.
                DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                foreach (var item in data)
                {
                    item.WeekDay = item.HoildayDate.DayOfWeek.ToString();
                    if(item.HoildayDate < today)
                        item.BackColor = "#F0F0F0";
                    else if (item.HoildayDate > today)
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
