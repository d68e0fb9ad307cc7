/*
 * Runs two business-level employee super adjustment migrations through
 * EmployeeSuperAdjustmentApiData, one for adjustment details and one for opening balances, each on
 * a new instance. Only the details migration adds its audit record to the caller's audit list, and
 * only when that list exists.
 */
using Lanvitro.Api;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeSuperAdjustmentController :
    ControllerBase
    {
        #region "Constructors"
        public EmployeeSuperAdjustmentController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }
        #endregion Constructors

        #region "External Calls"

        public void PostEmployeeSuperAdjustmentDetails()
        {
            EmployeeSuperAdjustmentApiData obSuperAdjustment = new EmployeeSuperAdjustmentApiData(msUserId, miCompanyNumber);
            obSuperAdjustment.MigrateEmployeeSuperAdjustment(miBusinessId);
            if (MigrationTransactionAuditTrailses != null)
            {
                MigrationTransactionAuditTrailses.Add(obSuperAdjustment.objAudit);
            }
        }

        public void PostEmployeeSuperAdjustmentOpenBalances()
        {
            EmployeeSuperAdjustmentApiData obSuperAdjustment = new EmployeeSuperAdjustmentApiData(msUserId, miCompanyNumber);
            // No audit record from this migration is added to the shared list.
            obSuperAdjustment.MigrateEmployeeSuperAdjustmentOpenBalances(miBusinessId);
        }
        #endregion
    }
}
