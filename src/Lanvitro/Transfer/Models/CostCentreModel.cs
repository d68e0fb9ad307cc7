/*
 * Property bag for a cost centre: ApiId, code, name and short code.
 */
namespace Lanvitro.Transfer.Models {

    public class CostCentreModel {

        public int? ApiId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string ShortCode { get; set; }

    }
}
