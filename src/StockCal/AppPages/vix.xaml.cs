/*
 * Estimates index price ranges from a volatility figure. The constructor fills the index and VIX
 * boxes from stored JSON index data, then computes high and low bands for several horizons. The
 * tap handler checks edited entries before recomputing. ReadFile must run before claculate so the
 * boxes hold numbers to parse.
 */
using StockCal.Helper;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class vix : ContentPage
    {
        public vix()
        {
            InitializeComponent();
            ReadFile();
            claculate();
        }
        private void ReadFile () {
            try {
            var dataList=Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<AllIndexData>>(Helper.FileHelper.ReadNiftyIndexData()); 
                // Casting last to int drops the fractional part, so 22150.8 shows as 22150.
                int last=(int)dataList.Where(x=>x.index=="NIFTY 50").FirstOrDefault().last;

                txtIndex.Text=last.ToString();
                last=(int)dataList.Where(x=>x.index=="INDIA VIX").FirstOrDefault().last;
                txtVix.Text=last.ToString();
            }
            catch(Exception) {
                // Any exception while reading or parsing leaves the boxes unchanged and shows only
                // this alert, which is not awaited.
                Application.Current.MainPage.DisplayAlert("Info", "Index data is not available yet, enter Current Price and VIX.", "OK");
            }
        }
        void claculate() {
            double nifty=double.Parse(txtIndex.Text.Trim());
            double vix=double.Parse(txtVix.Text.Trim());
            // The annual band treats VIX as a yearly percentage move: for index 20000 and VIX 15
            // the high is 23000 and the low 17000.
            lblAnnualHigh.Text=Convert.ToInt32(nifty * (1 + vix / 100)).ToString();
            lblAnnualLow.Text = Convert.ToInt32(nifty * ((100 - vix) / 100)).ToString();

            // Shorter horizons divide VIX by the square root of the divisor shown. With VIX 15,
            // 15/√12 ≈ 4.33, which gives a band of 19134 to 20866 after Convert.ToInt32 rounds.
            double volApplied =( vix / Math.Sqrt(12));
            lblMonthlyHigh.Text = Convert.ToInt32(nifty * (100 + volApplied) / 100).ToString();
            lblMonthlyLow.Text = Convert.ToInt32(nifty * (100 - volApplied) / 100).ToString();

            volApplied = (vix / Math.Sqrt(52));
            lblWeeklyHigh.Text = Convert.ToInt32(nifty * (100 + volApplied) / 100).ToString();
            lblWeeklyLow.Text = Convert.ToInt32(nifty * (100 - volApplied) / 100).ToString();

            volApplied = (vix / Math.Sqrt(365));
            lblDailyHigh.Text = Convert.ToInt32(nifty * (100 + volApplied) / 100).ToString();
            lblDailyLow.Text = Convert.ToInt32(nifty * (100 - volApplied) / 100).ToString();

            // The same scaling, using the divisor given here, fills the Q and Two labels.
            volApplied = (vix / Math.Sqrt(4.010989010989011));
            lblQHigh.Text = Convert.ToInt32(nifty * (100 + volApplied) / 100).ToString();
            lblQLow.Text = Convert.ToInt32(nifty * (100 - volApplied) / 100).ToString();

            volApplied = (vix / Math.Sqrt(6.083333333333333));
            lblTwoHigh.Text = Convert.ToInt32(nifty * (100 + volApplied) / 100).ToString();
            lblTwoLow.Text = Convert.ToInt32(nifty * (100 - volApplied) / 100).ToString();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Both entries are checked before claculate parses them with double.Parse, and focus
            // returns to the first invalid field.
            if (!CommonFunc.ValidateDecimalValues(txtIndex.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter valid value for Index.", "OK");
                txtIndex.Focus();
                return;
            }
            if (!CommonFunc.ValidateDecimalValues(txtVix.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter valid value for VIX.", "OK");

                txtVix.Focus();
                return;
            }
            claculate();
        }

        void TapGestureReadmore_Tapped(System.Object sender, System.EventArgs e)
        {
            // This only reveals the extra section; nothing here hides it again.
            this.stkMore.IsVisible = true;
        }

    }
}
