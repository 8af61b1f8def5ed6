/*
 * Handles one button press: it reads six entry fields (underlying, strike, days left, volatility,
 * rate and dividend yield), checks them one by one, and stops at the first bad field after showing
 * a popup on that control. When every field passes, the values go to BlackScholeCalculate, which
 * fills the call and put labels with option prices and Greeks to five decimal places. Nothing is
 * kept between clicks, so each press reads and checks every field again.
 */
using StockCal.libraries;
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
            // InitializeComponent builds the controls declared in XAML that the click handler
            // reads and writes, so it has to run before any handler can use them.
            InitializeComponent();
        }
        private void btnCalculate_Clicked(object sender, EventArgs e)
        {
            // The underlying text is only kept as a string here, and it is checked after the
            // strike. Each calculation call below converts it again with ToDecimal.
            string underPrise = txtUnderAmt.Text;
            if (!InputErrorCheck.IsIntegerType(this.txtStrickPrise, outputType.PopUpOnControl))
                return;
            // underprise holds the value of txtStrickPrise, not the underlying. Convert.ToInt32
            // runs only after the integer check has passed, so it gets digits it can parse.
            int underprise = Convert.ToInt32(txtStrickPrise.Text);
            if (!underPrise.IsIntegerType(outputType.PopUpOnControl))
                return;
            if (!txtDaysLeft.Text.IsIntegerType(outputType.PopUpOnControl))
                return;
            int maturity = txtDaysLeft.Text.ToInt();
            // Volatility, rate and dividend share one pattern: build a ControlError that names the
            // control and quotes the bad text, show it with PopupMessage, then return so that no
            // result label changes.
            if (!txtVol.Text.IsNumericWithMax20Precision())
            {
                ControlError errorinfo = new ControlError();
                errorinfo.ctlName = txtVol;
                errorinfo.controlErrorMsg = "\"" + txtVol.Text + "\" is not a valid annual volatility.\n Please input a number and the whole part can not longer than 25 digits.";
                txtVol.PopupMessage(errorinfo);
                return;
            }
            double vol = Convert.ToDouble(txtVol.Text);
            if (!txtRate.Text.IsNumericWithMax20Precision())
            {
                ControlError errorinfo = new ControlError();
                errorinfo.ctlName = txtRate;
                errorinfo.controlErrorMsg = "\"" + txtRate.Text + "\" is not a valid risk free interest rate.\nPlease input a number and the whole part can not longer than 25 digits.";
                txtRate.PopupMessage(errorinfo);
                return;
            }
            double rateDbl = Convert.ToDouble(txtRate.Text);
            if (!txtDividend.Text.IsNumericWithMax20Precision())
            {
                ControlError errorinfo = new ControlError();
                errorinfo.ctlName = txtDividend;
                errorinfo.controlErrorMsg = "\"" + txtDividend.Text + "\" is not a valid dividend yield.\n Please input a number and the whole part can not longer than 25 digits.";
                txtDividend.PopupMessage(errorinfo);
                return;
            }
            double div = Convert.ToDouble(txtDividend.Text);

            // Every calculation gets the same six arguments in the same order: underlying, strike,
            // days left as an int, volatility, rate and dividend. The Greeks that differ between
            // call and put also take an OptionCallPut as a seventh argument.
            lblOptionCall.Text = BlackScholeCalculate.CallBlackScholes(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div).ToString("# ##0.00000");
            lblOptionput.Text = BlackScholeCalculate.PutBlackScholes(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div).ToString("# ##0.00000");

            lblDeltaCall.Text = BlackScholeCalculate.CalcDelta(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div, OptionCallPut.Call).ToString("# ##0.00000");
            lblDeltaput.Text = BlackScholeCalculate.CalcDelta(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div, OptionCallPut.Put).ToString("# ##0.00000");

            lblThetaCall.Text = BlackScholeCalculate.CalcTheta(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div, OptionCallPut.Call).ToString("# ##0.00000");
            lblThetaput.Text = BlackScholeCalculate.CalcTheta(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div, OptionCallPut.Put).ToString("# ##0.00000");

            // Gamma and vega take no call/put flag, so the call and put labels get the same value
            // from identical calls.
            lblGammaCall.Text = BlackScholeCalculate.CalcGamma(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div).ToString("# ##0.00000");
            lblGammaput.Text = BlackScholeCalculate.CalcGamma(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div).ToString("# ##0.00000");

            lblVegaCall.Text = BlackScholeCalculate.CalcVega(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div).ToString("# ##0.00000");
            lblVegaput.Text = BlackScholeCalculate.CalcVega(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div).ToString("# ##0.00000");

            lblRhoCall.Text = BlackScholeCalculate.CalcRho(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div, OptionCallPut.Call).ToString("# ##0.00000");
            lblRhoput.Text = BlackScholeCalculate.CalcRho(underPrise.ToDecimal(), underprise.ToDecimal(), maturity, vol, rateDbl, div, OptionCallPut.Put).ToString("# ##0.00000");
        }
    }
}
