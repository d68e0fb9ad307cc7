/*
 * Pairs an Area with FromPostCode and ToPostCode strings and a Counter.
 */
namespace BeltaRa.SysData
{
    public class JobLocation
    {
        public string Area { get; set; }
        public int? Counter { get; set; }
        public string FromPostCode { get; set; }
        public string ToPostCode { get; set; }
    }
}
