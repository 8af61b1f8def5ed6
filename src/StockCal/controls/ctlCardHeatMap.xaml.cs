/*
 * Heat-map card: SetData writes the symbol and price, appends a percent sign to the change, and
 * sets the background from a hex colour string such as #RRGGBB.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlCardHeatMap : ContentView
    {
        public ctlCardHeatMap()
        {
            InitializeComponent();
        }

        public void SetData(string symbol, string change, string lastPrice, string color)
        {
            lblSymbol.Text = symbol;
            lblPrice.Text = lastPrice;
            lblChange.Text = change + "%";
            stkCard.BackgroundColor = Color.FromHex(color);
        }
    }
}
