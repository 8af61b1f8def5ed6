/*
 * Drives the index pages (option pain, option chain, the intraday pain trend, the constituent heat
 * map and pivot points) through PageTest on the local data server, and checks labels, chart
 * sources and tab behaviour against the values that server returns. Each test opens its pages with
 * Open so construction and the first data load run on the UI thread. Later steps work on the page
 * still open, and tabs are switched with Tap. The integer passed to a page picks the index: 2
 * gives the Bank Nifty titles, and 3 is read into variables named finNifty.
 */
using System.IO;
using System.Linq;
using StockCal.AppPages;
using StockCal.controls;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xunit;

namespace StockCal.Tests
{
    public class OptionChainTests : PageTest
    {
        [Fact]
        public void OptionPainShowsPainPointsPcrAndChartsPerExpiry()
        {
            // Opening runs the constructor and the load it starts, so the labels can be read
            // straight after Open returns.
            var page = Open(() => new NiftyPain(1));
            Assert.Equal("Nifty Option Interest", page.Title);
            // The three tab headers carry the first three expiry dates, nearest first.
            Assert.Equal(new[] { "16-Dec-2026", "23-Dec-2026", "30-Dec-2026" }, new[] { "lblTabHeader1", "lblTabHeader2", "lblTabHeader3" }.Select(n => Text(page, n)));
            Assert.Equal("24500", Text(page, "lblPainPoint"));
            Assert.Equal("1.08", Text(page, "lblPCR"));
            Assert.Equal(new[] { "24500", "24550", "24450", "24600" }, new[] { "lblpt1", "lblpt2", "lblpt3", "lblpt4" }.Select(n => Text(page, n)));
            var pain = Named<SplineSeries>(page, "chrt").ItemsSource.Cast<Model>().ToList();
            Assert.Equal(21, pain.Count);
            // The chart point with the lowest Target falls at strike 24500, the same value that
            // lblPainPoint and lblpt1 show.
            Assert.Equal(24500, pain.OrderBy(m => m.Target).First().Index);
            // Both area series are bound to one collection object, not just to equal data.
            Assert.Same(Named<SplineAreaSeries>(page, "chrtCall").ItemsSource, Named<SplineAreaSeries>(page, "chrtPut").ItemsSource);

            // Tapping the second expiry header reloads that expiry's data: the PCR changes from
            // 1.08 to 1.04 and the header turns red.
            Tap(page, "23-Dec-2026");
            Assert.Equal("1.04", Text(page, "lblPCR"));
            Assert.Equal(Color.Red, Named<Label>(page, "lblTabHeader2").TextColor);
            Tap(page, "Next pain >>");
            // The option table is only reachable through this link, so the test checks that it
            // becomes visible rather than what it holds.
            Assert.True(Named<ContentView>(page, "cntOPtionTable").IsVisible);

            // A second page is pushed on the same navigation stack, for another index with its own
            // pain point.
            var finNifty = Open(() => new NiftyPain(3));
            Assert.Equal("23800", Text(finNifty, "lblPainPoint"));
        }

        [Fact]
        public void OptionChainShowsOpenInterestChangeAndTable()
        {
            var page = Open(() => new OptionChain(2));
            Assert.Equal("Bank Nifty Option Pain", page.Title);
            Assert.Equal("30-Dec-2026", Text(page, "lblTabHeader1"));
            Assert.Equal("1.08", Text(page, "lblPCR"));
            var oi = Named<BarSeries>(page, "chrtCallSeries").ItemsSource.Cast<Model>().ToList();
            Assert.Equal(21, oi.Count);
            Assert.Equal(51000, oi.First().Index);
            var table = Named<ListView>(page, "lstResult");
            // The first realised list row is read through its labels: strike first, then the call
            // open interest formatted as the bound model's CallOI.
            var first = Descendants(table.LogicalChildren.First()).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Equal("51000", first[0]);
            Assert.Equal((oi.First().CallOI).ToString(), first[1]);

            Assert.True(Named<SfChart>(page, "chart1").IsVisible);
            // Setting IsToggled directly raises the toggle handler, which swaps the chart shown
            // from chart1 to chart2.
            Named<Switch>(page, "switchOI").IsToggled = true;
            Assert.False(Named<SfChart>(page, "chart1").IsVisible);
            Assert.True(Named<SfChart>(page, "chart2").IsVisible);

            // The expiry tapped here is a later date than the header shown first, so the test also
            // checks that every expiry tab loads its own PCR.
            Tap(page, "24-Feb-2027");
            Assert.Equal("1.03", Text(page, "lblPCR"));
        }

