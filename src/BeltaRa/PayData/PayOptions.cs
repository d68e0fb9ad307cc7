/*
 * Holds payslip folder and layout settings plus six Super pay settings split by F, M and W
 * suffixes, all int?, with no rule linking each Days value to its Period value.
 */
namespace BeltaRa.PayData
{
    public class PayOptions
    {
        public int? Counter { get; set; }
        public int? CoyBranch { get; set; }
        public string PayslipFolder { get; set; }
        public string PayslipLayout { get; set; }
        public int? QtrEnding { get; set; }
        public int? SuperPayDaysF { get; set; }
        public int? SuperPayDaysM { get; set; }
        public int? SuperPayDaysW { get; set; }
        public int? SuperPayPeriodF { get; set; }
        public int? SuperPayPeriodM { get; set; }
        public int? SuperPayPeriodW { get; set; }
    }
}
