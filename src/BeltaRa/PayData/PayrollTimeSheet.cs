/*
 * Records one timesheet line: a date, start and finish times, hours, rate code and name, and
 * account codes, plus integer counters that link it to other pay records.
 */
using System;

namespace BeltaRa.PayData
{
    public class PayrollTimeSheet
    {
        public decimal? ChargeOut { get; set; }
        public string Comments { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public DateTime? Date { get; set; }
        public int? Employee { get; set; }
        /// <summary>
        /// Hours is stored apart from StartTime and FinishTime and is never recomputed here, so a
        /// line running from 09:00 to 17:00 can still carry any Hours value.
        /// </summary>
        public DateTime? FinishTime { get; set; }
        public double? GLac { get; set; }
        public double? Hours { get; set; }
        public string Job { get; set; }
        public int? PayDaysCounter { get; set; }
        public int? PaySlipCounter { get; set; }
        public string RateCode { get; set; }
        public string RateName { get; set; }
        public DateTime? StartTime { get; set; }
        public int? TranNo { get; set; }
        public int? VO { get; set; }
        public int? WageTran { get; set; }
    }
}
