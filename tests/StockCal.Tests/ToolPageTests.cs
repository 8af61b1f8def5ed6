/*
 * Checks the haircut table's sorting and search and the world-index page's tabs, each of which
 * loads its own widget HTML into the web view. Sorting is switched by tapping column headers,
 * search filters by script name, and each change replaces the list's ItemsSource.
 */
using System.Linq;
using StockCal.AppPages;
using StockCal.Helper;
using Xamarin.Forms;
using Xunit;

namespace StockCal.Tests
{
    public class ToolPageTests : PageTest
    {
        [Fact]
        public void HaircutListOrdersByScriptOrCutAndFilters()
        {
            var page = Open(() => new Haircut());
            var list = Named<ListView>(page, "lstResult");
            var rows = list.ItemsSource.Cast<HairCutObj>().ToList();
            Assert.True(rows.Count > 100);
            // The list opens sorted by script name, and the first realised row shows the first
            // item.
            Assert.Equal(rows.Select(r => r.script).OrderBy(s => s), rows.Select(r => r.script));
            Assert.Equal(rows[0].script, Descendants(list.LogicalChildren.First()).OfType<Label>().First().Text);

            // Tapping the header re-sorts by cut, ascending.
            Tap(page, "HairCut(%)");
            rows = list.ItemsSource.Cast<HairCutObj>().ToList();
            Assert.Equal(rows.Select(r => r.cut).OrderBy(c => c), rows.Select(r => r.cut));
            Assert.True(rows.First().cut < rows.Last().cut);

            // Lower-case "bank" matches upper-case script names, so the search ignores case.
            Type(page, "txtSearch", "bank");
            rows = list.ItemsSource.Cast<HairCutObj>().ToList();
            Assert.Contains(rows, r => r.script == "HDFCBANK");
            Assert.All(rows, r => Assert.Contains("BANK", r.script));

            // Sorting by script again keeps the search filter, so the first row is the first BANK
            // script.
            Tap(page, "Script");
            Assert.Equal("AUBANK", list.ItemsSource.Cast<HairCutObj>().First().script);
        }

        [Fact]
        public void WorldIndexLoadsEachTabsPage()
        {
            var page = Open(() => new WorldIndex());
            // Each tab sets a new HtmlWebViewSource, so the HTML is read again after every tap.
            string Html() => ((HtmlWebViewSource)Named<WebView>(page, "webview").Source).Html;
            Assert.Contains("NSE:NIFTY", Html());
            Tap(page, "Future");
            Assert.Contains("ES1!", Html());
            Tap(page, "Currency");
            Assert.Contains("USDINR", Html());
            Tap(page, "Indices");
            Assert.Contains("SPX", Html());
        }
    }
}
