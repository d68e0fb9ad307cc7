/*
 * Gives a Supplier an Amount, as decimal?, against a deduction Code.
 */
namespace BeltaRa.SysData
{
    public class PayVariableDeduction
    {
        public decimal? Amount { get; set; }
        public string Code { get; set; }
        public string Supplier { get; set; }
    }
}
