/*
 * Defines a cost centre: code, name, owner, tier and subgroup, GL and income account values,
 * markup, contract proportion, a pay strategy number, DefaultAfter strings and a Master flag.
 */
namespace BeltaRa.SysData
{
    public class CostCentres
    {
        public int? AfterMS { get; set; }
        public string Code { get; set; }
        public float? ContractProportion { get; set; }
        public string DefaultAfter { get; set; }
        public string DefaultAfterAct { get; set; }
        public double? GLAccount { get; set; }
        public double? IncomeGL { get; set; }
        public int? Lcolor { get; set; }
        public float? Markup { get; set; }
        public bool? Master { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        /// <summary>
        /// PayStrategy here is an int?, the same type as PayStrategy.StrategyNo.
        /// </summary>
        public int? PayStrategy { get; set; }
        /// <summary>
        /// SortOrder is double?, so a fractional value can place a centre between two others.
        /// </summary>
        public double? SortOrder { get; set; }
        public string SubGroup { get; set; }
        public string Tier { get; set; }
    }
}
