/*
 * Loads the latest foreign and domestic institutional trade values and shows them as summary
 * labels, two date-ordered net-value charts and a date-matched table. Each time the page appears,
 * it checks internet access, shows a loading overlay and starts PopulateData, which fetches JSON
 * through ServiceHelper, deserializes it and binds the results. Two tap handlers show and hide the
 * table container.
 */
using Newtonsoft.Json;
using StockCal.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace StockCal.AppPages {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FIIDII : ContentPage {

    public FIIDII() {
      this.InitializeComponent();
      this.Title = "FII and DII trade value";
    }

    /// <summary>
    /// PopulateData is async void and not awaited, so this method returns while loading continues.
    /// Without internet it returns before the overlay is shown.
    /// </summary>
    protected async override void OnAppearing() {
      if (Connectivity.NetworkAccess != NetworkAccess.Internet) {
        await DisplayAlert("Connectivity", "Please connect to internet.", "Ok");
        return;
      }

      this.overlay.IsVisible = true;
      await Task.Delay(300);
      PopulateData();
    }

    /// <summary>
    /// Failures, including deserialization errors, are caught here; the overlay is hidden on every
    /// path.
    /// </summary>
    private async void PopulateData() {

      try {
        this.overlay.IsVisible = true;
        ServiceHelper apiHelper = new ServiceHelper();
        ServiceResponse resp = await apiHelper.GetFIIDIIData();

        if (string.IsNullOrEmpty(resp.Data)) {
          this.overlay.IsVisible = false;
          await DisplayAlert("Info", "Data not available.", "OK");
          return;
        }

        List<FiiDiiEntity> objFIIDIIData = JsonConvert.DeserializeObject<List<FiiDiiEntity>>(resp.Data);

        // Fewer than two entries throws here and goes to the error alert. Entry 0 fills the DII
        // labels and entry 1 fills the FII labels.
        this.lblDate.Text = objFIIDIIData[0].ActionDate.ToString("dd-MMM-yyyy");
        this.lblCatDII.Text = objFIIDIIData[0].CategoryT;
        this.lblDIIBuy.Text = objFIIDIIData[0].BuyValue.ToString();
        this.lblDIISell.Text = objFIIDIIData[0].SellValue.ToString();
        this.lblDIINet.Text = objFIIDIIData[0].NetValue.ToString();

        this.lblCatFII.Text = objFIIDIIData[1].CategoryT;
        this.lblFIIBuy.Text = objFIIDIIData[1].BuyValue.ToString();
        this.lblFIISell.Text = objFIIDIIData[1].SellValue.ToString();
        this.lblFIINet.Text = objFIIDIIData[1].NetValue.ToString();

        // Matching is by substring and sorted by ascending date, so the chart runs from oldest to
        // newest.
        var dIIDate = objFIIDIIData.Where(x => x.CategoryT.Contains("DII")).OrderBy(x => x.ActionDate).ToList();
        var dtLstDII = new List<FiiDiiLineEntity>();
        foreach (var item in dIIDate) {
          dtLstDII.Add(new FiiDiiLineEntity(item.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(item.NetValue)));
        }

        var fIIDate = objFIIDIIData.Where(x => x.CategoryT.Contains("FII")).OrderBy(x => x.ActionDate).ToList();
        var dtLstFII = new List<FiiDiiLineEntity>();
        foreach (var item in fIIDate) {
          dtLstFII.Add(new FiiDiiLineEntity(item.ActionDate.ToString("dd-MMM-yyyy"), Convert.ToDouble(item.NetValue)));
        }

        this.chrtDII.ItemsSource = dtLstDII;
        this.chrtFII.ItemsSource = dtLstFII;

        // Inner join on date, so only dates present in both series produce rows. For example, DII
        // dates {1, 2, 3} and FII dates {2, 3} give two rows.
        var lst = from dii in dIIDate
                  join fii in fIIDate on dii.ActionDate equals fii.ActionDate
                  select new { dt = dii.ActionDate, DII = dii.NetValue, FII = fii.NetValue };

        this.lstResult.ItemsSource = lst;



      }
      catch (Exception ex) {
        await DisplayAlert("Error", "Unable to process your request, try again.", "OK");
      }

      this.overlay.IsVisible = false;
    }

    void TapGestureClose_Tapped(System.Object sender, System.EventArgs e) {
      this.cntOPtionTable.IsVisible = false;
    }

    /// <summary>
    /// Shows the container that holds the joined table.
    /// </summary>
    void TapGestureDataTable_Tapped(System.Object sender, System.EventArgs e) {
      this.cntOPtionTable.IsVisible = true;
    }
  }
}
