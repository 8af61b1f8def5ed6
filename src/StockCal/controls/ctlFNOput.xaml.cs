/*
 * Works out option profit or loss for the strategy named by data.OptionType, using values typed
 * into the LS, IN, TP, PP and CP entries. InitData must run before the calculate button is
 * pressed, because the calculation reads data.OptionType. A click parses the entries and computes
 * one result through Helper.CommonFunc. It then builds a ladder of closing prices around CP,
 * computes the same strategy's profit at each price, and binds the colored rows to lstResult.
 */
using System;
using System.Collections.Generic;
using StockCal.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlFNOput : ContentView
    {
        /// <summary>
        /// Stays null until InitData is called; CalculateValue and PopulateList dereference it
        /// without a check.
        /// </summary>
        private FNODetails data;
        /// <summary>
        /// Replaced by a new list on every PopulateList call, so rows never build up across clicks.
        /// </summary>
        List<OptionDataList> lst = new List<OptionDataList>();

        public ctlFNOput()
        {
            InitializeComponent();
        }

        public void InitData(FNODetails obj)
        {
            data = obj;
        }

        /// <summary>
        /// The ResultData returned by CalculateValue is discarded here; only the ladder bound to
        /// lstResult becomes visible.
        /// </summary>
        void BtnCal_Clicked(object sender, System.EventArgs e)
        {
            CalculateValue();
        }

        private Helper.ResultData CalculateValue()
        {
            decimal TP = 0;
            decimal PP = 0;
            decimal CP = 0;

            // Parse throws on empty or non-numeric text, and nothing here catches it, so a bad
            // entry makes the click handler throw.
            int LS = Int32.Parse(txtLS.Text.Trim());
            decimal IN = decimal.Parse(txtIN.Text.Trim());
            TP = decimal.Parse(txtTP.Text.Trim());
            PP = decimal.Parse(txtPP.Text.Trim());
            CP = decimal.Parse(txtCP.Text.Trim());

            // If OptionType matches none of the four cases, this default ResultData is returned
            // and the ladder rows keep a default Profit.
            Helper.ResultData objReturn = new Helper.ResultData();
            switch (data.OptionType)
            {
                case "call":
                    objReturn = Helper.CommonFunc.BuyCallValue(CP, TP, PP, LS);
                    break;
                case "put":
                    objReturn = Helper.CommonFunc.BuyPutValue(CP, TP, PP, LS);
                    break;
                case "sellcall":
                    objReturn = Helper.CommonFunc.SellCallValue(CP, TP, PP, LS);
                    break;
                case "sellput":
                    objReturn = Helper.CommonFunc.SellPutValue(CP, TP, PP, LS);
                    break;
            }
            // Steps of 10 price units, with up to ten steps on each side of CP.
            PopulateList(CP, 10, TP, PP, LS);
            return objReturn;
        }

        /// <summary>
        /// Lists closing prices in ascending order and drops any price that is not positive. For
        /// example, with closing 25 and tick 10, the rows are 5 and 15, then 25 (highlighted), then
        /// 35 through 125, giving 13 rows in all.
        /// </summary>
        private void PopulateList(decimal closing, int tick, decimal TP, decimal PP, int LS)
        {
            lst = new List<OptionDataList>();
            int cp = decimal.ToInt32(closing);
            for (int i = 10; i > 0; i--)
            {
                if (closing - (tick * i) > 0)
                    lst.Add(new OptionDataList { ClosingValue = closing - (tick * i), BackColor = "#FFFFFF" });
            }
            lst.Add(new OptionDataList { ClosingValue = closing, BackColor = "#e8f4f8" });
            for (int i = 1; i <= 10; i++)
            {
                lst.Add(new OptionDataList { ClosingValue = closing + (tick * i), BackColor = "#FFFFFF" });
            }
            // Each case reprices every row with the same TP, PP and LS; a profit of exactly zero
            // falls into the else branch and is colored red.
            switch (data.OptionType)
            {
                case "call":
                    foreach (var value in lst)
                    {
                        value.Profit = Helper.CommonFunc.BuyCallValue(value.ClosingValue, TP, PP, LS).Value;
                        if (value.Profit > 0)
                        {
                            value.TextColor = "#00b300";
                        }
                        else
                        {
                            value.TextColor = "#ff0000";
                        }
                    }
                    break;
                case "put":
                    foreach (var value in lst)
                    {
                        value.Profit = Helper.CommonFunc.BuyPutValue(value.ClosingValue, TP, PP, LS).Value;
                        if (value.Profit > 0)
                        {
                            value.TextColor = "#00b300";
                        }
                        else
                        {
                            value.TextColor = "#ff0000";
                        }
                    }
                    break;
                case "sellcall":
                    foreach (var value in lst)
                    {
                        value.Profit = Helper.CommonFunc.SellCallValue(value.ClosingValue, TP, PP, LS).Value;
                        if (value.Profit > 0)
                        {
                            value.TextColor = "#00b300";
                        }
                        else
                        {
                            value.TextColor = "#ff0000";
                        }
                    }
                    break;
                case "sellput":
                    foreach (var value in lst)
                    {
                        value.Profit = Helper.CommonFunc.SellPutValue(value.ClosingValue, TP, PP, LS).Value;
                        if (value.Profit > 0)
                        {
                            value.TextColor = "#00b300";
                        }
                        else
                        {
                            value.TextColor = "#ff0000";
                        }
                    }
                    break;
            }
            // Assigning a new list replaces whatever rows were shown before.
            lstResult.ItemsSource = lst;
        }

        /// <summary>
        /// Whenever an edit adds a '.', txtLS is reset to the previous text, whichever entry raised
        /// the event. This keeps LS parseable by Int32.Parse.
        /// </summary>
        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (e.NewTextValue.IndexOf('.') >= 0)
            {
                txtLS.Text = e.OldTextValue;
            }
        }
    }
}
