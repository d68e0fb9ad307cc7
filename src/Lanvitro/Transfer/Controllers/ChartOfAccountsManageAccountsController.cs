/*
 * Handles the chart-of-accounts journal accounts through a journal-accounts API data object. The
 * operations are deleting the global accounts, connecting to journal services, and posting the
 * locally loaded job ledger accounts. Audit records from the API object are added to the shared
 * audit-trail list only when that list has been set. Posting is logged to MigrationLog between a
 * start message and a finish message.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using Lanvitro.Transfer.Models;

namespace Lanvitro.Transfer.Controllers {
    public class ChartOfAccountsManageAccountsController : ControllerBase {

        public ChartOfAccountsManageAccountsController(string psUserId, int piCompanyNumber, int piBusinessId)
            : base(psUserId, piCompanyNumber, piBusinessId) {
        }

        public void DeleteChartOfAccountsJournalAccounts() {
            JobJournalAccountsApiData objJobLedgerAccountsApiData
                = new JobJournalAccountsApiData(msUserId, miCompanyNumber);
            // The API object gets only user and company; the business id is passed on each call
            // instead.
            objJobLedgerAccountsApiData.DeleteGlobalJournalAccounts(miBusinessId);
        }

        public void ConnectToJournalServices() {
            JobJournalAccountsApiData objJobLedgerAccountsApiData
                = new JobJournalAccountsApiData(msUserId, miCompanyNumber);
            objJobLedgerAccountsApiData.ConnectJournalServices(miBusinessId);

            // If no audit list has been assigned, the audit record from this call is dropped.
            if (MigrationTransactionAuditTrailses != null)
                MigrationTransactionAuditTrailses.Add(objJobLedgerAccountsApiData.objAudit1);

        }

        public void PostChartOfAccountsJournalAccountsData() {

            string lsMessageItemCategory = "Chart of Accounts - Journal Accounts";

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsMessageItemCategory,
                "Migration Started");

            JobJournalAccountsApiData objJobLedgerAccountsApiData
                = new JobJournalAccountsApiData(msUserId, miCompanyNumber);

            JobGeneralLedgerAccountsLocalData objJobLedgerAccountsLocalData = new JobGeneralLedgerAccountsLocalData(msUserId, miCompanyNumber);

            var oJobLedgerAccountsList = objJobLedgerAccountsLocalData.LoadJobGLAccountsList(); 

            // A null or empty local list skips the save, but the start and finish messages are
            // still logged.
            if (oJobLedgerAccountsList != null && oJobLedgerAccountsList.Count > 0) {
                objJobLedgerAccountsApiData.SaveJobGLAccountsList(miBusinessId, oJobLedgerAccountsList);

                if (MigrationTransactionAuditTrailses != null) {
                    // objAudit1 is added whenever the list exists, but objAudit2 only when it is
                    // non-null.
                    MigrationTransactionAuditTrailses.Add(objJobLedgerAccountsApiData.objAudit1);
                    if (objJobLedgerAccountsApiData.objAudit2 != null)
                        MigrationTransactionAuditTrailses.Add(objJobLedgerAccountsApiData.objAudit2);
                }
            }

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsMessageItemCategory,
                "Migration Finished");
        }

    }

}
