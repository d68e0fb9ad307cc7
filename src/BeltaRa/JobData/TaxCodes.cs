/*
 * Mutable tax code row whose GLacClm and GLacInv are strings, unlike the double? GLac in other
 * records, with int? link fields.
 */
using System;

namespace BeltaRa.JobData
{
    public class TaxCodes
    {
        public Nullable<int> ClaimLink { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string GLacClm { get; set; }
        public string GLacInv { get; set; }
        public Nullable<int> InvoiceLink { get; set; }
    }
}
