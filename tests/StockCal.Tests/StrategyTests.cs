/*
 * Tests the strategy builder, the leg payoff functions, saving strategies to file, the
 * best-strategy menu and the saved-strategies list. Legs are ctlRow controls stacked in
 * stkDataRow, and each leg is filled through its strike and premium entries. Calculation is
 * started by tapping image buttons found by their file name. Saved strategies are read back by
 * deserialising the JSON that FileHelper reads, to check what a save wrote. Validation paths are
 * checked through the alert each one raises, and every alert is answered before the next step so
 * that PageTest.Alert still finds exactly one pending dialog.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using StockCal.AppPages;
using StockCal.controls;
using StockCal.Data;
using StockCal.Helper;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xunit;

namespace StockCal.Tests
{
    public class StrategyTests : PageTest
    {
        /// <summary>
        /// Legs are read afresh each time, because adding or deleting a leg rebuilds the stack's
        /// children.
        /// </summary>
        static List<ctlRow> Legs(Element page) => Named<StackLayout>(page, "stkDataRow").Children.Cast<ctlRow>().ToList();

        void FillLeg(ctlRow leg, string strike, string premium)
        {
            Type(leg, "txtTP", strike);
            Type(leg, "txtPP", premium);
        }

        /// <summary>
        /// Reads the saved-strategy JSON back from disk, so asserts see what was actually written,
        /// not the page's state.
        /// </summary>
        List<SavedData> Saved() => JsonConvert.DeserializeObject<List<SavedData>>(FileHelper.ReadData());

        [Fact]
        public void StrategyBuilderCalculatesTableGraphAndProfitAtClose()
        {
            // Index data is written before the page opens, so the builder can take its current
            // price from NIFTY 50.
            File.WriteAllText(Path.Combine(DataFolder, "NiftyIndexData.json"), "[{\"index\":\"NIFTY 50\",\"last\":24512.35},{\"index\":\"INDIA VIX\",\"last\":14.2}]");
            var page = Open(() => new StrategyBuilder(null));
            // 24512.35 shows as 24512, and the expected close defaults to 300 more (24812).
            Assert.Equal("24512", Named<Entry>(page, "txtIN").Text);
            Assert.Equal("24812", Named<Entry>(page, "txtCC").Text);
            Assert.Equal("1-Buy Put", Text(Legs(page)[0], "lblHd"));

            // With the lot of 75, the Buy Put leg at strike 24500 for 100 premium loses 100 × 75 =
            // 7500 at any close above 24500.
            FillLeg(Legs(page)[0], "24500", "100");
            // The add button offers leg types in an action sheet. The chosen one becomes leg 2,
            // numbered in its header.
            Tap(page, "addsg.png");
            Assert.Contains("Sell Future", Alert().Buttons);
            Answer("Sell Call");
            Assert.Equal("2-Sell Call", Text(Legs(page)[1], "lblHd"));
            FillLeg(Legs(page)[1], "24800", "80");

            Tap(page, "calc.png");
            // At the 24812 close, the put loses 100 × 75 = 7500 and the call keeps (80 − 12) × 75
            // = 5100, so the total is −2400 and is labelled Loss.
            Assert.Equal("Loss : -2400", Text(page, "lblTotalProfit"));
            Assert.Equal("24500", Named<Entry>(page, "txtMidPoint").Text);
            var table = Descendants(Named<StackLayout>(page, "stkResultList")).OfType<Grid>().Single();
            string Cell(int row, int column) => table.Children.OfType<Label>().Single(l => Grid.GetRow(l) == row && Grid.GetColumn(l) == column).Text;
            Assert.Equal(new[] { "Closing", "Buy Put", "Sell Call", "Profit" }, Enumerable.Range(0, 4).Select(c => Cell(0, c)));
            // Rows step 100 in closing price, from 23500 in row 1 up to the midpoint 24500 in row
            // 11.
            Assert.Equal("23500", Cell(1, 0));
            Assert.Equal("24500", Cell(11, 0));
            // At 24500 the put loses 7500 and the call keeps its 80 × 75 = 6000, so the profit
            // column shows −1500.
            Assert.Equal("-1500", Cell(11, 3));
            // At 23500 the put is worth (1000 − 100) × 75 = 67500.
            Assert.Equal("67500", Cell(1, 1));

            var chart = Descendants(Named<ctlPayGraph>(page, "ctlPayout")).OfType<SfChart>().Single();
            Assert.Equal(new[] { "1-Buy Put", "2-Sell Call", "Profit" }, chart.Series.Select(s => s.Label));
            // The graph is built with one series per leg plus a Profit series, but stays hidden
            // until the chart image is tapped; then the table is hidden in its place.
            Assert.False(Named<ctlPayGraph>(page, "ctlPayout").IsVisible);
            Tap(page, "upchart.png");
            Assert.True(Named<ctlPayGraph>(page, "ctlPayout").IsVisible);
            Assert.False(Named<StackLayout>(page, "stkResultList").IsVisible);

            // Deleting the first leg renumbers the remaining one as leg 1.
            Tap(Legs(page)[0], "delete.png");
            Assert.Equal("1-Sell Call", Text(Legs(page).Single(), "lblHd"));
        }

        [Fact]
        public void PayoffOfEachLegAtClosing()
        {
            // The arguments run closing, strike, premium, lot. Buy Call at 24400 loses the premium
            // 40 × 25 = 1000, and at 24600 earns (100 − 40) × 25 = 1500.
            Assert.Equal(-1000, CommonFunc.BuyCallValue(24400, 24500, 40, 25).Value);
            Assert.Equal(1500, CommonFunc.BuyCallValue(24600, 24500, 40, 25).Value);
            // Each sold leg mirrors its bought leg: the same figures with the sign flipped.
            Assert.Equal(-1500, CommonFunc.SellCallValue(24600, 24500, 40, 25).Value);
            Assert.Equal(1000, CommonFunc.SellCallValue(24400, 24500, 40, 25).Value);
            Assert.Equal(1500, CommonFunc.BuyPutValue(24400, 24500, 40, 25).Value);
            Assert.Equal(-1000, CommonFunc.BuyPutValue(24600, 24500, 40, 25).Value);
            Assert.Equal(-1500, CommonFunc.SellPutValue(24400, 24500, 40, 25).Value);
            Assert.Equal(1000, CommonFunc.SellPutValue(24600, 24500, 40, 25).Value);
            // Futures have no premium, so the payoff is the move times the lot: 100 × 25 = 2500.
            Assert.Equal(2500, CommonFunc.BuyFutureValue(24600, 24500, 25).Value);
            Assert.Equal(-2500, CommonFunc.SellFutureValue(24600, 24500, 25).Value);
        }

        [Fact]
        public void StrategyBuilderRejectsInvalidInput()
        {
            var page = Open(() => new StrategyBuilder(null));
            // A non-numeric lot size is caught before the index price is checked.
            Type(Legs(page)[0], "txtLS", "abc");
            Tap(page, "calc.png");
            Assert.Equal(" Enter valid value", Alert().Message);
            Answer("OK");
            Type(Legs(page)[0], "txtLS", "75");
            // Empty and non-numeric index prices raise the same message.
            Type(page, "txtIN", "");
            Tap(page, "calc.png");
            Assert.Equal("Enter Current Index/Share price.", Alert().Message);
            Answer("OK");
            Type(page, "txtIN", "abc");
            Tap(page, "calc.png");
            Assert.Equal("Enter Current Index/Share price.", Alert().Message);
            Answer("OK");
            Type(page, "txtIN", "9100");
            // A zero closing price is rejected with its own message. A non-numeric one is not, as
            // the next step shows.
            Type(page, "txtCC", "0");
            Tap(page, "calc.png");
            Assert.Equal("Expected closing price should be greater than 0.", Alert().Message);
            Answer("OK");
            // Refresh with a bad closing price still draws one result table, and only the empty
            // strike raises an alert.
            Type(page, "txtCC", "xyz");
            Tap(page, "refresh.png");
            Assert.Single(Descendants(Named<StackLayout>(page, "stkResultList")).OfType<Grid>());
            Type(Legs(page)[0], "txtTP", "");
            Tap(page, "refresh.png");
            Assert.Equal(" Enter valid value", Alert().Message);
            Answer("OK");

            // The lot-size entry keeps its previous text when a decimal is typed, whether it has a
            // leading digit or not.
            Type(Legs(page)[0], "txtLS", "7.5");
            Assert.Equal("75", Named<Entry>(Legs(page)[0], "txtLS").Text);
            Type(Legs(page)[0], "txtLS", ".5");
            Assert.Equal("75", Named<Entry>(Legs(page)[0], "txtLS").Text);

            // Ten Buy Future legs plus the starting leg make eleven, and the next add attempt is
            // refused.
            for (int i = 0; i < 10; i++)
            {
                Tap(page, "addsg.png");
                Answer("Buy Future");
            }
            Tap(page, "addsg.png");
            Assert.Equal("You can not add more options", Alert().Message);
            Answer("OK");
            Assert.Equal(11, Legs(page).Count);
            // Future legs hide the premium entry.
            Assert.False(Named<Entry>(Legs(page)[10], "txtPP").IsVisible);
        }

        [Fact]
        public void StrategyBuilderSavesAndSavesAs()
        {
            var page = Open(() => new StrategyBuilder(null));
            FillLeg(Legs(page)[0], "9000", "50");
            // The first save opens the name dialog, which refuses an empty name.
            Tap(page, "save.png");
            var dialog = Named<ctlSaveDialog>(page, "popupSaveView");
            Assert.True(dialog.IsVisible);
            Click(dialog, "Save");
            Assert.Equal("Enter file name.", Alert().Message);
            Answer("OK");
            Type(dialog, "txtFileName", "Hedge");
            Click(dialog, "Save");
            Assert.Equal("Strategy saved.", Alert().Message);
            Answer("OK");
            Assert.False(dialog.IsVisible);

            // Save As asks for a new name and writes a second entry, keeping "Hedge" unchanged.
            Tap(page, "saveas.png");
            Type(dialog, "txtFileName", "Hedge 2");
            Click(dialog, "Save");
            Answer("OK");
            // After Save As, plain Save writes to "Hedge 2" without opening the dialog, so only
            // the confirmation alert is answered.
            Type(Legs(page)[0], "txtPP", "60");
            Tap(page, "save.png");
            Assert.False(dialog.IsVisible);
            Answer("OK");

            var saved = Saved();
            Assert.Equal(new[] { "Hedge", "Hedge 2" }, saved.Select(s => s.FileName));
            // The first entry keeps premium 50 while the second holds the edited 60, which shows
            // that Save replaced "Hedge 2" in place.
            Assert.Equal(50, saved[0].Options.Single().premium);
            Assert.Equal(60, saved[1].Options.Single().premium);
            Assert.Equal(OptionType.BuyPut, saved[1].Options.Single().OptionTypes);
            // The current value is saved even though this test wrote no index file.
            Assert.Equal("24512", saved[1].CurrentValue);
        }

        [Fact]
        public void BestStrategyListsEachTabAndOpensTheStrategyComputed()
        {
            // The Bullish list is shown first; the Neutral and Bearish tabs replace the
            // ItemsSource of the same list.
            var page = Open(() => new MainPage());
            var list = Named<ListView>(page, "listSubMenu");
            Assert.Equal(new[] { "Long Call", "Bull Call Spread", "Bull Put Spread" }, list.ItemsSource.Cast<SubMenuEntity>().Select(s => s.Text));
            Tap(page, "Neutral");
            Assert.Equal("Short Straddle", list.ItemsSource.Cast<SubMenuEntity>().First().Text);
            Tap(page, "Bearish");
            Assert.Equal("Long Put", Descendants(list.LogicalChildren.First()).OfType<Label>().First().Text);
            // Row 1 of the Bearish list is Bear Put Spread; tapping it pushes a DataPage for that
            // strategy.
            OnUi(() => list.NotifyRowTapped(1));

            var data = Assert.IsType<DataPage>(Navigation.CurrentPage);
            Assert.Equal("Bear Put Spread", data.Title);
            Assert.Contains("Bear Put Spread", Text(data, "lblSummary"));
            var calculator = Descendants(data).OfType<ctlTopStrategy>().Single();
            Assert.Equal("24200", Named<Entry>(calculator, "txtCC").Text);
            Assert.Equal(2, Legs(calculator).Count);
            // The embedded calculator builds its two legs and works out the profit as soon as the
            // page opens.
            Assert.Equal("Profit : 15750", Text(calculator, "lblTotalProfit"));
            Tap(data, "Calculator");
            Assert.True(Named<ContentView>(data, "ctnTab2").IsVisible);
            // Invalid closing prices stop both calculate and refresh with an alert and leave the
            // earlier result showing.
            Type(calculator, "txtCC", "abc");
            Tap(calculator, "calc.png");
            Assert.Equal("Enter expected closing price.", Alert().Message);
            Answer("OK");
            Tap(calculator, "refresh.png");
            Assert.Equal("Enter expected closing price.", Alert().Message);
            Answer("OK");
            Assert.Equal("Profit : 15750", Text(calculator, "lblTotalProfit"));
            Type(calculator, "txtCC", "24200");
            // With midpoint 500 and tick 100, the first table row's closing price is 100.
            Type(calculator, "txtMidPoint", "500");
            Type(calculator, "txtTick", "100");
            Tap(calculator, "refresh.png");
            var table = Descendants(Named<StackLayout>(calculator, "stkResultList")).OfType<Grid>().Single();
            Assert.Equal("100", table.Children.OfType<Label>().Single(l => Grid.GetRow(l) == 1 && Grid.GetColumn(l) == 0).Text);
            Type(calculator, "txtIN", "abc");
            Tap(calculator, "calc.png");
            Assert.Equal("Enter Current Index/Share price.", Alert().Message);
            Answer("OK");
        }

        [Fact]
        public void SavedStrategiesListEditAndDelete()
        {
            var page = Open(() => new MyFiles());
            Assert.True(Named<Label>(page, "lblMessage").IsVisible);

            // The two saved entries share one leg list; only the first is opened and checked.
            var legs = new List<OptionInput> { new OptionInput { LotSize = 25, premium = 120, StrikePrice = 52000, OptionTypes = OptionType.SellCall } };
            FileHelper.SaveData(JsonConvert.SerializeObject(new[]
            {
                new SavedData { FileName = "Bank call", CurrentValue = "52000", ClosingValue = "51500", MidValue = "52000", TickValue = "200", Options = legs },
                new SavedData { FileName = "Other", CurrentValue = "24000", ClosingValue = "24100", MidValue = "0", TickValue = "100", Options = legs }
            }));
            // A new page is opened so that the list is read again from the file just written.
            page = Open(() => new MyFiles());
            var list = Named<ListView>(page, "lstResult");
            Assert.False(Named<Label>(page, "lblMessage").IsVisible);
            Assert.Equal(2, list.LogicalChildren.Count());

            Tap(list.LogicalChildren.First(), "open.png");
            var builder = Assert.IsType<StrategyBuilder>(Navigation.CurrentPage);
            Assert.Equal("52000", Named<Entry>(builder, "txtIN").Text);
            Assert.Equal("200", Named<Entry>(builder, "txtTick").Text);
            Assert.Equal("1-Sell Call", Text(Legs(builder).Single(), "lblHd"));
            Assert.Equal("25", Named<Entry>(Legs(builder)[0], "txtLS").Text);
            OnUi(() => Navigation.PopAsync());

            // Deleting asks for confirmation first; after Yes, both the file and the list are down
            // to the other entry.
            Tap(Named<ListView>(page, "lstResult").LogicalChildren.Last(), "delete.png");
            Assert.True(Named<ActionConfirmation>(page, "ctnDelete").IsVisible);
            Click(page, "Yes");
            Assert.Equal("Bank call", Saved().Single().FileName);
            Assert.Single(Named<ListView>(page, "lstResult").LogicalChildren);
        }
    }
}
