/*
 * Mutable pair of a nullable date and a user id string.
 */
using System;

namespace BeltaRa.JobData
{
    public class TranLox
    {
        public Nullable<System.DateTime> Date { get; set; }
        public string UserId { get; set; }
    }
}
