/*
 * Builds the page from its XAML markup at runtime, then binds each named element to its field: a
 * date label, per-category buy, sell and net labels, four chart line series, an option-table
 * container, a result list and two overlays. Loading must come first, because the names exist only
 * once the markup is parsed.
 */
using StockCal.controls;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace StockCal.AppPages
{
    public partial class IndexContracts : ContentPage
    {
        private void __InitComponentRuntime()
        {
            // Parses this type's markup into this instance; every lookup below depends on it.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::StockCal.AppPages.IndexContracts));
            // Each string must match an x:Name in the markup exactly; a renamed element leaves its
            // field null.
            lblDate = this.FindByName<Label>("lblDate");
            lblCatDII = this.FindByName<Label>("lblCatDII");
            lblDIIBuy = this.FindByName<Label>("lblDIIBuy");
            lblDIISell = this.FindByName<Label>("lblDIISell");
            lblDIINet = this.FindByName<Label>("lblDIINet");
            lblCatFII = this.FindByName<Label>("lblCatFII");
            lblFIIBuy = this.FindByName<Label>("lblFIIBuy");
            lblFIISell = this.FindByName<Label>("lblFIISell");
            lblFIINet = this.FindByName<Label>("lblFIINet");
            lblCatPro = this.FindByName<Label>("lblCatPro");
            lblProBuy = this.FindByName<Label>("lblProBuy");
            lblProSell = this.FindByName<Label>("lblProSell");
            lblProNet = this.FindByName<Label>("lblProNet");
            lblCatClient = this.FindByName<Label>("lblCatClient");
            lblClientBuy = this.FindByName<Label>("lblClientBuy");
            lblClientSell = this.FindByName<Label>("lblClientSell");
            lblClientNet = this.FindByName<Label>("lblClientNet");
            // The chart elements must be LineSeries for these typed lookups.
            chrtDII = this.FindByName<LineSeries>("chrtDII");
            chrtFII = this.FindByName<LineSeries>("chrtFII");
            chrtClient = this.FindByName<LineSeries>("chrtClient");
            chrtPro = this.FindByName<LineSeries>("chrtPro");
            cntOPtionTable = this.FindByName<ContentView>("cntOPtionTable");
            lstResult = this.FindByName<ListView>("lstResult");
            // Both overlays use the app's own controls from StockCal.controls.
            overlay = this.FindByName<PopupProgressBarCtl>("overlay");
            overlayMessage = this.FindByName<PopupMessageCtl>("overlayMessage");
        }
    }
}
