/*
 * Holds simple data records (a named list of integer Index/Target pairs) and a two-tab header
 * control. The control is set up once through InitData, which stores a normal and a highlighted
 * image path for each tab and then selects the first tab. Selecting a tab colors its indicator and
 * header red, greys out the other tab, and swaps each tab's image between its normal and
 * highlighted path. It then raises the matching public event.
 */
namespace StockCal.controls
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    
    
    /// <summary>
    /// Pairs a name with a list of ModelObj entries; DataVals stays null until a list is assigned.
    /// </summary>
    public class DataList
    {
        
        private string LineNameField;
        
        private System.Collections.Generic.List<ModelObj> DataValsField;
        
        public string LineName
        {
            get
            {
                return this.LineNameField;
            }
            set
            {
                this.LineNameField = value;
            }
        }
        
        public System.Collections.Generic.List<ModelObj> DataVals
        {
            get
            {
                return this.DataValsField;
            }
            set
            {
                this.DataValsField = value;
            }
        }
    }
    
    /// <summary>
    /// One Index/Target integer pair; both default to 0 when not set.
    /// </summary>
    public class ModelObj
    {
        
        private int IndexField;
        
        private int TargetField;
        
        public int Index
        {
            get
            {
                return this.IndexField;
            }
            set
            {
                this.IndexField = value;
            }
        }
        
        public int Target
        {
            get
            {
                return this.TargetField;
            }
            set
            {
                this.TargetField = value;
            }
        }
    }
}
namespace StockCal.controls
{
	using System;
	using Xamarin.Forms;
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class CtlTwoTab : global::Xamarin.Forms.ContentView
	{
		
		/// <summary>
		/// Normal and highlighted (H) image paths for each tab; they keep these initial values
		/// until InitData assigns them.
		/// </summary>
		private string Tab1Img = "";
		
		private string Tab1ImgH = "";
		
		private string Tab2Img = "";
		
		private string Tab2ImgH = "";
		
		public CtlTwoTab()
		{
			this.InitializeComponent();
		}
		
		public event EventHandler Tab1Click;
		
		public event EventHandler Tab2Click;
		
		/// <summary>
		/// Initialize
		/// </summary>
		public void InitData(string tab1Text, string tab1Img, string tab1ImgH, string tab2Text, string tab2Img, string tab2ImgH)
		{
			this.lblTabHeader1.Text = tab1Text;
			this.lblTabHeader2.Text = tab2Text;
			Tab1Img = tab1Img;
			Tab1ImgH = tab1ImgH;
			Tab2Img = tab2Img;
			Tab2ImgH = tab2ImgH;
			
			// Tab 1's normal image is replaced right away by the selection call below.
			imgTab1.Source = ImageSource.FromFile(Tab1Img);
			imgTab2.Source = ImageSource.FromFile(Tab2Img);
			
			// Makes tab 1 the default selection. This also raises Tab1Click with a null sender and
			// null args, so any handler attached before InitData runs.
			btnTab1_Clicked(null, null);
		}
		
		/// <summary>
		/// Tab1 event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnTab1_Clicked(object sender, EventArgs e)
		{
			lblTab1.BackgroundColor = Color.Red;
			lblTab2.BackgroundColor = Color.DarkGray;

			lblTabHeader1.TextColor = Color.Red;
			lblTabHeader2.TextColor = Color.Black;

			imgTab1.Source = ImageSource.FromFile(Tab1ImgH);
			imgTab2.Source = ImageSource.FromFile(Tab2Img);
			
			// Raised after the visuals are updated; nothing happens if no handler is attached.
			Tab1Click?.Invoke(sender, e);  
		}
		
		/// <summary>
		/// Tab2 event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnTab2_Clicked(object sender, EventArgs e)
		{
			lblTab1.BackgroundColor = Color.DarkGray;
			lblTab2.BackgroundColor = Color.Red;

			lblTabHeader1.TextColor = Color.Black;
			lblTabHeader2.TextColor = Color.Red;
			
			// Mirrors btnTab1_Clicked: tab 1 goes back to its normal image while tab 2 shows its
			// highlighted one.
			imgTab1.Source = ImageSource.FromFile(Tab1Img);
			imgTab2.Source = ImageSource.FromFile(Tab2ImgH);
			
			Tab2Click?.Invoke(sender, e);  
		}
	}
}
