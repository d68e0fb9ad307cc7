/*
 * Migrates recurring pay-run deductions, both ordinary and superannuation, from the local payroll
 * database to employees in the remote API. An EmployeeId of -1 processes every API employee and
 * creates one audit record that every save writes into. Any other value is looked up as a single
 * API employee id. The private helper reads EmployeeId as its target and hands objAudit to each
 * save object, so both must be set before it runs. The finally block then adds the audit to the
 * caller's list and logs completion on every exit.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using System.Collections.Generic;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeRecurringDeductionController : ControllerBase
    {
        public EmployeeRecurringDeductionController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId) :
            base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        {
        }

        /// <summary>
        /// This is shared with every EmployeeRecurringDeductionApiData the helper creates. It stays
        /// null unless the -1 path creates it or a caller sets it.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit { get; set; }

        /// <summary>
        /// This function migrates Employee's Recurring Deductions
        /// </summary>
        public void PostEmployeesRecurringDeductionsData()
        {
            // The name is built once, before the loop, so it carries the starting EmployeeId, for
            // example -1 in an all-employees run, rather than each employee's id.
            string processName = string.Format("An Employee ({0})  PayRunInclusions - Deductions", EmployeeId);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, processName, "Migration Started");

            EmployeeDetailsApiData objEmpDetails = new EmployeeDetailsApiData(UserId, CompanyNumber);

            try
            {
                // -1 selects all employees; 0 or any other value goes to the single-employee
                // lookup.
                if (EmployeeId == -1) //all companies employee
                {
                    objAudit = new MigrationTransactionAuditTrail();
                    objAudit.BusinessProcessName = "PayRunInclusions - Deductions";
                    
                    IList<EmployeeModel> colEmployeeListApi = objEmpDetails.LoadEmployeeList(BusinessId);
                    if (colEmployeeListApi != null)
                    {
                        foreach (var objEmp in colEmployeeListApi)
                        {
                            if (objEmp.Id > 0)//Employee Found- for to Migrate
                            {
                                EmployeeId = objEmp.Id;//Set API EmployeeID
                                int iEmpCounter = 0;

                                // An ExternalId that does not parse skips that employee with no
                                // log entry and no count.
                                if (int.TryParse(objEmp.ExternalId, out iEmpCounter))//Int EmployeeID From
                                {
                                    PostEmployeeRecurringDeductionsData(iEmpCounter);
                                    MigrationLog.ProgressInfo("Employee", "PayRunInclusions - Deductions", iEmpCounter.ToString(), "");
                                }
                            }
                        }
                        // The finally block still runs after this return. A null employee list
                        // skips the return and leaves the try block normally.
                        return;
                    }
                }
                else
                {
                    EmployeeModel objEmpFound = objEmpDetails.LoadEmployeeFromKeyPayEmployeeID(BusinessId, EmployeeId);
                    if (objEmpFound != null && objEmpFound.Id > 0)
                    {
                        // The found Id is copied into EmployeeId because the helper reads it as
                        // the target API employee.
                        EmployeeId = objEmpFound.Id;
                        int iEmpCounter = 0;

                        if (int.TryParse(objEmpFound.ExternalId, out iEmpCounter))//Int EmployeeID From
                        {
                            PostEmployeeRecurringDeductionsData(iEmpCounter);
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path. It adds objAudit even if it is null, when the caller has
                // supplied an audit list.
                if (MigrationTransactionAuditTrailses != null)
                    MigrationTransactionAuditTrailses.Add(objAudit);
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, processName, "Migration Finished");
            }
        }
        /// <summary>
        /// Employee Recurring Deductions data migration, from individual Employee
        /// </summary>
        /// <param name="piEmpCounter"></param>
        private void PostEmployeeRecurringDeductionsData(int piEmpCounter)
        {
            #region "Deductions"

            DeductionEmpLocalData objDeductionLocal = new DeductionEmpLocalData(UserId, CompanyNumber);
            IList<EmployeePayRunInclRecurringDeductionModel> colDeduction = objDeductionLocal.LoadEmployeeRecurringDeductionList(piEmpCounter);

            // Only null skips the save; an empty list is still sent.
            if (colDeduction != null)
            {
                EmployeeRecurringDeductionApiData obDeductions = new EmployeeRecurringDeductionApiData(UserId, CompanyNumber);
                // Both save objects get the same objAudit, so deduction and super results land in
                // one record; in the single-employee path it may be null.
                obDeductions.objAudit = objAudit;

                obDeductions.SaveEmployeeRecurringDeductionsList(BusinessId, EmployeeId, colDeduction);
            }

            #endregion "Deductions"

            #region "Superannuations"

            SuperEmpLocalData objSuperLocal = new SuperEmpLocalData(UserId, CompanyNumber);
            IList<EmployeePayRunInclRecurringDeductionModel> colSuper = objSuperLocal.LoadEmployeeRecurringSuperDeductionList(piEmpCounter);

            if (colSuper != null)
            {
                // A separate save object is used for the super list, but it is given the same
                // audit record.
                EmployeeRecurringDeductionApiData obDeductions = new EmployeeRecurringDeductionApiData(UserId, CompanyNumber);
                obDeductions.objAudit = objAudit;

                obDeductions.SaveEmployeeRecurringDeductionsList(BusinessId, EmployeeId, colSuper);
            }

            #endregion "Superannuations"
        }
    }
}
