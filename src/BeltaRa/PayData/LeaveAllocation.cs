/*
 * Holds a number of hours for a FromDate to ToDate range; nothing here checks that FromDate comes
 * before ToDate or that Hours is positive.
 */
using System;

namespace BeltaRa.PayData
{
    public class LeaveAllocation
    {
        public int? Counter { get; set; }
        public DateTime? FromDate { get; set; }
        public double? Hours { get; set; }
        public int? LeaveEmpID { get; set; }
        public int? PayDaysCounter { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
