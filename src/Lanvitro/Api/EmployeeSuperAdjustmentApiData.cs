/*
 * Copies superannuation data for each employee of a target business from the source payroll
 * database into the payroll API. MigrateEmployeeSuperAdjustment walks the API's employee list,
 * maps each numeric ExternalId back to source SuperEmp rows with SuperMethod 3 in pay groups 1 to
 * 3, and creates one recurring super adjustment per row, tallying results in objAudit.
 * MigrateEmployeeSuperAdjustmentOpenBalances sums each employee's SuperPaid amounts for methods 0
 * and 3 over one pay-date window and writes them into that employee's opening balances. Both pass
 * msUserId and miCompanyNumber, which only the two-argument constructor sets, to every source
 * query.
 */
using BeltaRa.Enums;
using Lanvitro.Common;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Lanvitro.Api
{
    /// <summary>
    /// Each migration method logs its own start and finish messages and keeps going past
    /// per-employee failures, so one run reports on every employee rather than stopping at the
    /// first error.
    /// </summary>
    public class EmployeeSuperAdjustmentApiData : ApiBase
    {
        /// <summary>
        /// Source database user passed to every DataHandler and DatabaseMethods call; only the
        /// two-argument constructor sets it, so after the API-key constructor it stays null.
        /// </summary>
        private string msUserId;
        /// <summary>
        /// Source company number used with msUserId to pick the payroll database; it stays 0 unless
        /// the two-argument constructor ran.
        /// </summary>
        private int miCompanyNumber;

        /// <summary>
        /// Counters for the latest MigrateEmployeeSuperAdjustment run; that method replaces the
        /// object when it starts, and the opening-balance method never touches it.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit { get; set; }

        /// <summary>
        /// Sets up API access only and leaves the source database fields unset, although both
        /// migration methods pass those fields to their source queries.
        /// </summary>
        public EmployeeSuperAdjustmentApiData(string psApiKey) : base(psApiKey)
        {
        }

        /// <summary>
        /// Passes the same user and company to ApiBase and keeps its own copies for building
        /// DataHandler and DatabaseMethods calls here.
        /// </summary>
        public EmployeeSuperAdjustmentApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Creates recurring super adjustments for every employee of piBusinessId. Each SuperEmp
        /// row found for an employee adds one to TotalTransactions and one to either the success or
        /// the failure count. An employee whose ExternalId does not parse is likewise counted once
        /// as a total and once as a failure.
        /// </summary>
        public void MigrateEmployeeSuperAdjustment(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees Super Adjustments ", "Migration Started");
            string sqlCommandString = string.Empty;
            // Each run gets a fresh audit object, so counts do not carry over from an earlier call
            // on the same instance.
            objAudit = new MigrationTransactionAuditTrail();
            objAudit.BusinessProcessName = "Employee Super Adjustment";

            // Employees come from the destination API. Source rows are read only through the
            // integer each employee holds in ExternalId.
            var employeesList = PayrollApi.Employee.List(piBusinessId);
            foreach (var employee in employeesList)
            {
                int empId = 0;
                // A null, empty or non-numeric ExternalId fails this parse and goes to the else
                // branch, which logs the employee by name and counts one failed transaction.
                if (int.TryParse(employee.ExternalId, out empId))
                {

                    if (employee.ExternalId != null && employee.ExternalId.Length > 0)
                    {
                        // The parsed id is placed in the query as a bare number. Only SuperMethod
                        // 3 rows for pay groups 1, 2 or 3 are returned, so an employee outside
                        // those groups gets no rows and no audit entry.
                        sqlCommandString = $@"SELECT Employee, SuperEmp.OnHold as isOnHold  , SuperMethod, Spercent, Amount, PayEmployee.PayGroup " +
                                     $" FROM  SuperEmp INNER JOIN PayEmployee ON PayEmployee.Counter = SuperEmp.Employee " +
                                     $" WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3) " +
                                     $" and SuperMethod = 3 and " +
                                     $" SuperEmp.Employee = {employee.ExternalId}";

                        // Each employee gets its own query handler, which is closed after that
                        // employee's rows are processed.
                        DataHandler objSql = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
                        if (objSql != null && objSql.DataRows.Count > 0)
                        {
                            foreach (DataRow row in objSql.DataRows)
                            {
                                // This count happens before any checks, so a row later skipped for
                                // a negative value still adds to the total.
                                objAudit.TotalTransactions++;
                                var lEmployeeData = new EmployeeRecurringSuperAdjustmentModel();
                                try
                                {
                                    lEmployeeData.employeeId = employee.Id;
                                    // contributionType is set only when SuperMethod equals the
                                    // enum's EmployerSuperContribution value; otherwise it keeps
                                    // the model's default.
                                    if (DataMethods.GetInteger(row, "SuperMethod") == (int)SuperTypeSuperMethodEnum.EmployerSuperContribution)
                                    {
                                        lEmployeeData.contributionType = "EmployerContribution";
                                    }

                                    double lSpercent = DataMethods.GetDouble(row, "Spercent");
                                    double lFixedAmount = DataMethods.GetDouble(row, "Amount");
                                    // A negative value skips the row with an information message
                                    // and a failure count. The continue statement moves to the
                                    // next source row without calling the API.
                                    if (lSpercent < 0)
                                    {
                                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee", employee.ExternalId, "Super Adjustment Not Migrated. Negative percent value");
                                        objAudit.UnSuccessfullyMigratedCount++;
                                        continue;
                                    }
                                    if (lSpercent > 0)
                                    {
                                        lEmployeeData.adjustmentType = "PercentageOTE";
                                        lEmployeeData.amount = lSpercent;
                                    }

                                    if (lFixedAmount < 0)
                                    {
                                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee", employee.ExternalId, "Super Adjustment Not Migrated. Negative fixed amount value");
                                        objAudit.UnSuccessfullyMigratedCount++;
                                        continue;
                                    }
                                    // This block runs after the percent block, so when both values
                                    // are positive the fixed amount overwrites the type and
                                    // amount. For example, Spercent 9.5 with Amount 50 sends a
                                    // Fixed adjustment of 50. When both values are zero, neither
                                    // the type nor the amount is set.
                                    if (lFixedAmount > 0)
                                    {
                                        lEmployeeData.adjustmentType = "Fixed";
                                        lEmployeeData.amount = lFixedAmount;
                                    }
                                    lEmployeeData.expiryDate = null;
                                    // An on-hold row gets an expiry equal to its from date, which
                                    // is the start of the current financial year; other rows have
                                    // no expiry.
                                    if (DataMethods.GetBoolean(row, "isOnHold") == true)
                                    {
                                        lEmployeeData.expiryDate = CurrentFinancialYear.StartDate();
                                    }
                                    lEmployeeData.fromDate = CurrentFinancialYear.StartDate();

                                    // Each adjustment starts with nothing paid, no maximum and no
                                    // notes.
                                    lEmployeeData.totalAmountPaid = 0.0;
                                    lEmployeeData.maximumAmountPaid = null;
                                    lEmployeeData.notes = null;

                                    // Waits 200 ms before each Create, which spaces the API calls
                                    // at one per source row.
                                    Thread.Sleep(200);

                                    // The employee id sent here is the destination API's id, not
                                    // the source ExternalId.
                                    PayrollApi.EmployeeSuperAdjustmentFunction.Create(piBusinessId, lEmployeeData.employeeId, lEmployeeData);
                                    objAudit.SuccessfullyMigratedCount++;
                                }
                                catch (ApiClientHttpException apiEx)
                                {
                                    // Only statuses of 400 or above are logged with the response
                                    // body, but every ApiClientHttpException counts as a failure.
                                    if ((int)apiEx.StatusCode >= 400)
                                    {
                                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lEmployeeData.employeeId.ToString(), "Not migrated. " + apiEx.ResponseContent);
                                    }
                                    objAudit.UnSuccessfullyMigratedCount++;
                                }
                                catch (Exception ex)
                                {
                                    // Any other error, including one raised while reading the row,
                                    // is logged against the destination employee id and counted as
                                    // a failure. The loop then continues with the next row.
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", lEmployeeData.employeeId.ToString(), "Not migrated. " + ex.Message);
                                    objAudit.UnSuccessfullyMigratedCount++;
                                }
                            }
                            objSql.CloseDataHandler();
                        }
                    }
                }
                else
                {
                    objAudit.TotalTransactions++;
                    objAudit.UnSuccessfullyMigratedCount++;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", employee.FirstName + " " + employee.Surname, "Super Adjustment not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                }

                // Progress is reported for every employee, whether or not its ExternalId parsed;
                // empId is 0 when the parse failed.
                MigrationLog.ProgressInfo("Employee", "Super Adjustment", empId.ToString(), "");
            }

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employees Super Adjustments ", "Migration Finished");
        }

        /// <summary>
        /// Writes year-to-date super totals into each employee's opening balances. For every
        /// employee with a numeric ExternalId, two SUM queries run over SuperPaid within one
        /// pay-date window. The opening balances are loaded, edited and saved only when either
        /// total is positive. The success and failure counts are local and are reported in the
        /// closing summary.
        /// </summary>
        public void MigrateEmployeeSuperAdjustmentOpenBalances(int piBusinessId)
        {
            string lsLogEntity = "Employee Opening Balances - Super Adjustments";

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsLogEntity, "Migration Started");

            int lCount = 0;
            int lFailCount = 0;

            string sqlCommandString = string.Empty;
            DataHandler objSql;
            // IsDatabaseAccess decides which SQL date syntax GetSQLDates produces for the criteria
            // below.
            bool isAccessDb = DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber);
            DateTime dtNow = DateTime.Now;
            // The window is built from the current calendar year and passed as both bounds to
            // GetSQLDates; the resulting criterion is shared by every employee's queries.
            string lFromDateInput = "01/07/" + dtNow.Year.ToString();
            string lSqlCriteria = SqlHelper.GetSQLDates(2,
                "PayDays.PaymentDate", lFromDateInput, lFromDateInput, isAccessDb);
            EmployeeDetailsApiData employeeDetails = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            // Loading the employees, including the message for an empty result, is handed to
            // EmployeeDetailsApiData with the same source user and company.
            IList<EmployeeModel> employeesList = employeeDetails.ExecuteLoadEmployeeList(piBusinessId, 0, lsLogEntity, " Super Adjustment ", " No Employees to Apply are found");

            foreach (var employee in employeesList)
            {
                int employeeId;
                if (int.TryParse(employee.ExternalId, out employeeId))
                {

                    if (employee.ExternalId != null && employee.ExternalId.Length > 0)
                    {
                        string lEmployeeName = $"{employee.FirstName} {employee.Surname}";
                        // Both sums start at 0 and stay at 0 when the employee has no matching
                        // SuperPaid rows.
                        decimal lAmountSum = 0.0m;
                        decimal lERAmountSum = 0.0m;
                        try
                        {
                            // Super method 0 = Super Guarantee , 3 = Salary Sacrifice
                            sqlCommandString = "SELECT Sum(SuperPaid.Amount) AS AmountSum " +
                            " FROM SuperPaid " +
                            " INNER JOIN PayDays ON SuperPaid.PayDaysCounter = PayDays.Counter " +
                            " WHERE SuperPaid.SuperMethod = 0 AND " + lSqlCriteria +
                            $" and SuperPaid.Employee = {employee.ExternalId}";

                            objSql = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
                            if (objSql != null && objSql.DataRows.Count > 0)
                            {
                                var dRow = objSql.FirstDataRow;
                                // A SUM over no rows returns one NULL row, read as DBNull. This
                                // check keeps the sum at 0 instead of failing the conversion.
                                if (dRow.ItemArray.First() != null && dRow.ItemArray.First() != DBNull.Value)
                                {
                                    lAmountSum = Convert.ToDecimal(dRow.ItemArray.First());
                                    // Writes the method 0 total to the console as well as keeping
                                    // it for the update.
                                    Console.WriteLine(lAmountSum.ToString());
                                }
                            }
                            // The handler is closed before the variable is reused for the method 3
                            // query.
                            objSql.CloseDataHandler();
                            sqlCommandString = $@"SELECT Sum(SuperPaid.Amount) AS AmountSum " +
                                $" FROM SuperPaid " +
                                $" INNER JOIN PayDays ON SuperPaid.PayDaysCounter = PayDays.Counter " +
                                $" WHERE SuperPaid.SuperMethod = 3 AND " +
                                lSqlCriteria +
                                $" AND SuperPaid.Employee = {employee.ExternalId}";

                            objSql = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
                            if (objSql != null && objSql.DataRows.Count > 0)
                            {
                                var dRow = objSql.FirstDataRow;
                                if (dRow.ItemArray.First() != null && dRow.ItemArray.First() != DBNull.Value)
                                {
                                    lERAmountSum = Convert.ToDecimal(dRow.ItemArray.First());
                                }
                            }
                            objSql.CloseDataHandler();

                            // Employees whose totals are both zero or below are skipped without
                            // counting as a success or a failure.
                            if (lAmountSum > 0 || lERAmountSum > 0)
                            {
                                OpeningBalancesModel objOpening = null;
                                // A failed load is counted and logged here, leaving objOpening
                                // null so no update is attempted; the outer catch is not reached
                                // for this case.
                                try
                                {
                                    objOpening = PayrollApi.Employee.OpeningBalances.Get(piBusinessId, employee.Id);
                                }
                                catch (ApiClientHttpException apiEx)
                                {
                                    lFailCount++;
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employeeId,
                                        "Failed to Load Opening Balances. " + apiEx.Message);
                                }
                                catch (Exception ex)
                                {
                                    lFailCount++;
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employeeId,
                                                        "Failed to Load Opening Balances. " + ex.Message);
                                }

                                if (objOpening != null)
                                {
                                    // The method 0 total goes to SuperContribution and the method
                                    // 3 total goes to EmployerContribution. GrossEarnings is
                                    // cleared, and the other loaded fields are sent back
                                    // unchanged.
                                    objOpening.SuperContribution = lAmountSum;// SuperAdjustmentAmount
                                    objOpening.EmployerContribution = lERAmountSum;
                                    objOpening.GrossEarnings = null;
                                    PayrollApi.Employee.OpeningBalances.Update(piBusinessId, employee.Id, objOpening);
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsLogEntity, "", employeeId, " Super Adjustment Amount Updated");
                                    // The success count rises only after Update returns. If Update
                                    // fails, the outer catch counts a failure instead.
                                    lCount++;
                                }
                            }
                        }
                        catch (ApiClientHttpException apiEx)
                        {
                            lFailCount++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employeeId, "Not migrated. " + apiEx.ResponseContent);
                        }
                        catch (Exception ex)
                        {
                            lFailCount++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employeeId, "Not migrated. " + ex.Message);
                        }

                    }
                    // Progress is reported for every employee with a numeric ExternalId, whatever
                    // the outcome.
                    MigrationLog.ProgressInfo("Employee", "Super Adjustment Balance", employeeId.ToString(), "");

                }
                else
                {
                    // Counted as a failure, but no progress entry is written for this employee.
                    lFailCount++;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employee.FirstName + " " + employee.Surname + " Super Adjustment Balance not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                }

            }

            // The total is successes plus failures, so skipped employees are left out. For
            // example, 10 employees with 6 updated, 1 failed and 3 skipped report a total of 7.
            string lDescription = string.Format("Total Opening Balances Super Adjustments = {0}. Successfully migrated = {1}. Failed to migrate = {2}", lCount + lFailCount, lCount, lFailCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsLogEntity, "Migration Finished", lDescription);

        }
    }

}
