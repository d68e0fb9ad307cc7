/*
 * Records one accrual entry for an employee and leave code. It holds a subset of LeaveEmp's fields
 * plus DateEnding, PayDaysCounter and TranNo, and nothing here ties ThisAccrual to LeaveRate or to
 * hours.
 */
using System;

namespace BeltaRa.PayData
{
    public class LeaveAccrued
    {
        public bool? CalcGL { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public DateTime? DateEnding { get; set; }
        public int? Employee { get; set; }
        public double? HoursTakenThisPay { get; set; }
        public string JobNo { get; set; }
        public string LeaveCode { get; set; }
        public double? LeaveRate { get; set; }
        public double? LiabGL { get; set; }
        public int? PayDaysCounter { get; set; }
        public double? ProvGL { get; set; }
        public double? ThisAccrual { get; set; }
        public int? TranNo { get; set; }
    }
}
