/*
 * Mutable row with nullable numbers, a date, and both JobNo and SourceJobNo strings; nothing here
 * requires them to differ or to name existing jobs.
 */
using System;

namespace BeltaRa.JobData
{
    public class Variations
    {
        public Nullable<int> BLoad { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string JobNo { get; set; }
        public string Reference { get; set; }
        public string SourceJobNo { get; set; }
        public Nullable<int> TranNo { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
