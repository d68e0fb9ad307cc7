/*
 * Migrates each local employee's voluntary tax settings to the remote payroll service as recurring
 * tax adjustments. PayRunInclusionLocalDataMigration parses the company and business IDs into
 * fields, loads all employees through PayEmployeeLocalData and passes each employee to
 * ProcessAllPayRunInclusionTaxAdjustment. That method looks the employee up by external ID, stores
 * the remote ID in iEmployeeID and posts a fixed adjustment, a percentage adjustment, or both.
 * ProcessPayRunInclusionTaxAdjustment reads those three ID fields, so it depends on that order of
 * calls. Results are tallied in objAudit, which is added to the audit list when the run ends.
 */
using Lanvitro.DomainModels.V2.Employee;
using System;
using System.Net;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using Lanvitro.Transfer.Controllers;
using Lanvitro.Common;

namespace Lanvitro.Local
{
    public class PayRunInclusionLocalData : LocalBase
    {
        /// <summary>
        /// Set by int.TryParse in the migration method and read by the controllers built for each
        /// employee.
        /// </summary>
        private int iCompanyID;
        private int iBusinessID;
        /// <summary>
        /// Remote ID of the employee being processed, overwritten on each lookup; zero means the
        /// lookup found nobody.
        /// </summary>
        private int iEmployeeID;

        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;
        /// <summary>
        /// Counts employees looked up in the current run, including those whose lookup fails.
        /// </summary>
        public int EmployeeCnt { get; set; }
        /// <summary>
        /// Audit entry for the current run, replaced at the start of each migration.
        /// </summary>
        public Api.MigrationTransactionAuditTrail objAudit { get; set; }
        public PayRunInclusionLocalData(string psUserId, Int32 piCompanyNumber)
            : base(ceDatabaseType, psUserId, piCompanyNumber)
        {

        }


