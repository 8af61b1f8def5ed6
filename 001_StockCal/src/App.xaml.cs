using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static string ServiceUrl { get; set; } = "http://localhost:5080/";

        public App()
        {
            InitializeComponent();
        }
    }
}
