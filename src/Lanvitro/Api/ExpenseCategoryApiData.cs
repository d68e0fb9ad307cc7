/*
 * Removes every expense category from a business on the payroll service. It reads the list once.
 * When that read fails, it logs the error and deletes nothing. Otherwise it deletes the categories
 * one at a time, logging progress and counting only the deletes that succeed.
 */
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;

namespace Lanvitro.Api
{
    public class ExpenseCategoryApiData : ApiBase
    {
        public ExpenseCategoryApiData(string psApiKey) : base(psApiKey)
        {
        }

        public ExpenseCategoryApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Deletes every expense category of the business; one failed delete is logged and the
        /// rest are still tried.
        /// </summary>
        public void DeleteGlobalExpenseCategories(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Expense Category", "Started Deleting");
            // Stays null when the list read fails, and the null check below then skips the delete
            // loop.
            IList<ExpenseCategoryModel> lstExpenseCategories = null;
            int iCountDeleted = 0;
            try
            {
                lstExpenseCategories = PayrollApi.ExpenseCategory.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Expense Category ", "Get List", "Cannot get list of Expense Categories. " + ex.ResponseContent);
            }
            // When the list could not be read, only the finish message runs, with a total of 0.
            if (lstExpenseCategories != null)
            {
                foreach (ExpenseCategoryModel objItem in lstExpenseCategories)
                {
                    try
                    {
                        PayrollApi.ExpenseCategory.Delete(piBusinessId, objItem.Id);
                        // Incremented only after Delete returns, so the progress number and the
                        // final total count successful deletes only.
                        iCountDeleted++;
                        MigrationLog.ProgressInfo("Expense Category", objItem.Name, "", iCountDeleted.ToString());
                    }
                    catch (ApiClientHttpException ex)
                    {
                        // Failures are logged under the category's external id and name. They are
                        // not counted.
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Expense Category ", objItem.ExternalId + " " + objItem.Name, "Not Deleted" + ex.ResponseContent);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Expense Category", "Finish Deleting . Total deleted  = " + iCountDeleted.ToString());
        }
    }
}
