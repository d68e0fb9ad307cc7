/*
 * Migrates deduction opening balances from the local payroll database to employees that already
 * exist in the remote API. Each employee gets two passes: ordinary deductions paid, then super
 * deductions paid. With EmployeeId 0, every API employee is processed, and each one's ExternalId
 * is parsed as the local employee number. Any other value is looked up as a single API employee
 * id. The private helper sends to the API employee in EmployeeId, which the loop sets before each
 * call, and it updates the instance counters used by the closing summary.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using System.Collections.Generic;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using BeltaRa.PayData;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeOpeningBalancesController :
    ControllerBase
    //
    // This is Employee Opening Balances : Summary of Current Financial Year Employee Details.
    //
    {
        #region Private Data Members
        /// <summary>
        /// These counters are never reset, so repeated runs on one instance accumulate.
        /// </summary>
        int miMigratedCount;
        int miFailedToMigrateCount;
        #endregion Private Data Members

        #region "Constructors"
        public EmployeeOpeningBalancesController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId) :
                    base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        { }
        #endregion Constructors

        #region "External Calls"
  
        /// <summary>
        /// This uses the business id passed in rather than the controller's BusinessId.
        /// </summary>
        public EmployeeModel GetEmployeeByLanviTroID(int piBusinessId, int piExternalEmployeeId)
        {
            EmployeeDetailsApiData apiEmp = new EmployeeDetailsApiData(UserId, CompanyNumber);
            return apiEmp.LoadEmployeeFromKeyPayExternalID(piBusinessId, piExternalEmployeeId);
        }

        /// <summary>
        /// This function migrates Employee Opening Balances Deductions
        /// </summary>
        public void PostEmployeesOBDeductionsData()
        {
            string processName = "Employees Opening Balances - Deductions";
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, processName, "Migration Started");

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
                            // EmployeeId is overwritten with each employee's Id, and it keeps the
                            // last one after the loop.
                            EmployeeId = objEmp.Id;//Set API EmployeeID
                            int iEmpCounter = 0;

                            // An unparsable ExternalId, such as null or "A12", counts as a failure
                            // and is logged with the employee's name; a value like "1042" loads
                            // local employee 1042.
                            if (int.TryParse(objEmp.ExternalId, out iEmpCounter))//Int EmployeeID From
                            {
                                PostEmployeeOBDeductionsData(iEmpCounter);
                                MigrationLog.ProgressInfo("Employee", "Opening Balances - Deductions", iEmpCounter.ToString(), "");
                            }
                            else
                            {
                                miFailedToMigrateCount++;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, processName, "",
                                    objEmp.FirstName + " " + objEmp.Surname + " Deductions not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                            }
                        }
                    }
                }
            }
            else
            {
                var apiEmpObj = new EmployeeDetailsApiData(UserId, CompanyNumber);
                EmployeeModel objEmpFound = apiEmpObj.LoadEmployeeFromKeyPayEmployeeID(BusinessId, EmployeeId);
                // An employee that is not found ends silently. An unparsable ExternalId logs an
                // error but, unlike the company-wide path, adds nothing to the failure count.
                if (objEmpFound != null)
                {
                    int iEmpCounter = 0;
                    if (int.TryParse(objEmpFound.ExternalId, out iEmpCounter))//Int EmployeeID From
                    {
                        PostEmployeeOBDeductionsData(iEmpCounter);
                    }
                    else
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, processName, "KeyPay: EmployeeID-DeductionPaid", "Cannot find a valid employee.");
                    }
                }
            }
            string processRemark = string.Format("Total Opening Balances Deductions = {0}. Successfully migrated = {1}. Failed to migrate = {2}",
                                                   miMigratedCount + miFailedToMigrateCount, miMigratedCount, miFailedToMigrateCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, processName, "Migration Finished", processRemark);
        }

        /// <summary>
        /// This function migrates an Employee's Opening Balances Deductions
        /// </summary>
        private void PostEmployeeOBDeductionsData(int piEmpCounter)
        {
            // Each flag covers both passes: blnMigrated is set if either save left a combined
            // code, and failedToMigrate is set if either save reported failure.
            bool blnMigrated = false;
            bool failedToMigrate = false;
            // One instance serves both saves, so DeductionCombinedCode and FailedToMigrate are
            // read straight after each save. The final Information message uses whatever the last
            // save that ran left in DeductionCombinedCode.
            EmployeeOpeningBalancesApiData objOpeningBalances = new EmployeeOpeningBalancesApiData(UserId, CompanyNumber);

            //Deductions
            DeductionPaidLocalData objLocalDed = new DeductionPaidLocalData(UserId, CompanyNumber);
            IList<EmployeeOBDeductionsModel> colDeductions = objLocalDed.LoadEmployeeOBDeductionPaidList(piEmpCounter);

            // Only null skips the save; an empty list is still sent to it.
            if (colDeductions != null)
            {
                objOpeningBalances.SaveEmployeeOBDeductionsList(BusinessId, EmployeeId, piEmpCounter, colDeductions);

                if (!string.IsNullOrWhiteSpace(objOpeningBalances.DeductionCombinedCode))
                {
                    blnMigrated = true;
                }

                if (objOpeningBalances.FailedToMigrate)
                {
                    failedToMigrate = true;
                }
            }

            //Superannuation Deductions
            SuperPaidLocalData objSuper = new SuperPaidLocalData(UserId, CompanyNumber);
            IList<EmployeeOBDeductionsModel> colSuper = objSuper.LoadEmployeeOBSuperDedPaidList(piEmpCounter);

            if (colSuper != null)
            {
                objOpeningBalances.SaveEmployeeOBDeductionsList(BusinessId, EmployeeId, piEmpCounter, colSuper);

                if (!string.IsNullOrWhiteSpace(objOpeningBalances.DeductionCombinedCode))
                {
                    blnMigrated = true;
                }

                if (objOpeningBalances.FailedToMigrate)
                {
                    failedToMigrate = true;
                }
            }

            // This is logged whenever either pass produced a code, even if the other pass failed.
            if (blnMigrated)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee Opening Balances - Deductions", objOpeningBalances.DeductionCombinedCode, piEmpCounter, "Deduction Amount updated");
            }

            // Failure outranks success. For example, if the deductions save sets a code and the
            // super save fails, the Information message is still logged but the employee counts
            // once as failed. An employee with neither flag is not counted at all.
            if (failedToMigrate)
            {
                miFailedToMigrateCount++;
            }
            else if (blnMigrated)
            {
                miMigratedCount++;
            }
        }
        #endregion "External Calls"

    }
}
