/*
 * Mutable time entry with StartTime, FinishTime and Hours stored separately, so Hours is never
 * computed from the times; 8:00 to 16:30 may carry any Hours value.
 */
using System;

namespace BeltaRa.JobData
{
    public class TimeSheet
    {
        public Nullable<decimal> ChargeOut { get; set; }
        public string Comments { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string Employee { get; set; }
        public Nullable<System.DateTime> FinishTime { get; set; }
        public Nullable<float> Hours { get; set; }
        public string Job { get; set; }
        public string PayClass { get; set; }
        public Nullable<System.DateTime> StartTime { get; set; }
        public Nullable<int> TranNo { get; set; }
        public Nullable<int> VO { get; set; }
        /// <summary>
        /// WageTran is decimal? while TranNo is int?, so the two are not interchangeable without
        /// conversion.
        /// </summary>
        public Nullable<decimal> WageTran { get; set; }
    }
}
