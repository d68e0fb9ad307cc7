/*
 * Defines an option: code, name, group and scope, cost and price, days, a default quantity held as
 * text, blurb, quote and contract text, variables, comments, the names of a job and a system
 * database and AllowEdit, IsPC and tag flags.
 */
namespace BeltaRa.SysData
{
    public class ModelOptions
    {
        public bool? AllowEdit { get; set; }
        public string Blurb { get; set; }
        public string Code { get; set; }
        public string Comments { get; set; }
        public string ContractText { get; set; }
        public decimal? Cost { get; set; }
        public float? Days { get; set; }
        /// <summary>
        /// DefaultQty is a string, so callers have to parse it and handle empty or non-numeric
        /// text.
        /// </summary>
        public string DefaultQty { get; set; }
        public bool? IsPC { get; set; }
        public string JobDatabase { get; set; }
        public int? Lcolor { get; set; }
        public string Name { get; set; }
        public string OpGroup { get; set; }
        public int? OpScope { get; set; }
        public decimal? Price { get; set; }
        public string QuoteText { get; set; }
        public string SystemDatabase { get; set; }
        public bool? tag { get; set; }
        public string Variables { get; set; }
    }
}
