/*
 * Gives a PriceCode a decimal? Price at a PriceLevel, with a Date and a Counter.
 */
using System;

namespace BeltaRa.SysData
{
    public class Prices
    {
        public int? Counter { get; set; }
        public DateTime? Date { get; set; }
        public decimal? Price { get; set; }
        public string PriceCode { get; set; }
        public int? PriceLevel { get; set; }
    }
}
