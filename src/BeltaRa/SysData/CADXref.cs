/*
 * Pairs a Code with a PriceCode, both plain strings.
 */
namespace BeltaRa.SysData
{
    public class CADXref
    {
        public string Code {get;set;}
        public string PriceCode {get;set;}
    }
}
