/*
 * Stores a named note with its text, comments and a Location string, all optional.
 */
namespace BeltaRa.SysData
{
    public class StandardNotes
    {
        public string Comments { get; set; }
        public string Location { get; set; }
        public string NoteName { get; set; }
        public string Notes { get; set; }
    }
}
