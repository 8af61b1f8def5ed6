/*
 * Entry of the embedded haircut.json: a script and its cut value.
 */
namespace StockCal.Helper
{
    public class HairCutObj
    {
        public string script { get; set; }
        public double cut { get; set; }
    }
}
