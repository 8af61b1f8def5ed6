/*
 * Line point holding the date as text and the net value as a double, both set through the
 * constructor.
 */
namespace StockCal.AppPages
{
    public class FiiDiiLineEntity
    {
        public string ActionDate { get; set; }
        public double NetValue { get; set; }

        public FiiDiiLineEntity(string actionDate, double netValue)
        {
            ActionDate = actionDate;
            NetValue = netValue;
        }
    }
}
