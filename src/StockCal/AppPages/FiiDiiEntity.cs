/*
 * Plain data row: a date, a category, and buy, sell and net values, with NetValue stored rather
 * than computed.
 */
using System;

namespace StockCal.AppPages
{
    public class FiiDiiEntity
    {
        public DateTime ActionDate { get; set; }
        public string CategoryT { get; set; }
        public decimal BuyValue { get; set; }
        public decimal SellValue { get; set; }
        public decimal NetValue { get; set; }
    }
}
