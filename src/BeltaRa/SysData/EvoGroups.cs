/*
 * Maps a GroupID to a DBGroupID and carries eight flags for element kinds such as walls, openings,
 * floor areas and ceiling, floor and roof planes.
 */
namespace BeltaRa.SysData
{
    public class EvoGroups
    {
        public bool? CeilingPlanes { get; set; }
        public int? DBGroupID { get; set; }
        public bool? EachItems { get; set; }
        public bool? ExtWalls { get; set; }
        public bool? FloorAreas { get; set; }
        public bool? FloorPlanes { get; set; }
        public int? GroupID { get; set; }
        public bool? IntWalls { get; set; }
        public bool? Openings { get; set; }
        public bool? RoofPlanes { get; set; }
    }
}
