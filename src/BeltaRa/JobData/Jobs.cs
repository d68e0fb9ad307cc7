/*
 * Mutable job record with dozens of auto-properties and no methods: strings for codes, names,
 * addresses and user-defined text, decimal? for money totals, bool? flags and nullable dates.
 * Every value-type property is nullable, so a fresh instance carries no totals, dates or flags
 * until they are assigned. The class computes nothing, so no relation between, say, ContractPrice,
 * Variations and Invoiced is enforced here.
 */
using System;

namespace BeltaRa.JobData
{
    public class Jobs
    {
        /// <summary>
        /// Each bool? flag has three states; null is neither true nor false, and
        /// GetValueOrDefault() treats an unset flag as false.
        /// </summary>
        public Nullable<bool> AnyQuantities { get; set; }
        public Nullable<bool> Archived { get; set; }
        public Nullable<decimal> Budget { get; set; }
        public string CCBank { get; set; }
        public Nullable<decimal> Claims { get; set; }
        public Nullable<decimal> ContractGST { get; set; }
        public Nullable<decimal> ContractPrice { get; set; }
        public Nullable<int> ContractType { get; set; }
        /// <summary>
        /// CostPlusPercent is the only float in the class, so combining it with the decimal fields
        /// needs an explicit cast; for example (decimal)10.5f gives 10.5.
        /// </summary>
        public Nullable<float> CostPlusPercent { get; set; }
        public string Debtor { get; set; }
        public string DebtorName { get; set; }
        /// <summary>
        /// EndDate and StartDate are independent nullable dates; nothing here requires EndDate to
        /// fall after StartDate.
        /// </summary>
        public Nullable<System.DateTime> EndDate { get; set; }
        public string Estimator { get; set; }
        public Nullable<decimal> Forecast { get; set; }
        public Nullable<bool> GST { get; set; }
        public Nullable<decimal> GSTClaimed { get; set; }
        public Nullable<decimal> GSTInvoiced { get; set; }
        public Nullable<decimal> GSTReceipts { get; set; }
        public string ImageFile { get; set; }
        public Nullable<decimal> Invoiced { get; set; }
        public Nullable<System.DateTime> JCAMODate { get; set; }
        /// <summary>
        /// Job_No is a string, so lookups by it compare text, and default string equality is
        /// ordinal and case-sensitive.
        /// </summary>
        public string Job_No { get; set; }
        public string JobPostCode { get; set; }
        public Nullable<decimal> LastCost { get; set; }
        public Nullable<int> LastOrderNo { get; set; }
        public string LastPLevel { get; set; }
        public Nullable<int> Lcolor { get; set; }
        public Nullable<bool> LiveOrders { get; set; }
        public Nullable<bool> LockBudgets { get; set; }
        public Nullable<bool> LockOrders { get; set; }
        public string Notes { get; set; }
        public Nullable<decimal> Ordered { get; set; }
        public Nullable<bool> OSC { get; set; }
        public string ParentDatabase { get; set; }
        public string ParentJob { get; set; }
        public Nullable<decimal> Pays { get; set; }
        public Nullable<int> PayStrategy { get; set; }
        public Nullable<bool> PreventBill { get; set; }
        public Nullable<bool> PreventPosting { get; set; }
        public Nullable<decimal> Receipts { get; set; }
        public Nullable<int> RetentionStrategy { get; set; }
        public string Salesperson { get; set; }
        public string ScheduleProfile { get; set; }
        public Nullable<int> SecurityLevel { get; set; }
        /// <summary>
        /// Site_Address sits beside SiteStreet, SiteSuburb, SiteState and JobPostCode with nothing
        /// keeping them in step.
        /// </summary>
        public string Site_Address { get; set; }
        public string SiteState { get; set; }
        public string SiteStreet { get; set; }
        public string SiteSuburb { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public string Status { get; set; }
        public string Supervisor { get; set; }
        public Nullable<bool> SuppressJC { get; set; }
        public Nullable<decimal> TPClaims { get; set; }
        public Nullable<decimal> TPGSTClaimed { get; set; }
        public Nullable<decimal> TPGSTInvoiced { get; set; }
        public Nullable<decimal> TPGSTReceipts { get; set; }
        public Nullable<decimal> TPPays { get; set; }
        public Nullable<decimal> TPReceipts { get; set; }
        /// <summary>
        /// UDF1 to UDF10 are ten separate properties, not a collection, so code cannot loop over
        /// them without reflection or naming each one.
        /// </summary>
        public string UDF1 { get; set; }
        public string UDF10 { get; set; }
        public string UDF2 { get; set; }
        public string UDF3 { get; set; }
        public string UDF4 { get; set; }
        public string UDF5 { get; set; }
        public string UDF6 { get; set; }
        public string UDF7 { get; set; }
        public string UDF8 { get; set; }
        public string UDF9 { get; set; }
        public string UserLock { get; set; }
        /// <summary>
        /// Variance is stored, not derived from Budget, Forecast or any other field.
        /// </summary>
        public Nullable<decimal> Variance { get; set; }
        public Nullable<decimal> VariationGST { get; set; }
        public Nullable<decimal> Variations { get; set; }
        public Nullable<decimal> VOBudget { get; set; }
        public Nullable<decimal> VOForecast { get; set; }
    }
}
