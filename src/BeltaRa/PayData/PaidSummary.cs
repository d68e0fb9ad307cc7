/*
 * Holds money totals for one Employee and PayDaysCounter as nullable decimals, plus whole-day
 * counts and a status code. The class never adds the parts together, so any combined figure, such
 * as IncomeTaxable plus Allowance, is left to callers.
 */
namespace BeltaRa.PayData
{
    public class PaidSummary
    {
        public decimal? Allowance { get; set; }
        public decimal? AllowanceNonTax { get; set; }
        public int? Counter { get; set; }
        public decimal? DeductNonTax { get; set; }
        public decimal? DeductTaxable { get; set; }
        public int? Employee { get; set; }
        public decimal? ETPTaxableComp { get; set; }
        public decimal? ETPTaxAmount { get; set; }
        public decimal? ETPTaxFreeComp { get; set; }
        public decimal? ETPTaxRateAmount { get; set; }
        public decimal? IncomeNonTax { get; set; }
        public decimal? IncomeTaxable { get; set; }
        /// <summary>
        /// LSLDaysWorked and LSLLeaveDays are int?, so they hold whole days only, unlike the
        /// decimal? amounts around them.
        /// </summary>
        public int? LSLDaysWorked { get; set; }
        public int? LSLLeaveDays { get; set; }
        public decimal? LumpSumA { get; set; }
        public decimal? LumpSumB { get; set; }
        public decimal? LumpSumD { get; set; }
        public decimal? LumpSumE { get; set; }
        public int? PayDaysCounter { get; set; }
        /// <summary>
        /// PayStatus is a bare int?; no enum or range is defined here, so any integer is accepted.
        /// </summary>
        public int? PayStatus { get; set; }
        public decimal? PortableLSL { get; set; }
        public decimal? SuperEEC { get; set; }
        public decimal? SuperNonSS { get; set; }
        public decimal? SuperRESC { get; set; }
        public decimal? SuperSalSac { get; set; }
        public decimal? SuperVoluntary { get; set; }
        public decimal? Tax { get; set; }
    }
}
