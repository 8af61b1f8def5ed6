/*
 * Saved index entry; PivotPoint picks one by its exact index name.
 */
namespace StockCal.Helper
{
    public class AllIndexData
    {
        public string index { get; set; }
        public double last { get; set; }
        public double high { get; set; }
        public double low { get; set; }
    }
}
