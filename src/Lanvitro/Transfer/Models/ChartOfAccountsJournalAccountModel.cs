/*
 * Property bag for a journal account, with a nullable ApiId left empty until one is known.
 */
namespace Lanvitro.Transfer.Models {

    public class ChartOfAccountsJournalAccountModel {

        public int? ApiId { get; set; }

        public string LanvitroId { get; set; }

        public string AccountType { get; set; }

        public string AccountCode { get; set; }

        public string AccountName { get; set; }

        public string ExternalReferenceId { get; set; }
    }
}
