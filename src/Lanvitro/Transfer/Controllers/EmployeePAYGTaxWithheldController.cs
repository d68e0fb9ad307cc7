/*
 * Migrates PAYG tax withheld opening balances for employees that already exist in the remote API,
 * using local payroll data matched through each employee's ExternalId. With EmployeeId 0, every
 * API employee is processed. Any other value is looked up as one API employee, and it must have a
 * positive Id. The private helper sends to the API employee in EmployeeId, which the loop sets
 * first, and records every attempt in exactly one of two instance counters. The run always ends
 * with a note on how withholding amounts are combined, then a summary built from the counters.
 */
using Lanvitro.Api;
using Lanvitro.Transfer.Models;
using System.Collections.Generic;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeePAYGTaxWithheldController : ControllerBase
    {
        #region Constants
        /// <summary>
        /// This is the process name for every log entry this controller writes.
        /// </summary>
        const string sEmployeeOBPAYGTaxWithheld = "Employee Opening Balances - PAYG Tax Withheld";
        #endregion Constants

        #region Variables
        /// <summary>
        /// These counters are never reset, so repeated runs on the same instance accumulate.
        /// </summary>
        int miMigratedCount;
        int miNotMigratedCount;
        #endregion Variables

        #region "Constructors"
        public EmployeePAYGTaxWithheldController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId) :
            base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        { }

        #endregion Constructors

        #region "External Calls"

        /// <summary>
        /// This function migrates Employee PAYG Tax Withheld
        /// </summary>
        public void PostEmployeesOBPAYGTaxWithheldData()
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, sEmployeeOBPAYGTaxWithheld, "Migration Started");
            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(UserId, CompanyNumber);

            // 0 selects the whole company; any other value is an API employee id.
            if (EmployeeId == 0)
            {   //entire Company
                IList<EmployeeModel> colEmployeeListApi = objEmpDetails.LoadEmployeeList(BusinessId);
                if (colEmployeeListApi != null)
                {
                    foreach (var objEmp in colEmployeeListApi)
                    {
                        if (objEmp.Id > 0)//Employee Found- for to Migrate
                        {
                            // EmployeeId is set before the helper call because the helper reads it
                            // as the target API employee.
                            EmployeeId = objEmp.Id;
                            int iEmpCounter = 0;

                            // An ExternalId such as "1042" posts local employee 1042. Null, empty
                            // or non-numeric values count as not migrated and are logged with the
                            // employee's name.
                            if (int.TryParse(objEmp.ExternalId, out iEmpCounter))//Int EmployeeID From
                            {
                                PostEmployeeOBPAYGTaxWithheldData(iEmpCounter);
                                MigrationLog.ProgressInfo("Employee", "PAYG Tax Withholding", iEmpCounter.ToString(), "");

                            }
                            else
                            {
                                miNotMigratedCount++;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sEmployeeOBPAYGTaxWithheld, "",
                                    objEmp.FirstName + " " + objEmp.Surname + "  PAYG Tax Withholding not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                            }
                        }
                    }
                }
            }
            else
            {
                var apiEmpObj = new EmployeeDetailsApiData(UserId, CompanyNumber);
                EmployeeModel objEmpFound = apiEmpObj.LoadEmployeeFromKeyPayEmployeeID(BusinessId, EmployeeId);
                // This path needs a found employee with a positive Id. An unparsable ExternalId
                // here ends with no count and no log entry.
                if (objEmpFound != null && objEmpFound.Id > 0)
                {
                    int iEmpCounter = 0;
                    if (int.TryParse(objEmpFound.ExternalId, out iEmpCounter))//Int EmployeeID From
                    {
                        PostEmployeeOBPAYGTaxWithheldData(iEmpCounter);
                    }
                }
            }

            // This is written on every run, whatever the outcome.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, sEmployeeOBPAYGTaxWithheld, "",
                "Lanvitro does not distinguish between PAYG withholding amounts, HELP amounts and SFSS amounts. Hence, all withholding amounts will be transferred to the 'PAYGWithholdingAmount'.");

            // Every helper call lands in one of the two counters. For example, 10 API employees
            // with 1 bad ExternalId and 8 saves setting blnMigrated log 10 total, 8 migrated and 2
            // failed.
            string processRemark = string.Format("Total Opening Balances PAYG Tax Withholding = {0}. Successfully migrated = {1}. Failed to migrate = {2}",
                                                    miMigratedCount + miNotMigratedCount, miMigratedCount, miNotMigratedCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, sEmployeeOBPAYGTaxWithheld, "Migration Finished", processRemark);
        }

        /// <summary>
        /// This function migrates an Employee's Opening Balances PAYG Tax
        /// </summary>
        private void PostEmployeeOBPAYGTaxWithheldData(int iEmpCounter)
        {
            EmployeePAYGTaxWithheldApiData objPAYGTaxWithheld = new EmployeePAYGTaxWithheldApiData(UserId, CompanyNumber);

            // It starts false and only the save can set it, through the ref argument; anything it
            // leaves false counts as not migrated.
            bool blnMigrated = false;

            objPAYGTaxWithheld.SaveEmployeeOBPAYGTaxWithheldAmount(BusinessId, EmployeeId, iEmpCounter, ref blnMigrated);

            if (blnMigrated)
            {
                miMigratedCount++;
            }

            else
            {
                miNotMigratedCount++;
            }
        }
        #endregion "External Calls"
    }
}
