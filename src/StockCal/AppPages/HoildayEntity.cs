/*
 * Holds one date with a description, its weekday as text and a BackColor string, none validated.
 */
using System;

namespace StockCal.AppPages
{

    public class HoildayEntity
    {
        public string Description { get; set; }
        public DateTime HoildayDate { get; set; }

        public string BackColor { get; set; }

        public string WeekDay { get; set; }
    }


}
