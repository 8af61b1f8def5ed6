/*
 * Lets the user build a position from several option and future legs, each a ctlRow in stkDataRow,
 * and shows its payoff. Once the inputs pass validation, PopulateList builds a ladder of closing
 * prices around a midpoint and prices every leg at each price through CommonFunc. It fills a
 * ctlResultGrid table and matching chart series for ctlPayout. ValueAtClosing then totals the legs
 * at the single expected closing price and shows the result in a profit or loss label. The
 * isGraphVisibale flag, applied by changeIcon, decides whether the chart or the table is visible.
 */
using StockCal.Data;
using StockCal.Helper;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlTopStrategy : ContentView
    {
        /// <summary>
        /// Chooses chart (true) or table (false). Changed by the payoff tap and by refresh, but
        /// only takes effect when changeIcon runs.
        /// </summary>
        private bool isGraphVisibale;
        /// <summary>
        /// Closing-price rows of the most recent ladder, replaced on every PopulateList call.
        /// </summary>
        private List<OptionStrategyDataList> lst = new List<OptionStrategyDataList>();
        /// <summary>
        /// Chart series: one per leg in row order, then a final Profit series. Rebuilt on every
        /// PopulateList call and passed to ctlPayout.
        /// </summary>
        private List<DataList> lstGraphList = new List<DataList>();

        public ctlTopStrategy()
        {
            InitializeComponent();
            // Applies the initial false flag, so the table shows and the chart stays hidden until
            // the user toggles.
            changeIcon();

        }

        /// <summary>
        /// Adds one row per saved leg to whatever stkDataRow already holds, fills both price boxes,
        /// then runs the full calculation as if the calculate button were pressed.
        /// </summary>
        public void InitData (FNODetails data)
        {
            
            foreach (var item in data.Options)
            {
                ctlRow ctl = new ctlRow();
                ctl.populateData(item.LotSize.ToString(), item.premium.ToString(), item.StrikePrice.ToString(), item.OptionTypes,false);
                stkDataRow.Children.Add(ctl);
            }
            txtIN.Text = data.CurrentIndex.ToString();
            txtCC.Text = data.ClosingIndex.ToString();
            // Passing null sender and args works because the handler reads neither. If any check
            // fails, an alert appears instead of results.
            BtnCalc_Clicked(null, null);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: at least one leg, every leg valid,
        /// current price a positive decimal, expected close a positive decimal. Only after all pass
        /// are the ladder and the closing total rebuilt.
        /// </summary>
        async void BtnCalc_Clicked(object sender, System.EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Add options(call or put)", "OK");
                return;
            }
            foreach (View item in stkDataRow.Children)
            {
                if (!((ctlRow)item).isValid())
                {
                    await Application.Current.MainPage.DisplayAlert("Info", " Enter valid value", "OK");
                    return;
                }
            }

            if (!CommonFunc.ValidateDecimalValues(txtIN.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter Current Index/Share price.", "OK");
                txtIN.Focus();
                return;
            } 
            // decimal.Parse runs only on text that ValidateDecimalValues has just accepted.
            if (decimal.Parse(txtIN.Text.Trim()) <= decimal.Zero)
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Current Index/Share price should be greater than 0.", "OK");
                txtIN.Focus();
                return;
            }
            string txtCCVal = txtCC.Text.Trim();
            if (!CommonFunc.ValidateDecimalValues(txtCCVal))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter expected closing price.", "OK");
                txtCC.Focus();
                return;
            }
            if (decimal.Parse(txtCCVal) <= decimal.Zero)
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Expected closing price should be greater than 0.", "OK");
                txtCC.Focus();
                return;
            }
            PopulateList();
            ValueAtClosing();
        }

        /// <summary>
        /// Switches between chart and table without recalculating, so both keep the data from the
        /// last run.
        /// </summary>
        void TapGesturePay_Tapped(object sender, System.EventArgs e)
        {
            isGraphVisibale = !isGraphVisibale;
            changeIcon();
        }

        void changeIcon()
        {
            // The image swaps with the view: table.png while the chart is up, upchart.png while
            // the table is up.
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
        /// Recalculates with lighter checks than the calculate button. The current price is not
        /// checked, and the expected close only has to pass ValidateDecimalValues, not be above
        /// zero.
        /// </summary>
        async void TapGestureRefresh_Tapped(object sender, System.EventArgs e)
        {
            if (stkDataRow.Children.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Add options(call or put)", "OK");
                return;
            }
            foreach (View item in stkDataRow.Children)
            {
                if (!((ctlRow)item).isValid())
                {
                    await Application.Current.MainPage.DisplayAlert("Info", " Enter valid value", "OK");
                    return;
                }
            }
            if (!CommonFunc.ValidateDecimalValues(txtCC.Text.Trim()))
            {
                await Application.Current.MainPage.DisplayAlert("Info", "Enter expected closing price.", "OK");
                txtCC.Focus();
                return;
            }
            // Forced to false so the changeIcon call at the end of PopulateList lands on the
            // table.
            isGraphVisibale = false;
            PopulateList();
            ValueAtClosing();
        }


        /// <summary>
        /// Builds the price ladder, then fills the grid and chart series in the same pass. Each
        /// row's Profit cell is the sum of that row's leg values.
        /// </summary>
        void PopulateList()
        {
            lstGraphList = new List<DataList>();
            decimal startPoint = 0;
            decimal interval = 50;
            string txtMidPointTrim = txtMidPoint.Text.Trim();

            string txtTickTrim = txtTick.Text.Trim();

            //parse
            try
            {
                startPoint = decimal.Parse(txtMidPointTrim);
            }
            catch { }
            // An unparsable midpoint leaves startPoint at 0. So zero, negative and unparsable
            // input all fall back to the first row's strike price.
            if (startPoint <= 0)
            {
                startPoint = (stkDataRow.Children[0] as ctlRow).getData().StrikePrice;
            }

            try
            {
                interval = decimal.Parse(txtTickTrim);
            }
            catch { }
            // If parsing throws, interval keeps its initial 50. A parsed zero or negative value is
            // also replaced by 50.
            if (interval <= 0)
            {
                interval = 50;
            }

            // Writes the values actually used back to the boxes; for example, a blank tick box now
            // shows 50.
            txtMidPoint.Text = startPoint.ToString();
            txtTick.Text = interval.ToString();

            lst = new List<OptionStrategyDataList>();
            // Adds up to ten steps below the midpoint, farthest first, so the list stays
            // ascending. Any step at or below zero is dropped. Example: midpoint 100, interval 50
            // keeps only 50 below, then 100, then 150 through 600, twelve rows in all.
            for (int i = 10; i > 0; i--)
            {
                if (startPoint - (interval * i) > 0)
                {
                    lst.Add(new OptionStrategyDataList()
                    {
                        ClosingValue = startPoint - (interval * i)
                    });
                }
            }
            lst.Add(new OptionStrategyDataList()
            {
                ClosingValue = startPoint
            });
            // Ten steps are always added above, so the ladder holds between 11 and 21 prices.
            for (int i = 1; i <= 10; i++)
            {
                lst.Add(new OptionStrategyDataList()
                {
                    ClosingValue = startPoint + (interval * i)
                });
            }

            int row = 1;
            int column = 0;
            decimal dt;
            decimal dtL = 0;
            stkResultList.Children.Clear();
            ctlResultGrid ctlResult = new ctlResultGrid();
            // One row per price plus header row 0. Columns are Closing, one per leg, and Profit.
            // Example: 21 prices and two legs give a 22 by 4 grid.
            ctlResult.CreateGrid(lst.Count + 1, stkDataRow.Children.Count + 2);
            stkResultList.Children.Add(ctlResult);

            ctlResult.AddHeader(0, "Closing");
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                ctlRow tt = (stkDataRow.Children[i]) as ctlRow;
                ctlResult.AddHeader(i + 1, tt.getData().Header);
            }
            ctlResult.AddHeader(stkDataRow.Children.Count + 1, "Profit");

            //add list to graph
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                DataList lst1 = new DataList();
                lst1.DataVals = new List<ModelObj>();
                OptionInput l = ((stkDataRow.Children[i]) as ctlRow).getData();
                // Series names carry the leg's 1-based position, so two legs with the same header
                // still get different names.
                lst1.LineName = string.Format("{0}-{1}",(i + 1),l.Header);
                lstGraphList.Add(lst1);
            }
            // The Profit series sits at the index equal to the leg count, which is where each
            // row's total is added below.
            lstGraphList.Add(new DataList() { LineName = "Profit", DataVals = new List<ModelObj>() });


            //add closing value to graph

           
            foreach (OptionStrategyDataList t in lst)
            {
                // column starts after the Closing column and advances with i, so after the leg
                // loop it equals legs + 1, the Profit column. dtL is reset so each row totals only
                // its own legs.
                column = 1;
                dtL = 0;
                ctlResult.AddData(row, 0, t.ClosingValue);
                for (int i = 0; i < stkDataRow.Children.Count; i++, column++)
                {
                    OptionInput l = ((stkDataRow.Children[i]) as ctlRow).getData();
                    // Option legs are priced with the premium; futures pass only strike and lot
                    // size. A type outside these six cases adds no cell, no chart point and
                    // nothing to the total.
                    switch (l.OptionTypes)
                    {
                      
                         case OptionType.BuyCall:
                            dt = CommonFunc.BuyCallValue(t.ClosingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                            dtL = dtL + dt;
                            ctlResult.AddData(row, column, dt);
                            // decimal.ToInt32 truncates toward zero: 18025.75 becomes 18025 and
                            // -12.5 becomes -12. Chart points are therefore whole numbers, while
                            // the grid keeps the exact decimal.
                            lstGraphList[i].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dt) });
                            break;

                        case OptionType.BuyPut:
                            dt = CommonFunc.BuyPutValue(t.ClosingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                            dtL = dtL + dt;
                            ctlResult.AddData(row, column, dt);
                            lstGraphList[i].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dt) });
                            break;

                        case OptionType.SellCall:
                            dt = CommonFunc.SellCallValue(t.ClosingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                            dtL = dtL + dt;
                            ctlResult.AddData(row, column, dt);
                            lstGraphList[i].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dt) });
                            break;

                        case OptionType.SellPut:
                            dt = CommonFunc.SellPutValue(t.ClosingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                            dtL = dtL + dt;
                            ctlResult.AddData(row, column, dt);
                            lstGraphList[i].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dt) });
                            break;

                        case OptionType.BuyFuture:
                            dt = CommonFunc.BuyFutureValue(t.ClosingValue, l.StrikePrice, l.LotSize).Value;
                            dtL = dtL + dt;
                            ctlResult.AddData(row, column, dt);
                            lstGraphList[i].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dt) });
                            break;

                        case OptionType.SellFuture:
                            dt = CommonFunc.SellFutureValue(t.ClosingValue, l.StrikePrice, l.LotSize).Value;
                            dtL = dtL + dt;
                            ctlResult.AddData(row, column, dt);
                            lstGraphList[i].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dt) });
                            break;
                    }

                }
                lstGraphList[stkDataRow.Children.Count].DataVals.Add(new ModelObj() { Index = decimal.ToInt32(t.ClosingValue), Target = decimal.ToInt32(dtL) });
                ctlResult.AddData(row, column, dtL);
                row++;
            }
          
            // The chart loads only after every row is filled. changeIcon then reapplies the flag
            // so the visible view matches it.
            ctlPayout.LoadData(lstGraphList);
            changeIcon();
        }

        /// <summary>
        /// Repeats PopulateList's per-leg pricing at one price, the expected close, without
        /// touching the table or chart. It parses txtCC directly, so callers must validate that box
        /// first.
        /// </summary>
        void ValueAtClosing()
        {
            decimal closingValue = decimal.Parse(txtCC.Text.Trim());
            decimal dt = 0;
            decimal dtL = 0;
            for (int i = 0; i < stkDataRow.Children.Count; i++)
            {
                OptionInput l = (stkDataRow.Children[i] as ctlRow).getData();
                switch (l.OptionTypes)
                {

                    case OptionType.BuyCall:
                        dt = CommonFunc.BuyCallValue(closingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                        dtL = dtL + dt;
                        break;

                    case OptionType.BuyPut:
                        dt = CommonFunc.BuyPutValue(closingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                        dtL = dtL + dt;
                        break;

                    case OptionType.SellCall:
                        dt = CommonFunc.SellCallValue(closingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                        dtL = dtL + dt;
                        break;

                    case OptionType.SellPut:
                        dt = CommonFunc.SellPutValue(closingValue, l.StrikePrice, l.premium, l.LotSize).Value;
                        dtL = dtL + dt;
                        break;

                    case OptionType.BuyFuture:
                        dt = CommonFunc.BuyFutureValue(closingValue, l.StrikePrice, l.LotSize).Value;
                        dtL = dtL + dt;
                        break;

                    case OptionType.SellFuture:
                        dt = CommonFunc.SellFutureValue(closingValue, l.StrikePrice, l.LotSize).Value;
                        dtL = dtL + dt;
                        break;
                }

            }
            // A total of exactly zero counts as profit. A negative total keeps its sign, so -250
            // shows as "Loss : -250" in red.
            if (dtL >= decimal.Zero)
            {
                lblTotalProfit.Text = string.Format("Profit : {0}", dtL);
                lblTotalProfit.TextColor = Color.DarkGreen;
            }
            else
            {
                lblTotalProfit.Text = string.Format("Loss : {0}", dtL);
                lblTotalProfit.TextColor = Color.Red;
            }
        }
    }
}
