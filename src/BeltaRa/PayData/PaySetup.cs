/*
 * Holds default account routing for tax, wages and wages recovery, each as a separate cost centre,
 * GL, job and supplier property, plus a few switches. No grouping type bundles each set.
 */
namespace BeltaRa.PayData
{
    public class PaySetup
    {
        public int? BankNumber { get; set; }
        public int? Counter { get; set; }
        public int? Employee { get; set; }
        public bool? IsExemptFromFBT { get; set; }
        public string TaxCostCentre { get; set; }
        /// <summary>
        /// GL values here are double?, matching GLac on the deduction and timesheet classes, so
        /// they can be assigned across without a cast.
        /// </summary>
        public double? TaxGL { get; set; }
        public string TaxJob { get; set; }
        public string TaxSupplier { get; set; }
        public bool? TimesheetTimes { get; set; }
        public bool? UseLeaveAllocTable { get; set; }
        public string WagesCostCentre { get; set; }
        public double? WagesGL { get; set; }
        public string WagesJob { get; set; }
        public string WagesRecovCostCentre { get; set; }
        public double? WagesRecovGL { get; set; }
        public string WagesRecovJob { get; set; }
        public string WagesRecovSupplier { get; set; }
        public string WagesSupplier { get; set; }
    }
}
