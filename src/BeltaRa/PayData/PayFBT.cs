/*
 * Records one FBTAmount for an employee, with free-text comments; YearEnding is an int?, not a
 * date.
 */
namespace BeltaRa.PayData
{
    public class PayFBT
    {
        public string Comments { get; set; }
        public int? Counter { get; set; }
        public int? Employee { get; set; }
        public decimal? FBTAmount { get; set; }
        public int? YearEnding { get; set; }
    }
}
