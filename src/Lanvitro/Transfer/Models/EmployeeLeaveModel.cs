/*
 * Property bag for an employee's leave entry, holding its ids, leave code, employee number and
 * name, hours accrued, on-hold and hidden flags, and loading and tax-scale values.
 */
using LanvitroPayrollApiClient.Enums;

namespace Lanvitro.Transfer.Models {

    public class EmployeeLeaveModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public string LeaveCode { get; set; }

        public string ExternalId { get; set; }

        public string EmployeeName { get; set; }

        public int Employee { get; set; }

        public double HoursAccrued { get; set; }

        public bool IsOnHold { get; set; }

        public bool HideFromPS { get; set; }

        public bool CalcLoading { get; set; }

        public double EmpLeaveLoadingPercent { get; set; }

        public int EmpLeaveTaxscale { get; set; }
    }
}
