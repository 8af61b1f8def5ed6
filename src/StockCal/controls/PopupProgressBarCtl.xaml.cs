/*
 * Overlay view whose content comes wholly from its XAML; the code only loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupProgressBarCtl : ContentView
    {
        public PopupProgressBarCtl()
        {
            InitializeComponent();
        }
    }
}
