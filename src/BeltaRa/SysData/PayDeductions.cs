/*
 * Defines one payment deduction or cost line: name, code, amount or percent, formula, GL account,
 * cost centre, job, supplier, pay strategy, sort order and GST-included, taxable and suppress
 * flags.
 */
namespace BeltaRa.SysData
{
    public class PayDeductions
    {
        public decimal? Amount { get; set; }
        public string Code { get; set; }
        public string CostCentre { get; set; }
        /// <summary>
        /// DedOrCost is int?, not bool?, so it can hold more than two values.
        /// </summary>
        public int? DedOrCost { get; set; }
        public float? DPercent { get; set; }
        public string Formula { get; set; }
        public double? GLac { get; set; }
        public bool? GSTIncluded { get; set; }
        public string JobNo { get; set; }
        public string Name { get; set; }
        public int? PayStrategy { get; set; }
        public int? SortOrder { get; set; }
        public string Supplier { get; set; }
        public bool? Suppress { get; set; }
        public bool? Taxable { get; set; }
    }
}
