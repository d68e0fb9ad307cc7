/*
 * Holds one action rule's settings: who acts, recipients, timing through Days with Before and
 * Start flags, layout and document mode. All are nullable properties with no logic.
 */
namespace BeltaRa.SysData
{
    public class ToDo
    {
        /// <summary>
        /// Action_ ends in an underscore, so any mapping by property name must use that exact
        /// spelling.
        /// </summary>
        public string Action_ { get; set; }
        public string ActionBy { get; set; }
        public bool? Autosend { get; set; }
        public bool? Before { get; set; }
        public int? BLoad { get; set; }
        public string CC { get; set; }
        public string CCBank { get; set; }
        public string Code { get; set; }
        public string CostCentre { get; set; }
        public int? Days { get; set; }
        public string DefaultAfter { get; set; }
        public int? DocMode { get; set; }
        public string Layout { get; set; }
        public string Recipient { get; set; }
        public string SMSRecipient { get; set; }
        public bool? Start { get; set; }
        /// <summary>
        /// Suppress is a string here, unlike the bool? Suppress on DeductionType.
        /// </summary>
        public string Suppress { get; set; }
    }
}
