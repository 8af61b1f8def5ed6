/*
 * Prices European call and put options and their Greeks with the Black-Scholes formula extended by
 * a continuous dividend yield. The page sets a default underlying price, then recalculates each
 * time it appears and whenever the calculate button is clicked. The click handler reads six text
 * fields in a fixed order and stops at the first one that fails validation. It converts
 * percentages to fractions and days to years, computes d1 and d2, and writes each result to its
 * label with three decimals. Two small helpers supply the exponential and the standard normal
 * cumulative distribution.
 */
using StockCal.controls;
using StockCal.Helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages.tools
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GreekCalc : ContentPage
    {
        public GreekCalc()
        {
            try
            {
                InitializeComponent();

                Title = "Options Calculator";
                txtUnderAmt.Text = "100";
            }
            catch (Exception)
            {
                // If building the page fails, the alert is raised on the current main page, and
                // the page's controls may remain null.
                Application.Current.MainPage.DisplayAlert("Error", "Unable to process your request, try again.", "OK");
            }

        }

        protected override void OnAppearing()
        {
            // This guards against a failed InitializeComponent. The handler ignores its sender and
            // arguments, so passing nulls refreshes the results from the current inputs.
            if (txtUnderAmt != null)
                btnCalculate_Clicked(null, null);
        }

        private void btnCalculate_Clicked(object sender, EventArgs e)
        {
            string txt = txtUnderAmt.Text.Trim();
            // Each input is checked before parsing. At the first invalid one, a message names that
            // input and nothing is recalculated, so the labels keep their previous values.
            if (!CommonFunc.ValidateDecimalValues(txt))
            {
                ctlInfo.ShowMessage("Enter 'Price of the underlying'.", false, "Info");
                return;
            }
            double UnderlyingPrice = double.Parse(txt);

            txt = txtRate.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(txt))
            {
                ctlInfo.ShowMessage("Enter Risk-free interest rate.", false, "Info");
                return;
            }
            double Rate = double.Parse(txt);
            // Percent inputs become fractions, so 5 becomes 0.05. Volatility and dividend below
            // are converted the same way.
            Rate /= 100;

            txt = txtStrickPrise.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(txt))
            {
                ctlInfo.ShowMessage("Enter Strike price", false, "Info");
                return;
            }
            double StrickPrise = double.Parse(txt);

            txt = txtDaysLeft.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(txt))
            {
                ctlInfo.ShowMessage("Enter time of expirations", false, "Info");
                return;
            }
            double DaysLeft = double.Parse(txt);
            // Days become years on a 365-day basis, so 30 days gives about 0.0822.
            DaysLeft /= 365;

            txt = txtVol.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(txt))
            {
                ctlInfo.ShowMessage("Enter Annual volatility", false, "Info");
                return;
            }
            double Volatility = double.Parse(txt);
            Volatility /= 100;

            txt = txtDividend.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(txt))
            {
                ctlInfo.ShowMessage("Enter Dividend yield.", false, "Info");
                return;
            }
            double Dividend = double.Parse(txt);
            Dividend /= 100;

            // d1 and d2 differ only in the sign of the half-variance term, so d2 equals d1 minus
            // volatility times the square root of time.
            double d1 = (Math.Log(UnderlyingPrice / StrickPrise) + (Rate - Dividend + Math.Pow(Volatility, 2) / 2) * DaysLeft) /
            (Volatility * Math.Sqrt(DaysLeft));

            double d2 = (Math.Log(UnderlyingPrice / StrickPrise) + (Rate - Dividend - Math.Pow(Volatility, 2) / 2) * DaysLeft) /
            (Volatility * Math.Sqrt(DaysLeft));

            // Both prices discount the underlying by the dividend yield and the strike by the
            // rate. The put uses the negated d values.
            double OptionPrice_Call = UnderlyingPrice * EXP(-1 * Dividend * DaysLeft) * NORMSDIST(d1) - StrickPrise * EXP(-1 * Rate * DaysLeft) * NORMSDIST(d2);
            double OptionPrice_Put = StrickPrise * EXP(-1 * Rate * DaysLeft) * NORMSDIST(-1 * d2) - UnderlyingPrice * EXP(-1 * Dividend * DaysLeft) * NORMSDIST(-1 * d1);

            lblOptionCall.Text = OptionPrice_Call.ToString("0.000");
            lblOptionput.Text = OptionPrice_Put.ToString("0.000");

            double Delta_Call = EXP(-1 * Dividend * DaysLeft) * NORMSDIST(d1);
            double Delta_Put = EXP(-1 * Dividend * DaysLeft) * (NORMSDIST(d1) - 1);

            lblDeltaCall.Text = Delta_Call.ToString("0.000");
            lblDeltaput.Text = Delta_Put.ToString("0.000");

            // The bracketed expression is the annual theta, and dividing by 365 reports decay per
            // calendar day. The leading term writes out the standard normal density at d1 inline.
            double Theta_Call = (-1 * ((UnderlyingPrice * (1 / Math.Sqrt(2 * Math.PI) * EXP(-1 * Math.Pow(d1, 2) / 2)) * Volatility * EXP(-1 * DaysLeft * Dividend)) / (2 * Math.Sqrt(DaysLeft))) + Dividend * UnderlyingPrice * Delta_Call - Rate * StrickPrise * EXP(-1 * Rate * DaysLeft) * NORMSDIST(d2)) / 365;
            double Theta_Put = (-1 * (UnderlyingPrice * (1 / Math.Sqrt(2 * Math.PI) * EXP(-1 * Math.Pow(d1, 2) / 2)) * Volatility * EXP(-1 * DaysLeft * Dividend)) / (2 * Math.Sqrt(DaysLeft)) - Dividend * UnderlyingPrice * NORMSDIST(-1 * d1) * EXP(-1 * DaysLeft * Dividend) + Rate * StrickPrise * EXP(-1 * Rate * DaysLeft) * NORMSDIST(-1 * d2)) / 365;

            lblThetaCall.Text = Theta_Call.ToString("0.000");
            lblThetaput.Text = Theta_Put.ToString("0.000");

            // In this model gamma and vega have the same formula for calls and puts, so the put
            // values are copies.
            double Gamma_Cal = (1 / Math.Sqrt(2 * Math.PI) * EXP(-1 * Math.Pow(d1, 2) / 2) * EXP(-1 * DaysLeft * Dividend)) / (UnderlyingPrice * Volatility * Math.Sqrt(DaysLeft));
            double Gamma_Put = Gamma_Cal;
            lblGammaCall.Text = Gamma_Cal.ToString("0.000");
            lblGammaput.Text = Gamma_Put.ToString("0.000");

            // Dividing by 100 gives the change per one percentage point of volatility. Rho below
            // is scaled the same way for the rate.
            double Vega_Call = (1 / Math.Sqrt(2 * Math.PI) * EXP(-1 * Math.Pow(d1, 2) / 2) * EXP(-1 * DaysLeft * Dividend) * UnderlyingPrice * Math.Sqrt(DaysLeft)) / 100;
            double Vega_Put = Vega_Call;
            lblVegaCall.Text = Vega_Call.ToString("0.000");
            lblVegaput.Text = Vega_Put.ToString("0.000");

            double Rho_Call = (StrickPrise * DaysLeft * EXP(-1 * Rate * DaysLeft) * NORMSDIST(d2)) / 100;
            double Rho_Put = (-1 * StrickPrise * DaysLeft * EXP(-1 * Rate * DaysLeft) * NORMSDIST(-1 * d2)) / 100;

            lblRhoCall.Text = Rho_Call.ToString("0.000");
            lblRhoput.Text = Rho_Put.ToString("0.000");

        }

        double EXP(double x)
        {
            return Math.Exp(x);
        }

        /// <summary>
        /// This is the cumulative standard normal distribution, with mean 0 and standard deviation
        /// 1, taken from MathNet.Numerics.
        /// </summary>
        double NORMSDIST(double x)
        {
            return MathNet.Numerics.Distributions.Normal.CDF(0, 1, x);
        }
    }
}
