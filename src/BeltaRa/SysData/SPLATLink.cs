/*
 * Links a PriceCode to a Supplier and a Reference, with a Counter.
 */
namespace BeltaRa.SysData
{
    public class SPLATLink
    {
        public int? Counter { get; set; }
        public string PriceCode { get; set; }
        public string Reference { get; set; }
        public string Supplier { get; set; }
    }
}
