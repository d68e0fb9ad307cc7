/*
 * Repeats every property of DeductionEmp and adds DateEnding and TotalAmount, all as nullable
 * settable values with no logic, so one of these can be filled from a DeductionEmp plus a period
 * date.
 */
using System;

namespace BeltaRa.PayData
{
    public class DeductionPaySlip
    {
        public decimal? Amount { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public DateTime? DateEnding { get; set; }
        public string DedCode { get; set; }
        public double? DPercent { get; set; }
        public int? Employee { get; set; }
        public double? GLac { get; set; }
        public string GroupCertType { get; set; }
        public bool? IsTaxable { get; set; }
        public string JobNo { get; set; }
        public string Name { get; set; }
        public bool? OnHold { get; set; }
        public string Supplier { get; set; }
        /// <summary>
        /// TotalAmount is set on its own; nothing here computes it from Amount or checks it against
        /// Amount.
        /// </summary>
        public decimal? TotalAmount { get; set; }
    }
}
