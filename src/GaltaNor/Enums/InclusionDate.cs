/*
 * Holds two fixed dates, parsed once when the type loads using the current culture's date format.
 */
using System;

namespace GaltaNor.Enums
{

    public static class InclusionDate
    {
        public static DateTime Start       = DateTime.Parse("01/07/2038");
        public static DateTime Expire      = DateTime.Parse("01/07/2017");

    }
}
