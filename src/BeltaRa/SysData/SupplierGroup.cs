/*
 * Names one supplier group under a GroupNumber, with an Lcolor integer of the same type as
 * Supplier.Lcolor.
 */
namespace BeltaRa.SysData
{
    public class SupplierGroup
    {
        public string GroupName { get; set; }
        public int? GroupNumber { get; set; }
        public int? Lcolor { get; set; }
    }
}
