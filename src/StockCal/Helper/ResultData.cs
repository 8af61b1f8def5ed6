/*
 * Wrapper for the decimal that CommonFunc's pay-off methods return.
 */
namespace StockCal.Helper
{
    public class ResultData
    {
        public decimal Value { get; set; }
    }
}
