/*
 * Shows a three-tab menu page that opens a data page for the tapped submenu item. The constructor
 * loads the submenu data, keeps the first entry for each of main IDs 1, 2 and 3, and opens tab 1.
 * Each tab handler highlights its own label, header and icon, dims the other two, binds the list
 * to that tab's submenu and records the tab's entry. A tap then pushes a DataPage built from that
 * recorded entry's MainID and the tapped item's ID and text.
 */
namespace StockCal {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MainPage : Xamarin.Forms.ContentPage {
        /// <summary>
        /// Each of these three holds the first entry whose MainID is 1, 2 or 3, or null when
        /// GetSubMenu returns none with that ID.
        /// </summary>
        private StockCal.Data.MenuEntity menu1;
        private StockCal.Data.MenuEntity menu2;
        private StockCal.Data.MenuEntity menu3;
        /// <summary>
        /// Every tab handler sets this field, and the tap handler reads its MainID.
        /// </summary>
        private StockCal.Data.MenuEntity SelectedMenuEntity;
        
        public MainPage() {
            this.InitializeComponent();
            this.Title = "";
            List<StockCal.Data.MenuEntity> lst = StockCal.Helper.CommonFunc.GetSubMenu();
            menu1 = lst.Where(x => (x.MainID == 1)).FirstOrDefault();
            menu2 = lst.Where(x => (x.MainID == 2)).FirstOrDefault();
            menu3 = lst.Where(x => (x.MainID == 3)).FirstOrDefault();
            // Calling the handler with null arguments, which it ignores, opens the page on tab 1
            // and sets SelectedMenuEntity before any tap can happen.
            this.btnTab1_Clicked(null, null);
        }

        /// <summary>
        /// The active tab gets red and a colored icon, while the other two get dark gray or black
        /// and gray icons.
        /// </summary>
        private void btnTab1_Clicked(object sender, EventArgs e) {
            lblTab1.BackgroundColor = Color.Red;
            lblTab2.BackgroundColor = Color.DarkGray;
            lblTab3.BackgroundColor = Color.DarkGray;
            listSubMenu.ItemsSource = menu1.SubMenu;
            SelectedMenuEntity = menu1;
            lblTabHeader1.TextColor = Color.Red;
            lblTabHeader2.TextColor = Color.Black;
            lblTabHeader3.TextColor = Color.Black;
            imgTab1.Source = ImageSource.FromFile("stockupgreen.png");
            imgTab2.Source = ImageSource.FromFile("stocknutralgray.png");
            imgTab3.Source = ImageSource.FromFile("stockdowngray.png");
        }

        private void btnTab2_Clicked(object sender, EventArgs e) {
            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor = Color.Red;
            lblTab3.BackgroundColor = Color.DarkGray;
            listSubMenu.ItemsSource = menu2.SubMenu;
            SelectedMenuEntity = menu2;
            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Red;
            lblTabHeader3.TextColor = Color.Black;
            imgTab1.Source = ImageSource.FromFile("stockupgray.png");
            imgTab2.Source = ImageSource.FromFile("stocknutralcolor.png");
            imgTab3.Source = ImageSource.FromFile("stockdowngray.png");
        }

        private void btnTab3_Clicked(object sender, EventArgs e) {
            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor = Color.DarkGray;
            lblTab3.BackgroundColor = Color.Red;
            listSubMenu.ItemsSource = menu3.SubMenu;
            SelectedMenuEntity = menu3;
            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Black;
            lblTabHeader3.TextColor = Color.Red;
            imgTab1.Source = ImageSource.FromFile("stockupgray.png");
            imgTab2.Source = ImageSource.FromFile("stocknutralgray.png");
            imgTab3.Source = ImageSource.FromFile("stockdownred.png");
        }

        private async void listSubMenu_ItemTapped(object sender, ItemTappedEventArgs e) {
            // Clearing the selection keeps the tapped row from staying highlighted.
            listSubMenu.SelectedItem = null;
            // The list is bound to SubMenu collections, so the tapped item is read as a
            // SubMenuEntity.
            StockCal.Data.SubMenuEntity selectedItem = e.Item as StockCal.Data.SubMenuEntity ;
            await this.Navigation.PushAsync(new StockCal.AppPages.DataPage(SelectedMenuEntity.MainID, selectedItem.SubMenuID, selectedItem.Text));       
        }
    }
}
