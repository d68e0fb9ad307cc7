/*
 * Links a Code to a CostCentre and a CCBank, with a Counter.
 */
namespace BeltaRa.SysData
{
    public class NominatedSupplier
    {
        public string CCBank { get; set; }
        public string Code { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
    }
}
