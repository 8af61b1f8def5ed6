/*
 * Computes the maturity value of a systematic investment plan and the total invested, from an
 * installment amount, an annual rate, a tenure in months and a frequency radio button. The inputs
 * are checked in order, and the first invalid one shows a message and leaves both result labels
 * unchanged.
 */
using StockCal.Helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages.tools
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SipCaculator : ContentPage
    {
        public SipCaculator()
        {
            InitializeComponent();
            Title = "SIP Calculator";
            // The handler reads neither argument, so passing nulls works, and the page shows
            // results from the fields' starting text.
            btnCalculate_Clicked(null, null);
        }

        void btnCalculate_Clicked(object sender, EventArgs e)
        {
            string principal = txtAmt.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(principal))
            {
                ctlInfo.ShowMessage("Enter principal amount.", false, "Info");
                return;
            }
            string rate = txtRate.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(rate))
            {
                ctlInfo.ShowMessage("Enter interest rate.", false, "Info");
                return;
            }
            string tenure = txtTenure.Text.Trim();            
            if (!CommonFunc.ValidateDecimalValues(tenure))
            {
                ctlInfo.ShowMessage("Enter tenure(months)", false, "Info");
                return;
            }
            double pAmt = double.Parse(principal);
            double rateOfReturn = double.Parse(rate);
            double tenureMonths = double.Parse(tenure);
            double freqTime = 0;
            double tenureTimes = 0;
            double totalAmt = 0;
            int typ = 0;
            // If no frequency is checked, the chain falls through to yearly (3).
            if (rdoMonthly.IsChecked == true)
            {
                typ = 0;
            }
            else if (rdoQuatery.IsChecked == true)
            {
                typ = 1;
            }
            else if (rdoHalfYearly.IsChecked == true)
            {
                typ = 2;
            }
            else
            {
                typ = 3;
            }
            // Each case turns the annual rate into a per-period rate and months into an
            // installment count, which can be fractional (10 months quarterly gives 3.33).
            switch (typ)
            {
                case 0:
                    freqTime = (rateOfReturn / 100.00) / 12.00;
                    tenureTimes = tenureMonths;
                    totalAmt = pAmt * tenureMonths * 1.00;
                    break;
                case 1:
                    freqTime = (rateOfReturn / 100.00) / 4.00;
                    tenureTimes = tenureMonths / 3.0; //for quarter
                    totalAmt = pAmt * tenureMonths / 3.00;
                    break;
                case 2:
                    freqTime = (rateOfReturn / 100.00) / 2.00;
                    tenureTimes = tenureMonths / 6.0; //for half yearly
                    totalAmt = pAmt * tenureMonths / 6.00;
                    break;
                case 3:
                    freqTime = (rateOfReturn / 100.00);
                    tenureTimes = tenureMonths / 12.0;  //for year
                    totalAmt = pAmt * tenureMonths / 12.00;
                    break;
                default:
                    break;
            }            
            // This is the future value of an annuity due: 1000 monthly at 12% for 12 months gives
            // i = 0.01, (1.01^12 − 1)/0.01 ≈ 12.6825, and × 1.01 × 1000 ≈ 12809.33.
            double r = pAmt * ((Math.Pow((1 + freqTime), tenureTimes) - 1) / freqTime) * (1 + freqTime);                       
            // "0.##" shows at most two decimals and drops trailing zeros.
            lblMaturity.Text = r.ToString("0.##");
            lblTotal.Text = totalAmt.ToString("0.##");
        }
    }
}
