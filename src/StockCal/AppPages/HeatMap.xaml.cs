/*
 * Shows a heat map of an index's constituent shares. The constructor maps the chosen index type to
 * a title and service ID, shows the loading overlay and starts an asynchronous load. The load
 * fetches JSON, deserializes it, counts rising and falling shares, and shows the index price in
 * green or red. It then fills a three-column grid with one card per share, sorted by percent
 * change. Each card's colour opacity scales with that share's change relative to the biggest gain
 * or the biggest loss.
 */
using Newtonsoft.Json;
using StockCal.Helper;
using StockCal.WebService;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeatMap : ContentPage
    {
        //Heat map
        private int NiftyID = 0;
        /// <summary>
        /// niftyType 1, 2 and 3 select service IDs 101, 102 and 103; any other value leaves NiftyID
        /// at 0 and the page title unset.
        /// </summary>
        public HeatMap(int niftyType)
        {
            InitializeComponent();
            
            switch (niftyType)
            {
                case 1:
                    this.Title = "Nifty 50 Summary";
                    NiftyID = 101;
                    break;
                case 2:
                    this.Title = "Bank Nifty Summary";
                    NiftyID = 102;
                    break;
                case 3:
                    this.Title = "Nifty Financial Service Summary";
                    NiftyID = 103;
                    break;
                default:
                    break;
            }
            overlay.IsVisible = true;
            // LoadData is async void, so the constructor returns before the data arrives; its
            // failures are handled inside LoadData.
            LoadData();
        }

        protected override void OnAppearing()
        {
            
        }

        private async void LoadData()
        {
            try
            {
                ServiceHelper serviceHelper = new ServiceHelper();
                var rs = await serviceHelper.GetNifty50ShareData(NiftyID);
                var niftyShares = JsonConvert.DeserializeObject<Nifty50SharesRoot>(rs.Data);
                this.overlay.IsVisible = true;
                
                // Rows with priority 0 are the shares shown as cards, and the first row with
                // priority 1 is shown as the index. Sorting descending puts the largest gain first
                // and the largest loss last.
                var data = niftyShares.data.Where(x => x.priority == 0).OrderByDescending(x => x.pChange).ToList();
                var nifty =niftyShares.data.Where(x => x.priority == 1).FirstOrDefault();
                lblUp.Text = niftyShares.data.Where(x => x.priority == 0 && x.pChange > 0).Count().ToString();
                lblDown.Text = niftyShares.data.Where(x => x.priority == 0 && x.pChange < 0).Count().ToString();
                lblnifty.Text = Convert.ToInt32(nifty.lastPrice).ToString();
                if (nifty.pChange > 0)
                {
                    lblnifty.TextColor = Color.Green;
                }
                else
                {
                    lblnifty.TextColor = Color.Red;
                }
                for (int i = 0; i < 3; i++)
                {
                    grdMain.ColumnDefinitions.Add(new ColumnDefinition());
                }
                for (int i = 0; i < 17; i++)
                {
                    grdMain.RowDefinitions.Add(new RowDefinition());
                }
                int cCount = 0;
                int cRow = 0;
                // max is the top gain and min is the magnitude of the last (worst) change;
                // GetColor uses them as denominators.
                double max = data[0].pChange;
                double min = Math.Abs(data[data.Count-1].pChange);
                foreach (var item in data)
                {
                    controls.ctlCardHeatMap cardHeatMap = new controls.ctlCardHeatMap();
                    cardHeatMap.SetData(item.symbol, item.pChange.ToString(), item.lastPrice.ToString(), GetColor(item.pChange, min, max));
                    grdMain.Children.Add(cardHeatMap, cCount, cRow);
                    cCount++;
                    // Wraps after the third column, so cards 0 to 2 fill row 0 and card 3 starts
                    // row 1.
                    if (cCount > 2)
                    {
                        cCount = 0;
                        cRow++;
                    }
                }
                
                
            }
            catch
            {
                await this.DisplayAlert("Error", "Unable to process your request.Please connect to internet and try again.", "ok");
            }
            // Runs after both success and the error alert, so the overlay is hidden either way.
            this.overlay.IsVisible = false;
        }

        /// <summary>
        /// For a gain, alpha = 255 × perc / max; perc 1.5 with max 3 gives 127.5, which
        /// Convert.ToInt32 rounds to 128. For a loss, its magnitude is divided by min, so the worst
        /// loss is fully opaque.
        /// </summary>
        private string GetColor(double perc, double min, double max)
        {
            string hexColor = "";
            
            if (perc >= 0)
            {
                int alpha = Convert.ToInt32(255 * (perc / max));
                Color color = Color.FromRgba(34, 139, 34, alpha);
                hexColor = color.ToHex();
            } 
            else 
            {
                int alpha = Convert.ToInt32(255 * (Math.Abs(perc) / min));
                hexColor = Color.FromRgba(255, 111, 97, alpha).ToHex();
            }
            return hexColor;
        }
    }
}
