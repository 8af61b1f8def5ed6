/*
 * Computes interest on a principal typed into the page and writes the results to labels, in one of
 * three modes chosen by the integer passed to the constructor: simple, compound, or one day of
 * interest at a daily rate. The constructor stores the mode, sets the title, chooses which grid
 * and fields are shown, seeds defaults for daily mode, and then runs the calculation once. The
 * click handler validates and parses the text fields, then dispatches on the stored mode to one of
 * three private routines.
 */
using StockCal.Helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages.tools
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InterestCalc : ContentPage
    {
        /// <summary>
        /// Mode selector: 1 is simple, 2 is compound and 3 is daily. For any other value no title
        /// or layout is set, and the calculation does nothing after validation.
        /// </summary>
        int ID;

        public InterestCalc(int id)
        {
            InitializeComponent();

            ID = id;

            if (ID == 1)
            {
                Title = "Simple Interest Calculator";

                grdSimple.IsVisible = true;
                grdComp.IsVisible = false;

                // The handler reads neither argument, so passing nulls fills the labels from the
                // current field values when the page opens.
                btnCalculate_Clicked(null, null);
            }
            if (ID == 2)
            {
                Title = "Compound Interest Calculator";

                grdSimple.IsVisible = false;
                grdComp.IsVisible = true;

                btnCalculate_Clicked(null, null);
            }
            if (ID == 3)
            {
                Title = "Daily Interest Calculator";

                grdSimple.IsVisible = true;
                grdComp.IsVisible = false;

                // Tenure is hidden in daily mode, and the handler skips validating and parsing it
                // when ID is 3.
                lblTenure.IsVisible = false;
                txtTenure.IsVisible = false;

                txtAmt.Text = "200000";
                txtRate.Text = "0.05";

                lblRate.Text = "Daily Interest rate (%)";

                btnCalculate_Clicked(null, null);
            }

        }

        void btnCalculate_Clicked(object sender, EventArgs e)
        {
            String Amt = txtAmt.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(Amt))
            {
                ctlInfo.ShowMessage("Enter principal amount.", false, "Info");
                // Each failed check returns before any label is written, so earlier results stay
                // on screen.
                return; 
            }
            String Rate = txtRate.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(Rate))
            {
                ctlInfo.ShowMessage("Enter interest rate.", false, "Info");
                return; 
            }
            String Tenure = txtTenure.Text.Trim();
            if ((ID != 3) && (!CommonFunc.ValidateIntValues(Tenure)))
            {
                ctlInfo.ShowMessage("Enter tenure(year)", false, "Info");
                return; 
            }
                double dAmt = double.Parse(Amt);
                double dRate = double.Parse(Rate);
            int dTenure = 0;
                if (ID != 3)
                {
                    dTenure = int.Parse(Tenure);
                }

                switch (ID)
                {
                    case 1:
                        SimpleInterest(dAmt, dTenure, dRate);
                        break;
                    case 2:
                        CompoundInterest(dAmt, dTenure, dRate);
                        break;
                    case 3:
                        SimpleInterestDaily(dAmt, dRate);
                        break;
                    default:
                        break;
                }
            }

        private void SimpleInterest(double amt,int tenure1,double rate1)
        {
            double Amount = amt;
            double tenure = tenure1;
            // The rate is entered as a percent. For 10000 over 2 years at 5%: 10000 + 10000*2*0.05
            // = 11000, and the total interest is 1000. The "0.##" format shows at most two
            // decimals.
            double rate = rate1 / 100;

            double ans = Amount + (Amount * tenure * rate);
            lblMaturity.Text = ans.ToString("0.##");
            lblTotal.Text = (ans - Amount).ToString("0.##");
        }
        private void SimpleInterestDaily(double amt,double rate1)
        {
            double Amount = amt;
            // Multiplying the rate by 365 and the tenure by 1/365 cancels out, so this yields one
            // day's interest, amt*rate1/100. With the defaults 200000 and 0.05 that gives 100, for
            // a maturity of 200100.
            double tenure = (double)1 / 365;
            double rate = rate1 * 365 / 100;

            double ans = Amount + (Amount * tenure * rate);
            lblMaturity.Text = ans.ToString("0.##");
            lblTotal.Text = (ans - Amount).ToString("0.##");
        }
        private  void CompoundInterest(double amt,int tenure1,double rate1)
        {
            // Any exception is swallowed, so labels after the failing step keep their old text.
            try
            {
                double Amount = amt;
                double tenure = tenure1;
                double rate = rate1 / 100;

                // Annual compounding: 10000 at 5% for 2 years gives 10000*1.05^2 = 11025.
                double ans = Amount * System.Math.Pow(1 + rate, tenure);
                lblCompMaturity.Text = ans.ToString("0.##"); //Yearly

                // Each frequency n (2, 4, 12, 52) applies rate/n over n*tenure periods.
                ans = Amount * System.Math.Pow(1 + (rate / 2), 2 * tenure);
                lblHalfMaturity.Text = ans.ToString("0.##");
                

                ans = Amount * System.Math.Pow(1 + (rate / 4), 4 * tenure);
                lblQtyMaturity.Text = ans.ToString("0.##");

                ans = Amount * System.Math.Pow(1 + (rate / 12), 12 * tenure);
                lblMonthMaturity.Text = ans.ToString("0.##");

                ans = Amount * System.Math.Pow(1 + (rate / 52), 52 * tenure);
                lblWeekMaturity.Text = ans.ToString("0.##");
            }
            catch (Exception)
            {
            }
        }
    }
}
