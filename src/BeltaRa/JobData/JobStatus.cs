/*
 * Mutable status row pairing a name string with nullable integer fields, and no logic.
 */
using System;

namespace BeltaRa.JobData
{
    public class JobStatus
    {
        public Nullable<int> Counter { get; set; }
        public Nullable<int> Lcolor { get; set; }
        public string StatusName { get; set; }
        public Nullable<int> StatusNumber { get; set; }
    }
}
