/*
 * Mutable row of code and name strings with a double? GLac beside the string GLCC and GLJob.
 */
using System;

namespace BeltaRa.JobData
{
    public class WagesRecovery
    {
        public string Code { get; set; }
        public Nullable<double> GLac { get; set; }
        public string GLCC { get; set; }
        public string GLJob { get; set; }
        public string Name { get; set; }
    }
}
