/*
 * Keeps a sales person's code, number, name, notes, sign-off text and ten UDF strings. It also
 * holds four blocks of period figures, QuoteLY, QuoteYTD, SalesLY and SalesYTD, each with thirteen
 * decimal? slots named P1 to P13. Every figure is nullable, and adding two with + gives null if
 * either is null, so totals have to handle null explicitly.
 */
namespace BeltaRa.SysData
{
    public class SalesPerson
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public int? Number { get; set; }
        /// <summary>
        /// Slots are declared in text order, so P10 to P13 sit between P1 and P2. Period 3 is
        /// always QuoteLYP3, whatever the order here.
        /// </summary>
        public decimal? QuoteLYP1 { get; set; }
        public decimal? QuoteLYP10 { get; set; }
        public decimal? QuoteLYP11 { get; set; }
        public decimal? QuoteLYP12 { get; set; }
        public decimal? QuoteLYP13 { get; set; }
        public decimal? QuoteLYP2 { get; set; }
        public decimal? QuoteLYP3 { get; set; }
        public decimal? QuoteLYP4 { get; set; }
        public decimal? QuoteLYP5 { get; set; }
        public decimal? QuoteLYP6 { get; set; }
        public decimal? QuoteLYP7 { get; set; }
        public decimal? QuoteLYP8 { get; set; }
        public decimal? QuoteLYP9 { get; set; }
        /// <summary>
        /// Uses the same thirteen-slot layout, so period n of the quote pair is QuoteLYPn and
        /// QuoteYTDPn.
        /// </summary>
        public decimal? QuoteYTDP1 { get; set; }
        public decimal? QuoteYTDP10 { get; set; }
        public decimal? QuoteYTDP11 { get; set; }
        public decimal? QuoteYTDP12 { get; set; }
        public decimal? QuoteYTDP13 { get; set; }
        public decimal? QuoteYTDP2 { get; set; }
        public decimal? QuoteYTDP3 { get; set; }
        public decimal? QuoteYTDP4 { get; set; }
        public decimal? QuoteYTDP5 { get; set; }
        public decimal? QuoteYTDP6 { get; set; }
        public decimal? QuoteYTDP7 { get; set; }
        public decimal? QuoteYTDP8 { get; set; }
        public decimal? QuoteYTDP9 { get; set; }
        /// <summary>
        /// The sales blocks mirror the quote blocks slot for slot, with the same text-order layout.
        /// </summary>
        public decimal? SalesLYP1 { get; set; }
        public decimal? SalesLYP10 { get; set; }
        public decimal? SalesLYP11 { get; set; }
        public decimal? SalesLYP12 { get; set; }
        public decimal? SalesLYP13 { get; set; }
        public decimal? SalesLYP2 { get; set; }
        public decimal? SalesLYP3 { get; set; }
        public decimal? SalesLYP4 { get; set; }
        public decimal? SalesLYP5 { get; set; }
        public decimal? SalesLYP6 { get; set; }
        public decimal? SalesLYP7 { get; set; }
        public decimal? SalesLYP8 { get; set; }
        public decimal? SalesLYP9 { get; set; }
        public decimal? SalesYTDP1 { get; set; }
        public decimal? SalesYTDP10 { get; set; }
        public decimal? SalesYTDP11 { get; set; }
        public decimal? SalesYTDP12 { get; set; }
        public decimal? SalesYTDP13 { get; set; }
        public decimal? SalesYTDP2 { get; set; }
        public decimal? SalesYTDP3 { get; set; }
        public decimal? SalesYTDP4 { get; set; }
        public decimal? SalesYTDP5 { get; set; }
        public decimal? SalesYTDP6 { get; set; }
        public decimal? SalesYTDP7 { get; set; }
        public decimal? SalesYTDP8 { get; set; }
        public decimal? SalesYTDP9 { get; set; }
        public string SignOff { get; set; }
        /// <summary>
        /// Ten UDF strings, with UDF10 declared straight after UDF1 as in Contacts.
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
