/*
 * Property bag for a deduction type, holding its ids, code, name, and taxable and super-deduction
 * flags.
 */
namespace Lanvitro.Transfer.Models {

    public class DeductionTypeModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public bool IsTaxable { get; set; }

        public string ExternalId { get; set; }

        public string GroupCertType { get; set; }

        public bool IsSuperDeduction { get; set; }

    }
}
