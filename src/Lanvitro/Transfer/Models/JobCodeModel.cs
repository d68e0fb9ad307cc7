/*
 * Property bag for a job code: ids, description and state.
 */
namespace Lanvitro.Transfer.Models {
    public class JobCodeModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public string Description { get; set; }

        public string State { get; set; }

    }
}
