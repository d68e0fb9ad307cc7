/*
 * Holds one supplier's contact, bank, ordering, tax, subcontractor, workers-compensation and
 * user-defined fields as public nullable properties with no behaviour. Each value-type member can
 * be left unset, and no member is derived from another.
 */
using System;

namespace BeltaRa.SysData
{
    public class Supplier
    {
        /// <summary>
        /// The Account-prefixed properties form one contact block of plain strings; none of them is
        /// required or checked.
        /// </summary>
        public string AccountAddress { get; set; }
        public string AccountCity { get; set; }
        public string AccountContact { get; set; }
        public string AccountDear { get; set; }
        public string AccountEmail { get; set; }
        public string AccountFax { get; set; }
        public string AccountMobile { get; set; }
        public string AccountPhone { get; set; }
        public string AccountPostcode { get; set; }
        public string AccountState { get; set; }
        public string ACN { get; set; }
        public bool? Any2Pay { get; set; }
        public bool? AnyTrans { get; set; }
        public bool? Archived { get; set; }
        /// <summary>
        /// BankAcNo is int? while BSB and BankAcName are strings, so the account number is held as
        /// a number and the BSB as text.
        /// </summary>
        public string BankAcName { get; set; }
        public int? BankAcNo { get; set; }
        public string BSB { get; set; }
        /// <summary>
        /// ChargeOutRate and OrderLimitAmount are decimal?, PPS_Tax is double? and SD1 to SD5 are
        /// float?, so arithmetic across these needs explicit conversions.
        /// </summary>
        public decimal? ChargeOutRate { get; set; }
        public string ConfigFile { get; set; }
        /// <summary>
        /// CType, EFTRemit, EmailFormat, OrderDetail, OrderDistribution, PayStrategy, PFDefault,
        /// SCType and ShortDigitalSignature are bare int? codes with no enum here, so any integer
        /// or null is accepted.
        /// </summary>
        public int? CType { get; set; }
        public string dfltCC { get; set; }
        public bool? DontSaveEmail { get; set; }
        public bool? EFT { get; set; }
        public string EFTReference { get; set; }
        public int? EFTRemit { get; set; }
        public int? EmailFormat { get; set; }
        public bool? FaxOrders { get; set; }
        public bool? GST { get; set; }
        public bool? InvTagged { get; set; }
        public bool? IsPF { get; set; }
        public int? Lcolor { get; set; }
        public bool? MultiPick { get; set; }
        public string OrderArea { get; set; }
        public int? OrderDetail { get; set; }
        public int? OrderDistribution { get; set; }
        public decimal? OrderLimitAmount { get; set; }
        public int? OrderLimitNo { get; set; }
        public string OrderSFTP { get; set; }
        public bool? OSC { get; set; }
        /// <summary>
        /// PayDeductions is a single string; any structure inside it is left to the code that reads
        /// it.
        /// </summary>
        public string PayDeductions { get; set; }
        public int? PayStrategy { get; set; }
        public int? PFDefault { get; set; }
        public bool? PPS { get; set; }
        /// <summary>
        /// PPS_Dec is a DateTime? kept apart from the PPS flag; setting one leaves the other
        /// unchanged.
        /// </summary>
        public DateTime? PPS_Dec { get; set; }
        public double? PPS_Tax { get; set; }
        public bool? PreventPosting { get; set; }
        public bool? ReportableSC { get; set; }
        public int? Retention { get; set; }
        public string SCFirstName { get; set; }
        public string SCSecName { get; set; }
        public string SCSurname { get; set; }
        public string SCTName { get; set; }
        public int? SCType { get; set; }
        public float? SD1 { get; set; }
        public float? SD2 { get; set; }
        public float? SD3 { get; set; }
        public float? SD4 { get; set; }
        public float? SD5 { get; set; }
        public string SFTPPassword { get; set; }
        public string SFTPUserName { get; set; }
        public int? ShortDigitalSignature { get; set; }
        public int? SiteDays { get; set; }
        public int? SuppGroup { get; set; }
        public string Supplier_Code { get; set; }
        public string SupplierName { get; set; }
        public string Tax_File_No { get; set; }
        /// <summary>
        /// UDF1 to UDF10 are ten independent strings declared in text order, which puts UDF10
        /// straight after UDF1. Nothing here links them to UDFNames or UDFTitles.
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
        public string Variation_Certificate { get; set; }
        /// <summary>
        /// WComp1 to WComp3 are separate bool? flags, and each one can be true, false or null.
        /// </summary>
        public bool? WComp1 { get; set; }
        public bool? WComp2 { get; set; }
        public bool? WComp3 { get; set; }
        public string WCompComments { get; set; }
        public string WCompPolicy { get; set; }
    }
}
