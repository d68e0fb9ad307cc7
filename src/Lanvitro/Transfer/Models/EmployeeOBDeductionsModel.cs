/*
 * Property bag for an employee opening-balance deduction. Amount and employee are nullable,
 * alongside the deduction code, name and type flags.
 */
namespace Lanvitro.Transfer.Models {

    public class EmployeeOBDeductionsModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public double? Amount { get; set; }

        public int? Employee { get; set; }

        public string DedCode { get; set; }

        public string Name { get; set; }

        public bool IsTaxable { get; set; }

        public string ExternalId { get; set; }

        public bool IsSuperDeduction { get; set; }

        public bool IsMemberVoluntary { get; set; }

        public bool IsRESC { get; set; }
    }
}
