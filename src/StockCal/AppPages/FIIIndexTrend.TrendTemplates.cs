/*
 * Builds list-row templates for this page. Two factory methods wrap one shared cell builder in
 * DataTemplates, each passing its own binding paths for the long, short and net-long values. Every
 * row is a grid of four equal columns: a formatted date, then three right-aligned values, with the
 * row background bound to the item's BackColor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    public partial class FIIIndexTrend : ContentPage
    {
        private DataTemplate CreateIndexOptionTrendTemplate()
        {
            // The lambda runs once per cell the list creates, so each row gets its own grid and
            // labels instead of sharing one instance.
            return new DataTemplate(() => CreateTrendCell("IndexOptionLong", "IndexOptionShort", "NetIndexOptionLong"));
        }

        private DataTemplate CreateStockTrendTemplate()
        {
            return new DataTemplate(() => CreateTrendCell("StockLong", "StockShort", "NetStockLong"));
        }

        private static ViewCell CreateTrendCell(string longPath, string shortPath, string netLongPath)
        {
            var grid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.SetBinding(VisualElement.BackgroundColorProperty, "BackColor");

            for (int column = 0; column < 4; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The date reads as a two-digit day, abbreviated month name and four-digit year,
            // joined by hyphens; the month text follows the current culture.
            dateLabel.SetBinding(Label.TextProperty, "ActionDate", stringFormat: "{0:dd-MMM-yyyy}");
            Grid.SetColumn(dateLabel, 0);
            grid.Children.Add(dateLabel);

            // The argument order fixes the columns: long in 1, short in 2, net long in 3.
            grid.Children.Add(CreateValueLabel(longPath, 1));
            grid.Children.Add(CreateValueLabel(shortPath, 2));
            grid.Children.Add(CreateValueLabel(netLongPath, 3));

            return new ViewCell { View = grid };
        }

        private static Label CreateValueLabel(string path, int column)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // No format is given, so the bound value is converted to text with the default
            // conversion.
            label.SetBinding(Label.TextProperty, path);
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
