/*
 * Mutable schedule row holding planned and actual start and end dates, lock flags, day counts,
 * money amounts and code strings. It calculates nothing: EndDate is not derived from StartDate and
 * Days, and the actual dates are independent of the planned ones.
 */
using System;

namespace BeltaRa.JobData
{
    public class Schedule
    {
        public string ActionBy { get; set; }
        public Nullable<System.DateTime> ActualEndDate { get; set; }
        public Nullable<System.DateTime> ActualStartDate { get; set; }
        /// <summary>
        /// If AfterCode or BeforeCode name another row's Code, matching is by string value, and
        /// default string equality is ordinal and case-sensitive.
        /// </summary>
        public string AfterCode { get; set; }
        public string BeforeCode { get; set; }
        public Nullable<int> BLoad { get; set; }
        public string Code { get; set; }
        public string Comments { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        /// <summary>
        /// Days and TDays are int?, so a fractional duration cannot be stored, unlike the float
        /// Days on Quotes.
        /// </summary>
        public Nullable<int> Days { get; set; }
        public Nullable<bool> DocDone { get; set; }
        public Nullable<int> DocMode { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// Each lock flag is its own bool?; setting one changes nothing else on the row.
        /// </summary>
        public Nullable<bool> EndLock { get; set; }
        public Nullable<decimal> Expense { get; set; }
        public Nullable<decimal> Income { get; set; }
        public Nullable<bool> Invoiced { get; set; }
        public string Job { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> PayDate { get; set; }
        public string SMSRecipient { get; set; }
        public Nullable<int> Stage { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<bool> StartLock { get; set; }
        public Nullable<int> Status { get; set; }
        public string Supplier { get; set; }
        public Nullable<bool> Suppress { get; set; }
        public Nullable<int> TDays { get; set; }
        public Nullable<bool> TEndLock { get; set; }
        public Nullable<int> TreeSortOrder { get; set; }
        public Nullable<bool> TStartLock { get; set; }
        public Nullable<int> UDFDateLink { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
