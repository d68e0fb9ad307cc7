using System;

namespace Lanvitro.Common
{
    /// <summary>
    /// The Australian financial year, 1 July to 30 June, that today falls in.
    /// </summary>
    public static class CurrentFinancialYear
    {
        public static DateTime StartDate()
        {
            DateTime dtToday = DateTime.Today;
            return new DateTime(dtToday.Month >= 7 ? dtToday.Year : dtToday.Year - 1, 7, 1);
        }
    }
}
