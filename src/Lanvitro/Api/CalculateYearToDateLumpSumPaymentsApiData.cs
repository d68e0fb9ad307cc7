/*
 * Moves each employee's year-to-date bonus and commission total from the Lanvitro payroll database
 * into the opening balances held by the payroll API. SaveCalculateYearToDateLumpSumPayments first
 * finds the target pay category and loads the employees. It then sums each employee's Special type
 * B rate-paid amounts since 1 July 2018 with a direct SQL query and writes that sum into the
 * matching earnings line. Only the three-argument constructor sets the user, company and business
 * numbers that these lookups use; the key-only constructor leaves them null and zero.
 */
using LanvitroPayrollApiClient.Exceptions;
using Lanvitro.Common;
using Lanvitro.Local;
using System;
using System.Collections.Generic;
using System.Linq;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.DomainModels.V2.Business;

namespace Lanvitro.Api
{
    public class CalculateYearToDateLumpSumPaymentsApiData : ApiBase
    {
        private string msUserId;
        private int miCompanyNumber;
        private int miBusinessNumber;

        public CalculateYearToDateLumpSumPaymentsApiData(string psApiKey) : base(psApiKey)
        {

        }

        public CalculateYearToDateLumpSumPaymentsApiData(string psUserId, 
            int piCompanyNumber, int piBusinessNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
            miBusinessNumber = piBusinessNumber;
        }

        /// <summary>
        /// A payment is considered to be year to date if it belongs to a known pay day 
        /// whose payment date is on or after 1 July 2018.
        /// </summary>
        /// <param name="payDaysCounter">Lanvitro Counter the LumpSum payment is associated with</param>
        private bool IncludePayment(int? payDaysCounter)
        {
            bool isValidPayRun = false, isAfterStartDate = false;
            int count = 0;
            DateTime startDate = new DateTime(2018, 7, 1);

            // A null counter gives false without loading any pay days.
            if (payDaysCounter == null)
            {
                return (isValidPayRun && isAfterStartDate);
            }

            // Reloads the pay days list on every call. Example: counter 12 matching a pay day paid
            // on 30 June 2018 gives false, and one paid on 1 July 2018 gives true.
            PayDaysLocalData LoPayDaysData = new PayDaysLocalData(msUserId, miCompanyNumber);
            var payDaysList = LoPayDaysData.PayDaysList;

           // The scan stops at the first matching Counter, so a later pay day with the same
           // Counter is never checked.
           while(isValidPayRun == false && count < payDaysList.Count)
            {
                var payDays = payDaysList[count];

                // Use Counter in PayDays database to compare.
                if (payDays.Counter == payDaysCounter)
                {
                    isValidPayRun = true;

                    if (payDays.PaymentDate.HasValue && payDays.PaymentDate >= startDate)
                    {
                        isAfterStartDate = true;
                    }
                }
                count++;
            }

            return (isValidPayRun && isAfterStartDate);
        }

        /// <summary>
        /// Sums TotalAmount over the rate-paid rows for piEmployee that pass IncludePayment and
        /// whose trimmed RateCode and SpecialType equal SPECIAL and B, ignoring case, so " special
        /// " and "b" also count. IncludePayment runs for every row before the employee test, so the
        /// pay days list is loaded once per rate-paid row.
        /// </summary>
        private double? CalculateYearToDateLumpSumPaymentsKeyPayBusinessObject(int? piEmployee)
        {
            double? LdAmount = 0;

            // Special payments only
            RatePaidLocalData LoRatePaidData = new RatePaidLocalData(msUserId, miCompanyNumber);
            var source = LoRatePaidData.RatePaidList;

            foreach (var result in source)
            {
                if (IncludePayment(result.PayDaysCounter))
                {
                    if (result.Employee == piEmployee && result.RateCode.Trim().ToUpper().CompareTo("SPECIAL") == 0 &&
                   result.SpecialType.Trim().ToUpper().CompareTo("B") == 0)
                    {
                        LdAmount += result.TotalAmount;
                    }
                }
            }

            return LdAmount;
        }

