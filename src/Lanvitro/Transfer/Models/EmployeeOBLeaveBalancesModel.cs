/*
 * Property bag for an employee opening leave balance, with a nullable employee number and nullable
 * hours accrued and taken.
 */
namespace Lanvitro.Transfer.Models {

    public class EmployeeOBLeaveBalancesModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public double AccruedAmount { get; set; }

        public string LeaveCategoryName { get; set; }

        public int? Employee { get; set; }

        public string LeaveCode { get; set; }

        public double? HoursAccrued { get; set; }

        public double? HoursTaken { get; set; }

    }
}
