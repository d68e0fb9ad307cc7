/*
 * Mutable row of text and nullable numbers; OK2Claim is a bool?, so tests need == true rather than
 * a bare if.
 */
using System;

namespace BeltaRa.JobData
{
    public class JobVO
    {
        public string AdditionalText { get; set; }
        public string Description { get; set; }
        public string Job_No { get; set; }
        public Nullable<double> Markup { get; set; }
        public Nullable<bool> OK2Claim { get; set; }
        public Nullable<int> TranNo { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
