/*
 * Defines a retention rule by StrategyNo and Name: a minimum amount, a maximum percent and two
 * sets of initial percent, month count and AfterWhat value.
 */
namespace BeltaRa.SysData
{
    public class RetentionStrategy
    {
        public int? AfterWhat { get; set; }
        public int? AfterWhat2 { get; set; }
        public decimal? MinAmount { get; set; }
        /// <summary>
        /// Months and Months2 are float?, so fractional months such as 1.5 can be stored.
        /// </summary>
        public float? Months { get; set; }
        public float? Months2 { get; set; }
        public string Name { get; set; }
        public float? PercInitial { get; set; }
        public float? PercInitial2 { get; set; }
        public float? PercMax { get; set; }
        public int? StrategyNo { get; set; }
    }
}
