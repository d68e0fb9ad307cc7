/*
 * Defines a stage by Number and StageName, with a contract percent, owner, pay strategy number,
 * SMS recipient and UDF date link number.
 */
namespace BeltaRa.SysData
{
    public class Stages
    {
        public float? ContractPerc { get; set; }
        public int? Number { get; set; }
        public string Owner { get; set; }
        public int? PayStrategy { get; set; }
        public string SMSRecipient { get; set; }
        public string StageName { get; set; }
        public int? UDFDateLink { get; set; }
    }
}
