/*
 * Holds one labelled data point: a string category in Index paired with a double in Target, both
 * set by its only constructor.
 */
using Xamarin.Essentials;
using Newtonsoft.Json;
using Xamarin.Forms;
using Syncfusion.Licensing;
using System;

using Syncfusion.SfChart.XForms;

namespace StockCal.AppPages
{
    public class ModelPain
    {


        public string Index { get; set; }
        public double Target { get; set; }
        public ModelPain(string xValue, double yValue)
        {
            Index = xValue;
            Target = yValue;
        }
    }


}
