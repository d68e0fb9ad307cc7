/*
 * Holds one pay rate set up for an employee: code, name, amount, hours, total and flags for leave,
 * super, tax and allowance handling.
 */
namespace BeltaRa.PayData
{
    public class RateEmp
    {
        public bool? Allowance { get; set; }
        public decimal? Amount { get; set; }
        public decimal? ChargeOut { get; set; }
        public int? Counter { get; set; }
        public int? Employee { get; set; }
        public double? Hours { get; set; }
        public bool? IsAllocLeave { get; set; }
        public bool? IsHourly { get; set; }
        public bool? IsLeave { get; set; }
        public bool? IsLeaveLoad { get; set; }
        public bool? IsPLSL { get; set; }
        public bool? IsSuper { get; set; }
        public bool? IsTaxable { get; set; }
        public bool? OnHold { get; set; }
        public string RateCode { get; set; }
        public string RateName { get; set; }
        /// <summary>
        /// TotalAmount is stored, not computed: with an Amount of 30 and Hours of 8, the class will
        /// not produce 240 by itself. Hours is double? and Amount is decimal?, so multiplying them
        /// needs a cast.
        /// </summary>
        public decimal? TotalAmount { get; set; }
    }
}
