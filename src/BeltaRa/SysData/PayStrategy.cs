/*
 * Describes a payment schedule by StrategyNo and ShortName, with day, week and month counts and
 * NextWeek, NextMonth and DayOfWeek settings.
 */
using System;

namespace BeltaRa.SysData
{
    public class PayStrategy
    {
        /// <summary>
        /// DayOfWeek is an int?, not the System.DayOfWeek enum, so any integer is accepted.
        /// </summary>
        public int? DayOfWeek { get; set; }
        public int? Days { get; set; }
        public int? Months { get; set; }
        public int? NextMonth { get; set; }
        public int? NextWeek { get; set; }
        public string ShortName { get; set; }
        public int? StrategyNo { get; set; }
        public int? Weeks { get; set; }
    }
}
