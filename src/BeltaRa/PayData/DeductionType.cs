/*
 * Describes one deduction kind under a Code, with a default amount, a percentage, formula text and
 * account fields; the class only stores the formula string and never evaluates it.
 */
namespace BeltaRa.PayData
{
    public class DeductionType
    {
        public decimal? Amount { get; set; }
        public string Code { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public double? DPercent { get; set; }
        public string Formula { get; set; }
        public double? GLac { get; set; }
        public string GroupCertType { get; set; }
        public bool? GSTIncluded { get; set; }
        /// <summary>
        /// IsTaxable is int? here but bool? on the other deduction classes, and a separate bool?
        /// Taxable sits alongside it, so mapping needs a conversion and a choice of which field to
        /// read.
        /// </summary>
        public int? IsTaxable { get; set; }
        public string JobNo { get; set; }
        public string Name { get; set; }
        public int? PayStrategy { get; set; }
        public int? SortOrder { get; set; }
        public string Supplier { get; set; }
        public bool? Suppress { get; set; }
        public bool? Taxable { get; set; }
    }
}
