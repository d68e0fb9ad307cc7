/*
 * Shapes one imported line: date, supplier, cost centre, area, reference, description, amount,
 * per, comments, a DB link and an SDG number.
 */
using System;

namespace BeltaRa.SysData
{
    public class MyImpFile
    {
        public decimal? Amount { get; set; }
        public string Area { get; set; }
        public string Comments { get; set; }
        public string CostCentre { get; set; }
        public int? Counter { get; set; }
        public DateTime? Date { get; set; }
        public string DBLink { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Per is a string here, whereas CADLink.PER and PriceList.PerCode are int?, so values need
        /// converting when moved between them.
        /// </summary>
        public string Per { get; set; }
        public string Reference { get; set; }
        public int? SDG { get; set; }
        public string Supplier { get; set; }
    }
}
