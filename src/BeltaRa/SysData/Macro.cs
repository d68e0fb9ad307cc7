/*
 * Describes one macro step: code, description, sort order, an action number with an action field,
 * five value strings, a Workup string and an isOK flag.
 */
namespace BeltaRa.SysData
{
    public class Macro
    {
        public int? Action_ { get; set; }
        public int? ActionField { get; set; }
        public string Code { get; set; }
        public int? Counter { get; set; }
        public string Description { get; set; }
        public bool? isOK { get; set; }
        public int? SortOrder { get; set; }
        public string Value1 { get; set; }
        public string Value2 { get; set; }
        public string Value3 { get; set; }
        public string Value4 { get; set; }
        public string Value5 { get; set; }
        public string Workup { get; set; }
    }
}
