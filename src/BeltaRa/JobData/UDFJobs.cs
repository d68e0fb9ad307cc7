using System;

namespace BeltaRa.JobData
{
    /// <summary>
    /// Mutable row pairing a UDFCode and UDFNo with a UDFName string and a Counter.
    /// </summary>
    public class UDFJobs
    {
        public Nullable<int> Counter { get; set; }
        public string UDFCode { get; set; }
        public string UDFName { get; set; }
        public Nullable<int> UDFNo { get; set; }
    }
}
