/*
 * Holds one bank destination for an employee's pay: account name and number, BSB, an Amount and a
 * BankPercent, a Mode, a PayOrder and an EFT reference. BankPercent is double? while Amount is
 * decimal?.
 */
namespace BeltaRa.PayData
{
    public class PayBank
    {
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public decimal? Amount { get; set; }
        public string BankCode { get; set; }
        public double? BankPercent { get; set; }
        public string BSB { get; set; }
        public int? Counter { get; set; }
        public string EFTReference { get; set; }
        public int? Employee { get; set; }
        public int? Mode { get; set; }
        public int? PayOrder { get; set; }
    }
}
