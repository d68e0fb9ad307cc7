/*
 * Holds one dated note with an author, code, topic and numeric type; it has the same properties as
 * EmpNotes, so values copy one-to-one.
 */
using System;

namespace BeltaRa.SysData
{
    public class SysNotes
    {
        public string Author { get; set; }
        public string Code { get; set; }
        public int? Counter { get; set; }
        public DateTime? Date { get; set; }
        public string Note { get; set; }
        public int? Ntype { get; set; }
        public string Topic { get; set; }
    }
}
