/*
 * Stores one dated note with an author, code, topic and numeric type as nullable settable
 * properties; its property set matches SysNotes exactly.
 */
using System;

namespace BeltaRa.PayData
{
    public class EmpNotes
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
