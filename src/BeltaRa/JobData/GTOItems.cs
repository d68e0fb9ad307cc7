/*
 * Mutable item row of string codes and nullable numbers with no logic; a new instance starts with
 * every property null.
 */
using System;

namespace BeltaRa.JobData
{
    public class GTOItems
    {
        public string Comments { get; set; }
        public Nullable<int> Counter { get; set; }
        public Nullable<int> GTOGroup { get; set; }
        public Nullable<int> GTOImage { get; set; }
        public string ItemCode { get; set; }
        public string JobNo { get; set; }
        public Nullable<double> Pitch { get; set; }
        /// <summary>
        /// Price is a separate double and is not computed from Quantity and UnitPrice, so nothing
        /// here keeps the three consistent.
        /// </summary>
        public Nullable<double> Price { get; set; }
        public Nullable<int> PriceLevel { get; set; }
        public Nullable<double> Quantity { get; set; }
        public Nullable<int> ToffType { get; set; }
        public Nullable<double> UnitPrice { get; set; }
        public string Workup { get; set; }
    }
}
