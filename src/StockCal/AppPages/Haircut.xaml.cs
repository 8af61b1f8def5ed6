/*
 * Shows a searchable list of haircut entries, loaded once through FileHelper, filtered by the
 * search text and sorted by script or by cut. Typing, the switch and both order taps all call
 * FilterData, which rebuilds the list's ItemsSource from the cached list; the order taps first set
 * the shared orderByScript flag and swap the red and grey icons.
 */
using Newtonsoft.Json;
using StockCal.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Haircut : ContentPage
    {
        List<HairCutObj> lst;
        /// <summary>
        /// True sorts by script, false by cut.
        /// </summary>
        bool orderByScript = true;

        public Haircut()
        {
            try
            {
                InitializeComponent();
                Title = "Haircut percentage";
                // The list must be loaded before FilterData runs; if it stays null, FilterData
                // leaves the view unchanged.
                lst = FileHelper.GetHairCutData();
                FilterData();
            }
            catch (Exception)
            {
                // Any failure while building the page, including loading data, ends up here; the
                // alert is not awaited.
                Application.Current.MainPage.DisplayAlert("Error", "Unable to process your request, try again.", "OK");
            }
        }

        protected override async void OnAppearing()
        {
        }

        private void FilterData()
        {
            if (lst == null)
            {
                return;
            }
            else
            {
                if (orderByScript)
                {
                    // Trimming makes whitespace-only text count as empty, so every entry is shown;
                    // the match is a case-sensitive Contains against the upper-cased text, so
                    // typing "abc" finds scripts containing "ABC".
                    if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                    {
                        lstResult.ItemsSource = lst.Where(x => x.script.Contains(txtSearch.Text.Trim().ToUpper())).OrderBy(x => x.script).ToList();
                    }
                    else
                    {
                        lstResult.ItemsSource = lst.OrderBy(x => x.script).ToList();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                    {
                        // This uses the same filter as the script branch but sorts ascending by
                        // cut.
                        lstResult.ItemsSource = lst.Where(x => x.script.Contains(txtSearch.Text.Trim().ToUpper())).OrderBy(x => x.cut).ToList();
                    }
                    else
                    {
                        lstResult.ItemsSource = lst.OrderBy(x => x.cut).ToList();
                    }
                }
            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            FilterData();
        }

        /// <summary>
        /// This fires on every property change of the switch, and the switch's value is never read.
        /// </summary>
        private void Switch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FilterData();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void TapGestureOrderScript_Tapped(object sender, EventArgs e)
        {
            imgScript.Source = ImageSource.FromFile("orderred.png");
            imgCut.Source = ImageSource.FromFile("ordergrey.png");
            // The flag is set before FilterData so the rebuild uses the new order.
            orderByScript = true;

            FilterData();
        }

        private void TapGestureOrderCut_Tapped(object sender, EventArgs e)
        {
            imgScript.Source = ImageSource.FromFile("ordergrey.png");
            imgCut.Source = ImageSource.FromFile("orderred.png");
            orderByScript = false;

            FilterData();
        }
    }
}
