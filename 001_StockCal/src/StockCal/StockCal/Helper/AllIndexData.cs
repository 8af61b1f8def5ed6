namespace StockCal.Helper
{
    public class AllIndexData
    {
        public string index { get; set; }
        public double last { get; set; }
    }
}
