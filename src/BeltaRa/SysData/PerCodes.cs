/*
 * Defines a per code: display and printout text, a calculation routine number, divisor, rounding,
 * a bold flag, Lcolor and an OtherCodes string.
 */
namespace BeltaRa.SysData
{
    public class PerCodes
    {
        public int? CalculationRoutine { get; set; }
        public int? Code { get; set; }
        public string Display { get; set; }
        /// <summary>
        /// Divisor is int?, so null and zero have to be handled before dividing by it.
        /// </summary>
        public int? Divisor { get; set; }
        public bool? IsBold { get; set; }
        public int? Lcolor { get; set; }
        public string OtherCodes { get; set; }
        public string Printout { get; set; }
        public double? Rounding { get; set; }
    }
}
