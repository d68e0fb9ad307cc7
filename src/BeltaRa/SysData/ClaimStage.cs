/*
 * Describes one claim stage under a TemplateID: name, note name, comments, contract percent, days
 * and a UDF date link, with both an ID and a StageID.
 */
namespace BeltaRa.SysData
{
    public class ClaimStage
    {
        public string Comments { get; set; }
        public float? ContractPercent { get; set; }
        public int? Days { get; set; }
        public int? ID { get; set; }
        public string NoteName { get; set; }
        public int? StageID { get; set; }
        public string StageName { get; set; }
        /// <summary>
        /// StageOrder is float?, so a value such as 1.5 can sit between 1 and 2.
        /// </summary>
        public float? StageOrder { get; set; }
        public int? TemplateID { get; set; }
        public int? UDFDateLink { get; set; }
    }
}
