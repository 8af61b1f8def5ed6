/*
 * Plain data record pairing an integer ID and Pain value with two dates; it holds no logic.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace StockCal.AppPages
{
    public class PainEntity
    {
        public int ID { get; set; }
        public int Pain { get; set; }
        public DateTime PainDate { get; set; }
        public DateTime NSEExpiryDate { get; set; }
       
    }
}
