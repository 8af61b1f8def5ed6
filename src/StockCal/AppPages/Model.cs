/*
 * Holds one row of call and put figures keyed by an integer index. The constructor parses the
 * index from text and divides the target and both cumulative values by 10,000,000, copying the
 * rest unchanged.
 */
using System;

namespace StockCal.AppPages
{
    public class Model
    {

        //To store the XValue
        public int Index { get; set; }

        //To store the Y Value
        public double Target { get; set; }
        public double PutVal { get; set; }


        public double CallValue { get; set; }
        public double CallOI { get; set; }
        public double PutOI { get; set; }
        public double CallVolume { get; set; }
        public double PutVolume { get; set; }
        public double ChangeCallIO { get; set; }
        public double ChangePutIO { get; set; }



        public Model(string xValue, double yValue, double callIO, double putIO, double callCommuilative, double putCommulative, double callVol, double putVol, double changeCallIO, double changePutIO)
        {
            // int.Parse throws on null, non-numeric or out-of-range text, so no Model is built.
            Index = int.Parse(xValue);
            // For example, 25,000,000 becomes 2.5.
            Target = yValue/10000000;
            // Open interest, volume and change values stay unscaled.
            CallOI = callIO;
            PutOI = putIO;
            CallValue = callCommuilative/10000000;
            PutVal = putCommulative/10000000;
            CallVolume = callVol;
            PutVolume = putVol;
            ChangeCallIO = changeCallIO;
            ChangePutIO = changePutIO;

        }
    }
}
