/*
 * Stores one insurance entry for a supplier: company, policy number, IType, a ValidUntil date and
 * comments, plus NotRequired, OSC and Porder flags.
 */
using System;

namespace BeltaRa.SysData
{
    public class Insurance
    {
        public string Comments { get; set; }
        public string Company { get; set; }
        public int? Counter { get; set; }
        public int? IType { get; set; }
        public bool? NotRequired { get; set; }
        public bool? OSC { get; set; }
        public string PolicyNo { get; set; }
        public bool? Porder { get; set; }
        public string Supplier { get; set; }
        public DateTime? ValidUntil { get; set; }
    }
}
