/*
 * Forms view that adds only a Ctlname string to View.
 */
using Xamarin.Forms;

namespace StockCal.Helper
{
    public class AdMobView : View
    {
        public string Ctlname { get; set; }
    }
}
