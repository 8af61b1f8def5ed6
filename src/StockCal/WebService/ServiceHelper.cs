/*
 * HTTP client for the app's data service: each public method names a route, with any query string,
 * and GetData fetches App.ServiceUrl plus that route as text. A failing status or an
 * HttpRequestException gives a ServiceResponse with empty Data instead of an error, so callers
 * test Data for emptiness.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace StockCal.WebService
{
    public class ServiceResponse
    {
        public string Data { get; set; } = "";
    }

    public class ServiceHelper
    {
        /// <summary>
        /// One static HttpClient serves every instance, so pages that create a ServiceHelper per
        /// request still share one client and its connections.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public Task<ServiceResponse> GetAllIndices()
        {
            return GetData("api/allindices");
        }

        public Task<ServiceResponse> GetFIIDIIData()
        {
            return GetData("api/fiidii");
        }

        public Task<ServiceResponse> GetFIIIndexTrend()
        {
            return GetData("api/fiiindextrend");
        }

        public Task<ServiceResponse> GetIndexFNO()
        {
            return GetData("api/indexfno");
        }

        public Task<ServiceResponse> GetNiftyPainTrend(bool isNifty)
        {
            // bool.ToString gives True or False, which is lowered here to true or false for the
            // query.
            return GetData("api/paintrend?isNifty=" + isNifty.ToString().ToLower());
        }

        public Task<ServiceResponse> GetHolidayList()
        {
            return GetData("api/holidays");
        }

        public Task<ServiceResponse> GetNiftyPainData(int niftyType)
        {
            return GetData("api/optionchain?type=" + niftyType);
        }

        public Task<ServiceResponse> GetNifty50ShareData(int niftyID)
        {
            return GetData("api/indexshares?id=" + niftyID);
        }

        public Task<ServiceResponse> GetIndexTrend()
        {
            return GetData("api/indextrend");
        }

        public Task<ServiceResponse> GetResults()
        {
            return GetData("api/results");
        }

        private async Task<ServiceResponse> GetData(string route)
        {
            ServiceResponse response = new ServiceResponse();
            try
            {
                // Only HttpRequestException is caught; a timeout surfaces as TaskCanceledException
                // and reaches the caller, where Result's catch-all handles it.
                HttpResponseMessage result = await client.GetAsync(App.ServiceUrl + route);
                if (result.IsSuccessStatusCode)
                {
                    response.Data = await result.Content.ReadAsStringAsync();
                }
            }
            catch (HttpRequestException)
            {
            }
            return response;
        }
    }
}
