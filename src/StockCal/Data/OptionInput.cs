/*
 * One option row: lot size, premium and strike price, its OptionTypes value and a Header label.
 */
namespace StockCal.Data
{
    public class OptionInput
    {
        public int LotSize { get; set; }
        public decimal premium { get; set; }
        public decimal StrikePrice { get; set; }
        public OptionType OptionTypes { get; set; }
        public string Header { get; set; }
    }
}
