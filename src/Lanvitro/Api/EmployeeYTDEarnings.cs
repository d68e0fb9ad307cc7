/*
 * Moves year-to-date earnings from the source payroll database into employees' opening balances
 * through the payroll API. MigrateEmployeeYTDEarnings loads the employees and pay categories, then
 * for each employee calls GetEmployeeEarningsLines for ordinary rate codes and
 * GetEmployeeManualEarningsLines for manual rates. Each getter sums RatePaid totals and maps them
 * to a pay category through GetPayCategoryId. Amounts that match no category are pooled into one
 * default line kept in instance fields shared by both getters. The SetEmployee methods then
 * overwrite matching lines in the loaded opening balances before one Update per employee.
 */
using Lanvitro.Common;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Lanvitro.Api
{
    /// <summary>
    /// ApiDestination Particular for Employee YTD Earnings
    /// </summary>
    class EmployeeYTDEarnings : ApiBase
    {
        /// <summary>
        /// Source database user for every DataHandler here; only the two-argument constructor sets
        /// it.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;

        //Keypay Api does not recognise Lanvitro Payroll's default rate. Below will be used to store them and match it to Lanvitro Rate and add that YTD value
        private OpeningBalancesEarningsModel mLanvitroDefaultLine;
        /// <summary>
        /// Text for the current employee listing each rate that fell into the default line, with
        /// its amount. It is replaced per employee and logged as a warning after a successful
        /// update.
        /// </summary>
        private StringBuilder msbLanvitroDefaultRateInfo;
        /// <summary>
        /// Static, so all instances share it. It is reset to empty per employee and extended with
        /// each rate code that maps to a category. Codes A then B give " A | B", which then serves
        /// as the log key for that employee's messages.
        /// </summary>
        private static string msRateCombinedCode;

        /// <summary>
        /// Sets up API access only, so msUserId stays null and miCompanyNumber stays 0 for the
        /// source queries.
        /// </summary>
        public EmployeeYTDEarnings(string psApiKey) : base(psApiKey)
        {
        }

        public EmployeeYTDEarnings(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Migrate YTD Earnings
        /// </summary>
        /// <param name="piBusinessId">KeyPay Business Id</param>
        /// <param name="piEmployeeId">KeyPay Employee Id, 
        ///  0 (Zero) - All employees will be updated (Primary function)
        ///  Greater than zero - Update only the spesified employee (Used to test a specific employee has matching YTD values to source)
        /// </param>
        public void MigrateEmployeeYTDEarnings(int piBusinessId, int piEmployeeId)
        {
            string sqlCommandString = string.Empty;

            // The list starts empty, so a failed employee load leaves nothing to loop over while
            // the method still goes on to load the categories.
            IList<EmployeeModel> employeesList = new List<EmployeeModel>();
            employeesList.Clear();

            string lsLogEntity = "Employee Opening Balances - YTD Earning Lines";

            //Retrieve Global Pay Category
            IList<PayCategoryModel> payCategoriesList;

            try
            {
                // An id of 0 loads every employee of the business; any other value loads only that
                // one employee.
                if (piEmployeeId == 0) employeesList = PayrollApi.Employee.List(piBusinessId);
                else
                {
                    var employeeModel = PayrollApi.Employee.Get(piBusinessId, piEmployeeId);
                    employeesList.Add(employeeModel);
                }
            }
            catch (ApiClientHttpException apiEx)
            {
                // The failure is logged and the method continues. If the categories load, an empty
                // employee list means only the start and finish messages are written.
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", "No employees to migrate YTD earnings are found." + apiEx.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", "No employees to migrate YTD earnings are found." + ex.Message);
            }

            payCategoriesList = null;
            try
            {
                payCategoriesList = PayrollApi.PayCategory.List(piBusinessId);
            }
            catch (ApiClientHttpException apiEx)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", "Cannot Load Global Pay Category List " + apiEx.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", "Cannot Load Global Pay Category List " + ex.Message);
            }
            // Without the categories no earnings line can be matched, so nothing is migrated.
            if (payCategoriesList == null)
            {
                return;
            }

            // Written only after the category list has loaded.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsLogEntity, "Migration Started");

            // These counts include only employees that reached the update step or had an invalid
            // ExternalId. Employees with no earnings lines, or whose opening balances failed to
            // load, appear in neither count.
            int lSuccess = 0;
            int lFail = 0;

            foreach (var employee in employeesList)
            {
                // Reset per employee, because the static field would otherwise keep the previous
                // employee's codes.
                msRateCombinedCode = "";
                string lName = "Employee " + employee.ExternalId + " " + employee.FirstName + " " + employee.Surname;

                int employeeId = 0;
                // A null, empty or non-numeric ExternalId fails here. The parsed value is used
                // only in log messages; the queries use the ExternalId string.
                if (!int.TryParse(employee.ExternalId, out employeeId))
                {
                    lFail++;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employee.FirstName + " " + employee.Surname + " YTD earnings Balance not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                    continue;
                }

                IList<OpeningBalancesEarningsModel> employeeEarningsLines = null;
                IList<OpeningBalancesEarningsModel> employeeManualEarningsLines = null;
                // The default-line state is cleared before the getters run, since both add to it
                // for the current employee only.
                mLanvitroDefaultLine = null;
                msbLanvitroDefaultRateInfo = new StringBuilder();
                msbLanvitroDefaultRateInfo.Clear();

                // Regular rate lines are collected first, then manual ones. Both getters read and
                // extend mLanvitroDefaultLine, msbLanvitroDefaultRateInfo and msRateCombinedCode.
                employeeEarningsLines = GetEmployeeEarningsLines(employee, payCategoriesList);
                employeeManualEarningsLines = GetEmployeeManualEarningsLines(employee, payCategoriesList);

                // An empty list counts the same as null here, so when neither getter returned
                // lines the employee is passed over with no log entry and no count.
                if ((employeeEarningsLines != null && employeeEarningsLines.Count > 0) || (employeeManualEarningsLines != null && employeeManualEarningsLines.Count > 0))
                {
                    OpeningBalancesModel objOpening = null;
                    try
                    {
                        // load originam opening balances data into variable
                        objOpening = PayrollApi.Employee.OpeningBalances.Get(piBusinessId, employee.Id);
                    }
                    catch (ApiClientHttpException apiEx)
                    {
                        // A failed load is logged but not counted in lFail, and the employee gets
                        // no progress entry.
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employeeId, "Cannot Load Opening Balances to Migrate YTD Earnings to." + apiEx.Message);
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, "", employeeId, "Cannot Load Opening Balances to Migrate YTD Earnings to." + ex.Message);
                    }

                    if (objOpening != null)
                    {
                        try
                        {
                            bool lYTDChanged = false; //no update made
                            // now set the values into the array based on the specified list

                            if (employeeEarningsLines != null && employeeEarningsLines.Count > 0)
                            {
                                // Lines are written into the loaded EarningsLines in place. A
                                // category missing from that list is dropped rather than added.
                                SetEmployeeEarningsLines(employeeEarningsLines, objOpening.EarningsLines);
                                lYTDChanged = true;
                            }

                            if (employeeManualEarningsLines != null && employeeManualEarningsLines.Count > 0)
                            {
                                // Manual lines are applied after the regular ones, so a manual
                                // line with the same category replaces the regular amount rather
                                // than adding to it. For example, 300 then 120 leaves 120.
                                SetEmployeeEarningsLines(employeeManualEarningsLines, objOpening.EarningsLines);
                                lYTDChanged = true;
                            }

                            if (mLanvitroDefaultLine != null)
                            {
                                // Applied last, so the pooled default amount wins over any earlier
                                // line with the same category id.
                                SetEmployeeDefaultEarningsLine(mLanvitroDefaultLine, objOpening.EarningsLines);
                                lYTDChanged = true;
                            }


                            //zero out GrossEarnings as it maybe wrongly picked up from the rates that we iterated through
                            objOpening.GrossEarnings = null;

                            //Call Api to update employee's ytd earnings
                            PayrollApi.Employee.OpeningBalances.Update(piBusinessId, employee.Id, objOpening);

                            // The warning is built only after Update has succeeded.
                            if (mLanvitroDefaultLine != null)
                            {
                                // The two Insert(0, ...) calls run in reverse order. The final
                                // text therefore starts with the "Some of the Rate Codes"
                                // sentence, then the "Earnings Opening Balances" sentence, then
                                // one line per pooled rate and finally the total.
                                msbLanvitroDefaultRateInfo.Insert(0, " Earnings Opening Balances for them will be accumulated under Lanvitro Default Rate.");
                                msbLanvitroDefaultRateInfo.Insert(0, "Some of the Rate Codes cannot be detected in Employee Pay Rates.");
                                msbLanvitroDefaultRateInfo.AppendLine(" Total Value : " + mLanvitroDefaultLine.Amount.ToString("C2", CultureInfo.CurrentCulture));
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, lsLogEntity, " ", employeeId, msbLanvitroDefaultRateInfo.ToString());
                            }

                            // Success is counted and logged under the combined rate codes that the
                            // getters collected.
                            if (lYTDChanged)
                            {
                                lSuccess++;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsLogEntity, msRateCombinedCode, employeeId, "YTD Earnings Updated");
                            }
                        }
                        catch (ApiClientHttpException apiEx)
                        {
                            // An Update failure is counted once, and the loop continues with the
                            // next employee.
                            lFail++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, msRateCombinedCode, employeeId, "YTD Earnings Not Migrated" + apiEx.Message);
                        }
                        catch (Exception ex)
                        {
                            lFail++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, lsLogEntity, msRateCombinedCode, employeeId, "YTD Earnings Not Migrated" + ex.Message);
                        }
                        // Progress is reported only for employees whose opening balances loaded.
                        MigrationLog.ProgressInfo("Employee", "YTD Earnings", employeeId.ToString(), "");
                    }
                }
            }
            // The total is successes plus failures. For example, 4 updated, 1 invalid ExternalId
            // and 2 with no lines report a total of 5.
            string lDescription = string.Format("Total Opening Balances YTD Earnings = {0}. Successfully migrated = {1}. Failed to migrate = {2}", lSuccess + lFail, lSuccess, lFail);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, lsLogEntity, "Migration Finished", lDescription);
        }

        /// <summary>
        /// Sets default rate pay category's YTD value to the list 
        /// </summary>
        /// <param name="pSource">Default Rate YTD values</param>
        /// <param name="pTarget">Employee YTD Rates</param>
        private void SetEmployeeDefaultEarningsLine(OpeningBalancesEarningsModel pSource, IList<OpeningBalancesEarningsModel> pTarget)
        {
            // Every target line with the source's category id takes the source amount. If none
            // matches, for instance when the default line kept id 0, nothing changes.
            for (int i = 0; i < pTarget.Count; i++)
            {
                if (pTarget[i].PayCategoryId == pSource.PayCategoryId)
                {
                    pTarget[i].Amount = pSource.Amount;
                }
            }
        }

        /// <summary>
        /// Sets specified list to the target PayCategory / Rate YTD in the list
        /// </summary>
        /// <param name="pSource"></param>
        /// <param name="pTarget"></param>
        private void SetEmployeeEarningsLines(IList<OpeningBalancesEarningsModel> pSource, IList<OpeningBalancesEarningsModel> pTarget)
        {
            // For each source line, every target line with the same category id is overwritten.
            // Target lines not named in pSource keep their loaded amounts, and when two source
            // lines share a category the later one wins.
            foreach (OpeningBalancesEarningsModel item in pSource)
            {
                for (int i = 0; i < pTarget.Count; i++)
                {
                    if (pTarget[i].PayCategoryId == item.PayCategoryId)
                    {
                        pTarget[i].Amount = item.Amount;
                    }
                }
            }
        }

        /// <summary>
        /// Lload Employee Earning Lines and Amounts - For Pay Rate Transactions
        /// </summary>
        /// <param name="objEmp">Employee Object</param>
        /// <param name="PayCategoriesList">Global Pay Category List</param>
        /// <returns></returns>
        private IList<OpeningBalancesEarningsModel> GetEmployeeEarningsLines(EmployeeModel objEmp, IList<PayCategoryModel> PayCategoriesList)
        {
            // Stays null until a rate code maps to a category or to the default line. A list
            // created only for the default line is returned empty.
            IList<OpeningBalancesEarningsModel> lEarningsLines = null;
            OpeningBalancesEarningsModel lEarning = null;

            // check if valid external ID is available to precis the errors that might occur when ID is not set

            if (!int.TryParse(objEmp.ExternalId, out int lResult))

            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", objEmp.ExternalId + " " + objEmp.FirstName + " " + objEmp.Surname, "Earning lines not migrated. Does not have External ID set");
                return null;
            }

            string sqlCommandString = string.Empty;
            DataHandler objSql;
            // IsDatabaseAccess decides the date syntax used in the criteria.
            bool isAccessDb = DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber);


            DateTime dtNow = DateTime.Now;
            // The window here comes from a fixed literal rather than the current year, and it is
            // passed as both bounds.
            string lFromDateInput = "01/07/2018";
            string lSqlCriteria = SqlHelper.GetSQLDates(2,
                "PayDays.PaymentDate", lFromDateInput, lFromDateInput, isAccessDb);

            // Getting Opening Balance Earning's Value
            sqlCommandString = " SELECT RateCode FROM RatePaid " +
                 " RatePaid INNER JOIN PayDays ON RatePaid.PayDaysCounter = PayDays.Counter " +
                 " WHERE RateCode <> 'Special' AND RateCode <> 'Manual' " +
                 " AND TotalAmount <> 0 " +
                 " AND " + lSqlCriteria +
                 " AND RatePaid.Employee = " + objEmp.ExternalId +
                 " Group By RateCode";

            objSql = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
            if (objSql != null && objSql.DataRows.Count > 0)
            {
                foreach (DataRow dRow in objSql.DataRows)
                {
                    string lRateCode = DataMethods.GetString(dRow, "RateCode");

                    //get the total for the employee and rate code
                    sqlCommandString = "SELECT Sum(RatePaid.TotalAmount) AS TotalSum " +
                        " FROM " +
                        "  RatePaid INNER JOIN PayDays ON RatePaid.PayDaysCounter = PayDays.Counter " +
                        " WHERE " +

                        lSqlCriteria +
                        " AND RatePaid.Employee = " + objEmp.ExternalId +
                        $" AND RateCode = '{(lRateCode ?? string.Empty).Replace("'", "''")}'";

                    DataHandler objSqlTotal = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
                    if (objSqlTotal != null && objSqlTotal.DataRows.Count > 0)
                    {
                        var objTotalRow = objSqlTotal.FirstDataRow;
                        // A NULL sum read as DBNull leaves this code out of both the lines and the
                        // default total.
                        if (objTotalRow.ItemArray.First() != null && objTotalRow.ItemArray.First() != DBNull.Value)
                        {
                            double lAmount = Convert.ToDouble(objTotalRow.ItemArray.First());
                            // Rate codes are matched against the categories' externalId; 0 means
                            // no category matched.
                            int lPayCategoryId = GetPayCategoryId(lRateCode, PayCategoriesList);
                            //for matching rate codes with keypay id
                            if (lPayCategoryId > 0 && lRateCode != "Manual")
                            {
                                // The list is created on the first matched code.
                                if (lEarningsLines == null)
                                {
                                    lEarningsLines = new List<OpeningBalancesEarningsModel>();
                                }

                                lEarning = new OpeningBalancesEarningsModel();
                                lEarning.PayCategoryId = lPayCategoryId;
                                lEarning.Amount = lAmount;

                                lEarningsLines.Add(lEarning);

                                msRateCombinedCode = msRateCombinedCode + (string.IsNullOrWhiteSpace(msRateCombinedCode) ? " " : " | ") + lRateCode;

                            }

                            //for default rate
                            if (lPayCategoryId == 0)
                            {
                                if (mLanvitroDefaultLine == null)
                                {
                                    // The category is looked up only when the default line is
                                    // created. If no category has the externalId "LanvitroRate",
                                    // the line keeps PayCategoryId 0.
                                    lPayCategoryId = GetPayCategoryId("LanvitroRate", PayCategoriesList);
                                    mLanvitroDefaultLine = new OpeningBalancesEarningsModel();
                                    mLanvitroDefaultLine.PayCategoryId = lPayCategoryId;
                                }

                                // Unmatched totals add up across codes. For example, unmatched
                                // codes totalling 100 and 50 give a default line of 150.
                                mLanvitroDefaultLine.Amount = mLanvitroDefaultLine.Amount + lAmount;

                                //below function is to capture and display which rates couldn't be migrated
                                //hence added as default rate line
                                msbLanvitroDefaultRateInfo.AppendLine(lRateCode + " : " + lAmount.ToString("C2", CultureInfo.CurrentCulture));
                                // When only the default line received amounts, the method returns
                                // this empty list rather than null.
                                if (lEarningsLines == null)
                                {
                                    lEarningsLines = new List<OpeningBalancesEarningsModel>();
                                }
                            }
                        }
                    }
                    // Each per-code handler is closed inside the loop, and the outer handler is
                    // closed after the loop.
                    objSqlTotal.CloseDataHandler();
                }
            }
            objSql.CloseDataHandler();

            return lEarningsLines;
        }

        /// <summary>
        /// Linear search that returns the id of the first category whose externalId equals psCode
        /// under string.Compare, which is case-sensitive and culture-aware. It returns 0 when
        /// nothing matches.
        /// </summary>
        private int GetPayCategoryId(string psCode, IList<PayCategoryModel> pList)
        {
            int lPayCategoryId = 0;

            foreach (PayCategoryModel cat in pList)
            {
                if (string.Compare(psCode, cat.externalId) == 0)
                {
                    lPayCategoryId = cat.id;
                    break;
                }
            }

            return lPayCategoryId;
        }

        /// <summary>
        /// Collects year-to-date totals for manual rates, which are told apart by rate name and
        /// rate amount rather than by code. Each group maps to a category only through its encoded
        /// RateEmp record, and groups that map nowhere join the shared default line.
        /// </summary>
        private IList<OpeningBalancesEarningsModel> GetEmployeeManualEarningsLines(EmployeeModel objEmp, IList<PayCategoryModel> PayCategoriesList)
        {
            IList<OpeningBalancesEarningsModel> lEarningsLines = null;
            OpeningBalancesEarningsModel lEarning = null;

            // check if valid external ID is available to precis the errors that might occur when ID is not set

            if (!int.TryParse(objEmp.ExternalId, out int lResult))

            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee", objEmp.ExternalId + " " + objEmp.FirstName + " " + objEmp.Surname, "Earning lines not migrated. Does not have External ID set");
                return null;
            }

            string sqlCommandString = string.Empty;
            DataHandler objSql;
            bool isAccessDb = DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber);


            DateTime dtNow = DateTime.Now;
            string lFromDateInput = "01/07/2018";
            string lSqlCriteria = SqlHelper.GetSQLDates(2,
                "PayDays.PaymentDate", lFromDateInput, lFromDateInput, isAccessDb);

            //to get "Manual Rate" code (we are picking the rate where the rate code is manual)
            //also have to include amount as employee can have more than one manual rate with rate name as distinct
            sqlCommandString = " SELECT RateCode, RateName, Amount " +
                 " FROM RatePaid " +
                 " RatePaid INNER JOIN PayDays ON RatePaid.PayDaysCounter = PayDays.Counter " +
                 " WHERE " + lSqlCriteria +
                 " AND RateCode = 'Manual'" +
                 " AND TotalAmount <> 0 " +
                 " AND RatePaid.Employee = " + objEmp.ExternalId +
                 " Group By RateCode, RateName, Amount ";

            objSql = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
            if (objSql != null && objSql.DataRows.Count > 0)
            {
                foreach (DataRow dRow in objSql.DataRows)
                {
                    string lRateCode = DataMethods.GetString(dRow, "RateCode");
                    string lRateName = DataMethods.GetString(dRow, "RateName");
                    double lRateAmount = DataMethods.GetDouble(dRow, "Amount");

                    //get the total for the employee, rate name and amount
                    sqlCommandString = "SELECT Sum(RatePaid.TotalAmount) AS TotalSum " +
                        " FROM " +
                        "  RatePaid INNER JOIN PayDays ON RatePaid.PayDaysCounter = PayDays.Counter " +
                        " WHERE " +
                        lSqlCriteria +
                        " AND RatePaid.Employee = " + objEmp.ExternalId +
                        $" AND RateCode = '{(lRateCode ?? string.Empty).Replace("'", "''")}'" +
                        $" AND RateName = '{lRateName.Replace("'", "''")}' " + //added logic to replace single quote with two single quotes to fix migration/internal error when rate name contains apostroph 
                        $" AND Amount = {lRateAmount.ToString(CultureInfo.InvariantCulture)}";

                    DataHandler objSqlTotal = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, sqlCommandString, false);
                    if (objSqlTotal != null && objSqlTotal.DataRows.Count > 0)
                    {
                        var objTotalRow = objSqlTotal.FirstDataRow;
                        if (objTotalRow.ItemArray.First() != null && objTotalRow.ItemArray.First() != DBNull.Value)
                        {
                            double lAmount = Convert.ToDouble(objTotalRow.ItemArray.First());
                            // A group whose totals cancel out to zero is skipped entirely.
                            if (lAmount != 0)
                            {
                                int lPayCategoryId = 0;

                                // The encoded id is empty when the employee does not have exactly
                                // one manual RateEmp record with this name, and then no category
                                // lookup is tried.
                                string lManualRateEncodingToKeyPayExternalId = GetManualRateEncodingToKeyPayExternalId(lRateCode, lRateName, objEmp.ExternalId);
                                if (!string.IsNullOrEmpty(lManualRateEncodingToKeyPayExternalId))
                                {
                                    lPayCategoryId = GetPayCategoryId(lManualRateEncodingToKeyPayExternalId, PayCategoriesList);
                                }

                                // Zero means there was no encoded id or no category carries it.
                                // The amount then joins the default line shared with the
                                // regular-rate method.
                                if (lPayCategoryId == 0)
                                {
                                    if (mLanvitroDefaultLine == null)
                                    {
                                        lPayCategoryId = GetPayCategoryId("LanvitroRate", PayCategoriesList);
                                        mLanvitroDefaultLine = new OpeningBalancesEarningsModel();
                                        mLanvitroDefaultLine.PayCategoryId = lPayCategoryId;
                                    }

                                    mLanvitroDefaultLine.Amount = mLanvitroDefaultLine.Amount + lAmount;
                                    msbLanvitroDefaultRateInfo.AppendLine(lRateCode + " " + lRateName + " : " + lAmount.ToString("C2", CultureInfo.CurrentCulture));
                                    if (lEarningsLines == null)
                                    {
                                        lEarningsLines = new List<OpeningBalancesEarningsModel>();
                                    }
                                }
                                else //migrate manual earnings to keypay
                                {
                                    if (lPayCategoryId > 0)
                                    {
                                        if (lEarningsLines == null)
                                        {
                                            lEarningsLines = new List<OpeningBalancesEarningsModel>();
                                        }

                                        lEarning = new OpeningBalancesEarningsModel();
                                        lEarning.PayCategoryId = lPayCategoryId;
                                        lEarning.Amount = lAmount;

                                        lEarningsLines.Add(lEarning);

                                        // Only mapped manual lines extend the combined code, each
                                        // adding its RateCode, which the query limits to Manual;
                                        // two such lines give " Manual | Manual".
                                        msRateCombinedCode = msRateCombinedCode + (string.IsNullOrWhiteSpace(msRateCombinedCode) ? " " : " | ") + lRateCode;
                                    }
                                }

                            }
                        }
                    }
                    objSqlTotal.CloseDataHandler();
                }

            }
            objSql.CloseDataHandler();
            return lEarningsLines;
        }

        /// <summary>
        /// Builds the externalId a manual rate is expected to carry. It reads the employee's
        /// RateEmp rows with RateCode Manual and this RateName. Only when exactly one row is found
        /// does it pass the rate code, employee id and that row's Counter to
        /// ExternalIdHelper.EncodeId. No row or several rows give an empty string.
        /// </summary>
        private string GetManualRateEncodingToKeyPayExternalId(string psRateCode, string psRateName, string psEmployeeId)
        {
            string lOutputEncoded = string.Empty;
            string lSqlCommandString = " SELECT * FROM " +
                                     $" RateEmp WHERE " +
                                     $" RateCode = 'Manual' " +
                                     $" AND RateName = '{psRateName.Replace("'", "''")}'" +
                                     $" AND Employee = {psEmployeeId}";
            DataHandler objSql = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lSqlCommandString, false);
            if (objSql.IsValidDataSet() && objSql.DataRowCount == 1)
            {
                int lRecordCounter = DataMethods.GetInteger(objSql.FirstDataRow, "Counter");
                lOutputEncoded = ExternalIdHelper.EncodeId(psRateCode, psEmployeeId, lRecordCounter.ToString());
            }
            objSql.CloseDataHandler();
            return lOutputEncoded;
        }
    }
}
