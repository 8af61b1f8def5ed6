/*
 * Builds a two-tab detail page. The constructor looks up an FNODetails record by menu and submenu
 * ID, shows its description and image, selects the first tab, and passes the record to a strategy
 * control added to stkCal. The tab handlers swap visibility, colours and icons between ctnTab1 and
 * ctnTab2. The toolbar and button handlers show and hide the help panel cntHelp.
 */
using StockCal.Data;
using StockCal.Helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataPage : ContentPage
    {
        private FNODetails data;
        private controls.ctlFNOput ctl = new controls.ctlFNOput();
        private controls.ctlTopStrategy ctlTopS = new controls.ctlTopStrategy();
        public DataPage(int menuID, int SubMenuID, string title)
        {
            InitializeComponent();
            this.Title = title;
            data = CommonFunc.GetFNODetails(menuID, SubMenuID);
            // If no record is found, the page keeps only its title and XAML defaults. No tab is
            // selected, and the strategy control is never added.
            if (data != null)
            {
                lblSummary.Text = data.Description;
                img.Source = ImageSource.FromFile(data.ImageName);
                // Called directly with null arguments to set the starting tab state. The handlers
                // ignore both sender and e.
                btnTab1_Clicked(null, null);
                stkCal.Children.Add(ctlTopS);
                ctlTopS.InitData(data);
            }
        }


        void btnTab1_Clicked(object sender, EventArgs e)
        {
            lblTab1.BackgroundColor = Color.Red;
            lblTab2.BackgroundColor = Color.DarkGray;
            ctnTab1.IsVisible = true;
            ctnTab2.IsVisible = false;
            lblTabHeader1.TextColor = Color.Red;
            lblTabHeader2.TextColor = Color.Black;
            imgTab1.Source = ImageSource.FromFile("overviewred.png");
            imgTab2.Source = ImageSource.FromFile("calgray.png");
        }
        void btnTab2_Clicked(object sender, EventArgs e)
        {
            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor = Color.Red;
            ctnTab1.IsVisible = false;
            ctnTab2.IsVisible = true;
            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Red;
            imgTab1.Source = ImageSource.FromFile("overviewgray.png");
            imgTab2.Source = ImageSource.FromFile("calcred.png");
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            cntHelp.IsVisible = true;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            cntHelp.IsVisible = false;
        }
    }
}
