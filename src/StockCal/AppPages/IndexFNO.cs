/*
 * Plain data holders: one record per client type and date with long and short contract figures,
 * and one per date with a net integer per category.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;

using Xamarin.Forms;

namespace StockCal.AppPages
{
    public class IndexFNO 
    {
        public string ClientType { get; set; }
        public DateTime ContractDate { get; set; }
        public Double ContractLong { get; set; }
        public Double ContractShort { get; set; }
        /// <summary>
        /// Stored as an integer while both contract figures are doubles.
        /// </summary>
        public int NetValue { get; set; }
    }

    public class CustomNetData 
    { 
        public DateTime ContractDate { get; set; }
        public int FII { get; set; }
        public int DII { get; set; }
        public int Pro { get; set; }
        public int Client { get; set; }
        
    }

}
