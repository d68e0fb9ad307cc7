/*
 * Ties a Code to a CC bank code and carries StageID and TemplateID, the same keys that ClaimStage
 * and ClaimTemplate expose, alongside its own ID.
 */
namespace BeltaRa.SysData
{
    public class ClaimCC
    {
        public string CCBankCode { get; set; }
        public string Code { get; set; }
        public int? ID { get; set; }
        public int? StageID { get; set; }
        public int? TemplateID { get; set; }
    }
}
