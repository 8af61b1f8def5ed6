/*
 * Drives the calculator pages through PageTest helpers: it opens each page, types into its fields,
 * clicks Calculate and compares the result labels as formatted text. Missing or non-numeric input
 * is expected to show the ctlInfo popup, or, on the VIX page, an alert that must be answered
 * before the test goes on. The VIX page also depends on the saved index file in DataFolder.
 */
using System.IO;
using StockCal.AppPages;
using StockCal.AppPages.tools;
using StockCal.controls;
using Xamarin.Forms;
using Xunit;

namespace StockCal.Tests
{
    public class CalculatorTests : PageTest
    {
        [Fact]
        public void SipCalculatorComputesEachDepositFrequency()
        {
            // The figures shown on opening come from the page's default inputs, before any
            // Calculate is clicked.
            var page = Open(() => new SipCaculator());
            Assert.Equal("25290.86", Text(page, "lblMaturity"));
            Assert.Equal("24000", Text(page, "lblTotal"));

            // The frequency buttons form one group, so checking quarterly unchecks monthly. For
            // the same inputs the deposit total drops from 24000 to 8000.
            Named<RadioButton>(page, "rdoQuatery").IsChecked = true;
            Assert.False(Named<RadioButton>(page, "rdoMonthly").IsChecked);
            Click(page, "Calculate");
            Assert.Equal("8463.37", Text(page, "lblMaturity"));
            Assert.Equal("8000", Text(page, "lblTotal"));

            Named<RadioButton>(page, "rdoHalfYearly").IsChecked = true;
            Click(page, "Calculate");
            Assert.Equal("4256.33", Text(page, "lblMaturity"));

            Named<RadioButton>(page, "rdoYearly").IsChecked = true;
            Click(page, "Calculate");
            Assert.Equal("2152.5", Text(page, "lblMaturity"));
            Assert.False(Named<RadioButton>(page, "rdoHalfYearly").IsChecked);
        }

        [Fact]
        public void SipCalculatorAsksForAnEmptyField()
        {
            var page = Open(() => new SipCaculator());
            // A value of one space counts as empty and gets the same message as a missing rate.
            Type(page, "txtRate", " ");
            Click(page, "Calculate");
            var info = Named<PopupMessageCtl>(page, "ctlInfo");
            Assert.True(info.IsVisible);
            Assert.Equal("Enter interest rate.", Text(info, "lblMessage"));
            Assert.Equal("Info", Text(info, "lblHeader"));
            Type(page, "txtRate", "5");
            Type(page, "txtTenure", "abc");
            Click(page, "Calculate");
            Assert.Equal("Enter tenure(months)", Text(info, "lblMessage"));
            // A trailing minus sign is rejected just as letters are, even after the rate has been
            // changed.
            Type(page, "txtTenure", "24-");
            Type(page, "txtRate", "6");
            Click(page, "Calculate");
            Assert.Equal("Enter tenure(months)", Text(info, "lblMessage"));
        }

        [Fact]
        public void SimpleInterest()
        {
            // Mode 1 gives the simple-interest page. The opening 1140 fits 1000 at 7% for 2 years,
            // and the new inputs give 5000 × 7% × 3 = 1050 of interest, so 6050 at maturity.
            var page = Open(() => new InterestCalc(1));
            Assert.Equal("Simple Interest Calculator", page.Title);
            Assert.Equal("1140", Text(page, "lblMaturity"));
            Type(page, "txtAmt", "5000");
            Type(page, "txtTenure", "3");
            Click(page, "Calculate");
            Assert.Equal("6050", Text(page, "lblMaturity"));
            Assert.Equal("1050", Text(page, "lblTotal"));
            // Tenure must be whole years: 1.5 is rejected and the previous result stays on screen.
            Type(page, "txtTenure", "1.5");
            Click(page, "Calculate");
            Assert.Equal("Enter tenure(year)", Text(Named<PopupMessageCtl>(page, "ctlInfo"), "lblMessage"));
            Assert.Equal("6050", Text(page, "lblMaturity"));
        }

        [Fact]
        public void CompoundInterestForEachMaturity()
        {
            // Mode 2 shows the compound grid, and each label compounds the same default input. For
            // example, 1000 × 1.07 squared = 1144.9 yearly, and 1000 × 1.035 to the 4th = 1147.52
            // half-yearly.
            var page = Open(() => new InterestCalc(2));
            Assert.True(Named<Grid>(page, "grdComp").IsVisible);
            Assert.False(Named<Grid>(page, "grdSimple").IsVisible);
            Assert.Equal("1144.9", Text(page, "lblCompMaturity"));
            Assert.Equal("1147.52", Text(page, "lblHalfMaturity"));
            Assert.Equal("1148.88", Text(page, "lblQtyMaturity"));
            Assert.Equal("1149.81", Text(page, "lblMonthMaturity"));
            Assert.Equal("1150.17", Text(page, "lblWeekMaturity"));
        }

