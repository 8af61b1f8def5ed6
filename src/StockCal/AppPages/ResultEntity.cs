/*
 * One results-calendar row; Result.PopulateData overwrites BackColor with a hex colour chosen by
 * date.
 */
using System;

namespace StockCal.AppPages
{
    public class ResultEntity
    {
        public string Symbol { get; set; }
        public string CompanyName { get; set; }
        public DateTime ResultDate { get; set; }
        public string BackColor { get; set; }
    }
}
