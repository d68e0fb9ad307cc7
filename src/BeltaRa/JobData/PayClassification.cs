/*
 * Mutable pay class row; isAL, isLSL, isRDO and isSick are int? rather than bool, so tests compare
 * numbers, while isSuper alone is bool?.
 */
using System;

namespace BeltaRa.JobData
{
    public class PayClassification
    {
        public string Code { get; set; }
        public string CostCentre { get; set; }
        public Nullable<decimal> DfltChargeOut { get; set; }
        public Nullable<decimal> DfltPay { get; set; }
        /// <summary>
        /// GLac is a double? here and in other records, while TaxCodes uses the strings GLacClm and
        /// GLacInv.
        /// </summary>
        public Nullable<double> GLac { get; set; }
        public Nullable<int> isAL { get; set; }
        public Nullable<int> isLSL { get; set; }
        public Nullable<int> isRDO { get; set; }
        public Nullable<int> isSick { get; set; }
        public Nullable<bool> isSuper { get; set; }
        public string Job { get; set; }
        public string Name { get; set; }
    }
}
