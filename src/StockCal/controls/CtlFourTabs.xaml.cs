/*
 * Renders a row of four tabs, each with a header label, an indicator label and an image, and shows
 * one of them as selected at a time. InitData stores the header texts and the plain and
 * highlighted image paths for every tab, then selects tab 1. Each click handler paints its own
 * indicator and header red and resets the other three to dark gray and black. It then shows its
 * own highlighted image beside the plain ones and raises its matching event. The eight path fields
 * are the state InitData and the handlers share, so until InitData runs every image loads from an
 * empty path.
 */
using System;

using Xamarin.Forms;

namespace StockCal.controls
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CtlFourTabs : ContentView
    {

        /// <summary>
        /// Each event is raised at the end of its click handler with that handler's sender and
        /// arguments; Tab1Click also fires from InitData with both null.
        /// </summary>
        public event EventHandler Tab1Click;
        public event EventHandler Tab2Click;
        public event EventHandler Tab3Click;
        public event EventHandler Tab4Click;


        /// <summary>
        /// Plain image path for tab 1; each field ending in H holds the highlighted path shown
        /// while that tab is selected.
        /// </summary>
        private string Tab1Img = "";
        private string Tab1ImgH ="";
        private string Tab2Img = "";
        private string Tab2ImgH = "";
        private string Tab3Img = "";
        private string Tab3ImgH = "";
        private string Tab4Img = "";
        private string Tab4ImgH = "";

        public CtlFourTabs()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Can be called more than once; each call replaces all texts and paths and resets the
        /// selection to tab 1.
        /// </summary>
        public void InitData(string tab1Text, string  tab1Img, string tab1ImgH,
                             string tab2Text, string tab2Img, string tab2ImgH, 
                             string tab3Text, string tab3Img, string tab3ImgH, 
                             string tab4Text, string tab4Img, string tab4ImgH)
        {
            lblTabHeader1.Text = tab1Text;
            lblTabHeader2.Text = tab2Text;
            lblTabHeader3.Text = tab3Text;
            lblTabHeader4.Text = tab4Text;

            Tab1Img = tab1Img;
            Tab1ImgH = tab1ImgH;
            Tab2Img = tab2Img;
            Tab2ImgH = tab2ImgH;
            Tab3Img = tab3Img;
            Tab3ImgH = tab3ImgH;
            Tab4Img = tab4Img;
            Tab4ImgH = tab4ImgH;

            imgTab1.Source = ImageSource.FromFile(Tab1Img);
            imgTab2.Source = ImageSource.FromFile(Tab2Img);
            imgTab3.Source = ImageSource.FromFile(Tab3Img);
            imgTab4.Source = ImageSource.FromFile(Tab4Img);

            // Selecting tab 1 replaces its plain image, set just above, with the highlighted one,
            // and raises Tab1Click with a null sender and null arguments, so subscribers must
            // accept nulls.
            btnTab1_Clicked(null,null);
        }

        /// <summary>
        /// Each handler rewrites all four tabs, not just the one selected before, so the control
        /// never needs to remember the last selection.
        /// </summary>
        private void btnTab1_Clicked(object sender, System.EventArgs e)
        {

            lblTab1.BackgroundColor = Color.Red;
            lblTab2.BackgroundColor = Color.DarkGray;
            lblTab3.BackgroundColor = Color.DarkGray;
            lblTab4.BackgroundColor =Color.DarkGray;

            lblTabHeader1.TextColor = Color.Red;
            lblTabHeader2.TextColor = Color.Black;
            lblTabHeader3.TextColor = Color.Black;
            lblTabHeader4.TextColor = Color.Black;

            imgTab1.Source = ImageSource.FromFile(Tab1ImgH);
            imgTab2.Source = ImageSource.FromFile(Tab2Img);
            imgTab3.Source = ImageSource.FromFile(Tab3Img);
            imgTab4.Source = ImageSource.FromFile(Tab4Img);

            // The event fires after the visuals change, so subscribers see tab 1 already
            // highlighted; the null-conditional call does nothing when there are no subscribers.
            Tab1Click?.Invoke(sender, e);
        }


        /// <summary>
        /// Follows the tab 1 pattern, with tab 2 as the highlighted tab.
        /// </summary>
        private void btnTab2_Clicked(object sender, System.EventArgs e)
        {

            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor =  Color.Red;
            lblTab3.BackgroundColor = Color.DarkGray;
            lblTab4.BackgroundColor = Color.DarkGray;

            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Red;
            lblTabHeader3.TextColor = Color.Black;
            lblTabHeader4.TextColor = Color.Black;

            imgTab1.Source = ImageSource.FromFile(Tab1Img);
            imgTab2.Source = ImageSource.FromFile(Tab2ImgH);
            imgTab3.Source = ImageSource.FromFile(Tab3Img);
            imgTab4.Source = ImageSource.FromFile(Tab4Img);
            Tab2Click?.Invoke(sender, e);
        }

        private void btnTab3_Clicked(object sender, System.EventArgs e)
        {

            lblTab1.BackgroundColor = Color.DarkGray;
            lblTab2.BackgroundColor = Color.DarkGray;
            lblTab3.BackgroundColor = Color.Red;
            lblTab4.BackgroundColor = Color.DarkGray;

            lblTabHeader1.TextColor = Color.Black;
            lblTabHeader2.TextColor = Color.Black;
            lblTabHeader3.TextColor = Color.Red;
            lblTabHeader4.TextColor = Color.Black;

            imgTab1.Source = ImageSource.FromFile(Tab1Img);
            imgTab2.Source = ImageSource.FromFile(Tab2Img);
            imgTab3.Source = ImageSource.FromFile(Tab3ImgH);
            imgTab4.Source = ImageSource.FromFile(Tab4Img);
            Tab3Click?.Invoke(sender, e);
        }

        /// <summary>
        /// Follows the same pattern for tab 4; a change to colors or image handling must be
        /// repeated in all four handlers to keep the tabs consistent.
        /// </summary>
        private void BtnTab4_Clicked(object sender, System.EventArgs e)
        {

            lblTab1.BackgroundColor =  Color.DarkGray;
            lblTab2.BackgroundColor =  Color.DarkGray;
            lblTab3.BackgroundColor =  Color.DarkGray;
            lblTab4.BackgroundColor =  Color.Red;

            lblTabHeader1.TextColor =  Color.Black;
            lblTabHeader2.TextColor =  Color.Black;
            lblTabHeader3.TextColor =  Color.Black;
            lblTabHeader4.TextColor =  Color.Red;

            imgTab1.Source = ImageSource.FromFile(Tab1Img);
            imgTab2.Source = ImageSource.FromFile(Tab2Img);
            imgTab3.Source = ImageSource.FromFile(Tab3Img);
            imgTab4.Source = ImageSource.FromFile(Tab4ImgH);
            Tab4Click?.Invoke(sender, e);
        }
    }
}
