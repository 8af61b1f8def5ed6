/*
 * Two plain row types without logic: NiftyPainEntity carries an Expiry, a strikePrice and call/put
 * pairs (CallIO/PutIO, CallVol/PutVol, ChangeCallIO/ChangePutIO); CommulativeEntity carries
 * StrikePrice, StrikeCumm and call/put value and OI pairs.
 */
namespace StockCal.AppPages
{
    public class NiftyPainEntity
    {
        public string Expiry { get; set; }
        public double strikePrice { get; set; }
        public double CallIO { get; set; }
        public double PutIO { get; set; }
        public double CallVol { get; set; }
        public double PutVol { get; set; }
        public double ChangeCallIO { get; set; }
        public double ChangePutIO { get; set; }
    }

    public class CommulativeEntity
    {
        public double StrikePrice { get; set; }
        public double StrikeCumm { get; set; }
        public double CallVal { get; set; }
        public double PutVal { get; set; }
        public double CallOI { get; set; }
        public double PutOI { get; set; }
    }
}
