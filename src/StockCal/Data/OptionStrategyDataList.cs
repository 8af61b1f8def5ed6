/*
 * Two row types: one holds only a closing value, and the other adds Profit plus background and
 * text colour strings.
 */
namespace StockCal.Data
{
    public class OptionStrategyDataList
    {
        public decimal ClosingValue { get; set; }
    }

    public class OptionDataList
    {
        public decimal ClosingValue { get; set; }
        public decimal Profit { get; set; }
        public string BackColor { get; set; }
        public string TextColor { get; set; }
    }
}
