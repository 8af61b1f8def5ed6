/*
 * Table built in code: CreateGrid resets the grid to the given number of auto-height rows and
 * equal-width columns, AddHeader fills row 0, and AddData places one label per cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctlResultGrid : ContentView
    {
        public ctlResultGrid()
        {
            InitializeComponent();
        }

        public void CreateGrid(int rows, int columns)
        {
            // Clears the cells too, so each CreateGrid starts an empty table.
            grdResult.Children.Clear();
            grdResult.RowDefinitions.Clear();
            grdResult.ColumnDefinitions.Clear();
            for (int i = 0; i < rows; i++)
            {
                grdResult.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int i = 0; i < columns; i++)
            {
                grdResult.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
        }

        public void AddHeader(int column, string text)
        {
            grdResult.Children.Add(new Label
            {
                Text = text,
                Padding = new Thickness(3),
                BackgroundColor = (Color)Application.Current.Resources["A200"]
            }, column, 0);
        }

        public void AddData(int row, int column, decimal value)
        {
            grdResult.Children.Add(new Label
            {
                Text = value.ToString("0.##"),
                Padding = new Thickness(3),
                HorizontalTextAlignment = TextAlignment.End,
                BackgroundColor = Color.White,
                TextColor = column == 0 ? Color.Black : value < 0 ? Color.Red : Color.DarkGreen
            }, column, row);
        }
    }
}
