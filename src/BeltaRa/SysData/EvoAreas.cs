/*
 * Ties a Code to an AreaID, with its own ID; all three may be null.
 */
namespace BeltaRa.SysData
{
    public class EvoAreas
    {
        public int? AreaID { get; set; }
        public string Code { get; set; }
        public int? ID { get; set; }
    }
}
