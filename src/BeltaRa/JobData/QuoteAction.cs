/*
 * Mutable action row of strings, nullable integers and a nullable date, with no logic.
 */
using System;

namespace BeltaRa.JobData
{
    public class QuoteAction
    {
        public string ActionBy { get; set; }
        public string ActionName { get; set; }
        public string CC { get; set; }
        public string Comments { get; set; }
        public Nullable<int> Counter { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        /// <summary>
        /// Docmode here is spelt differently from DocMode in Schedule, so code that maps by
        /// property name must not assume one casing.
        /// </summary>
        public Nullable<int> Docmode { get; set; }
        public string Layout { get; set; }
        public Nullable<int> Lcolor { get; set; }
        public string Qcode { get; set; }
        public string Recipient { get; set; }
        public Nullable<int> Status { get; set; }
    }
}
