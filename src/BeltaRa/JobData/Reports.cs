/*
 * Mutable report row of strings, a nullable ReportNumber and a three-state DBuild flag; FileName
 * and DBLocation are not checked against the file system.
 */
using System;

namespace BeltaRa.JobData
{
    public class Reports
    {
        public string Category { get; set; }
        public string Code { get; set; }
        public string DBLocation { get; set; }
        public string DBTables { get; set; }
        public Nullable<bool> DBuild { get; set; }
        public string FileName { get; set; }
        public Nullable<int> ReportNumber { get; set; }
        public string Title { get; set; }
    }
}