        [Fact]
        public void DailyInterestNeedsNoTenure()
        {
            // Mode 3 hides the tenure box, so no tenure is asked for. An empty principal still
            // gets its message.
            var page = Open(() => new InterestCalc(3));
            Assert.False(Named<Entry>(page, "txtTenure").IsVisible);
            Assert.Equal("200100", Text(page, "lblMaturity"));
            Assert.Equal("100", Text(page, "lblTotal"));
            Type(page, "txtAmt", "");
            Click(page, "Calculate");
            Assert.Equal("Enter principal amount.", Text(Named<PopupMessageCtl>(page, "ctlInfo"), "lblMessage"));
        }

        [Fact]
        public void GreekCalculatorPricesOnAppearingAndOnCalculate()
        {
            var page = Open(() => new GreekCalc());
            Assert.Equal("2.086", Text(page, "lblOptionCall"));
            Assert.Equal("3.710", Text(page, "lblOptionput"));
            Assert.Equal(Text(page, "lblGammaCall"), Text(page, "lblGammaput"));
            // Setting the dividend to 0 changes the call price, so the default dividend is not
            // zero. The Greeks after that are checked only by sign and leading digits.
            Type(page, "txtDividend", "0");
            Click(page, "Calculate");
            Assert.NotEqual("2.086", Text(page, "lblOptionCall"));
            Assert.StartsWith("0.5", Text(page, "lblDeltaCall"));
            Assert.StartsWith("-0.4", Text(page, "lblDeltaput"));
            Assert.StartsWith("-", Text(page, "lblThetaCall"));
            Assert.StartsWith("-", Text(page, "lblRhoput"));
            Type(page, "txtDividend", "25");
            Type(page, "txtDaysLeft", "365");
            Click(page, "Calculate");
            Assert.Equal("0.169", Text(page, "lblRhoCall"));
            Assert.Equal("-0.782", Text(page, "lblRhoput"));
            // With spot equal to strike and no dividend, the call-put gap of 48770.575 equals
            // 1000000 × (1 − e^−0.05). That is what put-call parity gives when rate times years is
            // 0.05, over the 365 days typed above.
            Type(page, "txtUnderAmt", "1000000");
            Type(page, "txtStrickPrise", "1000000");
            Type(page, "txtDividend", "0");
            Click(page, "Calculate");
            Assert.Equal("123359.989", Text(page, "lblOptionCall"));
            Assert.Equal("74589.414", Text(page, "lblOptionput"));
        }

        [Fact]
        public void GreekCalculatorAsksForAnEmptyField()
        {
            var page = Open(() => new GreekCalc());
            Type(page, "txtVol", "");
            Click(page, "Calculate");
            Assert.Equal("Enter Annual volatility", Text(Named<PopupMessageCtl>(page, "ctlInfo"), "lblMessage"));
            // The volatility box is still empty here, yet the message names the underlying price,
            // so the underlying is checked before volatility.
            Type(page, "txtUnderAmt", "abc");
            Click(page, "Calculate");
            Assert.Equal("Enter 'Price of the underlying'.", Text(Named<PopupMessageCtl>(page, "ctlInfo"), "lblMessage"));
        }

        [Fact]
        public void VixRangesFromNiftyAndVix()
        {
            // The page opens with index 24512 and VIX 14. The annual range is the index ± VIX
            // percent: 24512 × 1.14 ≈ 27944 and 24512 × 0.86 ≈ 21080. The monthly range uses
            // 14/√12 ≈ 4.04%, giving 25503 and 23521.
            var page = Open(() => new vix());
            Assert.Equal("24512", Named<Entry>(page, "txtIndex").Text);
            Assert.Equal("14", Named<Entry>(page, "txtVix").Text);
            Assert.Equal("27944", Text(page, "lblAnnualHigh"));
            Assert.Equal("21080", Text(page, "lblAnnualLow"));
            Assert.Equal("25503", Text(page, "lblMonthlyHigh"));
            Assert.Equal("23521", Text(page, "lblMonthlyLow"));
            // With 20000 and 10 the annual range is ±2000. The daily high of 20105 is about 0.52%
            // up, which is 10% divided by roughly 19.
            Type(page, "txtIndex", "20000");
            Type(page, "txtVix", "10");
            Click(page, "Calculate");
            Assert.Equal("22000", Text(page, "lblAnnualHigh"));
            Assert.Equal("18000", Text(page, "lblAnnualLow"));
            Assert.Equal("20105", Text(page, "lblDailyHigh"));
        }

        [Fact]
        public void VixRejectsANonNumber()
        {
            var page = Open(() => new vix());
            // A non-number raises an alert rather than the popup, and once it is answered the
            // earlier ranges are still on screen.
            Type(page, "txtVix", "abc");
            Click(page, "Calculate");
            Assert.Equal("Enter valid value for VIX.", Alert().Message);
            Answer("OK");
            Assert.Equal("27944", Text(page, "lblAnnualHigh"));

            // An empty array in the saved index file makes a newly opened page alert that index
            // data is missing, which ties the page's starting values to that file.
            File.WriteAllText(Path.Combine(DataFolder, "NiftyIndexData.json"), "[]");
            Open(() => new vix());
            Assert.Equal("Index data is not available yet, enter Current Price and VIX.", Alert().Message);
        }
    }
}
