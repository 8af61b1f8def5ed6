/*
 * Builds an options strategy from editable rows and prices it against a ladder of possible closing
 * prices. The page starts from a saved strategy or, with none given, from the latest index quote
 * and a default Buy Put row. Each row is a ctlRow in stkDataRow, and its getData supplies the
 * strike, premium, lot size and type that the CommonFunc payoff methods take. Calculating rebuilds
 * a result grid and a payout graph from the same per-row values, and also totals the profit at the
 * one expected closing price. Saving copies the price fields and rows into SavedDataObject, which
 * is kept for later saves.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using StockCal.controls;
using StockCal.Helper;
using StockCal.Data;
using Newtonsoft.Json;
using System.Linq;

namespace StockCal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StrategyBuilder : ContentPage
    {

        /// <summary>
        /// Closing-price ladder that PopulateList rebuilds on every run; each entry gives one
        /// result-grid row and one point on every graph series.
        /// </summary>
        List<OptionStrategyDataList> lst = new List<OptionStrategyDataList>();
        /// <summary>
        /// Graph series: one per strategy row in display order, then a final "Profit" series at
        /// index stkDataRow.Children.Count.
        /// </summary>
        List<DataList> lstGraphList = new List<DataList>();
        String fileName = "";
        /// <summary>
        /// Object handed to the save popup; the constructor always leaves it non-null, and it keeps
        /// any FileName set by popupSaveView_SaveButtonEvent across later saves.
        /// </summary>
        SavedData SavedDataObject;
        /// <summary>
        /// Starts false, so the table is the view shown first; changeIcon reads it to pick the
        /// view.
        /// </summary>
        bool isGraphVisibale;
        public StrategyBuilder(SavedData saveObj)
        {
            InitializeComponent();
            SavedDataObject = saveObj;


            // A saved strategy restores the four price fields and rebuilds one row per saved
            // option in stored order; with none, the page starts fresh.
            if (SavedDataObject != null)
            {
                txtIN.Text = SavedDataObject.CurrentValue;
                txtCC.Text = SavedDataObject.ClosingValue;
                txtMidPoint.Text = SavedDataObject.MidValue;
                txtTick.Text = SavedDataObject.TickValue;
                foreach (OptionInput a in SavedDataObject.Options)
                {
                    ctlRow ctl = new ctlRow();
                    // The trailing true matches the flag AddRow passes for new rows, so restored
                    // rows are set up the same way as added ones.
                    ctl.populateData(a.LotSize.ToString(), a.premium.ToString(), a.StrikePrice.ToString(), a.OptionTypes, true);
                    ctl.OnDelete += Ctl_OnDelete;
                    stkDataRow.Children.Add(ctl);
                }
                // Numbers the restored rows 1..n, as AddRow does after each single add.
                UpdateIndex();
            }
            else
            {
                // Fills the price fields from the latest quote before the default row is added; on
                // any failure the fields keep their XAML values.
                ReadFile();
                SavedDataObject = new SavedData();
                AddRow("Buy Put");
            }
        }

        void LoadSaveData()
        {
            
        }
        /// <summary>
        /// Reads stored index data as JSON, takes the "NIFTY 50" entry and fills the current price
        /// with its last value cast to int, then the closing price with that value plus 300.
        /// Example: last 18123.6 becomes 18123 and the closing field becomes 18423. Any exception,
        /// including a missing entry, is swallowed and leaves the fields unchanged.
        /// </summary>
        void ReadFile()
        {
            try
            {
                var x = JsonConvert.DeserializeObject<List<AllIndexData>>(FileHelper.ReadNiftyIndexData());
                int i = (int)x.Where(d => d.index == "NIFTY 50").FirstOrDefault().last;
                txtIN.Text = i.ToString();
                txtCC.Text = (i + 300).ToString();
            }
            catch (Exception ex)
            {
            }

        }
        async void BtnAdd_Clicked(object sender, EventArgs e)
        {
            // Adding is refused once the stack holds more than ten children.
            if (stkDataRow.Children.Count > 10)
            {
                await App.Current.MainPage.DisplayAlert("Info", "You can not add more options", "OK");
                return;
            }
            var action = await App.Current.MainPage.DisplayActionSheet("Select Your Options", "OK", null, "Buy Put", "Sell Put", "Buy Call", "Sell Call", "Buy Future", "Sell Future");
            // The action sheet's cancel button is also labelled "OK", so that result, or a
            // dismissed sheet returning null, adds nothing.
            if (action == "OK" || action == null) return;
            AddRow(action);
        }
        /// <summary>
        /// Creates a row preset to the chosen type, wires its delete event and renumbers all rows.
        /// A label outside the six listed leaves the row with no type set yet still adds it.
        /// </summary>
        void AddRow(string action)
        {
            ctlRow ctl = new ctlRow();
            switch (action)
            {
                case "Buy Put":
                    ctl.populateData(OptionType.BuyPut, true);
                    break;
                case "Sell Put":
                    ctl.populateData(OptionType.SellPut, true);
                    break;
                case "Buy Call":
                    ctl.populateData(OptionType.BuyCall, true);
                    break;
                case "Sell Call":
                    ctl.populateData(OptionType.SellCall, true);
                    break;
                case "Buy Future":
                    ctl.populateData(OptionType.BuyFuture, true);
                    break;
                case "Sell Future":
                    ctl.populateData(OptionType.SellFuture, true);
                    break;

            }

            ctl.OnDelete += Ctl_OnDelete;
            stkDataRow.Children.Add(ctl);
            UpdateIndex();
        }

        /// <summary>
        /// Removes the row whose GetID equals the sender's string form, so the row raising OnDelete
        /// must pass something whose ToString is its id. Renumbering afterwards keeps the shown
        /// indexes contiguous.
        /// </summary>
        void Ctl_OnDelete(object sender, EventArgs e)
        {
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                var cc = stkDataRow.Children[i] as ctlRow;
                if (cc != null)
                {
                    if (cc.GetID() == sender.ToString())
                    {
                        stkDataRow.Children.Remove(stkDataRow.Children[i]);
                    }
                }
            }
            UpdateIndex();
        }
        /// <summary>
        /// Gives each row its 1-based position; every child of stkDataRow is assumed to be a
        /// ctlRow.
        /// </summary>
        void UpdateIndex()
        {
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                var cc = stkDataRow.Children[i] as ctlRow;
                cc.UpdateIndex(i + 1);
            }

        }


        /// <summary>
        /// Copies the trimmed price fields and each row's data, in display order, into
        /// SavedDataObject, then lets the popup store it.
        /// </summary>
        async void BtnSave_Clicked(object sender, EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await App.Current.MainPage.DisplayAlert("Info", "Add one options first.", "OK");
                return;
            }
            SavedDataObject.CurrentValue = txtIN.Text.Trim();
            SavedDataObject.ClosingValue = txtCC.Text.Trim();
            SavedDataObject.MidValue = txtMidPoint.Text.Trim();
            SavedDataObject.TickValue = txtTick.Text.Trim();
            List<OptionInput> lstOptionData = new List<OptionInput>();
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                var cc = stkDataRow.Children[i] as ctlRow;
                lstOptionData.Add(cc.getData());
            }
            SavedDataObject.Options = lstOptionData;
            popupSaveView.Save(SavedDataObject);
        }

        /// <summary>
        /// Same snapshot as BtnSave_Clicked, but the popup is asked to save under a new name
        /// through SaveAS.
        /// </summary>
        async void BtnSaveAs_Clicked(object sender, EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await App.Current.MainPage.DisplayAlert("Info", "Add one options first.", "OK");
                return;
            }

            SavedDataObject.CurrentValue = txtIN.Text.Trim();
            SavedDataObject.ClosingValue = txtCC.Text.Trim();
            SavedDataObject.MidValue = txtMidPoint.Text.Trim();
            SavedDataObject.TickValue = txtTick.Text.Trim();
            List<OptionInput> lstOptionData = new List<OptionInput>();
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                var cc = stkDataRow.Children[i] as ctlRow;
                lstOptionData.Add(cc.getData());
            }
            SavedDataObject.Options = lstOptionData;
            popupSaveView.SaveAS(SavedDataObject);
        }


        /// <summary>
        /// Checks in this order: at least one row, every row valid, then current and closing prices
        /// as positive decimals; the first failure alerts and stops. Only then are the ladder and
        /// the single closing total computed.
        /// </summary>
        async void BtnCalc_Clicked(object sender, EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await App.Current.MainPage.DisplayAlert("Info", "Add options(call or put)", "OK");
                return;
            }
            foreach (var a in stkDataRow.Children)
            {
                if (!(a as ctlRow).isValid())
                {
                    await App.Current.MainPage.DisplayAlert("Info", " Enter valid value", "OK");
                    return;
                }
            }
            string _temp = "";
            _temp = txtIN.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(_temp))
            {
                await App.Current.MainPage.DisplayAlert("Info", "Enter Current Index/Share price.", "OK");
                txtIN.Focus();
                return;
            }
            // decimal.Parse runs only after ValidateDecimalValues has accepted the same text.
            if (decimal.Parse(_temp) <= 0)
            {
                await App.Current.MainPage.DisplayAlert("Info", "Current Index/Share price should be greater than 0.", "OK");
                txtIN.Focus();
                return;
            }
            _temp = txtCC.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(_temp))
            {
                await App.Current.MainPage.DisplayAlert("Info", "Enter expected closing price.", "OK");
                txtCC.Focus();
                return;
            }
            if (decimal.Parse(_temp) <= 0)
            {
                await App.Current.MainPage.DisplayAlert("Info", "Expected closing price should be greater than 0.", "OK");
                txtCC.Focus();
                return;
            }
            // ValueAtClosing re-reads txtCC, which the checks above have already accepted.
            PopulateList();
            ValueAtClosing();
        }

        /// <summary>
        /// Builds the closing-price ladder, fills the result grid and the graph series, and shows
        /// whichever view is selected.
        /// </summary>
        void PopulateList()
        {
            lstGraphList = new List<DataList>();
            decimal midPoint = 0;
            decimal Tick = 50;
            var _midStr = txtMidPoint.Text.Trim();
            var _tickstr = txtTick.Text.Trim();

            try
            {
                midPoint = decimal.Parse(_midStr);
            }
            catch { }

            // Falls back to the first row's strike price; this needs at least one row, which both
            // callers check first.
            if (midPoint <= 0)
                midPoint = (stkDataRow.Children[0] as ctlRow).getData().StrikePrice;
            try
            {
                Tick = decimal.Parse(_tickstr);
            }
            catch { }

            // An unparsable, zero or negative tick becomes 50.
            if (Tick <= 0)
                Tick = 50;

            // Writes back the values actually used so the fields show what the table was built
            // from.
            txtMidPoint.Text = midPoint.ToString();
            txtTick.Text = Tick.ToString();



            lst = new List<OptionStrategyDataList>();
            // Up to ten steps below the midpoint, lowest first, keeping only positive prices, then
            // the midpoint, then always ten steps above. Example: midpoint 18000, tick 50 gives
            // 17500..18500 in 21 rows; midpoint 300, tick 50 drops 0 and below, giving 50..800 in
            // 16 rows.
            for (int i = 10; i > 0; i--)
            {
                if ((midPoint - (Tick * i)) > 0)
                {

                    lst.Add(new OptionStrategyDataList
                    {
                        ClosingValue = (midPoint - (Tick * i))
                    });
                }
            }
            lst.Add(new OptionStrategyDataList
            {
                ClosingValue = midPoint
            });
            for (int i = 1; i <= 10; i++)
            {
                lst.Add(new OptionStrategyDataList
                {
                    ClosingValue = (midPoint + (Tick * i))
                });
            }
            // r is the grid row, starting at 1 below the header; co is the grid column, reset to 1
            // for each closing price.
            int r = 1, co = 0;
            decimal Sum = 0;
            stkResultList.Children.Clear();
            ctlResultGrid ctlr = new ctlResultGrid();
            // One header row plus one row per closing price; columns are Closing, one per strategy
            // row, then Profit.
            ctlr.CreateGrid(lst.Count + 1, stkDataRow.Children.Count + 2);
            stkResultList.Children.Add(ctlr);
            ctlr.AddHeader(0, "Closing");
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                var cc = stkDataRow.Children[i] as ctlRow;
                ctlr.AddHeader(i + 1, cc.getData().Header);
            }
            ctlr.AddHeader((stkDataRow.Children.Count + 1), "Profit");

            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                DataList Labl = new DataList();
                Labl.DataVals = new List<ModelObj>();
                var cc = stkDataRow.Children[i] as ctlRow;
                OptionInput Rows = cc.getData();
                // Series names put the 1-based row number first, so two rows with the same header
                // still get distinct names.
                Labl.LineName = string.Format("{0}-{1}", (i + 1), Rows.Header);
                lstGraphList.Add(Labl);
            }
            lstGraphList.Add(new DataList { LineName = "Profit", DataVals = new List<ModelObj>() });
            foreach (var s in lst)
            {
                co = 1;
                Sum = 0;
                ctlr.AddData(r, 0, s.ClosingValue);
                // co moves with i, so row i's payoff lands in column i + 1 and, when the loop
                // ends, co points at the Profit column.
                for (int i = 0; i < stkDataRow.Children.Count; co++, i++)
                {
                    var cc = stkDataRow.Children[i] as ctlRow;
                    OptionInput Rows = cc.getData();
                    decimal data = 0;
                    // Options use strike, premium and lot size; futures take no premium and use
                    // StrikePrice as their entry price. A row whose type matches no case adds
                    // nothing to Sum and leaves its grid cell and series point empty.
                    switch (Rows.OptionTypes)
                    {
                        case OptionType.BuyCall:
                            data = CommonFunc.BuyCallValue(s.ClosingValue, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                            Sum = Sum + data;
                            ctlr.AddData(r, co, data);
                            // decimal.ToInt32 truncates toward zero, so graph points lose any
                            // fraction the grid still shows, and a value outside the int range
                            // throws OverflowException.
                            lstGraphList[i].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(data) });
                            break;
                        case OptionType.BuyPut:
                            data = CommonFunc.BuyPutValue(s.ClosingValue, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                            Sum = Sum + data;
                            ctlr.AddData(r, co, data);
                            lstGraphList[i].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(data) });
                            break;
                        case OptionType.SellCall:
                            data = CommonFunc.SellCallValue(s.ClosingValue, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                            Sum = Sum + data;
                            ctlr.AddData(r, co, data);
                            lstGraphList[i].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(data) });
                            break;
                        case OptionType.SellPut:
                            data = CommonFunc.SellPutValue(s.ClosingValue, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                            Sum = Sum + data;
                            ctlr.AddData(r, co, data);
                            lstGraphList[i].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(data) });
                            break;
                        case OptionType.BuyFuture:
                            data = CommonFunc.BuyFutureValue(s.ClosingValue, Rows.StrikePrice, Rows.LotSize).Value;
                            Sum = Sum + data;
                            ctlr.AddData(r, co, data);
                            lstGraphList[i].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(data) });
                            break;
                        case OptionType.SellFuture:
                            data = CommonFunc.SellFutureValue(s.ClosingValue, Rows.StrikePrice, Rows.LotSize).Value;
                            Sum = Sum + data;
                            ctlr.AddData(r, co, data);
                            lstGraphList[i].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(data) });
                            break;
                    }
                }
                // The Profit series and column get the sum of all rows' payoffs at this closing
                // price.
                lstGraphList[stkDataRow.Children.Count].DataVals.Add(new ModelObj { Index = decimal.ToInt32(s.ClosingValue), Target = decimal.ToInt32(Sum) });
                ctlr.AddData(r, co, Sum);
                r++;

            }
            // The graph gets every series in the same order the table columns use.
            ctlPayout.LoadData(lstGraphList);
            changeIcon();
        }

        /// <summary>
        /// Switches between table and graph without recalculating.
        /// </summary>
        void TapGesturePay_Tapped(object sender, EventArgs e)
        {
            isGraphVisibale = !isGraphVisibale;
            changeIcon();
        }
        /// <summary>
        /// The icon shows the other view, the one a tap switches to.
        /// </summary>
        void changeIcon()
        {
            if (isGraphVisibale)
            {
                ctlPayout.IsVisible = true;
                stkResultList.IsVisible = false;
                imgData.Source = ImageSource.FromFile("table.png");
            }
            else
            {
                ctlPayout.IsVisible = false;
                stkResultList.IsVisible = true;
                imgData.Source = ImageSource.FromFile("upchart.png");
            }
        }
        /// <summary>
        /// Sums each row's payoff at the single expected closing price from txtCC, using the same
        /// CommonFunc calls as the ladder. A total of exactly zero is labelled as profit in green;
        /// a negative total is labelled as loss in red.
        /// </summary>
        void ValueAtClosing()
        {
            decimal CC = decimal.Parse(txtCC.Text.Trim());
            decimal Prof = 0;
            decimal totalProfit = 0;
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {

                var cc = stkDataRow.Children[i] as ctlRow;
                OptionInput Rows = cc.getData();
                switch (Rows.OptionTypes)
                {
                    case OptionType.BuyCall:
                        Prof = CommonFunc.BuyCallValue(CC, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                        totalProfit = totalProfit + Prof;
                        break;
                    case OptionType.BuyPut:
                        Prof = CommonFunc.BuyPutValue(CC, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                        totalProfit = totalProfit + Prof;
                        break;
                    case OptionType.SellCall:
                        Prof = CommonFunc.SellCallValue(CC, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                        totalProfit = totalProfit + Prof;
                        break;
                    case OptionType.SellPut:
                        Prof = CommonFunc.SellPutValue(CC, Rows.StrikePrice, Rows.premium, Rows.LotSize).Value;
                        totalProfit = totalProfit + Prof;
                        break;
                    case OptionType.BuyFuture:
                        Prof = CommonFunc.BuyFutureValue(CC, Rows.StrikePrice, Rows.LotSize).Value;
                        totalProfit = totalProfit + Prof;
                        break;
                    case OptionType.SellFuture:
                        Prof = CommonFunc.SellFutureValue(CC, Rows.StrikePrice, Rows.LotSize).Value;
                        totalProfit = totalProfit + Prof;
                        break;
                }

            }
            if (totalProfit >= 0)
            {
                lblTotalProfit.Text = string.Format("Profit : {0}", totalProfit);
                lblTotalProfit.TextColor = Color.DarkGreen;
            }
            else
            {
                lblTotalProfit.Text = string.Format("Loss : {0}", totalProfit);
                lblTotalProfit.TextColor = Color.Red;
            }

        }

        /// <summary>
        /// Checks rows only, not the price fields, and rebuilds the table and graph without
        /// updating the closing-price total.
        /// </summary>
        async void TapGestureRefresh_Tapped(object sender, EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await App.Current.MainPage.DisplayAlert("Info", "Add options(call or put)", "OK");
                return;
            }
            foreach (var a in stkDataRow.Children)
            {
                if (!(a as ctlRow).isValid())
                {
                    await App.Current.MainPage.DisplayAlert("Info", " Enter valid value", "OK");
                    return;
                }
            }
            PopulateList();
        }

        /// <summary>
        /// The popup raises this with the chosen name as the sender; storing it on SavedDataObject
        /// lets later saves pass the name along with the data.
        /// </summary>
        void popupSaveView_SaveButtonEvent(object sender, EventArgs e)
        {
            if (SavedDataObject != null)
            {
                SavedDataObject.FileName = sender.ToString();
            }
        }

        /// <summary>
        /// The help panel stays visible until the button handled below hides it again.
        /// </summary>
        void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            cntHelp.IsVisible = true;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            cntHelp.IsVisible = false;
        }
    }
}
