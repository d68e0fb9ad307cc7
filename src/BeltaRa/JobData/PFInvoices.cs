/*
 * Mutable invoice row with a decimal Amount, a nullable date and an IsApproved flag whose null is
 * distinct from false.
 */
using System;

namespace BeltaRa.JobData
{
    public class PFInvoices
    {
        public Nullable<decimal> Amount { get; set; }
        public Nullable<int> BLoad { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public Nullable<bool> IsApproved { get; set; }
        public string Job { get; set; }
        public string Reference { get; set; }
        public string Supplier { get; set; }
        public Nullable<int> TranNo { get; set; }
    }
}
