/*
 * Links a Code to one CostCentre, with a Counter.
 */
namespace BeltaRa.SysData
{
    public class NominatedCC
    {
        public string Code { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
    }
}
