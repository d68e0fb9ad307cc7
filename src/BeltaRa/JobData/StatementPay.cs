/*
 * Mutable row of code strings with a double? GLac and a bool? GSTIncluded whose null is distinct
 * from false.
 */
using System;

namespace BeltaRa.JobData
{
    public class StatementPay
    {
        public string Code { get; set; }
        public string Comments { get; set; }
        public string CostCentre { get; set; }
        public Nullable<double> GLac { get; set; }
        public Nullable<bool> GSTIncluded { get; set; }
        public string Job { get; set; }
        public string Supplier { get; set; }
        public string TaxCode { get; set; }
    }
}
