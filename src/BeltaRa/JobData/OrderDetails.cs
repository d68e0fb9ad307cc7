/*
 * Mutable order line with quantities as double? and LinePrice as decimal?; multiplying them needs
 * an explicit cast, and a null operand makes the lifted result null.
 */
using System;

namespace BeltaRa.JobData
{
    public class OrderDetails
    {
        public Nullable<int> BLoad { get; set; }
        public string Code { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        public string Description { get; set; }
        public Nullable<int> Invoice { get; set; }
        public string JobNo { get; set; }
        public Nullable<decimal> LinePrice { get; set; }
        public Nullable<double> QtyReceived { get; set; }
        public Nullable<double> Quantity { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