        /// <summary>
        /// Returns 0 without a query when piEmployee is zero or negative. Otherwise it sums
        /// TotalAmount over that employee's Special type B rows whose joined pay day was paid on or
        /// after the start date.
        /// </summary>
        private double CalculateYearToDateLumpSumPaymentsDirectSQL(int piEmployee)
        {
            double LdAmount = 0;
            string strSQLRatePaid = string.Empty;
            bool isAccessDb = DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber);

            string LsFinStartDate = "01/07/2018";
            
            // Mode 2 builds a >= comparison. In a day-first culture the date parses as 1 July,
            // giving PayDays.PaymentDate >= '01 Jul 2018' outside Access; Access gets # delimiters
            // instead of quotes.
            string LsDateString = Lanvitro.Common.SqlHelper.GetSQLDates(2, "PayDays.PaymentDate", LsFinStartDate, LsFinStartDate, isAccessDb);

            if (piEmployee > 0)
            {
                strSQLRatePaid = " SELECT Sum(RatePaid.TotalAmount) AS TotalSum FROM " +
                            " RatePaid INNER JOIN PayDays ON RatePaid.PayDaysCounter = PayDays.Counter " +
                            " WHERE " + LsDateString + " AND RatePaid.Employee = " + piEmployee.ToString() + " AND RatePaid.RateCode = 'Special' and RatePaid.SpecialType = 'B'";

                DataHandler LoRatePaidData = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, strSQLRatePaid, false);
                try
                {
                    if ((LoRatePaidData != null) && (LoRatePaidData.DataRows.Count > 0))
                    {
                        System.Data.DataRow LoRow = LoRatePaidData.FirstDataRow;
                        // SUM over no matching rows returns NULL, which arrives as DBNull, so
                        // LdAmount stays 0 in that case.
                        if (LoRow.ItemArray.First() != null && LoRow.ItemArray.First() != DBNull.Value)
                        {
                            LdAmount = Convert.ToDouble(LoRow.ItemArray.First());
                        }
                    }
                }
                finally
                {
                    LoRatePaidData.CloseDataHandler();
                }
            }

