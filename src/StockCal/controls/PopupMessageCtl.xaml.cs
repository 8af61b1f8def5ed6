/*
 * A message overlay for a page: each of three ShowMessage overloads fills the header and message
 * labels, makes the view visible and records in two fields what pressing OK should do. Pressing OK
 * hides the view and, when a custom action was requested, pops the current page, either modally or
 * from the navigation stack depending on the stored flag. Only the four-argument overload can set
 * the modal flag; the other two reset it to false.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupMessageCtl : ContentView
    {
        public PopupMessageCtl()
        {
            InitializeComponent();

            // On tablets and desktops the message panel is fixed at 300 wide, while phones keep
            // the width the layout gives.
            if (Device.Idiom != TargetIdiom.Phone)
            {
                stackMessage.WidthRequest = 300;
            }
        }
        private async void btnMessageOK_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;

            // Action is 1 only if the last ShowMessage call passed isCustomAction as true;
            // otherwise OK just closes the popup.
            if(Action == 1)
            {
                if(ISModel == true)
                {
                   await Navigation.PopModalAsync();
                }
                else
                {
                  await Navigation.PopAsync();
                }
                
            }
        }

        /// <summary>
        /// A value of 1 makes dismissal pop the page, and 0 only hides the view. ISModel picks
        /// PopModalAsync over PopAsync.
        /// </summary>
        private int Action;
        private bool ISModel;
        public void ShowMessage( string Message,bool isCustomAction, bool isError)
        {
            ISModel = false;
            lblMessage.Text = Message;
            this.IsVisible = true;
            if (isError)
            {
                 lblHeader.Text = "Error";
            }else
            {
                lblHeader.Text = "Success";
            }
            if(isCustomAction)
            {
                Action = 1;
            }else
            {
                Action = 0;
            }
        }
        /// <summary>
        /// The header text is used exactly as given, instead of the fixed Error or Success header.
        /// </summary>
        public void ShowMessage(string Message, bool isCustomAction, string Header )
        {
            ISModel = false;
            lblMessage.Text = Message;
            this.IsVisible = true;
            lblHeader.Text = Header;
           

            if (isCustomAction)
            {
                Action = 1;
            }
            else
            {
                Action = 0;
            }
        }

        public void ShowMessage(string Message, bool isCustomAction, bool isError, bool isModel)
        {
            // For example, ShowMessage("Saved", true, false, true) shows a Success header, and OK
            // then pops the modal page.
            ISModel = isModel;
            lblMessage.Text = Message;
            this.IsVisible = true;
            if (isError)
            {
                lblHeader.Text = "Error";
            }
            else
            {
                lblHeader.Text = "Success";
            }
            if (isCustomAction)
            {
                Action = 1;
            }
            else
            {
                Action = 0;
            }
        }
    }
}
