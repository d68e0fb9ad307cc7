/*
 * Defines a leave code's defaults: accrual hours with an AccrualPer integer, loading and GL flags,
 * and account fields. LeaveEmp repeats most of these properties with matching types, so values can
 * be copied property for property.
 */
namespace BeltaRa.PayData
{
    public class LeaveType
    {
        public double? AccrualHours { get; set; }
        public int? AccrualPer { get; set; }
        public bool? CalcGL { get; set; }
        public bool? CalcLoading { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public bool? HideFromPS { get; set; }
        public string JobNo { get; set; }
        public string LeaveCode { get; set; }
        public string LeaveName { get; set; }
        public double? LiabGL { get; set; }
        public double? ProvGL { get; set; }
    }
}
