/*
 * Mutable detail row of codes, nullable integers and decimal amounts, with no behaviour beyond get
 * and set.
 */
using System;

namespace BeltaRa.JobData
{
    public class InvDetails
    {
        public Nullable<int> BLoad { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        public string Description { get; set; }
        public string ItemCode { get; set; }
        public string JobNo { get; set; }
        public Nullable<int> PerCode { get; set; }
        public Nullable<decimal> Price { get; set; }
        /// <summary>
        /// Quantity is a string, unlike the decimal prices, so any arithmetic on it needs parsing
        /// first.
        /// </summary>
        public string Quantity { get; set; }
        public Nullable<int> TranNo { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }
    }
}
