/*
 * Property bag for an employee's recurring deduction, holding an amount, a percentage, the
 * deduction code, an on-hold flag and super-deduction details.
 */
namespace Lanvitro.Transfer.Models {

    public class EmployeePayRunInclRecurringDeductionModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public double Amount { get; set; }

        public string DedCode { get; set; }

        public string ExternalId { get; set; }

        public string Name { get; set; }

        public double DPercent { get; set; }

        public int Employee { get; set; }

        public bool IsOnHold { get; set; }

        public bool IsSuperDeduction { get; set; }

        public string SuperPolicyRef { get; set; }

    }
}
