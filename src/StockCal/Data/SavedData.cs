/*
 * One saved strategy, with its input values kept as strings plus its options; ctlSaveDialog stores
 * a list of these keyed by FileName.
 */
using System.Collections.Generic;

namespace StockCal.Data
{
    public class SavedData
    {
        public string FileName { get; set; }
        public string CurrentValue { get; set; }
        public string ClosingValue { get; set; }
        public string MidValue { get; set; }
        public string TickValue { get; set; }
        public List<OptionInput> Options { get; set; }
        public string BackColor { get; set; } = "White";
    }
}
