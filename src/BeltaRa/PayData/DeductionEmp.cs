/*
 * Carries one deduction record as public settable properties with no behaviour or checks; each
 * value-type property is nullable, so null stays distinct from zero or false.
 */
namespace BeltaRa.PayData
{
    public class DeductionEmp
    {
        /// <summary>
        /// Amount is decimal? here but double? on DeductionPaid, so copying between the two needs
        /// an explicit cast.
        /// </summary>
        public decimal? Amount { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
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
    }
}
