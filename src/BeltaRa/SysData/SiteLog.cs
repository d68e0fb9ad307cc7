/*
 * Records a Supplier against a Date, with a Counter; all may be null.
 */
using System;

namespace BeltaRa.SysData
{
    public class SiteLog
    {
        public int? Counter { get; set; }
        public DateTime? Date { get; set; }
        public string Supplier { get; set; }
    }
}
