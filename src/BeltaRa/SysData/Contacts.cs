/*
 * Models one contact: name, address, phone, fax, mobile and email, sort and salutation strings,
 * five spare dates, three key flags, ten UDF strings and Debtor, Supplier and OSC flags.
 */
using System;

namespace BeltaRa.SysData
{
    public class Contacts
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Code { get; set; }
        public string Contact { get; set; }
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public DateTime? Date3 { get; set; }
        public DateTime? Date4 { get; set; }
        public DateTime? Date5 { get; set; }
        public string Dear { get; set; }
        /// <summary>
        /// Debtor and Supplier are separate nullable flags, so one contact can be both, either or
        /// neither, and null is distinct from false.
        /// </summary>
        public bool? Debtor { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// Group_ is int?, the same type as ContactGroup.Code.
        /// </summary>
        public int? Group_ { get; set; }
        public bool? key1 { get; set; }
        public bool? key2 { get; set; }
        public bool? key3 { get; set; }
        public int? Lcolor { get; set; }
        public string Mobile { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public bool? OSC { get; set; }
        public string Phone { get; set; }
        public string Postcode { get; set; }
        public string Sort { get; set; }
        public string State { get; set; }
        public bool? Supplier { get; set; }
        /// <summary>
        /// Declared in text order, so UDF10 comes right after UDF1 and not after UDF9.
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
    }
}
