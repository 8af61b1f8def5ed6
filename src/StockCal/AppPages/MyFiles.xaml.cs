/*
 * Reads the saved entries from FileHelper as a JSON list and binds them to a list view, reloading
 * every time the page appears. The delete image stores its entry and shows ctnDelete; confirming
 * removes the entry, writes the whole list back as JSON and reloads. The edit image opens a
 * StrategyBuilder page for its entry.
 */
using Newtonsoft.Json;
using StockCal.controls;
using StockCal.Data;
using StockCal.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyFiles : ContentPage
    {
        List<SavedData> allData = new List<SavedData>();

        /// <summary>
        /// Set by the delete-image tap and read by the delete confirmation, so it holds the entry
        /// picked in between.
        /// </summary>
        SavedData deleteObj;
        public MyFiles()
        {
            InitializeComponent();

        }


        protected override void OnAppearing()
        {
            loadData();
        }
        private void loadData()
        {
            var data = FileHelper.ReadData();
            allData = JsonConvert.DeserializeObject<List<SavedData>>(data);
            // A null result is replaced by an empty list, so the delete handler's Remove and save
            // never act on null.
            if (allData == null || allData.Count <= 0)
            {
                lblMessage.IsVisible = true;
                allData = new List<SavedData>();
                lstResult.ItemsSource = allData;
            }
            else
            {
                lblMessage.IsVisible = false;
                lstResult.ItemsSource = allData;
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var img = sender as Image;
            SavedData obj = img.BindingContext as SavedData;
            deleteObj = obj;
            ctnDelete.Show();
        }
        private async void TapGestureRecognizerEdit_Tapped(object sender, EventArgs e)
        {
            var img = sender as Image;
            SavedData obj = img.BindingContext as SavedData;
            StrategyBuilder strat = new StrategyBuilder(obj);
            strat.Title = "Strategy Builder";
            await Navigation.PushAsync(strat);
        }
        async void ctnDelete_DeleteButtonEvent(object sender, EventArgs e)
        {
            try
            {
                allData.Remove(deleteObj);
                // The whole remaining list is saved, then reloaded from file so the view shows
                // what was stored.
                FileHelper.SaveData(JsonConvert.SerializeObject(allData));
                loadData();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Unable to process your request.", "Ok");
            }
        }

        private void lstResult_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection stops the row staying highlighted after a tap.
            lstResult.SelectedItem = null;
        }
    }
}
