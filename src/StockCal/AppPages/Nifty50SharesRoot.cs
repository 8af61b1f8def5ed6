/*
 * Root object with a data list of shares, each carrying priority, symbol, lastPrice and pChange.
 */
using System.Collections.Generic;

namespace StockCal.AppPages
{
    public class Nifty50SharesRoot
    {
        public List<Nifty50Share> data { get; set; }
    }

    public class Nifty50Share
    {
        public int priority { get; set; }
        public string symbol { get; set; }
        public double lastPrice { get; set; }
        public double pChange { get; set; }
    }
}
