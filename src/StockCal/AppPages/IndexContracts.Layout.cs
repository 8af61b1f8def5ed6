/*
 * Builds, in code, a page of long, short and net figures for the DII, FII, Pro and Client
 * categories, with a zoomable chart of four net-value lines bound to ActionDate and NetValue. A
 * hidden full-page table, a progress overlay and a message overlay sit above the main view.
 * TextToColorConverter picks red or green from a value's text.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using Newtonsoft.Json;
using MathNet.Numerics.Random;
using Xamarin.Essentials;
using StockCal.controls;

namespace StockCal.AppPages
{
    public partial class IndexContracts : ContentPage
    {
        private Label lblDate, lblCatDII, lblDIIBuy, lblDIISell, lblDIINet, lblCatFII, lblFIIBuy, lblFIISell, lblFIINet;
        private Label lblCatPro, lblProBuy, lblProSell, lblProNet, lblCatClient, lblClientBuy, lblClientSell, lblClientNet;
        /// <summary>
        /// Line colours match the legend swatches: DII red, FII green, Client blue, Pro orange.
        /// </summary>
        private LineSeries chrtDII, chrtFII, chrtClient, chrtPro;
        private ContentView cntOPtionTable;
        private ListView lstResult;
        private PopupProgressBarCtl overlay;
        private PopupMessageCtl overlayMessage;

        /// <summary>
        /// AbsoluteLayout draws children in the order they were added, so the table and both
        /// overlays cover the main view.
        /// </summary>
        private void InitializeComponent()
        {
            Resources.Add("TextToColorConverter", new TextToColorConverter());

            var mainGrid = new Grid
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Date bar
            var dateBar = new StackLayout
            {
                BackgroundColor = Color.Beige,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Background = CreateHeaderBrush()
            };
            Grid.SetRow(dateBar, 0);
            dateBar.Children.Add(new Label
            {
                Padding = new Thickness(5),
                Text = "Date",
                VerticalTextAlignment = TextAlignment.Center
            });
            lblDate = new Label
            {
                Padding = new Thickness(5),
                Text = "",
                VerticalTextAlignment = TextAlignment.Center
            };
            dateBar.Children.Add(lblDate);
            mainGrid.Children.Add(dateBar);

            // Summary table
            var summaryLayout = new StackLayout
            {
                Margin = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["A700"],
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(summaryLayout, 1);

            var summaryGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1),
                ColumnSpacing = 1,
                RowSpacing = 1,
                BackgroundColor = (Color)Application.Current.Resources["A700"]
            };
            for (int row = 0; row < 5; row++)
                summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int column = 0; column < 4; column++)
                summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Color headerColor = (Color)Application.Current.Resources["A100"];
            summaryGrid.Children.Add(CreateSummaryCell("", 0, 0, TextAlignment.End, headerColor));
            summaryGrid.Children.Add(CreateSummaryCell("Long", 0, 1, TextAlignment.End, headerColor));
            summaryGrid.Children.Add(CreateSummaryCell("Short", 0, 2, TextAlignment.End, headerColor));
            summaryGrid.Children.Add(CreateSummaryCell("Net Long", 0, 3, TextAlignment.End, headerColor));

            lblCatDII = CreateSummaryCell(" ", 1, 0, TextAlignment.Start, Color.White);
            summaryGrid.Children.Add(lblCatDII);
            lblDIIBuy = CreateSummaryCell(" ", 1, 1, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblDIIBuy);
            lblDIISell = CreateSummaryCell("", 1, 2, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblDIISell);
            lblDIINet = CreateSummaryCell("", 1, 3, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblDIINet);

            lblCatFII = CreateSummaryCell(" ", 2, 0, TextAlignment.Start, Color.White);
            summaryGrid.Children.Add(lblCatFII);
            lblFIIBuy = CreateSummaryCell(" ", 2, 1, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblFIIBuy);
            lblFIISell = CreateSummaryCell("", 2, 2, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblFIISell);
            lblFIINet = CreateSummaryCell("", 2, 3, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblFIINet);

            lblCatPro = CreateSummaryCell(" ", 3, 0, TextAlignment.Start, Color.White);
            summaryGrid.Children.Add(lblCatPro);
            lblProBuy = CreateSummaryCell(" ", 3, 1, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblProBuy);
            lblProSell = CreateSummaryCell("", 3, 2, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblProSell);
            lblProNet = CreateSummaryCell("", 3, 3, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblProNet);

            lblCatClient = CreateSummaryCell(" ", 4, 0, TextAlignment.Start, Color.White);
            summaryGrid.Children.Add(lblCatClient);
            lblClientBuy = CreateSummaryCell(" ", 4, 1, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblClientBuy);
            lblClientSell = CreateSummaryCell("", 4, 2, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblClientSell);
            lblClientNet = CreateSummaryCell("", 4, 3, TextAlignment.End, Color.White);
            summaryGrid.Children.Add(lblClientNet);

            summaryLayout.Children.Add(summaryGrid);
            mainGrid.Children.Add(summaryLayout);

            // Trend legend bar
            var trendBar = new StackLayout
            {
                Padding = new Thickness(2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Beige,
                Orientation = StackOrientation.Horizontal,
                Background = CreateHeaderBrush()
            };
            Grid.SetRow(trendBar, 2);
            var trendLabel = new Label
            {
                Text = "Trend",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(trendLabel, 2);
            trendBar.Children.Add(trendLabel);
            trendBar.Children.Add(new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            trendBar.Children.Add(CreateLegendBox(Color.Green));
            trendBar.Children.Add(new Label { Text = "FII", VerticalTextAlignment = TextAlignment.Center });
            trendBar.Children.Add(CreateLegendBox(Color.Red));
            trendBar.Children.Add(new Label { Text = "DII", VerticalTextAlignment = TextAlignment.Center });
            trendBar.Children.Add(CreateLegendBox(Color.Blue));
            trendBar.Children.Add(new Label { Text = "Client", VerticalTextAlignment = TextAlignment.Center });
            trendBar.Children.Add(CreateLegendBox(Color.Orange));
            trendBar.Children.Add(new Label { Text = "Pro", VerticalTextAlignment = TextAlignment.Center });

            var tableImage = new Image
            {
                Source = ImageSource.FromFile("table.png"),
                HeightRequest = 35,
                WidthRequest = 35
            };
            var tapGestureDataTable = new TapGestureRecognizer();
            tapGestureDataTable.Tapped += TapGestureDataTable_Tapped;
            tableImage.GestureRecognizers.Add(tapGestureDataTable);
            trendBar.Children.Add(tableImage);
            mainGrid.Children.Add(trendBar);

            // Trend chart
            var chartLayout = new StackLayout
            {
                Margin = new Thickness(3),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(chartLayout, 3);

            var chart = new SfChart
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            chart.ChartBehaviors.Add(new ChartZoomPanBehavior { EnableSelectionZooming = true });
            chart.PrimaryAxis = new CategoryAxis
            {
                LabelRotationAngle = -45,
                Title = new ChartAxisTitle { Text = "Date" }
            };
            chart.SecondaryAxis = new NumericalAxis
            {
                Title = new ChartAxisTitle { Text = "No. of Contracts" }
            };

            chrtDII = new LineSeries { Color = Color.Red, XBindingPath = "ActionDate", YBindingPath = "NetValue" };
            chart.Series.Add(chrtDII);
            chrtFII = new LineSeries { Color = Color.Green, XBindingPath = "ActionDate", YBindingPath = "NetValue" };
            chart.Series.Add(chrtFII);
            chrtClient = new LineSeries { Color = Color.Blue, XBindingPath = "ActionDate", YBindingPath = "NetValue" };
            chart.Series.Add(chrtClient);
            chrtPro = new LineSeries { Color = Color.Orange, XBindingPath = "ActionDate", YBindingPath = "NetValue" };
            chart.Series.Add(chrtPro);

            chartLayout.Children.Add(chart);
            mainGrid.Children.Add(chartLayout);

            var mainView = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = mainGrid
            };
            AbsoluteLayout.SetLayoutBounds(mainView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainView, AbsoluteLayoutFlags.All);

            // Pop-up data table
            cntOPtionTable = new ContentView
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(128, 128, 128, 192),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(cntOPtionTable, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(cntOPtionTable, AbsoluteLayoutFlags.All);

            var tableLayout = new StackLayout
            {
                Margin = new Thickness(5, 30, 5, 35),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var tableGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            for (int column = 0; column < 5; column++)
                tableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["A900"],
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(titleBar, 0);
            Grid.SetColumn(titleBar, 0);
            Grid.SetColumnSpan(titleBar, 5);
            titleBar.Children.Add(new Label
            {
                Padding = new Thickness(5),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Participant Wise Future Index Long  "
            });
            var closeImage = new Image
            {
                Source = ImageSource.FromFile("close.png"),
                Margin = new Thickness(5),
                HeightRequest = 30,
                WidthRequest = 30
            };
            var tapGestureClose = new TapGestureRecognizer();
            tapGestureClose.Tapped += TapGestureClose_Tapped;
            closeImage.GestureRecognizers.Add(tapGestureClose);
            titleBar.Children.Add(closeImage);
            tableGrid.Children.Add(titleBar);

            Color tableHeaderColor = (Color)Application.Current.Resources["A50"];
            var dateHeader = new Label
            {
                Text = "Date",
                Padding = new Thickness(3),
                BackgroundColor = tableHeaderColor
            };
            Grid.SetColumn(dateHeader, 0);
            Grid.SetRow(dateHeader, 1);
            tableGrid.Children.Add(dateHeader);
            tableGrid.Children.Add(CreateTableHeader("DII", 1, tableHeaderColor));
            tableGrid.Children.Add(CreateTableHeader("FII", 2, tableHeaderColor));
            tableGrid.Children.Add(CreateTableHeader("Client ", 3, tableHeaderColor));
            tableGrid.Children.Add(CreateTableHeader("Pro", 4, tableHeaderColor));

            lstResult = new ListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.Default
            };
            Grid.SetRow(lstResult, 3);
            Grid.SetColumn(lstResult, 0);
            Grid.SetColumnSpan(lstResult, 5);

            var rootLayout = new AbsoluteLayout();

            var resultTemplate = new DataTemplate();
            var resultTemplateLoader = new ResultTemplateLoader
            {
                parentValues = new object[] { resultTemplate, lstResult, tableGrid, tableLayout, cntOPtionTable, rootLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)resultTemplate).LoadTemplate = resultTemplateLoader.LoadDataTemplate;
            lstResult.ItemTemplate = resultTemplate;
            tableGrid.Children.Add(lstResult);

            tableLayout.Children.Add(tableGrid);
            cntOPtionTable.Content = tableLayout;

            overlay = new PopupProgressBarCtl();
            overlayMessage = new PopupMessageCtl();

            rootLayout.Children.Add(mainView);
            rootLayout.Children.Add(cntOPtionTable);
            rootLayout.Children.Add(overlay);
            rootLayout.Children.Add(overlayMessage);

            Content = rootLayout;
        }

        /// <summary>
        /// The gradient runs left to right, and the colour before offset 0.1 stays solid.
        /// </summary>
        private static LinearGradientBrush CreateHeaderBrush()
        {
            var brush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 0)
            };
            brush.GradientStops.Add(new GradientStop { Color = Color.FromRgb(168, 234, 238), Offset = 0.1f });
            brush.GradientStops.Add(new GradientStop { Color = Color.FromRgb(123, 176, 249), Offset = 1f });
            return brush;
        }

        /// <summary>
        /// This only sets the grid row and column; the caller still adds the label to the summary
        /// grid.
        /// </summary>
        private static Label CreateSummaryCell(string text, int row, int column, TextAlignment alignment, Color background)
        {
            var label = new Label
            {
                Padding = new Thickness(3),
                HorizontalTextAlignment = alignment,
                Text = text,
                BackgroundColor = background
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            return label;
        }

        private static BoxView CreateLegendBox(Color color)
        {
            return new BoxView
            {
                WidthRequest = 15,
                HeightRequest = 5,
                VerticalOptions = LayoutOptions.Center,
                Color = color
            };
        }

        /// <summary>
        /// Headers always sit in row 1, below the title bar that spans all five columns.
        /// </summary>
        private static Label CreateTableHeader(string text, int column, Color background)
        {
            var label = new Label
            {
                Text = text,
                BackgroundColor = background,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Padding = new Thickness(3)
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, 1);
            return label;
        }
    }

    public class TextToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any minus sign gives red, so "-1200" is red and "1200" is green.
            if (value.ToString().Contains("-"))
                return Color.Red;
            else return Color.Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
