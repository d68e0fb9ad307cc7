/*
 * Stores current week, fortnight and month ending dates and a year start. DayOfWeek here is an
 * int? rather than the System.DayOfWeek enum, so a cast is needed to use it as one.
 */
using System;

namespace BeltaRa.PayData
{
    public class PayDates
    {
        public int? Counter { get; set; }
        public DateTime? CurrentYearStart { get; set; }
        public int? DayOfWeek { get; set; }
        public DateTime? FortnightEnding { get; set; }
        public DateTime? MonthEnding { get; set; }
        public DateTime? WeekEnding { get; set; }
    }
}
