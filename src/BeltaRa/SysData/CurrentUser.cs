/*
 * Records a user's UserId, UserName, LastLogin time, AppNo and Counter, and any of them may be
 * null.
 */
using System;

namespace BeltaRa.SysData
{
    public class CurrentUser
    {
        public int? AppNo { get; set; }
        public int? Counter { get; set; }
        public DateTime? LastLogin { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
