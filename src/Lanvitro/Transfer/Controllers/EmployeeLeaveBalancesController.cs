/*
 * Migrates leave opening balances from the local payroll database to employees that already exist
 * in the remote API. With EmployeeId 0, it walks every API employee, parses each ExternalId as the
 * local employee number and posts that employee's balances. Any other EmployeeId is treated as one
 * API employee id. The private helper reads EmployeeId as its target, so the loop sets it before
 * each call. Success and failure counts live in instance fields and feed the closing summary log.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using System.Collections.Generic;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// This controller is responsible for migrating Employee Opening Balances - Leave Balances data.
    /// </summary>
    public class EmployeeLeaveBalancesController : ControllerBase
    {
        #region Private Data Members
        /// <summary>
        /// These counters are never reset, so a second run on the same instance adds to the first
        /// run's totals.
        /// </summary>
        int miMigratedCount;
        int miFailedToMigrateCount;
        #endregion Private Data Members
        public EmployeeLeaveBalancesController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId) :
                  base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        { }

        public void PostEmployeesOBLeaveBalancesData()
        {
            string processName = "Employee Opening Balances - Leave Balances";
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, processName, "Migration Started");

            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(UserId, CompanyNumber);

            // 0 selects the whole company; any other value is taken as an API employee id.
            if (EmployeeId == 0)
            {   //entire Company

                IList<EmployeeModel> colEmployeeListApi = objEmpDetails.LoadEmployeeList(BusinessId);
                if (colEmployeeListApi != null)
                {
                    foreach (var objEmp in colEmployeeListApi)
                    {
                        // Employees whose Id is 0 or below are skipped and not counted.
                        if (objEmp.Id > 0)//Employee Found- for to Migrate
                        {
                            // This overwrites the controller's EmployeeId, so after the loop it
                            // holds the last processed employee's Id.
                            EmployeeId = objEmp.Id;//Set API EmployeeID
                            int iEmpCounter = 0;

                            // ExternalId is parsed into the local employee number given to the
                            // leave loader. For example, "1042" loads local employee 1042, while
                            // null, empty or "A12" fails the parse and counts as a failure.
                            if (int.TryParse(objEmp.ExternalId, out iEmpCounter))//Int EmployeeID From
                            {
                                PostEmployeeOBLeaveBalancesData(iEmpCounter);
                                MigrationLog.ProgressInfo("Employee", "Leave Balances", iEmpCounter.ToString(), "");
                            }
                            else
                            {
                                miFailedToMigrateCount++;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, processName, "",
                                    objEmp.FirstName + " " + objEmp.Surname + " Leave Balances not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                            }
                        }
                    }
                }
            }
            else
            {
                var apiEmpObj = new EmployeeDetailsApiData(UserId, CompanyNumber);
                EmployeeModel objEmpFound = apiEmpObj.LoadEmployeeFromKeyPayEmployeeID(BusinessId, EmployeeId);
                // If the employee is not found, or its ExternalId does not parse, this path ends
                // with no count and no error message.
                if (objEmpFound != null)
                {
                    int iEmpCounter = 0;
                    if (int.TryParse(objEmpFound.ExternalId, out iEmpCounter))//Int EmployeeID From
                    {
                        PostEmployeeOBLeaveBalancesData(iEmpCounter);
                    }
                }
            }
            string processRemark = string.Format("Total Opening Balances Leaves = {0}. Successfully migrated = {1}. Failed to migrate = {2}",
                                                  miMigratedCount + miFailedToMigrateCount, miMigratedCount, miFailedToMigrateCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, processName, "Migration Finished", processRemark);
        }

        /// <summary>
        /// This function migrates an Employee's Opening Balances Leave Balances
        /// </summary>
        private void PostEmployeeOBLeaveBalancesData(int piEmpCounter)
        {
            EmployeeLeaveOpeningBalancesApiData objLeaveBalances = new EmployeeLeaveOpeningBalancesApiData(UserId, CompanyNumber);

            LeaveEmpLocalData obLocalLeave = new LeaveEmpLocalData(UserId, CompanyNumber);
            IList<EmployeeOBLeaveBalancesModel> colLeaves = obLocalLeave.LoadAnEmployeeLeaveBalancesList(piEmpCounter);

            // A null or empty list skips the save and leaves both counters unchanged.
            if (colLeaves != null && colLeaves.Count > 0)
            {
                objLeaveBalances.SaveEmployeeOBLeaveBalancesList(BusinessId, EmployeeId, colLeaves);

                // Failure takes precedence. Success counts only when the save left a non-blank
                // LeaveCombinedCode, so a save that neither failed nor produced a code is not
                // counted.
                if (objLeaveBalances.FailedToMigrate)
                {
                    miFailedToMigrateCount++;
                }

                else if (!string.IsNullOrWhiteSpace(objLeaveBalances.LeaveCombinedCode))
                {
                    miMigratedCount++;
                }
            }
        }
    }
}
