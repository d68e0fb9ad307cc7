/*
 * Runs the bank account migration for one business through EmployeeBankAccountApiData, optionally
 * limited by piEmployeeID, which defaults to 0 and is passed through unchanged. The API object's
 * audit record is then appended to the shared audit list, but only when the caller has supplied
 * one.
 */
using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeBankAccountController : ControllerBase
    {
        #region "Constructors"

        public EmployeeBankAccountController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        #endregion Constructors

        #region "External Calls"

        /// <summary>
        /// Bank Account Migration Payroll to DBPay API Database
        /// </summary>
        public void PostEmployeeEmployeeBankAccount(int piEmployeeID = 0)
        {
            EmployeeBankAccountApiData obAccounts = new EmployeeBankAccountApiData(msUserId, miCompanyNumber);
            obAccounts.MigrateEmployeeBankAccount(miBusinessId, piEmployeeID);
            if (MigrationTransactionAuditTrailses != null)
            {
                MigrationTransactionAuditTrailses.Add(obAccounts.objAudit);
            }
        }

        #endregion
    }
}
