/*
 * Mutable batch row whose BLoad is a string, while other records in this namespace type BLoad as
 * int?, so matching them needs a conversion.
 */
using System;

namespace BeltaRa.JobData
{
    public class OrderBatch
    {
        public Nullable<int> ApprovalStatus { get; set; }
        public string BLoad { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        public string Job { get; set; }
        public Nullable<int> Status { get; set; }
        public string Supplier { get; set; }
        public Nullable<bool> Tag { get; set; }
        public string UserId { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
