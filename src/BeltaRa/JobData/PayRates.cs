/*
 * Mutable row of Employee and PayClass strings with nullable decimal PayRate and ChargeOut.
 */
using System;

namespace BeltaRa.JobData
{
    public class PayRates
    {
        public Nullable<decimal> ChargeOut { get; set; }
        public string Employee { get; set; }
        public string PayClass { get; set; }
        public Nullable<decimal> PayRate { get; set; }
    }
}
