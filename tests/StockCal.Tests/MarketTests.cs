/*
 * Checks the market-data pages against the JSON files the local test server returns for each
 * route. The dates, values, chart series and table rows expected here are those files' contents.
 * It also points App.ServiceUrl at an unserved path and at another port, and lowers
 * Connectivity.NetworkAccess, to reach each page's no-data and no-internet alerts. Helpers read
 * ListView rows as the label texts of each cell and compare row shading with today's date.
 */
using System;
using System.Collections;
using System.Linq;
using StockCal.AppPages;
using StockCal.Helper;
using StockCal.WebService;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace StockCal.Tests
{
    public class MarketTests : PageTest
    {
        /// <summary>
        /// Counts a non-generic IEnumerable, the type of the chart series' ItemsSource.
        /// </summary>
        static int Count(IEnumerable items) => items.Cast<object>().Count();

        /// <summary>
        /// Returns the text of every Label in one row's cell in tree order, so a whole row can be
        /// compared as one array.
        /// </summary>
        static string[] RowTexts(ListView list, int row) =>
            Descendants(list.LogicalChildren.ElementAt(row)).OfType<Label>().Select(l => l.Text).ToArray();

        [Fact]
        public void FiiDiiShowsTheLatestFlowsTrendAndTable()
        {
            var page = Open(() => new FIIDII());
            // The header shows the latest day. The chart runs oldest first, starting 26-Nov, and
            // the table also puts the latest day last, with the full month name.
            Assert.Equal("09-Dec-2026", Text(page, "lblDate"));
            Assert.Equal("DII **", Text(page, "lblCatDII"));
            Assert.Equal("11809.99", Text(page, "lblDIIBuy"));
            Assert.Equal("-5316.98", Text(page, "lblDIINet"));
            Assert.Equal("FII/FPI *", Text(page, "lblCatFII"));
            Assert.Equal("603.05", Text(page, "lblFIINet"));
            Assert.Equal(10, Count(Named<ColumnSeries>(page, "chrtDII").ItemsSource));
            var firstPoint = Named<ColumnSeries>(page, "chrtFII").ItemsSource.Cast<FiiDiiLineEntity>().First();
            Assert.Equal("26-Nov-2026", firstPoint.ActionDate);

            var table = Named<ListView>(page, "lstResult");
            Assert.Equal(10, table.LogicalChildren.Count());
            Assert.Equal(new[] { "09-December-2026", "-5316.98", "603.05" }, RowTexts(table, 9));
            Tap(page, "table.png");
            Assert.True(Named<ContentView>(page, "cntOPtionTable").IsVisible);
            Tap(page, "close.png");
            Assert.False(Named<ContentView>(page, "cntOPtionTable").IsVisible);
            // Once loading ends, the progress overlay must be hidden again.
            Assert.False(Named<StockCal.controls.PopupProgressBarCtl>(page, "overlay").IsVisible);
        }

        [Fact]
        public void MarketPagesSayWhenThereIsNoDataOrNoNetwork()
        {
            // The server routes only /api/... paths, so the missing/ prefix turns every request
            // into a 404. The port-1 address is not the test server at all. Both cases end in the
            // same alert.
            App.ServiceUrl = Server.Url + "missing/";
            Open(() => new FIIDII());
            Assert.Equal("Data not available.", Alert().Message);
            Answer("OK");
            Open(() => new IndexTrend(1));
            Assert.Equal("Data not available.", Alert().Message);
            Answer("OK");
            App.ServiceUrl = "http://localhost:1/";
            Open(() => new HolidayList());
            Assert.Equal("Data not available.", Alert().Message);
            Answer("OK");

            // ConstrainedInternet counts as offline for each of these six pages. Their alert
            // button reads Ok, and Answer must press that exact text.
            Connectivity.NetworkAccess = NetworkAccess.ConstrainedInternet;
            foreach (var create in new Func<Page>[] { () => new FIIDII(), () => new FIIIndexTrend(1), () => new IndexContracts(), () => new IndexTrend(1), () => new HolidayList(), () => new Result() })
            {
                Open(create);
                Assert.Equal("Please connect to internet.", Alert().Message);
                Answer("Ok");
            }
        }

        [Fact]
        public void FiiPositionShowsIndexAndStockTabsWithChartsAndTables()
        {
            var page = Open(() => new FIIIndexTrend(1));
            Assert.True(Named<StackLayout>(page, "stkTab1").IsVisible);
            Assert.False(Named<StackLayout>(page, "stkTab2").IsVisible);
            var futures = Named<ColumnSeries>(page, "chrtFII").ItemsSource.Cast<FiiDiiLineEntity>().ToList();
            Assert.Equal(10, futures.Count);
            // The futures series holds the net value, long minus short: 106449 − 321143 = −214694.
            // Unlike the FII/DII table, these tables put the latest day in row 0.
            Assert.Equal(106449 - 321143, futures.Last().NetValue);
            Assert.Equal(1273941, Named<LineSeries>(page, "chrtFIIOptionLong").ItemsSource.Cast<FiiDiiLineEntity>().Last().NetValue);
            Assert.Equal(new[] { "09-Dec-2026", "106449", "321143", "-214694" }, RowTexts(Named<ListView>(page, "lstResult"), 0));
            Assert.Equal(new[] { "09-Dec-2026", "1273941", "817211", "456730" }, RowTexts(Named<ListView>(page, "lstResult2"), 0));
            Assert.Equal(new[] { "09-Dec-2026", "2302306", "1671362", "630944" }, RowTexts(Named<ListView>(page, "lstStockResult"), 0));
            Assert.Equal(new[] { "09-Dec-2026", "246687", "146403", "100284" }, RowTexts(Named<ListView>(page, "lstStockResult2"), 0));

            // table.png swaps the chart for its table, and tapping the indicator image returns to
            // the chart.
            Tap(page, "table.png");
            Assert.False(Named<StackLayout>(page, "stkChart1").IsVisible);
            Assert.True(Named<StackLayout>(page, "stkChart1Data").IsVisible);
            Assert.Equal("stocknutralcolor.png", Named<Image>(page, "imgInd").Source.ToString());
            Tap(page, "stocknutralcolor.png");
            Assert.True(Named<StackLayout>(page, "stkChart1").IsVisible);

            Tap(page, "Stock");
            Assert.True(Named<StackLayout>(page, "stkTab2").IsVisible);
            Assert.Equal(10, Count(Named<ColumnSeries>(page, "chrtFIIStock").ItemsSource));
            Tap(page, "table.png");
            Assert.True(Named<StackLayout>(page, "stkStockChart1Data").IsVisible);

            // Mode 2 opens directly on the stock tab.
            var stockPage = Open(() => new FIIIndexTrend(2));
            Assert.True(Named<StackLayout>(stockPage, "stkTab2").IsVisible);
            Assert.False(Named<StackLayout>(stockPage, "stkTab1").IsVisible);
        }

        [Fact]
        public void ParticipantOpenInterestShowsTheLatestDayTrendAndTable()
        {
            var page = Open(() => new IndexContracts());
            Assert.Equal("Participant Open Interest", page.Title);
            var labels = Descendants(page).OfType<Label>().Select(l => l.Text).ToList();
            // The date is the label right after the Date caption. The four labels after Net Long
            // are the DII row, whose net is 69820 − 119925 = −50105.
            Assert.Equal("09-Dec-2026", labels[labels.IndexOf("Date") + 1]);
            Assert.Equal(new[] { "DII", "69820", "119925", "-50105" }, labels.Skip(labels.IndexOf("Net Long") + 1).Take(4));
            Assert.Contains("Pro", labels);
            var charts = Descendants(page).OfType<SfChart>().Single().Series;
            Assert.Equal(4, charts.Count);
            Assert.All(charts, s => Assert.Equal(10, Count(s.ItemsSource)));

            var table = Descendants(page).OfType<ListView>().Single();
            Assert.Equal(10, table.LogicalChildren.Count());
            // Rows run latest first. The FII net of −214694 matches the FII position page and,
            // being negative, is drawn red.
            Assert.Equal(new[] { "09-Dec", "-50105", "-214694", "280611", "-15812" }, RowTexts(table, 0));
            var fii = Descendants(table.LogicalChildren.First()).OfType<Label>().ElementAt(2);
            Assert.Equal(Color.Red, fii.TextColor);
            // The table sits in a popup; walking up the parents to the first ContentView finds
            // that popup without needing its name.
            Element popup = table;
            while (!(popup is ContentView)) popup = popup.Parent;
            Assert.False(((ContentView)popup).IsVisible);
            Tap(page, "table.png");
            Assert.True(((ContentView)popup).IsVisible);
            Tap(page, "close.png");
            Assert.False(((ContentView)popup).IsVisible);
        }

        [Fact]
        public void VixTrendShowsLineAndTable()
        {
            var page = Open(() => new IndexTrend(1));
            var line = Named<LineSeries>(page, "chrtVix").ItemsSource.Cast<FiiDiiLineEntity>().ToList();
            // The series covers 20 days and ends on 09-Dec at 15. Its last table row holds 24512,
            // the same index value the VIX calculator starts with.
            Assert.Equal(20, line.Count);
            Assert.Equal("09-Dec-2026", line.Last().ActionDate);
            Assert.Equal(15, line.Last().NetValue);
            var table = Named<ListView>(page, "lstResult");
            Assert.Equal(20, table.LogicalChildren.Count());
            Assert.Contains("24512", RowTexts(table, 19));
        }

        static void AssertShadedByDate(ListView list, Func<object, DateTime> date)
        {
            foreach (var cell in list.LogicalChildren)
            {
                var day = date(cell.BindingContext);
                // Each row's frame shade is checked against today's date at run time, so the test
                // holds on any day: past rows are grey, today pink and future rows blue.
                var expected = day < DateTime.Today ? "#F0F0F0" : day > DateTime.Today ? "#99CCFF" : "#FFCCFF";
                Assert.Equal(Color.FromHex(expected), Descendants(cell).OfType<Frame>().Single().BackgroundColor);
            }
        }

        [Fact]
        public void HolidaysShowWeekdayAndPastTodayFutureShades()
        {
            var page = Open(() => new HolidayList());
            var list = Named<ListView>(page, "lstResult");
            // The list has 15 holidays; the first row gives the date, weekday and name.
            Assert.Equal(15, list.LogicalChildren.Count());
            Assert.Equal(new[] { "26 Jan 2026", "Monday", "Republic Day" }, RowTexts(list, 0));
            AssertShadedByDate(list, item => ((HoildayEntity)item).HoildayDate);
        }

        [Fact]
        public void ResultsCalendarListsSymbolsByDate()
        {
            var page = Open(() => new Result());
            var list = Named<ListView>(page, "lstResult");
            // The list has 24 results; each row gives the symbol, date and company name.
            Assert.Equal(24, list.LogicalChildren.Count());
            Assert.Equal(new[] { "WIPRO", "01 Dec 2026", "Wipro Limited" }, RowTexts(list, 0));
            AssertShadedByDate(list, item => ((ResultEntity)item).ResultDate);
        }
    }
}
