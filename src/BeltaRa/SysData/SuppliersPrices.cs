/*
 * Stores one price for an item from a supplier, with area, price level, reference and date.
 * Supplier is a string code here, not the Supplier class.
 */
using System;

namespace BeltaRa.SysData
{
    public class SuppliersPrices
    {
        public string Area { get; set; }
        public string Comments { get; set; }
        public int? Counter { get; set; }
        public string ItemCode { get; set; }
        public decimal? Price { get; set; }
        public int? PriceLevel { get; set; }
        public string Reference { get; set; }
        public DateTime? Supp_Date { get; set; }
        public string Supplier { get; set; }
    }
}
