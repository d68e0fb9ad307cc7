/*
 * Links an OptionCode to a DBCode of a given DBType, with a Quantity held as double? and a Cost
 * held as decimal?.
 */
namespace BeltaRa.SysData
{
    public class MOpContent
    {
        public decimal? Cost { get; set; }
        public int? Counter { get; set; }
        public string DBCode { get; set; }
        public int? DBType { get; set; }
        public string OptionCode { get; set; }
        public double? Quantity { get; set; }
    }
}
