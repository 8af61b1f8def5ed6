/*
 * Builds a two-tab page that shows long/short position figures as charts and lists. The
 * constructor first lets InitializeComponent create the named controls, then gives the four list
 * views identical row templates. It hooks the tab control to TabTapped and makes four images open
 * URLs stored in Application.Current.Properties. It styles the first tab as selected, then starts
 * an async load that fetches two command results through InvestingAPIHelper. Each returned section
 * that passes IsValid and has more than one row fills its own chart, label grid and list. The
 * sections are handled independently, so one missing section leaves the others populated.
 */
using System;
using System.Collections.Generic;
using StockCal.controls;
using StockCal.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("AppPages\\FIIIndexTrend.xaml")]
    public partial class FIIIndexTrend : ContentPage
    {
        public FIIIndexTrend()
        {
            // Must run before anything below, because it creates lstResult, tab, chrtFII and the
            // other named elements this constructor uses.
            InitializeComponent();
           

            // The template factory runs once for each row the list realises, so every row gets its
            // own Grid and Labels. The bindings resolve against the row item's ActionDate,
            // IndexLong, IndexShort, NetLong and BackColor properties.
            lstResult.ItemTemplate = new DataTemplate(() =>
            {
                var ViewCell = new ViewCell() { };
                Grid stackLayout = new Grid
                {
                    Margin = 0,                   
                    Padding = new Thickness(1),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Each row's background comes from the item's BackColor, so the data decides the
                // row colour rather than the list.
                stackLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor"));

                // Five equal star columns split the row width into fifths. The labels below take
                // columns 0 to 3.
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });


                var dt = new Label()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding's string format shows the date as a two-digit day, abbreviated month
                // name and four-digit year, separated by hyphens.
                dt.SetBinding(Label.TextProperty, new Binding("ActionDate", stringFormat: "{0:dd-MMM-yyyy}"));
                Grid.SetColumn(dt, 0);

                // The numeric columns are right-aligned (TextAlignment.End) so figures line up on
                // their last digit.
                var item1 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    
                };
                item1.SetBinding(Label.TextProperty, new Binding("IndexLong"));
                Grid.SetColumn(item1, 1);
                // Same right-aligned style as item1, bound to IndexShort in column 2.
                var item2 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                   
                };
                item2.SetBinding(Label.TextProperty, new Binding("IndexShort"));
                Grid.SetColumn(item2, 2);
                // Same right-aligned style, bound to NetLong in column 3. NetLong is read from the
                // item and is not computed here.
                var item3 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    
                };
                item3.SetBinding(Label.TextProperty, new Binding("NetLong"));
                Grid.SetColumn(item3, 3);

                // The labels are placed by their Grid.SetColumn values, so the order they are
                // added in does not change the layout.
                stackLayout.Children.Add(dt);
                stackLayout.Children.Add(item1);
                stackLayout.Children.Add(item2);
                stackLayout.Children.Add(item3);

                ViewCell.View = stackLayout;
                return ViewCell;
            });
            // lstResult2 uses the same five-column row layout and bindings as lstResult. Changing
            // one template does not change the others.
            lstResult2.ItemTemplate = new DataTemplate(() =>
            {
                var ViewCell = new ViewCell() { };
                Grid stackLayout = new Grid
                {
                    Margin = 0,
                    Padding = new Thickness(1),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                stackLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor"));

                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });


                var dt = new Label()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dt.SetBinding(Label.TextProperty, new Binding("ActionDate", stringFormat: "{0:dd-MMM-yyyy}"));
                Grid.SetColumn(dt, 0);

                var item1 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item1.SetBinding(Label.TextProperty, new Binding("IndexLong"));
                Grid.SetColumn(item1, 1);
                var item2 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item2.SetBinding(Label.TextProperty, new Binding("IndexShort"));
                Grid.SetColumn(item2, 2);
                var item3 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item3.SetBinding(Label.TextProperty, new Binding("NetLong"));
                Grid.SetColumn(item3, 3);

                stackLayout.Children.Add(dt);
                stackLayout.Children.Add(item1);
                stackLayout.Children.Add(item2);
                stackLayout.Children.Add(item3);

                ViewCell.View = stackLayout;
                return ViewCell;
            });
            // lstStockResult gets the same row layout again, built by its own factory.
            lstStockResult.ItemTemplate = new DataTemplate(() =>
            {
                var ViewCell = new ViewCell() { };
                Grid stackLayout = new Grid
                {
                    Margin = 0,
                    Padding = new Thickness(1),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                stackLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor"));

                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });


                var dt = new Label()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dt.SetBinding(Label.TextProperty, new Binding("ActionDate", stringFormat: "{0:dd-MMM-yyyy}"));
                Grid.SetColumn(dt, 0);

                var item1 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item1.SetBinding(Label.TextProperty, new Binding("IndexLong"));
                Grid.SetColumn(item1, 1);
                var item2 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item2.SetBinding(Label.TextProperty, new Binding("IndexShort"));
                Grid.SetColumn(item2, 2);
                var item3 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item3.SetBinding(Label.TextProperty, new Binding("NetLong"));
                Grid.SetColumn(item3, 3);

                stackLayout.Children.Add(dt);
                stackLayout.Children.Add(item1);
                stackLayout.Children.Add(item2);
                stackLayout.Children.Add(item3);

                ViewCell.View = stackLayout;
                return ViewCell;
            });
            // lstStockResult2 gets a fourth copy of the same template.
            lstStockResult2.ItemTemplate = new DataTemplate(() =>
            {
                var ViewCell = new ViewCell() { };
                Grid stackLayout = new Grid
                {
                    Margin = 0,
                    Padding = new Thickness(1),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                stackLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor"));

                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                stackLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });


                var dt = new Label()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dt.SetBinding(Label.TextProperty, new Binding("ActionDate", stringFormat: "{0:dd-MMM-yyyy}"));
                Grid.SetColumn(dt, 0);

                var item1 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item1.SetBinding(Label.TextProperty, new Binding("IndexLong"));
                Grid.SetColumn(item1, 1);
                var item2 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item2.SetBinding(Label.TextProperty, new Binding("IndexShort"));
                Grid.SetColumn(item2, 2);
                var item3 = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,

                };
                item3.SetBinding(Label.TextProperty, new Binding("NetLong"));
                Grid.SetColumn(item3, 3);

                stackLayout.Children.Add(dt);
                stackLayout.Children.Add(item1);
                stackLayout.Children.Add(item2);
                stackLayout.Children.Add(item3);

                ViewCell.View = stackLayout;
                return ViewCell;
            });
            // TabTapped swaps the visible tab panel and restyles the tab buttons.
            tab.OnTabTapped += TabTapped;
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            // The URL is read from Application.Current.Properties when the tap happens, not when
            // the page is built, so a later change to the stored value takes effect on the next
            // tap.
            tapGestureRecognizer1.Tapped += (s, e) =>
            {   
                Device.OpenUri(new Uri(Xamarin.Forms.Application.Current.Properties["IndexURL"].ToString()));
            };
            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (s, e) =>
            {
                // Uses the same IndexURL base as the first image with the text "OI" appended
                // before opening it.
                Device.OpenUri(new Uri(Xamarin.Forms.Application.Current.Properties["IndexURL"].ToString()+"OI"));

            };
            var tapGestureRecognizer4 = new TapGestureRecognizer();
            tapGestureRecognizer4.Tapped += (s, e) =>
            {
                // The two stock images use the IndexFuturesURL property the same way the index
                // images use IndexURL.
                Device.OpenUri(new Uri(Xamarin.Forms.Application.Current.Properties["IndexFuturesURL"].ToString()));

            };
            var tapGestureRecognizer5 = new TapGestureRecognizer();
            tapGestureRecognizer5.Tapped += (s, e) =>
            {
                // Uses the IndexFuturesURL value with "OI" appended.
                Device.OpenUri(new Uri(Xamarin.Forms.Application.Current.Properties["IndexFuturesURL"].ToString() + "OI"));

            };
            // Each image gets its own recognizer. The numbering skips 3, and each image maps to
            // one handler.
            imgInd.GestureRecognizers.Add(tapGestureRecognizer1);
            imgOption.GestureRecognizers.Add(tapGestureRecognizer2);
            imgStoclInd.GestureRecognizers.Add(tapGestureRecognizer4);
            imgStockOption.GestureRecognizers.Add(tapGestureRecognizer5);



            // These calls style the tabs exactly as the Tab1 branch of TabTapped does, so the page
            // opens looking as if Tab1 had been tapped.
            tab.SetButtonShadow(TabEnum.Tab1, false);
            tab.SetButtonFont(TabEnum.Tab1, FontAttributes.Italic, 12);
            tab.SetButtonColors(TabEnum.Tab1, Color.White, Color.FromHex("#405F72"));
            tab.SetButtonColors(TabEnum.Tab2, Color.White, Color.Transparent);
          

            // The whole fetch-and-fill sequence is an async lambda handed to
            // AsyncHelpers.RunOnMainThread. The constructor does not await it, so the page can be
            // shown before data arrives. The controls are only updated after the awaited call
            // returns.
            AsyncHelpers.RunOnMainThread((async () =>
            {
                overlay.LoadProgressBar();
                var tabStackSize = AppHelper.GetTabSize(tab.Height);


                // The message overlay is hidden before the request, so an earlier message does not
                // stay on screen over fresh results.
                overlayMessage.IsVisible = false;             
                // The two command names are sent in one GetMultipleCommandData call. The result
                // object exposes a separately checked property for each section read below.
                var cmdType = new List<string>() { "FIIIndex", "FIIStockFutures" };
                var dat = await InvestingAPIHelper.Instance.GetMultipleCommandData(cmdType, StockCal.Helper.AppHelper.CurrentSession);

                // IsValid gates each section. The Length > 1 test then requires at least two rows
                // before the first row is used for the chart.
                if (dat.FIIIndex.IsValid())
                {
                    if (dat.FIIIndex.Data.Length > 1)
                    {
                        // Only the first row feeds the chart and the split labels. The whole array
                        // still goes to lstResult below.
                        var indexLong = Convert.ToInt64(dat.FIIIndex.Data[0].IndexLong);
                        var indexShort = Convert.ToInt64(dat.FIIIndex.Data[0].IndexShort);
                        // For example, indexLong 500 and indexShort 300 give netlong 200, while
                        // indexLong 300 and indexShort 500 give -200.
                        var netlong = indexLong - indexShort;

                        // Both rows start at one star and are resized below. Their star weights
                        // set how the label grid's height is shared between the long and short
                        // labels.
                        var item1 = new RowDefinition() { Height = GridLength.Star };
                        var item2 = new RowDefinition() { Height = GridLength.Star };
                        // GridLength rejects negative sizes, so a negative net is flipped before
                        // use. With long 300 and short 500, netlong -200 gives the second row 200*
                        // and the first 300*, so the first row gets 300/500 = 60% of the height.
                        if (netlong < 0)
                        {
                            item2.Height = new GridLength(netlong * -1, GridUnitType.Star);
                            item1.Height = new GridLength(indexLong, GridUnitType.Star);

                        }
                        else
                        {
                            // With long 500 and short 300, netlong 200 gives the first row 200*
                            // and the second 300*, so the long label gets 40% of the height. A
                            // zero net lands here and gives the first row zero height.
                            item1.Height = new GridLength(netlong, GridUnitType.Star);
                            item2.Height = new GridLength(indexShort, GridUnitType.Star);

                        }

                        // Only a strictly positive net is green. A net of zero is shown red, the
                        // same as a negative net.
                        chrtFII.Color = netlong > 0 ? Color.Green : Color.Red;
                        chrtFII.YBindingPath = "Element2";
                        // The chart gets a one-element array of an anonymous type. YBindingPath
                        // names Element2, so the plotted value is netlong and Name is carried as
                        // the point's label field.
                        chrtFII.ItemsSource = new[]{
                           new { Name = "Index", Element2 = netlong},};

                        var chartDataGrid = new Grid() { VerticalOptions = LayoutOptions.FillAndExpand };
                        chartDataGrid.RowDefinitions.Add(item1);
                        chartDataGrid.RowDefinitions.Add(item2);

                        // Grid.Children.Add(view, column, row) places the long label in row 0 and
                        // the short label in row 1, matching the star weights set above.
                        chartDataGrid.Children.Add(new Label()
                        {
                            Text = "FII Long\n (" + indexLong.ToString("#,##0") + ")",
                            TextColor = Color.Blue,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = 12

                        }, 0, 0);
                        chartDataGrid.Children.Add(new Label()
                        {
                            Text = "FII Short\n(" + indexShort.ToString("#,##0") + ")",
                            TextColor = Color.Red,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = 12
                        }, 0, 1);

                        // The container is cleared before adding, so running this block again
                        // replaces the earlier grid instead of stacking a second one.
                        stkChart1Data.Children.Clear();
                        stkChart1Data.Children.Add(chartDataGrid);


                        // The list shows every returned row through the template set up in the
                        // constructor, including the row already used for the chart.
                        lstResult.ItemsSource = dat.FIIIndex.Data;

                    }

                }

                // The option section only drives two charts and a list. It has no net calculation
                // and no label grid.
                if (dat.FIIIndexOption.IsValid())
                {
                    if (dat.FIIIndexOption.Data.Length > 1)
                    {
                        // The long and short option charts each plot one point taken from the
                        // first row's IndexLongOption and IndexShortOption values.
                        chrtFIIOptionLong.YBindingPath = "Element2";
                        chrtFIIOptionLong.ItemsSource = new[]{
                           new { Name = "Index", Element2 = Convert.ToInt64(dat.FIIIndexOption.Data[0].IndexLongOption)},};

                        chrtFIIOptionShort.YBindingPath = "Element2";
                        chrtFIIOptionShort.ItemsSource = new[]{
                           new { Name = "Index", Element2 = Convert.ToInt64(dat.FIIIndexOption.Data[0].IndexShortOption)},};

                        lstResult2.ItemsSource = dat.FIIIndexOption.Data;
                    }

                }
                // The stock futures section repeats the index futures logic against chrtFIIStock,
                // stkStockChart1Data and lstStockResult, including the sign flip for a negative
                // net.
                if (dat.FIIStockFutures.IsValid())
                {

                    if (dat.FIIStockFutures.Data.Length > 1)
                    {

                        var indexLong = Convert.ToInt64(dat.FIIStockFutures.Data[0].IndexLong);
                        var indexShort = Convert.ToInt64(dat.FIIStockFutures.Data[0].IndexShort);
                        var netlong = indexLong - indexShort;

                        var item1 = new RowDefinition() { Height = GridLength.Star };
                        var item2 = new RowDefinition() { Height = GridLength.Star };
                        // Same rule as the index block: a negative net is made positive before
                        // becoming a star weight, and indexLong sizes the other row.
                        if (netlong < 0)
                        {
                            item2.Height = new GridLength(netlong * -1, GridUnitType.Star);
                            item1.Height = new GridLength(indexLong, GridUnitType.Star);

                        }
                        else
                        {
                            item1.Height = new GridLength(netlong, GridUnitType.Star);
                            item2.Height = new GridLength(indexShort, GridUnitType.Star);

                        }

                        // A zero net again shows red, because the test is strictly greater than
                        // zero.
                        chrtFIIStock.Color = netlong > 0 ? Color.Green : Color.Red;
                        chrtFIIStock.YBindingPath = "Element2";
                        chrtFIIStock.ItemsSource = new[]{
                           new { Name = "Index", Element2 = netlong},};

                        var stockChartDataGrid = new Grid() { VerticalOptions = LayoutOptions.FillAndExpand };
                        stockChartDataGrid.RowDefinitions.Add(item1);
                        stockChartDataGrid.RowDefinitions.Add(item2);

                        // The stock labels use the same format and colours as the index labels.
                        // Only the source row and the target container differ.
                        stockChartDataGrid.Children.Add(new Label()
                        {
                            Text = "FII Long\n(" + indexLong.ToString("#,##0") + ")",
                            TextColor = Color.Blue,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = 12

                        }, 0, 0);
                        stockChartDataGrid.Children.Add(new Label()
                        {
                            Text = "FII Short\n(" + indexShort.ToString("#,##0") + ")",
                            TextColor = Color.Red,
                            FontAttributes = FontAttributes.Bold,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            FontSize = 12
                        }, 0, 1);

                        // Clearing first keeps exactly one label grid in the container after each
                        // load.
                        stkStockChart1Data.Children.Clear();
                        stkStockChart1Data.Children.Add(stockChartDataGrid);


                        lstStockResult.ItemsSource = dat.FIIStockFutures.Data;

                    }

                }
                // The stock option section mirrors the index option block, feeding the two stock
                // option charts and lstStockResult2 from the first row and the full array.
                if (dat.FIIStockFuturesOption.IsValid())
                {
                    if (dat.FIIStockFuturesOption.Data.Length > 1)
                    {
                        chrtFIIStockOptionLong.YBindingPath = "Element2";
                        chrtFIIStockOptionLong.ItemsSource = new[]{
                           new { Name = "Index", Element2 = Convert.ToInt64(dat.FIIStockFuturesOption.Data[0].IndexLongOption)},};

                        chrtFIIStockOptionShort.YBindingPath = "Element2";
                        chrtFIIStockOptionShort.ItemsSource = new[]{
                           new { Name = "Index", Element2 = Convert.ToInt64(dat.FIIStockFuturesOption.Data[0].IndexShortOption)},};

                        lstStockResult2.ItemsSource = dat.FIIStockFuturesOption.Data;
                    }

                }


            }));            
        }


        /// <summary>
        /// Builds one list row with the same bindings and styling as the constructor's templates,
        /// but with four star columns instead of five, so each of the four labels gets a quarter of
        /// the width. Every call returns a new ViewCell with its own controls, as a DataTemplate
        /// factory needs.
        /// </summary>
        private static ViewCell CreateTrendItemCell()
        {
            var viewCell = new ViewCell();
            Grid itemGrid = new Grid
            {
                Margin = 0,
                Padding = new Thickness(1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The row background follows the bound item's BackColor, as in the constructor's
            // templates.
            itemGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor"));

            itemGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

            var dt = new Label()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The date column uses the same day, abbreviated month, four-digit year format as the
            // list templates.
            dt.SetBinding(Label.TextProperty, new Binding("ActionDate", stringFormat: "{0:dd-MMM-yyyy}"));
            Grid.SetColumn(dt, 0);

            var item1 = new Label()
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            item1.SetBinding(Label.TextProperty, new Binding("IndexLong"));
            Grid.SetColumn(item1, 1);

            var item2 = new Label()
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            item2.SetBinding(Label.TextProperty, new Binding("IndexShort"));
            Grid.SetColumn(item2, 2);

            var item3 = new Label()
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The last column shows the item's NetLong as supplied. Nothing here derives it from
            // IndexLong and IndexShort.
            item3.SetBinding(Label.TextProperty, new Binding("NetLong"));
            Grid.SetColumn(item3, 3);

            itemGrid.Children.Add(dt);
            itemGrid.Children.Add(item1);
            itemGrid.Children.Add(item2);
            itemGrid.Children.Add(item3);

            viewCell.View = itemGrid;
            return viewCell;
        }

        /// <summary>
        /// Handles a tap on either tab. It restyles the tapped tab as selected, clears the other
        /// tab's background and shows only that tab's panel. TabEnum values other than Tab1 and
        /// Tab2 leave the page unchanged.
        /// </summary>
        private void TabTapped(object sender, TabEventArgs e)
        {
           
            if (e.TabTapped == TabEnum.Tab1)
            {
                // This branch repeats the constructor's initial styling, so returning to Tab1
                // restores the opening look.
                tab.SetButtonShadow(TabEnum.Tab1, false);
                tab.SetButtonFont(TabEnum.Tab1, FontAttributes.Italic, 12);
                tab.SetButtonColors(TabEnum.Tab1, Color.White, Color.FromHex("#405F72"));
                tab.SetButtonColors(TabEnum.Tab2, Color.White, Color.Transparent);             
          
                // Exactly one of stkTab1 and stkTab2 stays visible after each branch. The other is
                // hidden in the same step, so the two panels never show together.
                stkTab1.IsVisible = true;
                stkTab2.IsVisible = false;
            }
            else if (e.TabTapped == TabEnum.Tab2)
            {
                // This mirrors the Tab1 branch, with the selected colour moved to Tab2 and Tab1
                // given a transparent background.
                tab.SetButtonShadow(TabEnum.Tab2, false);
                tab.SetButtonFont(TabEnum.Tab2, FontAttributes.Italic, 12);
                tab.SetButtonColors(TabEnum.Tab2, Color.White, Color.FromHex("#405F72"));
                tab.SetButtonColors(TabEnum.Tab1, Color.White, Color.Transparent);
             

                // Hiding stkTab1 and showing stkTab2 only switches visibility. The loaded charts
                // and lists keep their data.
                stkTab1.IsVisible = false;
                stkTab2.IsVisible = true;
            }

           

        }

        
    }






}
