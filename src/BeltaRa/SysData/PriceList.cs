/*
 * Describes one price-list item by PriceCode: description, specification, cost centre, per code,
 * hours, weight, picture, attachments, template, GTO group and line settings, and flags for
 * master, one-off, archived, rebate, recipe and recipe ingredient.
 */
namespace BeltaRa.SysData
{
    public class PriceList
    {
        public bool? AnyRebate { get; set; }
        public bool? Archived { get; set; }
        public string Attachments { get; set; }
        public string CostCentre { get; set; }
        public string Description { get; set; }
        public bool? GTO { get; set; }
        public int? GTOGroup { get; set; }
        public int? GTOLineColor { get; set; }
        public int? GTOLineWidth { get; set; }
        public double? Hours { get; set; }
        public bool? Master { get; set; }
        public bool? OneOff { get; set; }
        public int? PerCode { get; set; }
        public string Picture { get; set; }
        public string PriceCode { get; set; }
        /// <summary>
        /// Recipe and RecipeIngredient are separate flags, so one item can have both set.
        /// </summary>
        public bool? Recipe { get; set; }
        public bool? RecipeIngredient { get; set; }
        public string Specification { get; set; }
        public string Template { get; set; }
        public double? Weight { get; set; }
    }
}
