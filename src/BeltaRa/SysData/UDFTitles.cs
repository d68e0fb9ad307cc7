/*
 * Holds one entry with a Name, Number, Location, second line, UserId, Lcolor and Archived flag,
 * all optional and unchecked.
 */
namespace BeltaRa.SysData
{
    public class UDFTitles
    {
        public bool? Archived { get; set; }
        public int? Counter { get; set; }
        public int? Lcolor { get; set; }
        public string Line2 { get; set; }
        public string Location { get; set; }
        public string Name { get; set; }
        public int? Number { get; set; }
        public string UserId { get; set; }
    }
}
