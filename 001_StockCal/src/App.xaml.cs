using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
