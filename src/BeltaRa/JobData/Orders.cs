/*
 * Mutable order record holding approval, payment and ordering state as separate bool? flags with
 * matching date and user-id fields, plus decimal values and float percentages. Nothing ties a flag
 * to its date, so Authorised can be true while AuthorisedDate is null.
 */
using System;

namespace BeltaRa.JobData
{
    public class Orders
    {
        public Nullable<bool> Acknowledged { get; set; }
        public Nullable<decimal> AlreadyInvoiced { get; set; }
        public string Attachments { get; set; }
        public Nullable<bool> Authorised { get; set; }
        public Nullable<System.DateTime> AuthorisedDate { get; set; }
        public string AuthorisedUserId { get; set; }
        public Nullable<int> BLoad { get; set; }
        public Nullable<float> CCSortOrder { get; set; }
        public string CostCentre { get; set; }
        public Nullable<int> Counter { get; set; }
        /// <summary>
        /// DelDate is a string, unlike the other dates, so it must be parsed before any date
        /// comparison.
        /// </summary>
        public string DelDate { get; set; }
        public string DocPath { get; set; }
        public Nullable<float> Format { get; set; }
        public Nullable<bool> Invoiced { get; set; }
        public string InvoiceNumber { get; set; }
        public string Job { get; set; }
        public string Note { get; set; }
        public Nullable<bool> OK2Pay { get; set; }
        public Nullable<System.DateTime> OK2PayDate { get; set; }
        public string OK2PayID { get; set; }
        /// <summary>
        /// OK2PayPerc, PercCompleted and PercSupplied are float, holding about seven significant
        /// digits; 0.1f is really 0.100000001490116.
        /// </summary>
        public Nullable<float> OK2PayPerc { get; set; }
        public string OK2PayPercBy { get; set; }
        /// <summary>
        /// The UTC in this name is not enforced: a DateTime carries whatever Kind the assigning
        /// code set.
        /// </summary>
        public Nullable<System.DateTime> OK2PayPercDateUTC { get; set; }
        public Nullable<System.DateTime> OrderDate { get; set; }
        public Nullable<bool> Ordered { get; set; }
        public Nullable<System.DateTime> OrderedDate { get; set; }
        public string OrderedUserId { get; set; }
        public string OrderedUserName { get; set; }
        public string OrderNumber { get; set; }
        public string OrderText { get; set; }
        public Nullable<decimal> OrderValue { get; set; }
        public Nullable<float> PercCompleted { get; set; }
        public Nullable<float> PercSupplied { get; set; }
        public Nullable<bool> Rejected { get; set; }
        public Nullable<bool> ReqAuthorise { get; set; }
        public string ReqUserId { get; set; }
        public Nullable<int> SOG { get; set; }
        public string StandardNoteNames { get; set; }
        public string Supplier { get; set; }
        public Nullable<int> VO { get; set; }
    }
}
