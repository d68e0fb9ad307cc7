using System;

namespace BeltaRa.PayData
{
    /// <summary>
    /// Keeps one employee's figures for one leave code: opening values, running totals, per-pay
    /// amounts and account fields, all as nullable properties. No member derives one total from
    /// another.
    /// </summary>
    public class LeaveEmp
    {
        public double? AccrualHours { get; set; }
        public bool? CalcGL { get; set; }
        public bool? CalcLoading { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public DateTime? DateStart { get; set; }
        public int? Employee { get; set; }
        public bool? HideFromPS { get; set; }
        public double? HoursAccrued { get; set; }
        /// <summary>
        /// HoursOB and HoursTakenOB are stored apart from HoursAccrued and HoursTaken, so any
        /// balance that combines them has to be worked out outside this class.
        /// </summary>
        public double? HoursOB { get; set; }
        public double? HoursTaken { get; set; }
        public double? HoursTakenOB { get; set; }
        public double? HoursTakenThisPay { get; set; }
        public string JobNo { get; set; }
        public string LeaveCode { get; set; }
        public double? LeaveRate { get; set; }
        public double? LiabGL { get; set; }
        public bool? OnHold { get; set; }
        public double? ProvGL { get; set; }
        public double? ThisAccrual { get; set; }
    }
}
