/*
 * Moves journal accounts from the job database to the payroll service and can remove them again.
 * Connecting the journal services and saving the accounts each start a fresh objAudit1, so a
 * caller reads the audit of one call before making the next. SaveJobGLAccountsList matches
 * accounts only by AccountCode and writes the service's Id back into ApiId on each model it is
 * given, whether the account was found or created. Deleting works on whatever accounts the service
 * holds and uses no local data.
 */
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvitro.Api
{
    /// <summary>
    /// Moves the job database's general ledger accounts to the payroll service's journal
    /// services as journal accounts; the account code is the external id, so an account already
    /// there is not posted again.
    /// </summary>
    public class JobJournalAccountsApiData : ApiBase
    {
        private const string csCategory = "Chart of Accounts - Journal Accounts";

        /// <summary>
        /// Replaced on each call to ConnectJournalServices or SaveJobGLAccountsList, so it holds
        /// the counts of the latest call only.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit1 { get; set; }

        /// <summary>
        /// Set only by SaveJobGLAccountsList, and it stays null there when no account was already
        /// on the service.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit2 { get; set; }

        public JobJournalAccountsApiData(string psApiKey) : base(psApiKey)
        {
        }

        public JobJournalAccountsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Connects the business to the journal services; objAudit1 tells whether it worked.
        /// </summary>
        public void ConnectJournalServices(int piBusinessId)
        {
            // Connecting counts as a single transaction, so exactly one of the success or failure
            // counts becomes 1.
            objAudit1 = new MigrationTransactionAuditTrail { BusinessProcessName = "Connect Journal Services", MessageId = 1, TotalTransactions = 1 };
            try
            {
                PayrollApi.JournalService.Connect(piBusinessId);
                objAudit1.SuccessfullyMigratedCount = 1;
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Journal Services", "Connected");
            }
            catch (ApiClientHttpException ex)
            {
                objAudit1.UnSuccessfullyMigratedCount = 1;
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, "Journal Services", "Not Connected. " + ex.ResponseContent);
            }
        }

        /// <summary>
        /// Posts each account not yet on the service. objAudit1 counts the posted and failed ones;
        /// objAudit2 is made only when some were already there, and counts those.
        /// </summary>
        public void SaveJobGLAccountsList(int piBusinessId, IList<ChartOfAccountsJournalAccountModel> pAccounts)
        {
            // The total includes accounts that turn out to be there already. For example, five
            // accounts with two already there, two created and one refused give objAudit1 a total
            // of 5, success 2 and failure 1, and objAudit2 success 2. pAccounts must not be null,
            // because Count is read before anything else.
            objAudit1 = new MigrationTransactionAuditTrail { BusinessProcessName = csCategory, TotalTransactions = pAccounts.Count };
            // Cleared so that the count of a previous call is not carried into this one.
            objAudit2 = null;
            IList<JournalAccountModel> lstExisting;
            try
            {
                lstExisting = PayrollApi.JournalService.Accounts.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, "Get List", "Cannot get list of Journal Accounts. " + ex.ResponseContent);
                // When the list cannot be read, the method stops and objAudit1 keeps its total
                // with both counts at 0.
                return;
            }

            foreach (ChartOfAccountsJournalAccountModel objAccount in pAccounts)
            {
                JournalAccountModel objExisting = lstExisting.FirstOrDefault(a => a.AccountCode == objAccount.AccountCode);
                if (objExisting != null)
                {
                    // Accounts already on the service still get their ApiId, so later steps can
                    // use it the same way as for created accounts.
                    objAccount.ApiId = objExisting.Id;
                    if (objAudit2 == null)
                    {
                        objAudit2 = new MigrationTransactionAuditTrail { BusinessProcessName = csCategory + " already there", MessageId = 1 };
                    }
                    objAudit2.SuccessfullyMigratedCount++;
                    continue;
                }
                try
                {
                    // The Id of the model that Create returns becomes the local account's ApiId.
                    objAccount.ApiId = PayrollApi.JournalService.Accounts.Create(piBusinessId, new JournalAccountModel
                    {
                        AccountCode = objAccount.AccountCode,
                        Name = objAccount.AccountName,
                        AccountType = objAccount.AccountType,
                        ExternalReferenceId = objAccount.ExternalReferenceId
                    }).Id;
                    objAudit1.SuccessfullyMigratedCount++;
                }
                catch (ApiClientHttpException ex)
                {
                    objAudit1.UnSuccessfullyMigratedCount++;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, objAccount.AccountCode, "Not Created. " + ex.ResponseContent);
                }
            }
        }

        public void DeleteGlobalJournalAccounts(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Started Deleting");
            int iDeleted = 0;
            // The outer try catches only a failed list read, and the inner try lets a single
            // failed delete be logged while the loop continues.
            try
            {
                foreach (JournalAccountModel objItem in PayrollApi.JournalService.Accounts.List(piBusinessId))
                {
                    try
                    {
                        PayrollApi.JournalService.Accounts.Delete(piBusinessId, objItem.Id);
                        iDeleted++;
                        MigrationLog.ProgressInfo(csCategory, objItem.Name, "", iDeleted.ToString());
                    }
                    catch (ApiClientHttpException ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, objItem.AccountCode + " " + objItem.Name, "Not Deleted" + ex.ResponseContent);
                    }
                }
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, "Get List", "Cannot get list of Journal Accounts. " + ex.ResponseContent);
            }
            // The total counts only the deletes that succeeded.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, "Finish Deleting . Total deleted  = " + iDeleted.ToString());
        }
    }
}
