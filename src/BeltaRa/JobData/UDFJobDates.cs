using System;

namespace BeltaRa.JobData
{
    /// <summary>
    /// Mutable row pairing a UDFCode and UDFNo with one nullable UDFDate and a Counter.
    /// </summary>
    public class UDFJobDates
    {
        public Nullable<int> Counter { get; set; }
        public string UDFCode { get; set; }
        public Nullable<System.DateTime> UDFDate { get; set; }
        public Nullable<int> UDFNo { get; set; }
    }
}
