/*
 * Holds one employee's personal, address, tax, leave-loading and pay-delivery settings as public
 * nullable properties, with no logic or checks linking them.
 */
using System;

namespace BeltaRa.PayData
{
    public class PayEmployee
    {
        /// <summary>
        /// Address, City, State and Postcode each have a twin with a 2 suffix, giving two
        /// independent sets of address fields.
        /// </summary>
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string ChargeOutSupplier { get; set; }
        public int? Children { get; set; }
        public string City { get; set; }
        public string City2 { get; set; }
        public int? Counter { get; set; }
        public DateTime? DateBirth { get; set; }
        public DateTime? DateFinish { get; set; }
        public DateTime? DateStart { get; set; }
        public string Email { get; set; }
        public string EmergencyContact { get; set; }
        /// <summary>
        /// FixedTaxPerc, LeaveLoadingPercent, StandardHours and VoluntaryTaxPerc are double?, while
        /// TaxOffsets and VoluntaryTaxAmt are decimal?, so arithmetic that mixes them needs an
        /// explicit cast.
        /// </summary>
        public double? FixedTaxPerc { get; set; }
        public bool? HasExtraPayPeriod { get; set; }
        /// <summary>
        /// HasFinished is stored apart from DateFinish; setting one does not set the other.
        /// </summary>
        public bool? HasFinished { get; set; }
        public bool? HasHELPDebt { get; set; }
        public bool? HasLeaveLoading { get; set; }
        public bool? HasLSLFund { get; set; }
        public bool? IsAusResident { get; set; }
        public bool? IsMale { get; set; }
        public double? LeaveLoadingPercent { get; set; }
        public string LSAType { get; set; }
        public string Mobile { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public bool? OnHold { get; set; }
        public int? PayGroup { get; set; }
        public bool? PayLocked { get; set; }
        /// <summary>
        /// PayMethod, PayslipDelivery and Taxscale are bare int? codes with no enum here, so any
        /// integer is accepted.
        /// </summary>
        public int? PayMethod { get; set; }
        public int? PayslipDelivery { get; set; }
        public string Phone { get; set; }
        public string Postcode { get; set; }
        public string Postcode2 { get; set; }
        public double? StandardHours { get; set; }
        public string State { get; set; }
        public string State2 { get; set; }
        /// <summary>
        /// TaxFileNo is held as a string, so any leading zeros and separators stay exactly as
        /// entered.
        /// </summary>
        public string TaxFileNo { get; set; }
        public decimal? TaxOffsets { get; set; }
        public int? Taxscale { get; set; }
        public string TaxTable { get; set; }
        public string Title { get; set; }
        public bool? Updated { get; set; }
        public decimal? VoluntaryTaxAmt { get; set; }
        public double? VoluntaryTaxPerc { get; set; }
    }
}
