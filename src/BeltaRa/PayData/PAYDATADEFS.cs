/*
 * Plain property classes in the same style as the job data, with two differences. RateType uses
 * non-nullable bool and int properties, so its flags start false and its Counter starts at 0
 * instead of null. SuperEmp also carries a per-instance string-to-string dictionary built from a
 * fixed table. SuperEmp, SuperPaySlip and SuperType share many property names and types, but
 * nothing here copies values between them, so the callers map one to another.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace BeltaRa.PayData
{
	/// <summary>
	/// Most names match RateType but are nullable here. Copying from RateType works by implicit
	/// conversion. Copying back needs ?? or .Value, and .Value throws InvalidOperationException
	/// when the value is null.
	/// </summary>
	public class RatePaySlip
	{
		#region Properties
		public bool? Allowance { get; set; }
		public decimal? Amount { get; set; }
		public decimal? ChargeOut { get; set; }
		public string Comment { get; set; }
		public int? Counter { get; set; }
		public DateTime? DateEnding { get; set; }
		public int? Employee { get; set; }
		public string ETPType { get; set; }
		/// <summary>
		/// Hours and TaxRate are double?, while Amount, TaxAmount and TotalAmount are decimal?. For
		/// example, 7.5 hours at 40m needs (decimal)7.5 * 40m = 300.0m. Nothing here computes
		/// TotalAmount.
		/// </summary>
		public double? Hours { get; set; }
		public bool? IsHourly { get; set; }
		public bool? IsLeave { get; set; }
		public bool? IsLeaveLoad { get; set; }
		public bool? IsPLSL { get; set; }
		public bool? IsSuper { get; set; }
		public bool? IsTaxable { get; set; }
		public string LeaveCode { get; set; }
		public string LumpSumId { get; set; }
		public bool? OnHold { get; set; }
		public string RateCode { get; set; }
		public string RateName { get; set; }
		public string SpecialType { get; set; }
		public decimal? TaxAmount { get; set; }
		public double? TaxRate { get; set; }
		public decimal? TotalAmount { get; set; }
		#endregion //Properties
	}
	/// <summary>
	/// Amount is the only nullable property here. Unset bools read false and an unset Counter reads
	/// 0, so "unset" cannot be told apart from false or 0.
	/// </summary>
	public class RateType
	{
		#region Properties
		public bool Allowance { get; set; }
		public decimal? Amount { get; set; }
		public int Counter { get; set; }
		public bool IsHourly { get; set; }
		public bool IsLeave { get; set; }
		public bool IsPLSL { get; set; }
		public bool IsSuper { get; set; }
		public bool IsTaxable { get; set; }
		public string RateCode { get; set; }
		public string RateName { get; set; }
		#endregion // Properties
	}
	public class SuperEmp
	{
		/// <summary>
		/// This is a public mutable field, not a property, and each new SuperEmp builds its own
		/// copy, so changes to one instance do not affect another. The default comparer is ordinal
		/// and case-sensitive, and several keys share the same value. A missing key makes the
		/// indexer throw KeyNotFoundException, with no automatic fallback to the empty-string
		/// entry, so callers use TryGetValue or look that entry up themselves. A null key throws
		/// ArgumentNullException.
		/// </summary>
		public Dictionary<string, string> ElectronicServiceAddressMapping = new Dictionary<string, string>()
	{
        { "AMP SMSF Solutions", "smsfdataflow" },
        { "Ascend Self Managed Super", "smsfdataflow" },
        { "Australia Post", "AUSPOSTSMSF" },
        { "BGL", "AUSPOSTSMSF" },
        { "Cavendish Superannuation", "smsfdataflow" },
        { "Class Super", "smsfdataflow" },
        { "ClearView Wealth Solutions Investments", "CLEARVIEWSMSF" },
        { "Click Super", "CLICKSUPER" },
        { "Colonial First State Custom Solutions", "CFSCSSMSF" },
        { "Computershare", "Computershare" },
        { "Contributions Hub", "ozedigateway" },
        { "ESUPERFUND", "ESUPERFUND" },
        { "GBST Wealth Management", "MySMSFMailbox" },
        { "Macquarie Bank Limited", "MACQUARIESMSF" },
        { "Mercer Portfolio Service Investment Plan", "MercerSMSF" },
        { "Multiport", "superMate" },
        { "netwealth", "netwealthsmsf" },
        { "Ozedi Gateway", "CLICKSUPER" },
        { "Reckon Desktop Super", "RECKONSMSF" },
        { "SMSF DataFlow", "smsfdataflow" },
        { "SMSFflow", "superMate" },
        { "SuperChoice Services Pty Limited", "SUPERCHOICE" },
        { "SuperConcepts", "CLICKSUPER" },
        { "Supercorp", "CLICKSUPER" },
        { "SuperGuardian", "smsfdataflow" },
        { "Supermate", "CLICKSUPER" },
        { "The Super Group", "superMate" },
        { "TheSMSFManagers", "CLICKSUPER" },
        { "Westpac QuickSuper SMSF Gateway", "QUICKSUPER" },
        { "Xpress Super", "smsfdataflow" },
        { "YourSMSF", "superMate" },
        { "", "CLICKSUPER" } // default value
	    };
		#region Properties
		/// <summary>
		/// Every property SuperType has also appears here with the same type. This class adds
		/// Employee, IsSMSF, OnHold, ThisAmount, SuperMode and the BPAY, policy and reference
		/// fields.
		/// </summary>
		public decimal? Amount { get; set; }
		public string BpayBillerCode { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public int? Employee { get; set; }
		public string FundABN { get; set; }
		public string FundAccountName { get; set; }
		public string FundAccountNum { get; set; }
		public string FundBSBNum { get; set; }
		public string FundESAAlias { get; set; }
		public string FundID { get; set; }
		public string FundName { get; set; }
		public double? GLac { get; set; }
		public bool? HideFromPS { get; set; }
		/// <summary>
		/// IsSMSF is a plain bool, so it reads false until it is set. Nothing here sets
		/// FundESAAlias from the dictionary above.
		/// </summary>
		public bool IsSMSF { get; set; }
		public string JobNo { get; set; }
		public bool? OnHold { get; set; }
		public string PaymentMethod { get; set; }
		public string PolicyNo { get; set; }
		public string PolicyRef { get; set; }
		public string ReferenceNum { get; set; }
		public bool? ReportableRESC { get; set; }
		public bool? SalarySacrifice { get; set; }
		public double? Spercent { get; set; }
		public string SuperCode { get; set; }
		public int? SuperMethod { get; set; }
		public int? SuperMode { get; set; }
		public string SuperName { get; set; }
		public string Supplier { get; set; }
		public decimal? ThisAmount { get; set; }
		public bool? Voluntary { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Amount is a double? here but a decimal? in SuperPaySlip and TaxPaid, so moving values
	/// between them needs a cast.
	/// </summary>
	public class SuperPaid
	{
		#region Properties
		public double? Amount { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public int? Employee { get; set; }
		public string FundID { get; set; }
		public double? GLac { get; set; }
		public string JobNo { get; set; }
		/// <summary>
		/// PayDaysCounter and TranNo are optional integers. The Wages-prefixed fields form a second
		/// set of GLac, CostCentre, JobNo and Supplier, next to the unprefixed set.
		/// </summary>
		public int? PayDaysCounter { get; set; }
		public bool? ReportableRESC { get; set; }
		public bool? SalarySacrifice { get; set; }
		public string SuperCode { get; set; }
		public int? SuperMethod { get; set; }
		public string SuperName { get; set; }
		public string Supplier { get; set; }
		public int? TranNo { get; set; }
		public bool? Voluntary { get; set; }
		public string WagesCostCentre { get; set; }
		public double? WagesGLac { get; set; }
		public string WagesJobNo { get; set; }
		public string WagesSupplier { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// This has the same names and types as the matching SuperEmp properties, minus the fund and
	/// policy details. Amount and ThisAmount are separate, and nothing derives one from the other
	/// or from Spercent.
	/// </summary>
	public class SuperPaySlip
	{
		#region Properties
		public decimal? Amount { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public DateTime? DateEnding { get; set; }
		public int? Employee { get; set; }
		public string FundID { get; set; }
		public double? GLac { get; set; }
		public string JobNo { get; set; }
		public bool? OnHold { get; set; }
		public bool? ReportableRESC { get; set; }
		public bool? SalarySacrifice { get; set; }
		public double? Spercent { get; set; }
		public string SuperCode { get; set; }
		public int? SuperMethod { get; set; }
		public int? SuperMode { get; set; }
		public string SuperName { get; set; }
		public string Supplier { get; set; }
		public decimal? ThisAmount { get; set; }
		public bool? Voluntary { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Each property here has the same name and type as one in SuperEmp, so a SuperEmp can be
	/// filled from a SuperType by assigning one property at a time.
	/// </summary>
	public class SuperType
	{
		#region Properties
		public decimal? Amount { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public string FundABN { get; set; }
		public string FundAccountName { get; set; }
		public string FundAccountNum { get; set; }
		public string FundBSBNum { get; set; }
		public string FundESAAlias { get; set; }
		public string FundID { get; set; }
		public string FundName { get; set; }
		public double? GLac { get; set; }
		public bool? HideFromPS { get; set; }
		public string JobNo { get; set; }
		public string PaymentMethod { get; set; }
		public bool? ReportableRESC { get; set; }
		public bool? SalarySacrifice { get; set; }
		public double? Spercent { get; set; }
		public string SuperCode { get; set; }
		public int? SuperMethod { get; set; }
		public string SuperName { get; set; }
		public string Supplier { get; set; }
		public bool? Voluntary { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// The Tax-prefixed and Wages-prefixed fields hold two separate sets of GLac, CostCentre, JobNo
	/// and Supplier for one amount. Amount is a decimal? here, unlike in SuperPaid.
	/// </summary>
	public class TaxPaid
	{
		#region Properties
		public decimal? Amount { get; set; }
		public int? Counter { get; set; }
		public DateTime? DateEnding { get; set; }
		public int? Employee { get; set; }
		public int? PayDaysCounter { get; set; }
		public string TaxCostCentre { get; set; }
		public double? TaxGLac { get; set; }
		public string TaxJobNo { get; set; }
		public string TaxSupplier { get; set; }
		public int? TranNo { get; set; }
		public string WagesCostCentre { get; set; }
		public double? WagesGLac { get; set; }
		public string WagesJobNo { get; set; }
		public string WagesSupplier { get; set; }
		#endregion // Properties
	}
}
