/*
 * Loads option open-interest rows for the index chosen by the constructor number, splits them by
 * expiry into three tabs, and shows the selected expiry in two chart pairs, a list and a put/call
 * ratio. Data flows from OnAppearing to PopulateData, which fetches and deserializes everything
 * once into RawDatalst. It then selects tab 1, and each tab handler filters that list through
 * LoadData. All views share the lstData collection, which is cleared and refilled on every tab
 * change, and PainPoints reads it right after.
 */
using Newtonsoft.Json;
using StockCal.controls;
using StockCal.Helper;
using StockCal.WebService;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionChain : ContentPage
    {
        int NiftyType = 0;
        List<NiftyPainEntity> RawDatalst = new List<NiftyPainEntity>();
        List<CommulativeEntity> lst = new List<CommulativeEntity>();
        ObservableCollection<Model> lstData = new ObservableCollection<Model>();
        string SelectedDate = "";
        public OptionChain(int niftyType)
        {
            InitializeComponent();
            Title = "Open Interest";
            // Values 1, 2 and 3 pick an index-specific title; any other value keeps "Open
            // Interest".
            NiftyType = niftyType;
            if (NiftyType == 1)
            {
                Title = "Nifty Option Pain";
            }
            else if (NiftyType == 2)
            {
                Title = "Bank Nifty Option Pain";
            }
            if (NiftyType == 3)
            {
                Title = "Nifty Financial Service Option Pain";
            }
        }
        protected override async void OnAppearing()
        {
            overlay.IsVisible = true;
            // Awaiting the delay hands control back to the UI thread, so the overlay can draw
            // before loading begins.
            await Task.Delay(300);
            PopulateData();
        }
        private async void PopulateData()
        {
            try
            {
                overlay.IsVisible = true;
                ServiceHelper svchelper = new ServiceHelper();
                var responseData = await svchelper.GetNiftyPainData(this.NiftyType);
                RawDatalst = JsonConvert.DeserializeObject<List<NiftyPainEntity>>(responseData.Data);
                // GroupBy keeps the order of first appearance, so the tabs list expiries in the
                // order the response first mentions them. With fewer than three distinct expiries
                // the indexing below throws, and the catch shows the alert.
                var expiries = RawDatalst.GroupBy(x => x.Expiry).Select(x => x.FirstOrDefault()).ToList();
                lblTabHeader1.Text = expiries[0].Expiry;
                lblTabHeader2.Text = expiries[1].Expiry;
                lblTabHeader3.Text = expiries[2].Expiry;
                SelectedDate = lblTabHeader1.Text;
                // The tab 1 handler is called directly with null arguments to highlight the first
                // expiry and fill the views.
                btnTab1_Clicked(null, null);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message + "Unable to process your request, try again.", "OK");
            }
            // Reached after both success and failure, so the overlay never stays up after a failed
            // load.
            overlay.IsVisible = false;
        }
        private async void btnTab1_Clicked(object sender, EventArgs e)
        {
            lblTab1.BackgroundColor = Color.Red;
            lblTab2.BackgroundColor = Color.DarkGray;
            lblTab3.BackgroundColor = Color.DarkGray;
            lblTabHeader1.TextColor = Color.Red;
            lblTabHeader2.TextColor = Color.Black;
            lblTabHeader3.TextColor = Color.Black;
            overlay.IsVisible = true;
            await Task.Delay(200);
            LoadData(lblTabHeader1.Text);
            overlay.IsVisible = false;
        }
        private async void btnTab2_Clicked(object sender, EventArgs e)
        {
            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor = Color.Red;
            lblTab3.BackgroundColor = Color.DarkGray;
            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Red;
            lblTabHeader3.TextColor = Color.Black;
            overlay.IsVisible = true;
            await Task.Delay(200);
            LoadData(lblTabHeader2.Text);
            overlay.IsVisible = false;
        }
        private async void btnTab3_Clicked(object sender, EventArgs e)
        {
            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor = Color.DarkGray;
            lblTab3.BackgroundColor = Color.Red;
            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Black;
            lblTabHeader3.TextColor = Color.Red;
            overlay.IsVisible = true;
            await Task.Delay(200);
            LoadData(lblTabHeader3.Text);
            overlay.IsVisible = false;
        }
        private void LoadData(string strDate)
        {
            // Matches the tab header text exactly against each row's Expiry, so only that expiry's
            // strikes are shown.
            List<NiftyPainEntity> data = RawDatalst.Where(x => x.Expiry == strDate).ToList();
            lstData.Clear();
            foreach (var item in data)
            {
                // Open interest and its change are divided by 1000, so a CallIO of 125000 becomes
                // 125; volumes are passed unscaled.
                lstData.Add(new Model(item.strikePrice.ToString(), 0, (item.CallIO / 1000d), (item.PutIO / 1000d), 0, 0, item.CallVol, item.PutVol, (item.ChangeCallIO / 1000d), (item.ChangePutIO / 1000d)));
            }
            // The same ObservableCollection instance feeds all five views, so later Clear and Add
            // calls notify every view.
            chrtCallSeries.ItemsSource = lstData;
            chrtCallPutSeries.ItemsSource = lstData;
            chrt2CallSeries.ItemsSource = lstData;
            chrt2CallPutSeries.ItemsSource = lstData;
            lstResult.ItemsSource = lstData;
            PainPoints();
            overlay.IsVisible = false;
        }
        private void lstResult_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
        private void PainPoints()
        {
            // Both sums use the values already divided by 1000, so the scaling cancels out of the
            // ratio.
            double TotalPut = lstData.Sum(x => x.PutOI);
            double TotalCall = lstData.Sum(x => x.CallOI);
            // For example, puts 150 and calls 120 give 1.25, shown as "1.25"; a ratio of exactly 1
            // shows as "1". A call total of zero gives Infinity, or NaN when puts are also zero.
            double ratio = TotalPut / TotalCall;
            lblPCR.Text = ratio.ToString("0.##");
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            cntOPtionTable.IsVisible = true;
        }
        private void TapGestureClose_Tapped(object sender, EventArgs e)
        {
            cntOPtionTable.IsVisible = false;
        }
        private void Switch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This runs on every property change of the switch, not only on toggles, and reads
            // IsToggled each time. On shows chart2 and off shows chart1, so exactly one chart is
            // visible.
            if (switchOI.IsToggled)
            {
                chart1.IsVisible = false;
                chart2.IsVisible = true;
            }
            else
            {
                chart1.IsVisible = true;
                chart2.IsVisible = false;
            }
        }
    }
}
