/*
 * Holds one person entry under a Counter, with a name, mobile, folder text and an integer
 * DigitalSignature code.
 */
namespace BeltaRa.SysData
{
    public class ToDoBy
    {
        public int? Counter { get; set; }
        public int? DigitalSignature { get; set; }
        public string Mobile { get; set; }
        public string Name { get; set; }
        public string PalmFolder { get; set; }
    }
}
