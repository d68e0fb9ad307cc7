/*
 * Pairs one UDFCode and UDFNo with a UDFName string; UDFType is an unconstrained integer.
 */
namespace BeltaRa.SysData
{
    public class UDFNames
    {
        public int? Counter { get; set; }
        public string UDFCode { get; set; }
        public string UDFName { get; set; }
        public int? UDFNo { get; set; }
        public int? UDFType { get; set; }
    }
}
