/*
 * Mutable transaction row with money as double?, flags as bool?, nullable dates and code strings.
 * TType is the only plain int, so it defaults to 0 and cannot record a missing value.
 */
using System;

namespace BeltaRa.JobData
{
    public class Transactions
    {
        /// <summary>
        /// Amount and Retention are double, so sums can drift (0.1 + 0.2 gives
        /// 0.30000000000000004), and mixing them with decimal fields elsewhere needs explicit
        /// casts.
        /// </summary>
        public Nullable<double> Amount { get; set; }
        public Nullable<bool> Authorised { get; set; }
        public Nullable<System.DateTime> AuthorisedDate { get; set; }
        public Nullable<int> Bank { get; set; }
        public string BunFilePath { get; set; }
        /// <summary>
        /// ClosingTran and ClosingTran2 are float? while TranNo is int?, so comparing them goes
        /// through float, and an int above 16,777,216 may not convert exactly.
        /// </summary>
        public Nullable<float> ClosingTran { get; set; }
        public Nullable<float> ClosingTran2 { get; set; }
        public string Comments { get; set; }
        public string Contact { get; set; }
        public string CostCentre { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public Nullable<System.DateTime> Date3 { get; set; }
        public Nullable<System.DateTime> DueDate { get; set; }
        public Nullable<double> GLac { get; set; }
        public Nullable<bool> IsRetention { get; set; }
        public Nullable<bool> IsSystemGen { get; set; }
        public Nullable<bool> IsSystemLocked { get; set; }
        public string JobNo { get; set; }
        public string Memo { get; set; }
        public Nullable<bool> PaySchedule { get; set; }
        public Nullable<bool> Reconciled { get; set; }
        public string Reference { get; set; }
        public Nullable<double> Retention { get; set; }
        public Nullable<System.DateTime> RetentionDueDate { get; set; }
        public Nullable<int> StageID { get; set; }
        public Nullable<bool> Tag { get; set; }
        public string TaxCode { get; set; }
        public Nullable<int> TranNo { get; set; }
        public int TType { get; set; }
        public Nullable<int> VO { get; set; }
        public Nullable<int> KeyPayPayRunID { get; set; }
    }
}
