/*
 * Yes/No overlay: Show makes it visible, either button hides it, and only Yes then raises
 * DeleteButtonEvent with the click's event args.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionConfirmation : ContentView
    {
        public event EventHandler DeleteButtonEvent;

        public ActionConfirmation()
        {
            InitializeComponent();
        }

        public void Show()
        {
            this.IsVisible = true;
        }

        private void btnYes_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
            // Hidden before the event fires, so a handler may call Show again to reopen it.
            DeleteButtonEvent?.Invoke(this, e);
        }

        private void btnNo_Clicked(object sender, EventArgs e)
        {
            this.IsVisible = false;
        }
    }
}