        /// <summary>
        /// Sends one adjustment and returns whether it was posted. HTTP errors of 400 or above are
        /// logged with the response body and swallowed so processing continues, and other exception
        /// types propagate to the caller.
        /// </summary>
        private bool ProcessPayRunInclusionTaxAdjustment(BeltaRa.PayData.PayEmployee Emp, string psUserID, EmployeeRecurringTaxAdjustmentModel model)
        {
            try
            {
                // A new controller is built for each post with the current IDs, and the same
                // business and employee IDs are passed again to the post call.
                var EmployeeController = new PayRunInclusionsController(psUserID, iCompanyID, iBusinessID, iEmployeeID);
                EmployeeController.PostCreateEmployeeTaxAdjustmentData(iBusinessID, iEmployeeID, model);
                return true;
            }
            catch (ApiClientHttpException ex)
            {
                // An error with a status below 400 also returns false, but leaves no log message.
                if ((int)ex.StatusCode >= 400)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Run Inclusion Tax Adjustment", "",
                        Emp.Counter.Value, ex.ResponseContent);
                }
                return false;
            }
        }

        private void ProcessAllPayRunInclusionTaxAdjustment(BeltaRa.PayData.PayEmployee Emp, string psUserID)
        {

            var controller = new Transfer.Controllers.EmployeeDetailsController(psUserID, iCompanyID, iBusinessID);
            // The lookup uses the local employee Counter as the external ID. An HTTP error here is
            // not caught in this method and reaches the per-employee catch in the migration loop.
            var result = controller.GetEmployeeByExternalId(iBusinessID, Emp.Counter.Value);
            iEmployeeID = result.Id;
            // Incremented before the zero check, so failed lookups are counted too.
            EmployeeCnt++;
            if (iEmployeeID == 0)
            {

                // Either branch logs one error and counts one failure without raising
                // TotalTransactions, then skips both adjustments for this employee.
                if (result.message.Trim().Length > 0)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in KeyPay", Emp.Counter.Value, result.message);
                    objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
                    return;
                }
                else
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in KeyPay", Emp.Counter.Value, "Employee not found.");
                    objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
                    return;
                }
            }


            // One model is shared by both branches, and the percentage branch overwrites the
            // AdjustmentType, Amount, FromDate and IsActive values set by the fixed branch.
            var recurringTaxAdjustmentModel = new EmployeeRecurringTaxAdjustmentModel();

            // VoluntaryTaxAmt is nullable, and a null value makes both comparisons false, so
            // nothing is posted or counted; a value of exactly zero is skipped the same way.
            if (Emp.VoluntaryTaxAmt > 0.00m)
            {
                recurringTaxAdjustmentModel.AdjustmentType = "Fixed";
                recurringTaxAdjustmentModel.Amount = (double)Emp.VoluntaryTaxAmt.Value;
                // Both adjustment types start from the start date of the current financial year.
                recurringTaxAdjustmentModel.FromDate = CurrentFinancialYear.StartDate();
                recurringTaxAdjustmentModel.IsActive = true;
                // Validation runs locally before any call, and each error message is logged with
                // the remote employee ID appended.
                var arrValidationErrors = recurringTaxAdjustmentModel.ValidateModel();
                if (arrValidationErrors.Count == 0)
                {
                    bool bPosted = ProcessPayRunInclusionTaxAdjustment(Emp, psUserID, recurringTaxAdjustmentModel);
                    // A post that hit an HTTP error was logged inside the call and counts as failed.
                    objAudit.TotalTransactions = objAudit.TotalTransactions + 1;
                    if (bPosted)
                    {
                        objAudit.SuccessfullyMigratedCount = objAudit.SuccessfullyMigratedCount + 1;
                    }
                    else
                    {
                        objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
                    }
                }
                else
                {
                    foreach (string ls in arrValidationErrors)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Pay Run Inclusion Tax Adjustmen call", Emp.Counter.Value, ls + " KeyPay ID: " + iEmployeeID.ToString());
                    }
                    objAudit.TotalTransactions = objAudit.TotalTransactions + 1;
                    objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
                }

            }
            else if (Emp.VoluntaryTaxAmt < 0.00m)
            {
                // A negative amount is logged and counted as a failed transaction without being
                // posted.
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in Lanvitro", Emp.Counter.Value, "Negative Voluntary Tax Amount[" + Emp.VoluntaryTaxAmt.ToString() + "]");
                objAudit.TotalTransactions = objAudit.TotalTransactions + 1;
                objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;

            }

            // Checked independently of the amount, so an employee with an amount of 50 and a
            // percentage of 2 gets two posts and adds 2 to TotalTransactions.
            if (Emp.VoluntaryTaxPerc > 0.00)
            {

                recurringTaxAdjustmentModel.AdjustmentType = "PercentageGross";
                // The percentage goes into Amount unchanged, so 2.5 is sent as 2.5, not 0.025.
                recurringTaxAdjustmentModel.Amount = Emp.VoluntaryTaxPerc.Value;
                recurringTaxAdjustmentModel.FromDate = CurrentFinancialYear.StartDate();
                recurringTaxAdjustmentModel.IsActive = true;
                var arrValidationErrors = recurringTaxAdjustmentModel.ValidateModel();
                if (arrValidationErrors.Count == 0)
                {
                    // A non-HTTP exception from the post skips the audit update below, and the
                    // migration loop logs it instead.
                    bool bPosted = ProcessPayRunInclusionTaxAdjustment(Emp, psUserID, recurringTaxAdjustmentModel);
                    objAudit.TotalTransactions = objAudit.TotalTransactions + 1;
                    if (bPosted)
                    {
                        objAudit.SuccessfullyMigratedCount = objAudit.SuccessfullyMigratedCount + 1;
                    }
                    else
                    {
                        objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
                    }
                }
                else
                {
                    foreach (string ls in arrValidationErrors)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Pay Run Inclusion Tax Adjustmen call", Emp.Counter.Value, ls + " KeyPay ID: " + iEmployeeID.ToString());
                    }
                    objAudit.TotalTransactions = objAudit.TotalTransactions + 1;
                    objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
                }

            }
            else if (Emp.VoluntaryTaxPerc < 0.00)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in Lanvitro", Emp.Counter.Value, "Negative Voluntary Tax Perctage [" + Emp.VoluntaryTaxPerc.ToString() + "]");
                objAudit.TotalTransactions = objAudit.TotalTransactions + 1;
                objAudit.UnSuccessfullyMigratedCount = objAudit.UnSuccessfullyMigratedCount + 1;
            }

        }




        /// <summary>
        /// The company number and business ID must both parse as integers. If any argument is blank
        /// or does not parse, no employee is processed, but the audit and end messages are still
        /// written.
        /// </summary>
        public void PayRunInclusionLocalDataMigration(string psUserID, string psCompanyNumber, string psBusinessID)
        {
            // The finally block writes the audit entry and the end message even when an exception
            // escapes, such as one thrown while loading employees.
            try
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Run Inclusion Tax Adjustment", "Migration Started");
                EmployeeCnt = 0;
                objAudit = new Api.MigrationTransactionAuditTrail();
                objAudit.BusinessProcessName = "Pay Run Inclusion Tax Adjustment";
                // Because of short-circuiting, iBusinessID is parsed only once the company number
                // has parsed.
                if (!string.IsNullOrWhiteSpace(psUserID) &&
                    !string.IsNullOrWhiteSpace(psCompanyNumber) &&
                    !string.IsNullOrWhiteSpace(psBusinessID) &&
                    int.TryParse(psCompanyNumber, out iCompanyID) &&
                    int.TryParse(psBusinessID, out iBusinessID))
                {

                    var objEmpLocalData = new Local.PayEmployeeLocalData(psUserID, iCompanyID);
                    // Loads all employees with no filter; that loader keeps its own audit entry,
                    // separate from objAudit.
                    var emp = objEmpLocalData.LoadPayEmployeeList();
                    var i = 0;
                    foreach (BeltaRa.PayData.PayEmployee pe in emp)
                    {
                        // Each employee has its own try, so one failure is logged and the loop
                        // moves on to the next employee.
                        try
                        {
                            ProcessAllPayRunInclusionTaxAdjustment(pe, psUserID);
                        }
                        catch (ApiClientHttpException ex)
                        {
                            // A 404 means the employee is missing remotely. Other statuses from
                            // 400 up log the response body, and lower statuses are dropped
                            // silently.
                            if (ex.StatusCode == HttpStatusCode.NotFound)
                            {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", "Employee Error in KeyPay",
                                    pe.Counter.Value, "Employee not found in KeyPay");
                            }
                            else if ((int)ex.StatusCode >= 400)
                            {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Run Inclusion Tax Adjustment Failed eKeyPay", "Employee ID:" + pe.Counter.Value, "Pay Run Inclusion Tax Adjustment Not Migrated: " + ex.ResponseContent);
                            }

                        }
                        catch (Exception ex)
                        {
                            // A general exception logs the stack trace and raises no audit
                            // counter.
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Run Inclusion Tax Adjustment Failed General Exception ", "Employee ID:" + pe.Counter.Value, "Pay Run Inclusion Tax Adjustment Not Migrated: " + ex.StackTrace);
                        }
                       
                        // Progress advances after every employee, whether it succeeded or failed;
                        // for the fifth employee it reports "5".
                        i++;
                        MigrationLog.ProgressInfo("Employee", "Pay Run Inclusion Tax Adjustmen", i.ToString(),"");
                    }
                    
                }

            }
            finally
            {
                // The audit list is appended to only when it exists, so a null list drops this
                // run's entry without error.
                if (MigrationTransactionAuditTrailses != null)
                {
                    MigrationTransactionAuditTrailses.Add(objAudit);
                }
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Run Inclusion Tax Adjustment", "Migration Ended");
            }


        }

    }//end of class
}
