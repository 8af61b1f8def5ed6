/*
 * Shows one of three HTML documents in a web view, picked by a three-tab control whose click
 * handlers fetch the matching document from FileHelper by index 0, 1 or 2.
 */
using StockCal.Helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorldIndex : ContentPage
    {
        public WorldIndex()
        {
            // Must run first, since it creates the tab and webview fields from the XAML that the
            // lines below use.
            InitializeComponent();

            Title = "Major global indices";

            // Passes three groups, each a label followed by two image names, one group per tab in
            // Tab1 to Tab3 order.
            tab.InitData("Indices", "worldgrey.png", "world.png", "Future", "worldfutgrey.png", "worldfut.png", "Currency", "currencygrey.png", "currency.png");
        }

        private void tab_Tab1Click(object sender, EventArgs e)
        {
            // Each click builds a new source, so the web view's whole content is replaced on every
            // tab switch.
            HtmlWebViewSource source = new HtmlWebViewSource();
            source.Html = FileHelper.GetHtml(0);
            webview.Source = source;
        }

        private void tab_Tab2Click(object sender, EventArgs e)
        {
            HtmlWebViewSource source = new HtmlWebViewSource();
            source.Html = FileHelper.GetHtml(1);
            webview.Source = source;
        }

        private void tab_Tab3Click(object sender, EventArgs e)
        {
            HtmlWebViewSource source = new HtmlWebViewSource();
            source.Html = FileHelper.GetHtml(2);
            webview.Source = source;
        }

        void LoadData()
        {
        }
    }
}
