/*
 * Bundles the settings for one CC bank: its code and name, two GL values held as double?, seven
 * ICT flags and three groups of threshold rules. The unprefixed group, the Invoice group and the
 * Order group each carry an action number, amount and percent limits and one or more include
 * switches. The groups are not the same shape: only the Order group has an OrderAmountOver and
 * OrderPercentOver, and it has no include-orders switch.
 */
namespace BeltaRa.SysData
{
    public class CCBanks
    {
        public int? ActionNo { get; set; }
        /// <summary>
        /// Amount limits are decimal? while percent limits are float?, so comparing a computed
        /// decimal ratio with a percent limit needs an explicit cast.
        /// </summary>
        public decimal? BudgetAmountOver { get; set; }
        public float? BudgetPercentOver { get; set; }
        public string CCBankCode { get; set; }
        public string CCBankName { get; set; }
        public double? GLExpense { get; set; }
        public double? GLIncome { get; set; }
        public bool? ICT100 { get; set; }
        public bool? ICTAmt { get; set; }
        public bool? ICTCC { get; set; }
        public bool? ICTInv { get; set; }
        public bool? ICTJob { get; set; }
        public bool? ICTRef { get; set; }
        public bool? ICTSup { get; set; }
        public bool? IncludeBudgets { get; set; }
        public bool? IncludeOrders { get; set; }
        public int? InvoiceActionNo { get; set; }
        public decimal? InvoiceBudgetAmountOver { get; set; }
        public float? InvoiceBudgetPercentOver { get; set; }
        public bool? InvoiceIncludeBudgets { get; set; }
        public bool? InvoiceIncludeOrders { get; set; }
        public decimal? InvoiceOrderAmountOver { get; set; }
        public float? InvoiceOrderPercentOver { get; set; }
        public int? Lcolor { get; set; }
        public int? OrderActionNo { get; set; }
        public decimal? OrderAmountOver { get; set; }
        public decimal? OrderBudgetAmountOver { get; set; }
        public float? OrderBudgetPercentOver { get; set; }
        public bool? OrderIncludeBudgets { get; set; }
        public float? OrderPercentOver { get; set; }
        public bool? PositiveBudgetsOnly { get; set; }
        public bool? PositiveOrdersOnly { get; set; }
        public bool? UseOK2Pay { get; set; }
    }
}
