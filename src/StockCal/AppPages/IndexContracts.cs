/*
 * Shows a daily open-interest summary by participant category, fetched as JSON from a web service.
 * OnAppearing checks for internet and then starts PopulateData, which shows the overlay while it
 * loads. PopulateData computes each row's net value and fills a four-row table from the latest
 * date. It also fills one line chart per category and a list that joins the four categories by
 * date. The two tap handlers show and hide the table container.
 */
using StockCal.WebService;
using Newtonsoft.Json;
using MathNet.Numerics.Statistics;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace StockCal.AppPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexContracts : ContentPage
    {
        public IndexContracts()
        {
            InitializeComponent();
            this.Title = "Participant Open Interest";
        }
        protected override async void OnAppearing()
        {
            // Without internet only an alert is shown, so the page keeps whatever it displayed
            // before.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Connectivity", "Please connect to internet.", "Ok");
                return;
            }
            else
            {
                this.overlay.IsVisible = true;
                // The short wait happens after the overlay is made visible and before loading
                // begins. PopulateData is not awaited, so OnAppearing returns while loading
                // continues.
                await Task.Delay(300);
                PopulateData();
            }

        }

        private async void PopulateData()
        {
            try
            {
                this.overlay.IsVisible = true;
                ServiceHelper objService = new ServiceHelper();
                ServiceResponse response = await objService.GetIndexFNO();
                // An empty payload returns early, so the overlay is hidden here and not at the end
                // of the method.
                if (string.IsNullOrEmpty(response.Data))
                {
                    this.overlay.IsVisible = false;
                    await DisplayAlert("Info", "Data not available.", "OK");
                    return;
                }
                List<IndexFNO> lstFinalData = JsonConvert.DeserializeObject<List<IndexFNO>>(response.Data);
                foreach (var item in lstFinalData)
                {
                    // The net value is long minus short. For example, 120000 long and 95000 short
                    // gives 25000.
                    item.NetValue = Convert.ToInt32(item.ContractLong - item.ContractShort);
                }
                // The latest date is taken across all rows, and every row with that date feeds the
                // table.
                var MaxDate = lstFinalData.Select(dt => dt.ContractDate).Max();
                var MaxDateData = lstFinalData.Where(x => x.ContractDate.Equals(MaxDate)).ToList();

                // The fixed indexes expect the latest date to hold at least four rows, in DII,
                // FII, Client, Pro order as the service returns them. With fewer rows the indexer
                // throws, and the catch below shows the error alert.
                lblDate.Text = MaxDateData[0].ContractDate.ToString("dd-MMM-yyyy");
                //Table 
                lblCatDII.Text = MaxDateData[0].ClientType;
                lblDIIBuy.Text = MaxDateData[0].ContractLong.ToString();
                lblDIISell.Text = MaxDateData[0].ContractShort.ToString();
                lblDIINet.Text = MaxDateData[0].NetValue.ToString();

                lblCatFII.Text = MaxDateData[1].ClientType;
                lblFIIBuy.Text = MaxDateData[1].ContractLong.ToString();
                lblFIISell.Text = MaxDateData[1].ContractShort.ToString();
                lblFIINet.Text = MaxDateData[1].NetValue.ToString();

                lblCatClient.Text = MaxDateData[2].ClientType;
                lblClientBuy.Text = MaxDateData[2].ContractLong.ToString();
                lblClientSell.Text = MaxDateData[2].ContractShort.ToString();
                lblClientNet.Text = MaxDateData[2].NetValue.ToString();

                lblCatPro.Text = MaxDateData[3].ClientType;
                lblProBuy.Text = MaxDateData[3].ContractLong.ToString();
                lblProSell.Text = MaxDateData[3].ContractShort.ToString();
                lblProNet.Text = MaxDateData[3].NetValue.ToString();

                //Line Series

                var ListDII = lstFinalData.Where(x => x.ClientType.Contains("DII")).ToList();
                List<FiiDiiLineEntity> lstDII = new List<FiiDiiLineEntity>();
                foreach (var item in ListDII)
                {
                    lstDII.Add(new FiiDiiLineEntity(item.ContractDate.ToString("dd-MMM-yyyy"), item.NetValue));
                }

                var ListFii = lstFinalData.Where(x => x.ClientType.Contains("FII")).ToList();
                List<FiiDiiLineEntity> lstFii = new List<FiiDiiLineEntity>();
                foreach (var item in ListFii)
                {
                    lstFii.Add(new FiiDiiLineEntity(item.ContractDate.ToString("dd-MMM-yyyy"), item.NetValue));
                }

                var ListClient = lstFinalData.Where(x => x.ClientType.Contains("Client")).ToList();
                List<FiiDiiLineEntity> lstClient = new List<FiiDiiLineEntity>();
                foreach (var item in ListClient)
                {
                    lstClient.Add(new FiiDiiLineEntity(item.ContractDate.ToString("dd-MMM-yyyy"), item.NetValue));
                }
                var ListPro = lstFinalData.Where(x => x.ClientType.Contains("Pro")).ToList();
                List<FiiDiiLineEntity> lstPro = new List<FiiDiiLineEntity>();
                foreach (var item in ListPro)
                {
                    lstPro.Add(new FiiDiiLineEntity(item.ContractDate.ToString("dd-MMM-yyyy"), item.NetValue));
                }


                chrtDII.ItemsSource = lstDII;
                chrtFII.ItemsSource = lstFii;
                chrtClient.ItemsSource = lstClient;
                chrtPro.ItemsSource = lstPro;

                // The inner joins keep only dates present in all four series. For example, if DII
                // has 10 dates and Pro has 9 of them, at most 9 rows come out. A date repeated
                // within one series multiplies the rows for that date. The FII date is used as the
                // key after the first join because it equals the DII date there.
                var output = ListDII.Join(ListFii, DII => DII.ContractDate, FII => FII.ContractDate, (DII, FII) => new { DII, FII })
                               .Join(ListClient, e => e.FII.ContractDate, Clinet => Clinet.ContractDate, (e, Clinet) => new { e, Clinet })
                               .Join(ListPro, e => e.e.FII.ContractDate, Pro => Pro.ContractDate, (e, Pro) => new { dt = e.e.FII.ContractDate, fii = e.e.FII.NetValue, dii = e.e.DII.NetValue, clinet = e.Clinet.NetValue, pro = Pro.NetValue });
                lstResult.ItemsSource = output;
            }
            catch (Exception ex)
            {
                // Any failure during fetch, parse or binding lands here. Labels and charts already
                // set before the failure keep their new values.
                await DisplayAlert("Error", "Unable to process your request, try again.", "OK");
            }
            // This runs after both success and a caught failure, so the overlay never stays up in
            // those paths.
            this.overlay.IsVisible = false;
        }

        void TapGestureClose_Tapped(System.Object sender, System.EventArgs e)
        {
            // Hides the container shown by TapGestureDataTable_Tapped.
            this.cntOPtionTable.IsVisible = false;
        }

        void TapGestureDataTable_Tapped(System.Object sender, System.EventArgs e)
        {
            this.cntOPtionTable.IsVisible = true;
        }
    }
}
