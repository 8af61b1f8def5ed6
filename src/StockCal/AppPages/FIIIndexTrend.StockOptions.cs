/*
 * Builds the row template for a list of stock option figures and defines the data item each row
 * binds to. Each row is a four-column grid: the action date, then stock option long, short and net
 * long values. Bindings are by property-name strings, so renaming a property on the bound item
 * silently blanks its column.
 */
using System;
using Xamarin.Forms;

namespace StockCal.AppPages
{
    public partial class FIIIndexTrend : ContentPage
    {
        #region Data Template

        private static DataTemplate CreateStockOptionTemplate()
        {
            // The factory lambda runs once per created cell, so every row gets its own grid and
            // labels.
            return new DataTemplate(() =>
            {
                // Four star columns split the row width equally, each taking a quarter.
                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(1),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                // The row background comes from the bound item's BackColor value, so row colouring
                // is decided by the data, not the template.
                grid.SetBinding(VisualElement.BackgroundColorProperty, "BackColor");

                var dateLabel = new Label
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The format prints a two-digit day, abbreviated month and four-digit year,
                // separated by hyphens.
                dateLabel.SetBinding(Label.TextProperty, "ActionDate", stringFormat: "{0:dd-MMM-yyyy}");
                Grid.SetColumn(dateLabel, 0);
                grid.Children.Add(dateLabel);

                // Shared by the three numeric columns. End alignment right-aligns the numbers so
                // their digits line up down the list.
                Label CreateValueLabel(string path, int column)
                {
                    var label = new Label
                    {
                        HorizontalTextAlignment = TextAlignment.End,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // No string format is given, so the decimal shows with its default text
                    // conversion.
                    label.SetBinding(Label.TextProperty, path);
                    Grid.SetColumn(label, column);
                    return label;
                }

                grid.Children.Add(CreateValueLabel("StockOptionLong", 1));
                grid.Children.Add(CreateValueLabel("StockOptionShort", 2));
                grid.Children.Add(CreateValueLabel("NetStockOptionLong", 3));

                // The grid is wrapped as the cell's view.
                return new ViewCell { View = grid };
            });
        }

        #endregion
    }
    /// <summary>
    /// One record of futures and options positions per action date. The template binds only
    /// ActionDate and the stock option fields. Net values are stored as given and not computed
    /// here.
    /// </summary>
    public class StockIndexFutureFII
    {
        public int ID { get; set; }
        public DateTime ActionDate { get; set; }
        public decimal IndexLong { get; set; }
        public decimal IndexShort { get; set; }
        public decimal StockLong { get; set; }
        public decimal StockShort { get; set; }
        public decimal NetLong { get; set; }
        public decimal NetStockLong { get; set; }
        public DateTime CreatedDate { get; set; }
        public decimal IndexOptionLong { get; set; }
        public decimal IndexOptionShort { get; set; }
        public decimal StockOptionLong { get; set; }
        public decimal StockOptionShort { get; set; }
        public decimal NetIndexOptionLong { get; set; }
        public decimal NetStockOptionLong { get; set; }
    }
}
