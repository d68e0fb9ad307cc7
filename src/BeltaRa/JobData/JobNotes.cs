/*
 * Mutable note row whose Date is a nullable DateTime, so an unset date reads as null rather than
 * DateTime.MinValue.
 */
using System;

namespace BeltaRa.JobData
{
    public class JobNotes
    {
        public string Author { get; set; }
        public string Code { get; set; }
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public string Note { get; set; }
        public Nullable<int> Ntype { get; set; }
        public string Topic { get; set; }
    }
}
