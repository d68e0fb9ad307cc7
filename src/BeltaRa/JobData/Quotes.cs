/*
 * Mutable quote record of contact and address strings, decimal Cost and Price, a float Days and
 * numbered nullable dates. It computes nothing, so Price is not derived from Cost and Days is not
 * derived from any pair of dates.
 */
using System;

namespace BeltaRa.JobData
{
    public class Quotes
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Code { get; set; }
        public string Contact { get; set; }
        public Nullable<decimal> Cost { get; set; }
        /// <summary>
        /// Date1 to Date5 are five separate properties, not an array, so code that walks them must
        /// name each one.
        /// </summary>
        public Nullable<System.DateTime> Date1 { get; set; }
        public Nullable<System.DateTime> Date2 { get; set; }
        public Nullable<System.DateTime> Date3 { get; set; }
        public Nullable<System.DateTime> Date4 { get; set; }
        public Nullable<System.DateTime> Date5 { get; set; }
        public Nullable<System.DateTime> DateCreation { get; set; }
        public Nullable<System.DateTime> DateOrdered { get; set; }
        /// <summary>
        /// Days is a float?, so fractional values such as 2.5 can be stored.
        /// </summary>
        public Nullable<float> Days { get; set; }
        public string Dear { get; set; }
        /// <summary>
        /// Email, Fax, Mobile and Phone are plain strings with no format check.
        /// </summary>
        public string Email { get; set; }
        public string Fax { get; set; }
        public string JobAddress { get; set; }
        public string JobPostcode { get; set; }
        public Nullable<int> Lcolor { get; set; }
        public string Mobile { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public string Phone { get; set; }
        public string Postcode { get; set; }
        public Nullable<decimal> Price { get; set; }
        public string Salesperson { get; set; }
        public string SpecialContract { get; set; }
        public string SpecialTender { get; set; }
        public string State { get; set; }
        public string Status { get; set; }
        public Nullable<int> TargetCompany { get; set; }
        public string TargetJob { get; set; }
        public string WotOptions { get; set; }
    }
}