            return LdAmount;
        }

        /// <summary>
        /// Returns the id of the first pay category whose externalId, trimmed and upper-cased, is
        /// LANVITROSPECIAL, or 0 when none matches; categories with a null externalId are passed
        /// over. A result of 0 makes the save process no employees.
        /// </summary>
        private int GetCategoryId(int piBusinessId)
        {
            int LiCategoryId = 0;

            bool found = false;
            int count = 0;

            var categories = PayrollApi.PayCategory.List(piBusinessId);
            while (!found && count < categories.Count)
            {
                var category = categories[count];
                if (category.externalId != null)
                {
                    if (string.Compare(category.externalId.Trim().ToUpper(), "LANVITROSPECIAL") == 0)
                    {
                        LiCategoryId = category.id;
                        found = true;
                    }
                }
                count++;
            }            

            return LiCategoryId;
        }

        public void SaveCalculateYearToDateLumpSumPayments(int piEmployeeId)
        { 
            string LsCategory = @"Employees Opening Balances - Bonus and Commissions";
            // These counters feed the closing summary. Employees skipped for a zero amount or for
            // having no matching earnings line add to neither counter, so the total can be smaller
            // than the employee count.
            int LiSuccess = 0, LiFailed = 0;

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, LsCategory, "Started");

            int LiCategoryId = GetCategoryId(miBusinessNumber);

            EmployeeDetailsApiData loEmployeeData = new EmployeeDetailsApiData(msUserId, miCompanyNumber);
            IList<EmployeeModel> LoEmployees = loEmployeeData.ExecuteLoadEmployeeList(miBusinessNumber, piEmployeeId, LsCategory,
                @" Loading Employee List ", @" No employees found. Year to Date Lump Sum Opening Balances Not migrated. ");

            // When the list is null or empty, or the category id is not positive, only the start
            // and finish messages are logged, with zero totals.
            if ( LoEmployees != null && LoEmployees.Count > 0 && LiCategoryId > 0)
            {
                foreach (var employee in LoEmployees)
                {
                    if (string.IsNullOrEmpty(employee.ExternalId))
                    {
                        LiFailed++;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, LsCategory, "",
                            employee.FirstName + " " + employee.Surname + "  Bonus and Commissions not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                        continue;
                    }

                    // Find and Update the Opening balance value.
                    int LiKeyPayEmployeeId = employee.Id;

                    LanvitroPayrollApiClient.DomainModels.V2.Employee.OpeningBalancesModel loOpeningBalance = null;
                    int LiExternalId = 0;
                    double LdAmount = 0;

                    // ExternalId must hold the numeric Lanvitro employee number that is matched
                    // against RatePaid.Employee, and a non-numeric value fails just like a missing
                    // one. LiKeyPayEmployeeId is the API's own id, used for the opening balance
                    // calls.
                    if (!int.TryParse(employee.ExternalId, out LiExternalId))
                    {
                        LiFailed++;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, LsCategory, "",
                            employee.FirstName + " " + employee.Surname + "  Bonus and Commissions not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");

                        continue;
                    }
                    LdAmount = CalculateYearToDateLumpSumPaymentsDirectSQL(LiExternalId);

                    // A zero sum leaves the opening balance untouched and is counted neither as a
                    // success nor as a failure. This includes an employee with no qualifying rows.
                    if (LdAmount == 0)
                    {
                        continue;
                    }

                    // Get all the opening balances.
                    try
                    {
                        loOpeningBalance = PayrollApi.Employee.OpeningBalances.Get(miBusinessNumber, LiKeyPayEmployeeId);
                    }
                    catch (ApiClientHttpException e)
                    {
                        LiFailed++;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, LsCategory, "", LiExternalId,
                            @"Failed to Load Opening Balances " + e.Message);
                    }
                    catch (Exception e)
                    {
                        LiFailed++;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, LsCategory, "", LiExternalId,
                            @"Failed to Load Opening Balances " + e.Message);
                    }

                    // A failed load has already been counted, so this only moves on to the next
                    // employee, without a progress entry.
                    if (loOpeningBalance == null)
                    { 
                        continue; 
                    }

                    // Find the required earning type
                    int index;
                    bool found = false;
                    // Only the first earnings line with the category id is changed, and its amount
                    // is replaced, not added to. If no line has the category, no update is sent.
                    for(index = 0; index < loOpeningBalance.EarningsLines.Count; index++)
                    {
                        if (loOpeningBalance.EarningsLines[index].PayCategoryId == LiCategoryId)
                        {
                            loOpeningBalance.EarningsLines[index].Amount = LdAmount;
                            found = true;
                            break;
                        }
                    }
                    
                    //Update the Opening balances
                    if (found)
                    {
                        // Clear the Gross Earnings before updating.
                        loOpeningBalance.GrossEarnings = null;

                        try
                        {
                            PayrollApi.Employee.OpeningBalances.Update(miBusinessNumber, LiKeyPayEmployeeId, loOpeningBalance);
                            LiSuccess++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, LsCategory, "", LiExternalId,
                                @"Bonus and Commissions (Special) Amount Updated");
                        }
                        catch (ApiClientHttpException e)
                        {
                            LiFailed++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, LsCategory, "", LiExternalId,
                                @"Not Migrated " + e.Message);
                        }
                        catch (Exception e)
                        {
                            LiFailed++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, LsCategory, "", LiExternalId,
                                @"Not Migrated " + e.Message);
                        }
                    }

                    // Logged for each employee that got past loading its opening balances, whether
                    // or not a line matched or the update worked.
                    MigrationLog.ProgressInfo("Employee", "Bonus and Commissions", LiExternalId.ToString(), string.Empty);
                }                
            }

            // Example: five employees, where one lacks an ExternalId, one sums to zero and three
            // update, give a total of 4, with 3 migrated and 1 failed.
            var LsSummaryMessage = string.Format(@"Total Opening Balances Bonus and Commissions = {0}. Successfully migrated = {1}. Failed to migrate = {2}",
                  LiSuccess + LiFailed, LiSuccess, LiFailed);

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, LsCategory, "Finished",
                LsSummaryMessage);
        }
    }
}
