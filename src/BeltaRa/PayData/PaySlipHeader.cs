/*
 * Holds worked and unpaid day counts for one employee and DateEnding; no property stores their
 * sum.
 */
using System;

namespace BeltaRa.PayData
{
    public class PaySlipHeader
    {
        public int? Counter { get; set; }
        public DateTime? DateEnding { get; set; }
        public int? Employee { get; set; }
        public int? UnpaidDays { get; set; }
        public int? WorkedDays { get; set; }
    }
}
