/*
 * Property bag for a leave type, holding its ids, code, name, a counter, accrual hours, and the
 * two enums that set the accrual unit and period.
 */
using BeltaRa.Enums;
using LanvitroPayrollApiClient.Enums;

namespace Lanvitro.Transfer.Models {
    public class LeaveTypeModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public int Counter { get; set; }

        public double AccrualHours { get; set; }

        public LeaveAllowanceUnit AccrualPerUnitType { get; set; }

        public  LeaveTypeAccrualPerEnum AccrualPer { get; set; }

        public string LeaveCode { get; set; }

        public string LeaveName { get; set; }

        public bool HideFromPS { get; set; }
    }
}
