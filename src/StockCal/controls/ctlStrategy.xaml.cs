/*
 * Lets the user build an options and futures strategy as a vertical stack of ctlRow controls in
 * stkDataRow, one per leg, and shows what it would earn. Legs are added from an action sheet,
 * removed when a row raises OnDelete, and renumbered after each change. Calculate checks the legs
 * and the two price fields, then builds a payoff table over a range of closing prices and sums all
 * legs at the expected closing price into a profit or loss label. Refresh rebuilds only the table.
 * Every result is read from the current rows at the time of the call, so nothing is cached between
 * runs.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlStrategy : ContentView
    {
        /// <summary>
        /// Rows of the payoff table, one per closing price. PopulateList replaces it with a new
        /// list on every run.
        /// </summary>
        List<Data.OptionStrategyDataList> lst = new System.Collections.Generic.List<Data.OptionStrategyDataList>();
        public ctlStrategy()
        {
            InitializeComponent();
            // The control starts with one Buy Put leg already in place.
            AddRow("Buy Put");
        }

        async void BtnAdd_Clicked(System.Object sender, System.EventArgs e)
        {
            // The check is strictly greater than 10, so adding is still allowed at 10 rows, and
            // the stack can reach 11 rows, counting the starting one.
            if (stkDataRow.Children.Count > 10)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "You can not add more options", "OK");
                return;
            }
            string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Select Your Options", "OK",
                null, "Buy Put", "Sell Put", "Buy Call", "Sell Call", "Buy Future", "Sell Future");
            // "OK" is the cancel button's text, and null comes back when the sheet is dismissed,
            // so both mean nothing was picked.
            if (action == "OK" || action == null)
            {
                return;
            }
            AddRow(action);
        }

        void AddRow(string action)
        {
            var ctl = new controls.ctlRow();
            // The case strings must match the action sheet labels exactly. Any other string adds a
            // row that populateData never filled.
            switch (action)
            {
                case "Buy Put":
                    ctl.populateData(Data.OptionType.BuyPut, true);
                    break;
                case "Sell Put":
                    ctl.populateData(Data.OptionType.SellPut, true);
                    break;
                case "Buy Call":
                    ctl.populateData(Data.OptionType.BuyCall, true);
                    break;
                case "Sell Call":
                    ctl.populateData(Data.OptionType.SellCall, true);
                    break;
                case "Buy Future":
                    ctl.populateData(Data.OptionType.BuyFuture, true);
                    break;
                case "Sell Future":
                    ctl.populateData(Data.OptionType.SellFuture, true);
                    break;
            }
            // The handler is wired before the row is shown, so every row can be removed through
            // Ctl_OnDelete.
            ctl.OnDelete += Ctl_OnDelete;
            stkDataRow.Children.Add(ctl);
            UpdateIndex();
        }

        void Ctl_OnDelete(System.Object sender, System.EventArgs e)
        {
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                // A row is matched by comparing its GetID() with the sender's string form, so the
                // sender's ToString must give the same ID.
                if (stkDataRow.Children[i] is controls.ctlRow && (stkDataRow.Children[i] as controls.ctlRow).GetID() == sender.ToString())
                {
                    stkDataRow.Children.Remove(stkDataRow.Children[i]);
                }
            }
            // Renumbers the rows after removal so their labels stay a 1-based sequence by
            // position.
            UpdateIndex();
        }

        void UpdateIndex()
        {
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                (stkDataRow.Children[i] as controls.ctlRow).UpdateIndex(i + 1);
            }
        }

        async void BtnCalc_Clicked(System.Object sender, System.EventArgs e)
        {
            // Checks run in order: at least one leg, every leg valid, then the current price, then
            // the expected closing price. The first failure shows an alert, focuses the field
            // where there is one, and stops.
            if (stkDataRow.Children.Count == 0)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "Add options(call or put)", "OK");
                return;
            }

            foreach (var ctl in stkDataRow.Children)
            {
                if (!(ctl as controls.ctlRow).isValid())
                {

                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", " Enter valid value", "OK");
                    return;
                }
            }

            if (!Helper.CommonFunc.ValidateDecimalValues(txtIN.Text.Trim()))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "Enter Current Index/Share price.", "OK");
                txtIN.Focus();
                return;
            }
            if (decimal.Parse(txtIN.Text.Trim()) <= 0)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "Current Index/Share price should be greater than 0.", "OK");
                txtIN.Focus();
                return;
            }
            string CC = txtCC.Text.Trim();
            if (!Helper.CommonFunc.ValidateDecimalValues(CC))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "Enter expected closing price.", "OK");
                txtCC.Focus();
                return;
            }
            // Both checks run before the parse in ValueAtClosing, which depends on this text being
            // a positive decimal.
            if (decimal.Parse(CC) <= 0)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "Expected closing price should be greater than 0.", "OK");
                txtCC.Focus();
                return;
            }


            // The table comes first, then the single closing-price total. The two are independent
            // and read the same rows.
            PopulateList();
            ValueAtClosing();
        }
        void PopulateList()
        {
            // These are the fallbacks used when the fields are blank or cannot be parsed: MidPoint
            // starts at 0 and Tick at 50.
            decimal MidPoint = 0, Tick = 50;
            string MidPointStr = txtMidPoint.Text.Trim();
            string TickStr = txtTick.Text.Trim();

            try
            {
                MidPoint = Decimal.Parse(MidPointStr);
            }
            catch { }
            // A midpoint that is missing, cannot be parsed, or is not positive is replaced by the
            // first leg's strike price.
            if (MidPoint <= 0)
                MidPoint = (stkDataRow.Children[0] as controls.ctlRow).getData().StrikePrice;
            try
            {
                Tick = Decimal.Parse(TickStr);
            }
            catch { }
            if (Tick <= 0)
                Tick = 50;

            // Writes back the values actually used, so the user sees any fallback that was
            // applied.
            txtMidPoint.Text = MidPoint.ToString();
            txtTick.Text = Tick.ToString();


            // The prices step down from MidPoint at most 10 ticks and keep only values above zero,
            // then step up 10 ticks. With MidPoint 100 and Tick 50, the only value below is 50,
            // giving 50, 100, 150 … 600, which is 12 rows.
            lst = new System.Collections.Generic.List<Data.OptionStrategyDataList>();
            // Counting i downward makes the lower prices come out in ascending order, ending just
            // below MidPoint.
            for (int i = 10; i > 0; i--)
            {
                if (MidPoint - (Tick * i) > 0)
                    lst.Add(new Data.OptionStrategyDataList() { ClosingValue = MidPoint - (Tick * i) });
            }
            lst.Add(new Data.OptionStrategyDataList() { ClosingValue = MidPoint });
            for (int i = 1; i <= 10; i++)
            {
                lst.Add(new Data.OptionStrategyDataList() { ClosingValue = MidPoint + (Tick * i) });
            }


            // nRow starts at 1 because row 0 of the grid holds the headers.
            int nRow = 1, nCol = 0;
            decimal nTotal = 0;
            stkResultList.Children.Clear();

            controls.ctlResultGrid ctl = new controls.ctlResultGrid();
            // The grid has one extra row for the header. Its columns are the closing price, one
            // per leg, and the profit total.
            ctl.CreateGrid(lst.Count + 1, stkDataRow.Children.Count + 2);
            stkResultList.Children.Add(ctl);

            ctl.AddHeader(0, "Closing");
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                controls.ctlRow row = stkDataRow.Children[i] as controls.ctlRow;
                ctl.AddHeader(i + 1, row.getData().Header);
            }
            ctl.AddHeader(stkDataRow.Children.Count + 1, "Profit");

            Data.OptionInput head = null;
            decimal ret;
            // For each closing price, column 0 gets the price, columns 1..n get each leg's value,
            // and the last column gets their sum. nTotal is reset for each row.
            foreach (var aa in lst)
            {
                nCol = 1;
                nTotal = 0;
                ctl.AddData(nRow, 0, aa.ClosingValue);

                for (int i = 0; i < stkDataRow.Children.Count; nCol++, i++)
                {
                    head = (stkDataRow.Children[i] as controls.ctlRow).getData();
                    // Futures legs take no premium. Option legs pass strike, premium and lot size
                    // to the matching helper.
                    switch (head.OptionTypes)
                    {
                        case Data.OptionType.BuyCall:
                            ret = Helper.CommonFunc.BuyCallValue(aa.ClosingValue, head.StrikePrice, head.premium, head.LotSize).Value;
                            nTotal += ret;
                            ctl.AddData(nRow, nCol, ret);
                            break;
                        case Data.OptionType.BuyPut:
                            ret = Helper.CommonFunc.BuyPutValue(aa.ClosingValue, head.StrikePrice, head.premium, head.LotSize).Value;
                            nTotal += ret;
                            ctl.AddData(nRow, nCol, ret);
                            break;
                        case Data.OptionType.SellCall:
                            ret = Helper.CommonFunc.SellCallValue(aa.ClosingValue, head.StrikePrice, head.premium, head.LotSize).Value;
                            nTotal += ret;
                            ctl.AddData(nRow, nCol, ret);
                            break;
                        case Data.OptionType.SellPut:
                            ret = Helper.CommonFunc.SellPutValue(aa.ClosingValue, head.StrikePrice, head.premium, head.LotSize).Value;
                            nTotal += ret;
                            ctl.AddData(nRow, nCol, ret);
                            break;
                        case Data.OptionType.BuyFuture:
                            ret = Helper.CommonFunc.BuyFutureValue(aa.ClosingValue, head.StrikePrice, head.LotSize).Value;
                            nTotal += ret;
                            ctl.AddData(nRow, nCol, ret);
                            break;
                        case Data.OptionType.SellFuture:
                            ret = Helper.CommonFunc.SellFutureValue(aa.ClosingValue, head.StrikePrice, head.LotSize).Value;
                            nTotal += ret;
                            ctl.AddData(nRow, nCol, ret);
                            break;
                    }
                }

                // After the inner loop, nCol has moved one past the last leg, which is the Profit
                // column at index Count + 1.
                ctl.AddData(nRow, nCol, nTotal);
                nRow++;
            }
        }

        void ValueAtClosing()
        {
            // Applies the same per-leg formulas as the table, at the single expected closing
            // price, and adds them up.
            decimal CC = decimal.Parse(txtCC.Text.Trim());
            decimal row = 0;
            decimal ret = 0;

            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                Data.OptionInput head = (stkDataRow.Children[i] as controls.ctlRow).getData();
                switch (head.OptionTypes)
                {
                    case Data.OptionType.BuyCall:
                        row = Helper.CommonFunc.BuyCallValue(CC, head.StrikePrice, head.premium, head.LotSize).Value;
                        ret = ret + row;
                        break;
                    case Data.OptionType.BuyPut:
                        row = Helper.CommonFunc.BuyPutValue(CC, head.StrikePrice, head.premium, head.LotSize).Value;
                        ret = ret + row;
                        break;
                    case Data.OptionType.SellCall:
                        row = Helper.CommonFunc.SellCallValue(CC, head.StrikePrice, head.premium, head.LotSize).Value;
                        ret = ret + row;
                        break;
                    case Data.OptionType.SellPut:
                        row = Helper.CommonFunc.SellPutValue(CC, head.StrikePrice, head.premium, head.LotSize).Value;
                        ret = ret + row;
                        break;
                    case Data.OptionType.BuyFuture:
                        row = Helper.CommonFunc.BuyFutureValue(CC, head.StrikePrice, head.LotSize).Value;
                        ret = ret + row;
                        break;
                    case Data.OptionType.SellFuture:
                        row = Helper.CommonFunc.SellFutureValue(CC, head.StrikePrice, head.LotSize).Value;
                        ret = ret + row;
                        break;
                }
            }
            // A total of exactly zero is shown as a profit. A loss keeps its minus sign, for
            // example "Loss : -250".
            if (ret >= 0)
            {
                lblTotalProfit.Text = string.Format("Profit : {0}", ret);
                lblTotalProfit.TextColor = Xamarin.Forms.Color.DarkGreen;
            }
            else
            {
                lblTotalProfit.Text = string.Format("Loss : {0}", ret);
                lblTotalProfit.TextColor = Xamarin.Forms.Color.Red;
            }
        }

        /// <summary>
        /// Rebuilds only the payoff table, for example after the midpoint or tick is edited. It
        /// checks only the legs. Price fields are not validated, and the profit label is left as it
        /// is.
        /// </summary>
        async void TapGestureRefresh_Tapped(System.Object sender, System.EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", "Add options(call or put)", "OK");
                return;
            }
            foreach (var ctl in stkDataRow.Children)
            {
                if (!(ctl as controls.ctlRow).isValid())
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Info", " Enter valid value", "OK");
                    return;
                }
            }
            // Blank or invalid midpoint and tick fields are handled inside PopulateList through
            // its fallbacks.
            PopulateList();
        }


    }
}
