/*
 * Mutable quote history row with decimal Cost and SellingPrice and nothing computing between them;
 * SalesPerson is an int?, unlike the string Salesperson on Jobs and Quotes.
 */
using System;

namespace BeltaRa.JobData
{
    public class QuoteHistory
    {
        public string Comments { get; set; }
        public Nullable<decimal> Cost { get; set; }
        public string Job { get; set; }
        public Nullable<System.DateTime> OrderDate { get; set; }
        public Nullable<bool> Ordered { get; set; }
        public string Qoute { get; set; }
        public Nullable<System.DateTime> QuoteDate { get; set; }
        public string QuoteNumber { get; set; }
        public Nullable<int> SalesPerson { get; set; }
        public Nullable<decimal> SellingPrice { get; set; }
        public Nullable<int> Status { get; set; }
    }
}
