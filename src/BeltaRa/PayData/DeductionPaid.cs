/*
 * Carries one paid deduction as nullable settable properties with no logic. It repeats the
 * deduction fields and adds a period date, a transaction number and a parallel set of
 * Wages-prefixed account fields.
 */
using System;

namespace BeltaRa.PayData
{
    public class DeductionPaid
    {
        /// <summary>
        /// double? here, unlike the decimal? Amount on the other deduction classes, so conversion
        /// needs an explicit cast and sums follow binary floating-point rounding.
        /// </summary>
        public double? Amount { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public DateTime? DateEnding { get; set; }
        public string DedCode { get; set; }
        public int? Employee { get; set; }
        public double? GLac { get; set; }
        public string GroupCertType { get; set; }
        public bool? IsTaxable { get; set; }
        public string JobNo { get; set; }
        public string Name { get; set; }
        public int? PayDaysCounter { get; set; }
        public string Supplier { get; set; }
        public int? TranNo { get; set; }
        public string WagesCostCentre { get; set; }
        /// <summary>
        /// WagesGLac is double? like GLac; the Wages-prefixed properties sit beside their
        /// unprefixed twins and nothing here keeps the two sets in step.
        /// </summary>
        public double? WagesGLac { get; set; }
        public string WagesJobNo { get; set; }
        public string WagesSupplier { get; set; }
    }
}
