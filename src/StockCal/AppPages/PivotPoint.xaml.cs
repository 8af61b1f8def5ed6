/*
 * Page that computes standard pivot levels from a day's high, low and close. The constructor maps
 * id 1 to 3 to a title and an index name, fills the three entries from the locally saved index
 * data for that name, and computes at once. The Calculate button recomputes after checking each
 * entry with CommonFunc.ValidateDecimalValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using StockCal.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PivotPoint : ContentPage
    {
        private string IndexName = "";

        public PivotPoint(int id)
        {
            InitializeComponent();
            // Any other id leaves IndexName empty, which ReadFile matches to no record unless one
            // has an empty index.
            switch (id)
            {
                case 1:
                    Title = "Nifty 50 Pivot Point";
                    IndexName = "NIFTY 50";
                    break;
                case 2:
                    Title = "Bank Nifty Pivot Point";
                    IndexName = "NIFTY BANK";
                    break;
                case 3:
                    Title = "Nifty Financial Service Pivot Point";
                    IndexName = "NIFTY FINANCIAL SERVICES";
                    break;
            }
            ReadFile();
            Calculate();
        }

        private void ReadFile()
        {
            try
            {
                // A missing file, unparsable JSON or no record with this name all throw in these
                // lines and end in the catch, leaving the entries as they were.
                var dataList = JsonConvert.DeserializeObject<List<AllIndexData>>(FileHelper.ReadNiftyIndexData());
                var index = dataList.Where(x => x.index == IndexName).FirstOrDefault();
                txtHigh.Text = index.high.ToString();
                txtLow.Text = index.low.ToString();
                txtClose.Text = index.last.ToString();
            }
            catch (Exception)
            {
                // Not awaited, since a constructor cannot await; construction goes on to Calculate
                // while the alert shows.
                Application.Current.MainPage.DisplayAlert("Info", "Index data is not available yet, enter High, Low and Close.", "OK");
            }
        }

        private void Calculate()
        {
            double high = double.Parse(txtHigh.Text.Trim());
            double low = double.Parse(txtLow.Text.Trim());
            double close = double.Parse(txtClose.Text.Trim());

            // Example: high 110, low 90 and close 100 give pivot 100, R1 110, S1 90, R2 120, S2
            // 80, R3 130 and S3 70, each shown with at most two decimals.
            double pivot = (high + low + close) / 3;
            lblPivot.Text = pivot.ToString("0.##");
            lblR1.Text = (2 * pivot - low).ToString("0.##");
            lblS1.Text = (2 * pivot - high).ToString("0.##");
            lblR2.Text = (pivot + (high - low)).ToString("0.##");
            lblS2.Text = (pivot - (high - low)).ToString("0.##");
            lblR3.Text = (high + 2 * (pivot - low)).ToString("0.##");
            lblS3.Text = (low - 2 * (high - pivot)).ToString("0.##");
        }

        /// <summary>
        /// Checks High, Low and Close in that order and stops at the first invalid one, focusing
        /// it, so Calculate's unchecked parses run only when all three pass.
        /// </summary>
        private async void btnCalculate_Clicked(object sender, EventArgs e)
        {
            if (!CommonFunc.ValidateDecimalValues(txtHigh.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter valid value for High.", "OK");
                txtHigh.Focus();
                return;
            }
            if (!CommonFunc.ValidateDecimalValues(txtLow.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter valid value for Low.", "OK");
                txtLow.Focus();
                return;
            }
            if (!CommonFunc.ValidateDecimalValues(txtClose.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter valid value for Close.", "OK");
                txtClose.Focus();
                return;
            }
            Calculate();
        }
    }
}
