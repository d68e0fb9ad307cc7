/*
 * Carries a colour entry's code, name, comments and sort order, plus a Counter, a VarNum and a
 * Pchange flag.
 */
namespace BeltaRa.SysData
{
    public class Colors
    {
        public string Code { get; set; }
        public string Comments { get; set; }
        public int? Counter { get; set; }
        public string Name { get; set; }
        public bool? Pchange { get; set; }
        public int? SortOrder { get; set; }
        public int? VarNum { get; set; }
    }
}
