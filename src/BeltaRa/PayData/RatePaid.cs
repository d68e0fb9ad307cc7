/*
 * Records one paid rate line for a period. It repeats much of RateEmp and adds a date, a leave
 * code, lump-sum, ETP and tax fields, and comment text.
 */
using System;

namespace BeltaRa.PayData
{
    public class RatePaid
    {
        public bool? Allowance { get; set; }
        /// <summary>
        /// Amount, Hours, TaxAmount, TaxRate and TotalAmount are all double? here, whereas RateEmp
        /// holds Amount and TotalAmount as decimal?, so copying between them needs explicit casts.
        /// </summary>
        public double? Amount { get; set; }
        public string Comment { get; set; }
        public int? Counter { get; set; }
        public DateTime? DateEnding { get; set; }
        public int? Employee { get; set; }
        public string ETPType { get; set; }
        public double? Hours { get; set; }
        public bool? IsHourly { get; set; }
        public bool? IsLeave { get; set; }
        public bool? IsPLSL { get; set; }
        public bool? IsSuper { get; set; }
        public bool? IsTaxable { get; set; }
        public string LeaveCode { get; set; }
        public string LumpSumId { get; set; }
        public int? PayDaysCounter { get; set; }
        public string RateCode { get; set; }
        public string RateName { get; set; }
        public string SpecialType { get; set; }
        public double? TaxAmount { get; set; }
        public double? TaxRate { get; set; }
        public double? TotalAmount { get; set; }
        public int? TranNo { get; set; }
    }
}
