/*
 * Names a template by TemplateID alongside a separate ID, with a CC bank code and a Locked flag.
 */
namespace BeltaRa.SysData
{
    public class ClaimTemplate
    {
        public string CCBankCode { get; set; }
        public int? ID { get; set; }
        public bool? Locked { get; set; }
        public int? TemplateID { get; set; }
        public string TemplateName { get; set; }
    }
}
