/*
 * Carries one CAD code's description, cost centre, line colour, style and width, PER value and
 * price, each of which may be null.
 */
namespace BeltaRa.SysData
{
    public class CADLink
    {
        public string CADCode {get;set;}
        public string CADDescription {get;set;}
		public string CostCentre {get;set;}
		public int? LineColor {get;set;}
		public int? LineStyle {get;set;}
		public int? LineWidth {get;set;}
		public int? PER {get;set;}
		public double? Price {get;set;}
    }
}