        [Fact]
        public void TodayPainTrendShowsLineExpiryAndAxisAndRefreshes()
        {
            // Unlike the other pages, TodayPain takes a bool here rather than an index number.
            var page = Open(() => new TodayPain(true));
            Assert.Equal("16 Dec 2026", Text(page, "lblExp"));
            var series = Named<BarSeries>(page, "chrtCallSeries");
            var points = series.ItemsSource.Cast<ModelPain>().ToList();
            Assert.Equal(26, points.Count);
            Assert.Equal("9:15 AM", points[0].Index);
            // The axis range is set by the page from the data, not left to the chart to scale.
            Assert.Equal(24050, Named<NumericalAxis>(page, "chartAxis").Minimum);
            Assert.Equal(24650, Named<NumericalAxis>(page, "chartAxis").Maximum);
            // The series is emptied first so that the count after refresh proves the refresh image
            // fetches the 26 points again.
            series.ItemsSource = null;
            Tap(page, "refresh.png");
            Assert.Equal(26, series.ItemsSource.Cast<ModelPain>().Count());
        }

        [Fact]
        public void HeatMapCountsMovesAndColoursEachConstituent()
        {
            // Up and down counts (5 + 7) add up to the 12 cards in the grid.
            var page = Open(() => new HeatMap(2));
            Assert.Equal("Bank Nifty Summary", page.Title);
            Assert.Equal("5", Text(page, "lblUp"));
            Assert.Equal("7", Text(page, "lblDown"));
            Assert.Equal("52049", Text(page, "lblnifty"));
            Assert.Equal(Color.Green, Named<Label>(page, "lblnifty").TextColor);
            // Every child of grdMain must be a card control, or the Cast fails.
            var cards = Named<Grid>(page, "grdMain").Children.Cast<ctlCardHeatMap>().ToList();
            Assert.Equal(12, cards.Count);
            Assert.Equal("INDUSINDBK", Text(cards[0], "lblSymbol"));
            // The first card gets a green background and the last a salmon red, built from the RGB
            // values shown.
            Assert.Equal(Color.FromRgba(34, 139, 34, 255), Named<StackLayout>(cards[0], "stkCard").BackgroundColor);
            Assert.Equal(Color.FromRgba(255, 111, 97, 255), Named<StackLayout>(cards[11], "stkCard").BackgroundColor);
            // The fifth card (index 4) is placed at column 1, row 1 of the grid.
            Assert.Equal((1, 1), (Grid.GetColumn(cards[4]), Grid.GetRow(cards[4])));
        }

        [Fact]
        public void PivotPointsFromTheSavedIndexAndFromTypedValues()
        {
            // With no typed values, High, Low and Close are filled from the saved index data and
            // the levels are worked out at once.
            var page = Open(() => new PivotPoint(1));
            Assert.Equal("24542.53", Named<Entry>(page, "txtHigh").Text);
            Assert.Equal(new[] { "24732.41", "24637.47", "24574.91", "24479.97", "24417.41", "24322.47", "24259.91" },
                new[] { "lblR3", "lblR2", "lblR1", "lblPivot", "lblS1", "lblS2", "lblS3" }.Select(n => Text(page, n)));

            // The typed values fit the classic floor pivot: P = (100 + 90 + 95) / 3 = 95, R1 = 2 ×
            // 95 − 90 = 100, S2 = 95 − (100 − 90) = 85.
            Type(page, "txtHigh", "100");
            Type(page, "txtLow", "90");
            Type(page, "txtClose", "95");
            Click(page, "Calculate");
            Assert.Equal("95", Text(page, "lblPivot"));
            Assert.Equal("100", Text(page, "lblR1"));
            Assert.Equal("85", Text(page, "lblS2"));

            // A non-numeric Low stops the calculation with an alert, which must be answered before
            // the next step.
            Type(page, "txtLow", "x");
            Click(page, "Calculate");
            Assert.Equal("Enter valid value for Low.", Alert().Message);
            Answer("OK");

            var finNifty = Open(() => new PivotPoint(3));
            Assert.Equal("23812.2", Text(finNifty, "lblPivot"));

            // An empty array in the saved index file means no index data, so a new page asks the
            // user to type the values.
            File.WriteAllText(Path.Combine(DataFolder, "NiftyIndexData.json"), "[]");
            Open(() => new PivotPoint(1));
            Assert.Equal("Index data is not available yet, enter High, Low and Close.", Alert().Message);
        }
    }
}
