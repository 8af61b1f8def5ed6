/*
 * A plain record of one pull date with integer values for four indexes, plus an ID and a creation
 * time.
 */
using System;

namespace StockCal.AppPages
{
    public class StockIndexTrend
    {
        public int ID { get; set; }
        public DateTime PullDate { get; set; }
        public int Vix { get; set; }
        public int NIFTY50 { get; set; }
        public int NIFTYBANK { get; set; }
        public int NIFTYFS { get; set; }
        public DateTime createddate { get; set; }
    }
}
