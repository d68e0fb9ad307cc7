/*
 * Represents one pay date entry for an employee and pay group, with a PaymentDate separate from
 * DateEnding, a Locked flag and a Reason text. Nothing here enforces the lock.
 */
using System;

namespace BeltaRa.PayData
{
    public class PayDays
    {
        public int? Counter { get; set; }
        public DateTime? DateEnding { get; set; }
        public int? Employee { get; set; }
        public bool? Locked { get; set; }
        public int? PayGroup { get; set; }
        public DateTime? PaymentDate { get; set; }
        public string Reason { get; set; }
    }
}
