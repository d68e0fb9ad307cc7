/*
 * Mutable row with a decimal Amount and a bool? IsClaim whose null is neither true nor false, so
 * readers must choose how to treat it.
 */
using System;

namespace BeltaRa.JobData
{
    public class SubClaim
    {
        public Nullable<decimal> Amount { get; set; }
        public Nullable<int> ClaimNo { get; set; }
        public string CostCentre { get; set; }
        public Nullable<bool> IsClaim { get; set; }
        public string JobNo { get; set; }
        public Nullable<int> TranNo { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
