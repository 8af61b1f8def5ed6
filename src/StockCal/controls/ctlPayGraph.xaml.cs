/*
 * Chart view: LoadData plots one line per DataList, reading Index and Target from each item of
 * DataVals and labelling the line with LineName.
 */
using System.Collections.Generic;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlPayGraph : ContentView
    {
        public ctlPayGraph()
        {
            InitializeComponent();
        }

        public void LoadData(List<DataList> lst)
        {
            // Cleared first so a new load replaces earlier lines instead of adding to them; an
            // empty list leaves a blank chart.
            chart.Series.Clear();
            foreach (DataList item in lst)
            {
                chart.Series.Add(new LineSeries
                {
                    ItemsSource = item.DataVals,
                    XBindingPath = "Index",
                    YBindingPath = "Target",
                    Label = item.LineName
                });
            }
        }
    }
}
