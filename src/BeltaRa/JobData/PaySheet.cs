/*
 * Mutable pay line with Hours as float? and Rate as decimal?; multiplying needs a cast, e.g.
 * (decimal)7.5f * 30m gives 225, and nothing checks Date against StartPeriod and EndPeriod.
 */
using System;

namespace BeltaRa.JobData
{
    public class PaySheet
    {
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string Employee { get; set; }
        public Nullable<System.DateTime> EndPeriod { get; set; }
        public Nullable<float> Hours { get; set; }
        public string PayClass { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public Nullable<System.DateTime> StartPeriod { get; set; }
        public Nullable<int> TranNo { get; set; }
    }
}
