/*
 * Describes a model: code, name, cost, price and days, plan and elevation images, inclusions,
 * blurb, quote and contract text, several database name strings, variables and a WotOptions
 * string.
 */
namespace BeltaRa.SysData
{
    public class Models
    {
        public string Blurb { get; set; }
        public string Code { get; set; }
        public string ContractText { get; set; }
        public decimal? Cost { get; set; }
        public float? Days { get; set; }
        public string DBBill { get; set; }
        public string DBDatabase { get; set; }
        public string ElevationImage { get; set; }
        public string Inclusions { get; set; }
        public int? Lcolor { get; set; }
        public string Name { get; set; }
        public string PlanImage { get; set; }
        public decimal? Price { get; set; }
        public string QuoteText { get; set; }
        public string SysDatabase { get; set; }
        /// <summary>
        /// Variables is a single string, the same type as ModelOptions.Variables.
        /// </summary>
        public string Variables { get; set; }
        public string WotOptions { get; set; }
    }
}
