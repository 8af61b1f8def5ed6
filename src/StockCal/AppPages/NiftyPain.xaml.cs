/*
 * Fetches option open-interest rows for the index picked by the constructor number, shows the
 * first three expiries as tabs and charts per-strike call and put values for the chosen one.
 * PopulateData fills RawDatalst once per appearance and then opens the first tab. Each tab handler
 * filters that list by its expiry, rebuilds lstData and passes it to the three charts, and
 * PainPoints then reads lstData for the summary labels. lstData is one collection instance,
 * cleared and refilled rather than replaced.
 */
using Newtonsoft.Json;
using StockCal.Helper;
using StockCal.WebService;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NiftyPain : ContentPage
    {
        /// <summary>
        /// 1, 2 and 3 select the title here and are passed to the service call.
        /// </summary>
        int NiftyType = 0;
        /// <summary>
        /// Every row for every expiry; tab switches filter this list without fetching again.
        /// </summary>
        List<NiftyPainEntity> RawDatalst = new List<NiftyPainEntity>();
        List<CommulativeEntity> lst = new List<CommulativeEntity>();
        /// <summary>
        /// Bound to all three charts; the labels read it after each reload.
        /// </summary>
        ObservableCollection<Model> lstData = new ObservableCollection<Model>();
        string SelectedDate = "";
        public NiftyPain(int niftyType)
        {
            InitializeComponent();
            NiftyType = niftyType;
            if (NiftyType == 1)
            {
                this.Title ="Nifty Option Interest";
            }
            else if(NiftyType == 2)
            {
                this.Title = "Bank Nifty Option Interest";
            }

            if (NiftyType == 3)
            {
                this.Title = "Nifty Financial Service Option Interest";
            }
        }

        /// <summary>
        /// Runs on every appearance, so returning to the page fetches again and resets to the first
        /// tab.
        /// </summary>
        protected override async void OnAppearing()
        {
            overlay.IsVisible = true;
            // Yields so the overlay can be drawn before the fetch starts.
            await Task.Delay(300);
            PopulateData();

        }

        private async void PopulateData()
        {
            try
            {
                overlay.IsVisible = true;

                ServiceHelper sh = new ServiceHelper();
                var ret = await sh.GetNiftyPainData(NiftyType);
                RawDatalst = JsonConvert.DeserializeObject<List<NiftyPainEntity>>(ret.Data);
                // GroupBy keeps the order of first appearance, so the tabs show the first three
                // distinct expiries in the order the service returned them.
                var MonthExList = (from x in RawDatalst
                                   group x by x.Expiry into UniqueItems
                                   select UniqueItems.FirstOrDefault()).ToList();
                // With fewer than three expiries the indexing throws and the catch shows the
                // alert.
                lblTabHeader1.Text = MonthExList[0].Expiry;
                lblTabHeader2.Text = MonthExList[1].Expiry;
                lblTabHeader3.Text = MonthExList[2].Expiry;
                SelectedDate = lblTabHeader1.Text;
                // Called directly with null arguments to select and load the first tab.
                btnTab1_Clicked(null, null);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message + "Unable to process your request, try again.", "OK");
            }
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
            // LoadData runs synchronously, so the overlay stays up only for the delay plus that
            // work.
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
            LoadData( lblTabHeader2.Text);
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

        /// <summary>
        /// Uses only the rows' list order: rows before i count as lower strikes and rows from i on
        /// as higher.
        /// </summary>
        private void LoadData(string strDate)
        {
            var dtList = RawDatalst.Where(x => x.Expiry == strDate).ToList();
            // Cleared in place so the charts keep the same bound collection.
            lstData.Clear();
            lst = new List<CommulativeEntity>();
            for (int i = 0; i < dtList.Count(); i++)
            {
                CommulativeEntity strikeEntity = new CommulativeEntity();
                strikeEntity.StrikePrice = dtList[i].strikePrice;

                double cummVal = 0;
                double putVal = 0;
                double CallVal = 0;
                // Call side: each earlier row adds its distance times its call open interest. With
                // strikes 100, 110, 120 and call values 5, 3, 2, the row at 110 gets (110-100)*5 =
                // 50.
                for (int j = i - 1; j >= 0; j--)
                {
                    cummVal += strikeEntity.StrikePrice - dtList[j].strikePrice;
                    CallVal += (strikeEntity.StrikePrice - dtList[j].strikePrice) * dtList[j].CallIO;
                }

                // Put side starts at i itself, whose distance is zero. With put values 1, 4, 6,
                // the row at 110 gets 0*4 + |110-120|*6 = 60.
                for (int a = i; a < dtList.Count(); a++)
                {
                    putVal += Math.Abs(strikeEntity.StrikePrice - dtList[a].strikePrice) * dtList[a].PutIO;
                }

                // Sum of distances to all earlier strikes, 10 in the example; it is not passed on
                // to the Model.
                strikeEntity.StrikeCumm = cummVal;
                strikeEntity.CallVal = CallVal;
                strikeEntity.PutVal = putVal;
                strikeEntity.CallOI = dtList[i].CallIO;
                strikeEntity.PutOI = dtList[i].PutIO;
                lst.Add(strikeEntity);
            }

            foreach (CommulativeEntity me in lst)
            {
                // The second argument is the sum of the call and put values, 110 for the 110 row
                // in the example.
                lstData.Add(new Model(me.StrikePrice.ToString(), me.CallVal + me.PutVal, me.CallOI, me.PutOI, me.CallVal, me.PutVal,0,0, 0, 0));
            }

            chrt.ItemsSource = lstData;
            chrtCall.ItemsSource = lstData;
            chrtPut.ItemsSource = lstData;
            PainPoints();
        }

        private void lstResult_ItemTapped(object sender, ItemTappedEventArgs e)
        {
           
        }

        private void PainPoints()
        {
            try
            {
                // Sorts ascending by Target, so the first row, shown as the main pain point, has
                // the smallest Target. With fewer than four rows the indexing throws, and the
                // empty catch leaves the labels as they were.
                var lstOfPairs = lstData.OrderBy(x => x.Target).Take(6).ToList();
                lblPainPoint.Text = lstOfPairs[0].Index.ToString();
                lblpt1.Text = lstOfPairs[0].Index.ToString();
                lblpt2.Text = lstOfPairs[1].Index.ToString();
                lblpt3.Text = lstOfPairs[2].Index.ToString();
                lblpt4.Text = lstOfPairs[3].Index.ToString();
                var put = lstData.Sum(x=> x.PutOI);
                var call = lstData.Sum(x => x.CallOI);
                // The put-call ratio is total put open interest over total call open interest
                // across the tab's strikes.
                var ratio = put / call; 
                lblPCR.Text = ratio.ToString("0.##");
            }
            catch
            {

            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            cntOPtionTable.IsVisible = true;
        }

        /// <summary>
        /// Hides the table opened by either tap handler.
        /// </summary>
        private void TapGestureClose_Tapped(object sender, EventArgs e)
        {
            cntOPtionTable.IsVisible = false;
        }

        private void TapGestureMorePoints_Tapped(object sender, EventArgs e)
        {
            cntOPtionTable.IsVisible = true;
        }
    }
}
