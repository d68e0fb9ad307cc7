/*
 * Plain data classes whose only members are public auto-implemented get/set properties, with no
 * constructors, methods or validation. Every property is either a string or a nullable value type,
 * so a new instance starts with all properties null, and a null means "not set", which is
 * different from zero or false. Many classes share property names such as Counter, JobNo,
 * CostCentre, TranNo and VO. Nothing here links the classes, so any matching of records by those
 * values is done by the code that uses them.
 */
using System;

namespace BeltaRa.JobData
{
	/// <summary>
	/// Money amounts are stored as decimal? and the GL-named fields as double?, so any arithmetic
	/// that mixes the two needs an explicit cast.
	/// </summary>
	public class Bank
	{
		#region Properties
		public string AccountName { get; set; }
		public string AccountNo { get; set; }
		public int? APCA_Id { get; set; }
		public string Branch { get; set; }
		/// <summary>
		/// BSB is a string, while BSBL and BSBR are int?, so comparing them with BSB means parsing
		/// or formatting, and a BSB with leading zeros would lose them as an int.
		/// </summary>
		public string BSB { get; set; }
		public int? BSBL { get; set; }
		public int? BSBR { get; set; }
		public string Contact { get; set; }
		public decimal? CurrentBalance { get; set; }
		public bool? EFT { get; set; }
		public int? EFTFormat { get; set; }
		/// <summary>
		/// These double? fields have the same type as GLAccounts.Code, so the two can be compared
		/// without conversion.
		/// </summary>
		public double? GLCredit { get; set; }
		public double? GLDebit { get; set; }
		public int? HBank { get; set; }
		public double? HGLLac { get; set; }
		public bool? Hidden { get; set; }
		public string HoldCC { get; set; }
		public int? HoldCN { get; set; }
		public bool? HoldingAc { get; set; }
		public string HoldingJD { get; set; }
		public string HoldJob { get; set; }
		public string HoldSup { get; set; }
		public bool? IsAsset { get; set; }
		public double? LGLLac { get; set; }
		public int? Logo { get; set; }
		/// <summary>
		/// Nothing in this class increments NextCheque. Any code that issues a number has to read
		/// the value, use it and assign the next one itself.
		/// </summary>
		public int? NextCheque { get; set; }
		public int? Number { get; set; }
		public decimal? OpeningSB { get; set; }
		public decimal? Overdraft { get; set; }
		public decimal? TempCB { get; set; }
		public decimal? TempOB { get; set; }
		public decimal? UnrecDeposits { get; set; }
		public decimal? UnrecWithdrawls { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Every value can be null, including Amount. Code that totals slips should use Amount ?? 0m or
	/// skip nulls, because null plus a decimal gives null.
	/// </summary>
	public class BankSlip
	{
		#region Properties
		public decimal? Amount { get; set; }
		public int? BankNo { get; set; }
		public string ClientBank { get; set; }
		public string ClientBranch { get; set; }
		public string Contact { get; set; }
		public int? Counter { get; set; }
		public string Drawer { get; set; }
		public int? OurReference { get; set; }
		public int? TranNo { get; set; }

		#endregion // Properties
	}
	/// <summary>
	/// Credit and debit are held as two separate properties, so a row can have either, both or
	/// neither set. Reconciled is a bool?, which gives three states: null, false and true.
	/// </summary>
	public class BankStatement
	{
		#region Properties
		public decimal? AmountCR { get; set; }
		public decimal? AmountDR { get; set; }
		public int? BankNumber { get; set; }
		public int? Counter { get; set; }
		public DateTime? RDate { get; set; }
		public bool? Reconciled { get; set; }
		public string Reference { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Quantity and Markup are double?, while Price and UnitPrice are decimal?. Nothing here
	/// derives Price from the other fields, so Price can disagree with Quantity times UnitPrice.
	/// </summary>
	public class Bill
	{
		#region Properties
		public bool? Authorised { get; set; }
		public int? BLoad { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public bool? Declined { get; set; }
		public bool? Evoco { get; set; }
		public string ItemCode { get; set; }
		public string JobNo { get; set; }
		public int? LineNumber { get; set; }
		public double? Markup { get; set; }
		public string PictureList { get; set; }
		public decimal? Price { get; set; }
		public int? PriceLevel { get; set; }
		public bool? PriceLock { get; set; }
		public string QGen { get; set; }
		/// <summary>
		/// Multiplying these needs a cast, because C# has no implicit double-to-decimal conversion.
		/// For example, Quantity 2.5 and UnitPrice 10.00m give (decimal)2.5 * 10.00m = 25.000m.
		/// </summary>
		public double? Quantity { get; set; }
		/// <summary>
		/// SortOrder is a float?, so rows can be placed between two existing values, such as 1.5
		/// between 1 and 2. When sorting, null values need a rule of their own.
		/// </summary>
		public float? SortOrder { get; set; }
		public int? TranNo { get; set; }
		public decimal? UnitPrice { get; set; }
		public int? VO { get; set; }
		public string XDescription { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Money is decimal?, and Complete, Days, Hours, ForecastHours and MupPerc are float?. Nothing
	/// enforces any ordering between Startdate and EndDate.
	/// </summary>
	public class Budgets
	{
		#region Properties
		public decimal? Budget { get; set; }
		public string Comments { get; set; }
		public float? Complete { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public float? Days { get; set; }
		public DateTime? EndDate { get; set; }
		public float? ForecastHours { get; set; }
		public float? Hours { get; set; }
		public string JobNo { get; set; }
		public bool? Locked { get; set; }
		public float? MupPerc { get; set; }
		public bool? PCLock { get; set; }
		public decimal? Projected { get; set; }
		/// <summary>
		/// This property is spelled "Startdate" with a lowercase d, unlike StartDate in the GL
		/// classes. Binding by name has to use this exact spelling.
		/// </summary>
		public DateTime? Startdate { get; set; }
		public decimal? ThisClaim { get; set; }
		public decimal? TotalClaimable { get; set; }
		public int? VO { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Price is a double? here but a decimal? in Bill, so copying a price between the two classes
	/// needs an explicit cast.
	/// </summary>
	public class CADFile
	{
		#region Properties
		public string CADLink { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public string DBCode { get; set; }
		public int? GTOItem { get; set; }
		public string Job { get; set; }
		public int? PerType { get; set; }
		public double? Price { get; set; }
		public int? PriceLevel { get; set; }
		public double? Quantity { get; set; }
		public double? Quantity2 { get; set; }
		public bool? Selected { get; set; }
		public string Workup { get; set; }
		/// <summary>
		/// These are three coordinate pairs stored as independent nullable doubles. Nothing
		/// requires x1 to be at most x2, or any pair to be fully set.
		/// </summary>
		public double? x1 { get; set; }
		public double? x2 { get; set; }
		public double? y1 { get; set; }
		public double? y2 { get; set; }
		public double? z1 { get; set; }
		public double? z2 { get; set; }

		#endregion // Properties
	}
	/// <summary>
	/// Date, DayNo, IsWorkday and WorkDayNo are independent. Nothing keeps WorkDayNo in step with
	/// IsWorkday, so callers keep them consistent.
	/// </summary>
	public class Calendar
	{
		#region Properties
		public DateTime? Date { get; set; }
		public int? DayNo { get; set; }
		public bool? IsWorkday { get; set; }
		public int? WorkDayNo { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Each stage row carries its own amounts, percentage and order. StageOrder is a float?, so a
	/// new stage can be placed between two existing ones.
	/// </summary>
	public class ClaimSchedule
	{
		#region Properties
		/// <summary>
		/// Both amounts are stored separately and neither is computed from the other, so they can
		/// disagree. Code that needs both must set both.
		/// </summary>
		public decimal? AmountEx { get; set; }
		public decimal? AmountInc { get; set; }
		public bool? AMTLocked { get; set; }
		public string Code { get; set; }
		public string Comments { get; set; }
		public float? ContractPercent { get; set; }
		public int? Counter { get; set; }
		public DateTime? Date { get; set; }
		public string JobNo { get; set; }
		public string Name { get; set; }
		public string NoteName { get; set; }
		public bool? OK2Claim { get; set; }
		public bool? OSC { get; set; }
		public int? StageID { get; set; }
		public float? StageOrder { get; set; }
		public int? TranNo { get; set; }
		public int? UDFDateLink { get; set; }
		#endregion // Properties
	}

	/// <summary>
	/// Code, Date and Job are all optional, and Completed has three states: null, false and true.
	/// </summary>
	public class DoJob
	{
		#region Properties
		public string Code { get; set; }
		public bool? Completed { get; set; }
		public int? Counter { get; set; }
		public DateTime? Date { get; set; }
		public string Job { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Leave balances, per-pay amounts and hour limits are float?, and text fields are strings.
	/// Nothing here adds the per-pay amounts to the accrued or opening balances, or checks that
	/// MinHours does not exceed MaxHours.
	/// </summary>
	public class Employee
	{
		#region Properties
		public float? AccruedAnnualLeave { get; set; }
		public float? AccruedLSL { get; set; }
		public float? AccruedRDO { get; set; }
		public float? AccruedSickLeave { get; set; }
		public float? AnnualLeavePerPay { get; set; }
		public string AnnualLeaveType { get; set; }
		public string Code { get; set; }
		public DateTime? DateStarted { get; set; }
		public string DfltCC { get; set; }
		public string DfltPayClass { get; set; }
		public DateTime? LastPay { get; set; }
		public float? LSLPerPay { get; set; }
		public string LSLType { get; set; }
		public float? MaxHours { get; set; }
		public float? MinHours { get; set; }
		public string Notes { get; set; }
		public float? OBAnnualLeave { get; set; }
		public float? OBLSL { get; set; }
		public float? OBRDO { get; set; }
		public float? OBSickPay { get; set; }
		public string PayDeductions { get; set; }
		public int? PayPeriod { get; set; }
		public string PayType { get; set; }
		public string Picture { get; set; }
		public string Position { get; set; }
		public float? RDOPerPay { get; set; }
		public string RDOType { get; set; }
		public string SickLeaveType { get; set; }
		public float? SickPayPerPay { get; set; }
		public string TaxFile { get; set; }
		public string WRCode { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Each group (Budget, LY, YTD) has its own properties for periods 1 to 13 rather than an
	/// array. Code that works with period n has to choose the property by name, for example YTDP5
	/// for period 5.
	/// </summary>
	public class GLAccounts
	{
		#region Properties
		public bool? Archived { get; set; }
		public int? Bank { get; set; }
		/// <summary>
		/// The properties are listed alphabetically, so P10 to P13 come between P1 and P2. The
		/// number in the name, not the position, gives the period.
		/// </summary>
		public decimal? BudgetP1 { get; set; }
		public decimal? BudgetP10 { get; set; }
		public decimal? BudgetP11 { get; set; }
		public decimal? BudgetP12 { get; set; }
		public decimal? BudgetP13 { get; set; }
		public decimal? BudgetP2 { get; set; }
		public decimal? BudgetP3 { get; set; }
		public decimal? BudgetP4 { get; set; }
		public decimal? BudgetP5 { get; set; }
		public decimal? BudgetP6 { get; set; }
		public decimal? BudgetP7 { get; set; }
		public decimal? BudgetP8 { get; set; }
		public decimal? BudgetP9 { get; set; }
		/// <summary>
		/// Code is a double?, the same type as GLCode and GLac in the other classes, so matching
		/// them compares double values.
		/// </summary>
		public double? Code { get; set; }
		public int? Company { get; set; }
		public int? DLevel { get; set; }
		public string Export { get; set; }
		public int? Heading { get; set; }
		public bool? IsExcluded { get; set; }
		public decimal? LYBUDG { get; set; }
		public decimal? LYLY { get; set; }
		public decimal? LYP1 { get; set; }
		public decimal? LYP10 { get; set; }
		public decimal? LYP11 { get; set; }
		public decimal? LYP12 { get; set; }
		public decimal? LYP13 { get; set; }
		public decimal? LYP2 { get; set; }
		public decimal? LYP3 { get; set; }
		public decimal? LYP4 { get; set; }
		public decimal? LYP5 { get; set; }
		public decimal? LYP6 { get; set; }
		public decimal? LYP7 { get; set; }
		public decimal? LYP8 { get; set; }
		public decimal? LYP9 { get; set; }
		public decimal? LYYTD { get; set; }
		public string MBMType { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// The NY group has no per-period properties, only these totals.
		/// </summary>
		public decimal? NYBUDG { get; set; }
		public decimal? NYLY { get; set; }
		public decimal? NYYTD { get; set; }
		public decimal? OpeningBalance { get; set; }
		public decimal? OpeningBalance2 { get; set; }
		public int? Postable { get; set; }
		public bool? Tag { get; set; }
		public decimal? YTDP1 { get; set; }
		public decimal? YTDP10 { get; set; }
		public decimal? YTDP11 { get; set; }
		public decimal? YTDP12 { get; set; }
		public decimal? YTDP13 { get; set; }
		public decimal? YTDP2 { get; set; }
		public decimal? YTDP3 { get; set; }
		public decimal? YTDP4 { get; set; }
		public decimal? YTDP5 { get; set; }
		public decimal? YTDP6 { get; set; }
		public decimal? YTDP7 { get; set; }
		public decimal? YTDP8 { get; set; }
		public decimal? YTDP9 { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Each row pairs one dated amount and description with a GLCode, and all of them can be null.
	/// </summary>
	public class GLCashFlows
	{
		#region Properties
		public decimal? CFAmt { get; set; }
		public DateTime? CFDate { get; set; }
		public string CFDesc { get; set; }
		public int? Counter { get; set; }
		public double? GLCode { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// This class holds four optional integers only, and nothing here ties BufferStart or
	/// BufferDays to a date.
	/// </summary>
	public class GLCFBuffer
	{
		#region Properties
		public int? BufferDays { get; set; }
		public int? BufferStart { get; set; }
		public int? CashFlowType { get; set; }
		public int? Counter { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Nothing here checks that StartDate comes before EndDate, or that periods do not overlap.
	/// </summary>
	public class GLDates
	{
		#region Properties
		public DateTime? EndDate { get; set; }
		public string Name { get; set; }
		public int? PeriodNumber { get; set; }
		public DateTime? StartDate { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// This has the same fields as GLDates plus Counter and GLYear, so rows for several years can
	/// sit in one set. Callers filter by GLYear.
	/// </summary>
	public class GLDates2
	{
		#region Properties
		public int? Counter { get; set; }
		public DateTime? EndDate { get; set; }
		public int? GLYear { get; set; }
		public string Name { get; set; }
		public int? PeriodNumber { get; set; }
		public DateTime? StartDate { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// GLac is a double?, which matches GLAccounts.Code, and Tag has three states: null, false and
	/// true.
	/// </summary>
	public class GLFixed
	{
		#region Properties
		public string AccountName { get; set; }
		public string CostCentre { get; set; }
		public int? Counter { get; set; }
		public double? GLac { get; set; }
		public bool? Tag { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// A row holds both a text value and a numeric value. Nothing here says which one applies, so
	/// either, both or neither can be set.
	/// </summary>
	public class GlobalVariables
	{
		#region Properties
		public string CurrentText { get; set; }
		public double? CurrentValue { get; set; }
		public string JobNo { get; set; }
		public int? SortOrder { get; set; }
		public string Variable { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// Rows are identified by GLCode, GLYear and PeriodNumber, but nothing here stops two rows from
	/// sharing all three.
	/// </summary>
	public class GLPeriod
	{
		#region Properties
		public decimal? Amount { get; set; }
		public decimal? Budget { get; set; }
		public int? Counter { get; set; }
		public double? GLCode { get; set; }
		public int? GLYear { get; set; }
		public int? PeriodNumber { get; set; }

		#endregion // Properties
	}
	/// <summary>
	/// This class has no Properties region, unlike the others, but like them it holds only optional
	/// values. Its date pairs are independent and nothing checks their order.
	/// </summary>
	public class GLYear
	{
		public int? Counter { get; set; }
		public bool? EditOB1 { get; set; }
		public DateTime? EndDate { get; set; }
		public string ErrorLog { get; set; }
		public DateTime? FromDate { get; set; }
		public DateTime? LastBuildDate { get; set; }
		public int? LastTran { get; set; }
		public DateTime? LastYearDate { get; set; }
		public string LastYearName { get; set; }
		public string Name { get; set; }
		public DateTime? NextYearDate { get; set; }
		public string NextYearName { get; set; }
		/// <summary>
		/// Nothing here ties No_Periods to the number of GLDates2 rows for the year.
		/// </summary>
		public int? No_Periods { get; set; }
		public DateTime? PostFromDate { get; set; }
		public DateTime? PostToDate { get; set; }
		public DateTime? StartDate { get; set; }
		public DateTime? ToDate { get; set; }
	}

	/// <summary>
	/// This holds a single point (x1, y1, z1), where CADFile holds coordinate pairs. GTOItem is an
	/// int?, the same type as CADFile.GTOItem.
	/// </summary>
	public class GTOHits
	{
		#region Properties
		public int? Counter { get; set; }
		public int? GTOItem { get; set; }
		public string JobNo { get; set; }
		public double? x1 { get; set; }
		public double? y1 { get; set; }
		public double? z1 { get; set; }
		#endregion // Properties
	}
	/// <summary>
	/// ImageFile is stored as a string and is not checked here. PlanHeight and PlanWidth are
	/// double?, so a size is only complete when both are set.
	/// </summary>
	public class GTOImages
	{
		#region Properties
		public int? Counter { get; set; }
		public string ImageFile { get; set; }
		public string JobNo { get; set; }
		public double? PlanHeight { get; set; }
		public double? PlanWidth { get; set; }
		#endregion // Properties
	}
}
