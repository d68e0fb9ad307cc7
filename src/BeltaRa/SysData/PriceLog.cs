/*
 * Records one price change: the price code, supplier and level, old and new values as strings, an
 * action number, date, user and a TableCounter.
 */
using System;

namespace BeltaRa.SysData
{
    public class PriceLog
    {
        public int? ActionNo { get; set; }
        public int? Counter { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// OldValue and NewValue are strings, unlike Prices.Price, which is decimal?, so they need
        /// parsing before any numeric comparison.
        /// </summary>
        public string NewValue { get; set; }
        public string OldValue { get; set; }
        public string PriceCode { get; set; }
        public int? PriceLevel { get; set; }
        public string Supplier_Code { get; set; }
        public int? TableCounter { get; set; }
        public string UserId { get; set; }
    }
}
