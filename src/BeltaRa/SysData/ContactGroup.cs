/*
 * Gives a contact group an integer Code, a Name and an Lcolor value.
 */
namespace BeltaRa.SysData
{
    public class ContactGroup
    {
        public int? Code { get; set; }
        public int? Lcolor { get; set; }
        public string Name { get; set; }
    }
}
