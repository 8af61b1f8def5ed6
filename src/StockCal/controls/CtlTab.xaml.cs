/*
 * A three-tab header: InitData fills in the captions and image paths, then selects the first tab.
 * Each tab's click handler turns its own indicator label and caption red and sets the other two
 * back to dark grey and black. It also shows the H image for its own tab and the normal image for
 * the others, then raises that tab's public event. The six image-path fields are shared by all
 * three handlers, so InitData must run before any click for the images to load from the intended
 * paths.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CtlTab : ContentView
    {
        /// <summary>
        /// Raised only after the tab's colours and images have changed, so subscribers see the new
        /// selection already drawn.
        /// </summary>
        public event EventHandler Tab1Click;
        public event EventHandler Tab2Click;
        public event EventHandler Tab3Click;

        /// <summary>
        /// Each tab has a normal path and an H path; the H path is shown only while that tab is
        /// selected.
        /// </summary>
        string Tab1Img = "";
        string Tab1ImgH = "";
        string Tab2Img = "";
        string Tab2ImgH = "";
        string Tab3Img = "";
        string Tab3ImgH = "";
        public CtlTab()
        {
            InitializeComponent();
        }

        public void InitData(string tab1Text, string tab1Img, string tab1ImgH, string tab2Text,
            string tab2Img, string tab2ImgH, string tab3Text, string tab3Img, string tab3ImgH)
        {
            this.lblTabHeader1.Text = tab1Text;
            this.lblTabHeader2.Text = tab2Text;
            this.lblTabHeader3.Text = tab3Text;
            this.Tab1Img = tab1Img;
            this.Tab1ImgH = tab1ImgH;
            this.Tab2Img = tab2Img;
            this.Tab2ImgH = tab2ImgH;
            this.Tab3Img = tab3Img;
            this.Tab3ImgH = tab3ImgH;
            // All three start on their normal image; the call below then swaps tab 1 to its H
            // image.
            this.imgTab1.Source = ImageSource.FromFile(Tab1Img);
            this.imgTab2.Source = ImageSource.FromFile(Tab2Img);
            this.imgTab3.Source = ImageSource.FromFile(Tab3Img);
            // This selects tab 1 and also raises Tab1Click with a null sender and null args, so
            // handlers attached before InitData must accept nulls.
            this.btnTab1_Clicked(null, null);
        }

        private void btnTab1_Clicked(object sender, EventArgs e)
        {
            this.lblTab1.BackgroundColor = Color.Red;
            this.lblTab2.BackgroundColor = Color.DarkGray;
            this.lblTab3.BackgroundColor = Color.DarkGray;
            this.lblTabHeader1.TextColor = Color.Red;
            this.lblTabHeader2.TextColor = Color.Black;
            this.lblTabHeader3.TextColor = Color.Black;
            this.imgTab1.Source = ImageSource.FromFile(Tab1ImgH);
            this.imgTab2.Source = ImageSource.FromFile(Tab2Img);
            this.imgTab3.Source = ImageSource.FromFile(Tab3Img);
            // If nothing is subscribed, the null-conditional call does nothing.
            this.Tab1Click?.Invoke(sender, e);
        }

        private void btnTab2_Clicked(object sender, EventArgs e)
        {
            this.lblTab1.BackgroundColor = Color.DarkGray;
            this.lblTab2.BackgroundColor = Color.Red;
            this.lblTab3.BackgroundColor = Color.DarkGray;
            this.lblTabHeader1.TextColor = Color.Black;
            this.lblTabHeader2.TextColor = Color.Red;
            this.lblTabHeader3.TextColor = Color.Black;
            this.imgTab1.Source = ImageSource.FromFile(Tab1Img);
            this.imgTab2.Source = ImageSource.FromFile(Tab2ImgH);
            this.imgTab3.Source = ImageSource.FromFile(Tab3Img);
            this.Tab2Click?.Invoke(sender, e);
        }

        private void btnTab3_Clicked(object sender, EventArgs e)
        {
            this.lblTab1.BackgroundColor = Color.DarkGray;
            this.lblTab2.BackgroundColor = Color.DarkGray;
            this.lblTab3.BackgroundColor = Color.Red;
            this.lblTabHeader1.TextColor = Color.Black;
            this.lblTabHeader2.TextColor = Color.Black;
            this.lblTabHeader3.TextColor = Color.Red;
            this.imgTab1.Source = ImageSource.FromFile(Tab1Img);
            this.imgTab2.Source = ImageSource.FromFile(Tab2Img);
            this.imgTab3.Source = ImageSource.FromFile(Tab3ImgH);
            this.Tab3Click?.Invoke(sender, e);
        }
    }
}
