/*
 * Mutable row holding a name, a folder string and two nullable integers, without logic.
 */
using System;

namespace BeltaRa.JobData
{
    public class PalmOwner
    {
        public Nullable<int> Counter { get; set; }
        public Nullable<int> DigitalSignature { get; set; }
        public string Name { get; set; }
        public string PalmFolder { get; set; }
    }
}
