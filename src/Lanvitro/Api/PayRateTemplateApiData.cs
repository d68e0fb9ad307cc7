/*
 * Creates pay rate templates on the payroll API from employee rate lines in the local payroll
 * database, and deletes them again. CreatePayRateTemplate selects employees in pay groups 1 to 3
 * and loads the business's pay category list once. It then calls CreateEmployeePayRateTemplate for
 * each employee. That method maps each rate code to a pay category by external id, picks a primary
 * category and posts the template. Failed API calls are logged to the migration log and processing
 * moves on to the next item. Every database query reads the user id and company number that only
 * the two-argument constructor stores.
 */
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lanvitro.Common;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using System.Data;
namespace Lanvitro.Api
{
    public class PayRateTemplateApiData : ApiBase
    {

        /// <summary>
        /// Set only by the user and company constructor; every DataHandler query in this class
        /// passes these, so an instance built from an API key alone leaves them null and zero.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        public PayRateTemplateApiData(string psApiKey) : base(psApiKey)
        {

        }
        public PayRateTemplateApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Deletes each template that the list call returns, one API call per template. A failure
        /// on one template is logged with its external id and name, and the loop goes on to the
        /// next.
        /// </summary>
        public void DeletePayRateTemplate(int piBusinessId, int EmployeeId = 0)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Rate Templates", "Started Deleting");
            IList<PayRateTemplateModel> llstPayRateTemplateModel = null;
            int liCount = 0;
            try
            {
                // If the list call fails the list stays null and the guard below skips the loop,
                // so only the start and finish messages surround the logged error.
                llstPayRateTemplateModel = PayrollApi.PayRateTemplates.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Templates ", "Get List", "Cannot get list of Pay Rate Templates. " + ex.ResponseContent);
            }

            if (llstPayRateTemplateModel != null && llstPayRateTemplateModel.Count > 0)
            {
                foreach (PayRateTemplateModel item in llstPayRateTemplateModel)
                {
                    try
                    {
                        // Deletes by the API id; the external id and name serve only to label a
                        // failure in the log.
                        PayrollApi.PayRateTemplates.Delete(piBusinessId, item.Id);
                        liCount++;
                    }
                    catch (ApiClientHttpException ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", item.ExternalId + " " + item.Name, "Not Deleted" + ex.ResponseContent);
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", item.ExternalId + " " + item.Name, "Not Deleted" + ex.Message);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Rate Templates", "Finished Deleting");
        }

        /// <summary>
        /// When piEmployeeLanvitroId is positive, the query narrows to that single employee. The
        /// pay category list is fetched once here and shared by every per-employee call, so each
        /// rate code lookup is an in-memory search.
        /// </summary>
        public void CreatePayRateTemplate(int piBusinessId, int piEmployeeLanvitroId = 0)
        {

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Rate Templates", "Started Creating");

            string lsSqCmd = "SELECT Counter, Name1, Name2, Name3 FROM PayEmployee WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3) ";
            int liCount = 0;
            if (piEmployeeLanvitroId > 0)
            {
                lsSqCmd = lsSqCmd + " AND  Counter = " + piEmployeeLanvitroId.ToString();
            }

            DataHandler ldataHandler = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSqCmd, false);

            if (ldataHandler.IsValidDataSet())
            {
                IList<PayCategoryModel> llstPayCategoryModel = null;
                // The total logged at the end is this number of selected employee rows, set before
                // any create call is made.
                liCount = ldataHandler.DataRowCount;
                try
                {
                    llstPayCategoryModel = PayrollApi.PayCategory.List(piBusinessId);
                }
                catch (ApiClientHttpException ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", "Not Created", "Cannot Load Global Pay Category List " + ex.ResponseContent);
                }
                catch (Exception ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", "Not Created", "Cannot Load Global Pay Category List " + ex.Message);
                }

                // When the category list cannot be loaded or is empty, no employee is processed,
                // but the handler is still closed and the finish message still logged.
                if (llstPayCategoryModel != null && llstPayCategoryModel.Count > 0)
                {
                    foreach (DataRow dataRow in ldataHandler.DataRows)
                    {
                        int liEmpCounter = DataMethods.GetInteger(dataRow, "Counter");
                        CreateEmployeePayRateTemplate(piBusinessId, liEmpCounter, llstPayCategoryModel);
                    }
                }
            }
            else
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Rate Templates", "Not Created", "No Employee Found to create Pay Rate Templates for");
            }
            // Closed on both branches, after every per-employee call has finished with the rows.
            ldataHandler.CloseDataHandler();

            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Rate Templates", "Finished Creating", "Total count of Pay Rate Templates created : " + liCount.ToString());
        }

        /// <summary>
        /// Builds one template per employee. Each rate line whose rate code maps to a fetched pay
        /// category becomes a template entry, and one entry is chosen as primary. The template is
        /// posted only when a primary id exists.
        /// </summary>
        public void CreateEmployeePayRateTemplate(int piBusinessId, int piEmployeeLanvitroId, IList<PayCategoryModel> plstPayCategoriesList)
        {
            string sPayRateTempName = string.Empty;
            PayRateTemplateModel oPayRateTempModel = null;
            string lsFieldsList = "Counter, Name1, Name2, Name3";
            string lsSqCmd = "SELECT " + lsFieldsList + " FROM PayEmployee " +
            " WHERE Counter = " + piEmployeeLanvitroId.ToString();


            DataHandler ldataHandlerResult = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSqCmd, false);
            if (ldataHandlerResult.IsValidDataSet())
            {
                DataRow PayEmployeeRow = ldataHandlerResult.FirstDataRow;

                // Example: Name1 "Ann", Name3 "Lee" and counter 42 give "Pay Rate | Ann Lee | 42";
                // if the employee row is not found the name stays empty.
                sPayRateTempName = "Pay Rate | " + DataMethods.GetString(PayEmployeeRow, "Name1") + " " + DataMethods.GetString(PayEmployeeRow, "Name3") +
                 " | " + piEmployeeLanvitroId.ToString();
            }
            ldataHandlerResult.CloseDataHandler();

            lsFieldsList = " Allowance, Amount, ChargeOut, RateEmp.Counter, Employee, Hours, IsAllocLeave, IsHourly, IsLeave, IsLeaveLoad, IsPLSL, IsSuper, " +
                "         IsTaxable, RateEmp.OnHold as isOnHold, RateCode, RateName, TotalAmount, " +
                "         Name1, Name2, Name3, StandardHours";

            lsSqCmd = " SELECT " + lsFieldsList + " FROM  RateEmp " +
             " INNER JOIN PayEmployee ON PayEmployee.Counter = RateEmp.Employee " +
           " WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3)";

            // The join keeps the pay group filter, so an employee outside groups 1 to 3 returns no
            // rate rows and falls to the default-category branch.
            lsSqCmd = lsSqCmd + " AND  Employee = " + piEmployeeLanvitroId.ToString();


            DataHandler ldataHandler = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSqCmd, false);

            if (ldataHandler.IsValidDataSet())
            {

                string sExtId = string.Empty;
                // ExternalId is the employee counter as text, which ties the template back to this
                // employee.
                oPayRateTempModel = new PayRateTemplateModel
                {
                    PayCategories = new System.Collections.Generic.List<PayRateTemplatePayCategoryModel>(),
                    Name = sPayRateTempName,
                    ExternalId = piEmployeeLanvitroId.ToString(),
                    Source = "None",
                    MaximumQuarterlySuperContributionsBase = 0,
                    SuperThresholdAmount = 0
                };

                // These locals carry the primary choice across rows. liPayCategoryId and ldAmount
                // track the cheapest line that is hourly, taxable, super and not an allowance.
                // liPayCategoryIdHourly tracks the last other hourly line. The two flags record
                // when more than one line competed in each class.
                int liPayCategoryId = 0;
                bool lbPayCategoryIdPriority = false;
                double ldAmount = 0;
                int liPayCategoryIdHourly = 0;
                bool lbPriorityHourlyForTaxNoAllow = false;
                for (int iCtr = 0; iCtr < ldataHandler.DataRows.Count; iCtr++)
                {
                    DataRow NextRateEmpRow = ldataHandler.DataRows[iCtr];

                    sExtId = GetRateCodeExternalIdInKeyPay(NextRateEmpRow);

                    //Get Pay Category Using pay category external id
                    int liKeyPayPayCategoryId = GetPayCategoryId(sExtId, plstPayCategoriesList);
                    // A rate code with no matching external id is dropped without a log entry; one
                    // whose fetch fails is dropped after the fetch logs the error.
                    if (liKeyPayPayCategoryId > 0)
                    {
                        PayCategoryModel payCategoryModel = ExecutePayrollApiPayCategoryGet(piBusinessId, liKeyPayPayCategoryId, sExtId, oPayRateTempModel.Name);

                        if (payCategoryModel != null)
                        {
                            PayRateTemplatePayCategoryModel payRateTemplatePayCategoryModel = new PayRateTemplatePayCategoryModel();
                            payRateTemplatePayCategoryModel.PayCategoryId = payCategoryModel.id;
                            // Rate and weekly hours come from the rate line; the amount is read
                            // again below as a double to rank primary candidates.
                            payRateTemplatePayCategoryModel.UserSuppliedRate = DataMethods.GetDecimal(NextRateEmpRow, "Amount");
                            payRateTemplatePayCategoryModel.StandardWeeklyHours = DataMethods.GetDecimal(NextRateEmpRow, "StandardHours");
                            payRateTemplatePayCategoryModel.SuperRate = 0;

                            // Super lines take the highest Spercent among the employee's SuperEmp
                            // rows with SuperMethod 0. A zero percentage there becomes 9.5, while
                            // no such rows at all leave the rate at 0.
                            if (DataMethods.GetBoolean(NextRateEmpRow, "IsSuper"))
                            {
                                string lsSqCmdSuper = "SELECT Counter, Spercent FROM SuperEmp " +
                                " WHERE Employee = " + piEmployeeLanvitroId.ToString() +
                                " AND SuperMethod = 0 " +
                                " ORDER BY Spercent DESC";

                                DataHandler ldataHandlerSuper = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSqCmdSuper, false);

                                if (ldataHandlerSuper.IsValidDataSet())
                                {
                                    payRateTemplatePayCategoryModel.SuperRate = DataMethods.GetDouble(ldataHandlerSuper.FirstDataRow, "Spercent");

                                    if (payRateTemplatePayCategoryModel.SuperRate == 0)
                                    {
                                        payRateTemplatePayCategoryModel.SuperRate = 9.5;
                                    }
                                }
                                ldataHandlerSuper.CloseDataHandler();
                            }

                            oPayRateTempModel.PayCategories.Add(payRateTemplatePayCategoryModel);

                            double ldRateAmount = DataMethods.GetDouble(NextRateEmpRow, "Amount");

                            if (DataMethods.GetBoolean(NextRateEmpRow, "IsHourly") && DataMethods.GetBoolean(NextRateEmpRow, "IsTaxable") &&
                                DataMethods.GetBoolean(NextRateEmpRow, "IsSuper") && !DataMethods.GetBoolean(NextRateEmpRow, "Allowance"))
                            {
                                // The first qualifying line is taken even at amount 0, and while
                                // ldAmount is still 0 a later qualifying line replaces it without
                                // setting the flag. Example: amounts 30 then 25 pick the 25 line
                                // and set lbPayCategoryIdPriority; amounts 25 then 30 keep the 25
                                // line and leave the flag false.
                                if (ldAmount == 0)
                                {
                                    ldAmount = ldRateAmount;
                                    liPayCategoryId = payCategoryModel.id;
                                }
                                else if (ldRateAmount > 0 && ldRateAmount < ldAmount)
                                {
                                    ldAmount = ldRateAmount;
                                    liPayCategoryId = payCategoryModel.id;
                                    lbPayCategoryIdPriority = true;
                                }
                            }
                            else if (DataMethods.GetBoolean(NextRateEmpRow, "IsHourly"))
                            {
                                // The flag turns true once a second such hourly line arrives, and
                                // the id of the last one seen replaces the earlier id.
                                lbPriorityHourlyForTaxNoAllow = (liPayCategoryIdHourly > 0) ? true : false;
                                liPayCategoryIdHourly = payCategoryModel.id;
                            }
                        }
                    }
                }

                // A line meeting all four tests outranks any plain hourly line, so the hourly
                // fallback and its flag are cleared before they could be used.
                if (liPayCategoryId > 0)
                {
                    liPayCategoryIdHourly = 0;
                    lbPriorityHourlyForTaxNoAllow = false;
                }
                if (liPayCategoryIdHourly > 0)
                {
                    liPayCategoryId = liPayCategoryIdHourly;
                }

                // A set flag means several lines competed, so the choice is decided again from pay
                // history. The rate code with the largest positive TotalAmount sum over the last
                // six years, excluding Special, wins if it matches a competing line.
                if (lbPayCategoryIdPriority || lbPriorityHourlyForTaxNoAllow)
                {
                    DateTime ldEndDate = DateTime.Now;
                    DateTime ldStartDate = ldEndDate.AddYears(-6);
                    bool lbDBAccess = DatabaseMethods.IsDatabaseAccess(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber);
                    // The DateEnding filter is built for the database type detected just above and
                    // spans six years back from now.
                    string lsSQLDateFilter = SqlHelper.GetSQLDates(SqlHelper.DateFilterSelectEnum.All, "DateEnding", ldStartDate.ToString(), ldEndDate.ToString(), lbDBAccess);

                    lsSqCmd = " SELECT Top 1 Employee, RateCode, RateName, SUM" +
                    "(TotalAmount)" +
                    " FROM RatePaid" +
                    " WHERE Employee = " + piEmployeeLanvitroId.ToString() +
                    " AND TotalAmount > 0 " +
                    " AND " + lsSQLDateFilter +
                    " AND RateCode <> 'Special'" +
                    " GROUP BY Employee, RateCode, RateName" +
                    " ORDER BY SUM(TotalAmount) DESC , RateCode ";

                    DataHandler ldataHandlerRatePaid = new DataHandler(DatabaseTypeEnum.Payroll, msUserId, miCompanyNumber, lsSqCmd, false);

                    if (ldataHandlerRatePaid.IsValidDataSet())
                    {
                        // Equal sums are ordered by rate code in the query. Only the top row's
                        // rate code is compared, ignoring case.
                        string sRateCode = DataMethods.GetString(ldataHandlerRatePaid.FirstDataRow, "RateCode");
                        // The rate rows are scanned again here, which is why ldataHandler is
                        // closed only after this block. Only lines in the class that raised a flag
                        // are eligible.
                        foreach (DataRow NextRateEmpRow in ldataHandler.DataRows)
                        {
                            if (((lbPayCategoryIdPriority &&
                                DataMethods.GetBoolean(NextRateEmpRow, "IsHourly") &&
                                DataMethods.GetBoolean(NextRateEmpRow, "IsTaxable") &&
                                DataMethods.GetBoolean(NextRateEmpRow, "IsSuper") &&
                                !DataMethods.GetBoolean(NextRateEmpRow, "Allowance")) || (lbPriorityHourlyForTaxNoAllow && DataMethods.GetBoolean(NextRateEmpRow, "IsHourly"))))
                            {
                                if (string.Compare(sRateCode, DataMethods.GetString(NextRateEmpRow, "RateCode"), true) == 0)
                                {
                                    sExtId = GetRateCodeExternalIdInKeyPay(NextRateEmpRow);

                                    //Get Pay Category Using pay category external id
                                    int liKeyPayPayCategoryId = GetPayCategoryId(sExtId, plstPayCategoriesList);
                                    if (liKeyPayPayCategoryId > 0)
                                    {
                                        // The id comes straight from the shared list without a
                                        // second fetch. If no competing line matches the most-paid
                                        // rate code, the earlier choice stands.
                                        liPayCategoryId = liKeyPayPayCategoryId;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    ldataHandlerRatePaid.CloseDataHandler();
                }
                ldataHandler.CloseDataHandler();

                // Set only when the primary falls back to the default category; it selects which
                // warning text is logged after creation.
                bool lbReviewWarning = false;
                if (liPayCategoryId == 0)
                {
                    // If the default external id is not in the list, or its fetch failed, this
                    // returns null; no primary is then set and no template is created.
                    PayRateTemplatePayCategoryModel payRateTemplatePayCategoryModel = GetDefaultPayCategory(piBusinessId, plstPayCategoriesList, sPayRateTempName);

                    if (payRateTemplatePayCategoryModel != null)
                    {
                        oPayRateTempModel.PayCategories.Add(payRateTemplatePayCategoryModel);
                        liPayCategoryId = payRateTemplatePayCategoryModel.PayCategoryId;
                        lbReviewWarning = true;
                    }
                }

                // Without a primary id no template is sent, and nothing beyond what the fetches
                // logged is recorded here.
                if (liPayCategoryId > 0)
                {
                    oPayRateTempModel.PrimaryPayCategoryId = liPayCategoryId;
                    ExecutePayrollApiPayRateTemplatesCreate(piBusinessId, oPayRateTempModel, piEmployeeLanvitroId, lbReviewWarning);
                }
            }
            else
            {
                // No rate rows were found, so the template holds only the default category as
                // primary and, when one is found, is posted with the review warning.
                string sExtId = string.Empty;
                oPayRateTempModel = new PayRateTemplateModel
                {
                    PayCategories = new System.Collections.Generic.List<PayRateTemplatePayCategoryModel>(),
                    Name = sPayRateTempName,
                    ExternalId = piEmployeeLanvitroId.ToString(),
                    Source = "None",
                    MaximumQuarterlySuperContributionsBase = 0,
                    SuperThresholdAmount = 0
                };

                PayRateTemplatePayCategoryModel payRateTemplatePayCategoryModel = GetDefaultPayCategory(piBusinessId, plstPayCategoriesList, sPayRateTempName);

                // Without a default category there is no primary, so no template is created.
                if (payRateTemplatePayCategoryModel != null)
                {
                    oPayRateTempModel.PayCategories.Add(payRateTemplatePayCategoryModel);
                    oPayRateTempModel.PrimaryPayCategoryId = payRateTemplatePayCategoryModel.PayCategoryId;
                    ExecutePayrollApiPayRateTemplatesCreate(piBusinessId, oPayRateTempModel, piEmployeeLanvitroId, true);
                }
                // Closed here because this branch never reaches the close in the other branch.
                ldataHandler.CloseDataHandler();
            }

        }

        /// <summary>
        /// The default category is found by the fixed external id LanvitroRate, with zero rate and
        /// hours. Null is returned if that id is not in the list or its fetch fails.
        /// </summary>
        private PayRateTemplatePayCategoryModel GetDefaultPayCategory(int piBusinessId, IList<PayCategoryModel> plstPayCategoriesList, string psPayRateTempName)
        {
            PayRateTemplatePayCategoryModel payRateTemplatePayCategoryModel = null;
            string sExtId;
            sExtId = "LanvitroRate";
            int liKeyPayPayCategoryId = GetPayCategoryId(sExtId, plstPayCategoriesList);
            if (liKeyPayPayCategoryId > 0)
            {
                PayCategoryModel payCategoryModel = ExecutePayrollApiPayCategoryGet(piBusinessId, liKeyPayPayCategoryId, sExtId, psPayRateTempName);
                if (payCategoryModel != null)
                {
                    payRateTemplatePayCategoryModel = new PayRateTemplatePayCategoryModel();
                    payRateTemplatePayCategoryModel.PayCategoryId = payCategoryModel.id;
                    payRateTemplatePayCategoryModel.UserSuppliedRate = Decimal.Zero;
                    payRateTemplatePayCategoryModel.StandardWeeklyHours = Decimal.Zero;
                }
            }

            return payRateTemplatePayCategoryModel;

        }
        /// <summary>
        /// A successful create is logged as a warning either way, so each template is flagged for a
        /// check; pbReviewWarning only chooses the text. Failures are logged as errors and not
        /// rethrown, so the caller carries on with the next employee.
        /// </summary>
        private void ExecutePayrollApiPayRateTemplatesCreate(int piBusinessId, PayRateTemplateModel pObjPayRateTemp,
        int piEmployeeLanvitroId, bool pbReviewWarning)
        {
            try
            {
                PayrollApi.PayRateTemplates.Create(piBusinessId, pObjPayRateTemp);
                if (pbReviewWarning)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Pay Rate Template ", pObjPayRateTemp.Name, piEmployeeLanvitroId, "Primary Pay Category settings  are different to commonly used. Please review.");
                }
                else
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Pay Rate Template ", pObjPayRateTemp.Name, piEmployeeLanvitroId, "Created Successfully. Please check Prime Pay Category selection.");
                }
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", pObjPayRateTemp.Name, piEmployeeLanvitroId, "Not Created " + ex.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", pObjPayRateTemp.Name, piEmployeeLanvitroId, "Not Created " + ex.Message);
            }
        }

        /// <summary>
        /// Returns null after logging when the fetch fails, and callers treat null as a reason to
        /// skip the category. psCode and psPayRateTempName are used only in the log text.
        /// </summary>
        private PayCategoryModel ExecutePayrollApiPayCategoryGet(int piBusinessId, int iPayCategoryId, string psCode, string psPayRateTempName)
        {
            PayCategoryModel payCategoryModel = null;
            try
            {
                payCategoryModel = PayrollApi.PayCategory.Get(piBusinessId, iPayCategoryId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", psPayRateTempName, "Cannot get Pay Category for [" + psCode + "] rate code " + ex.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Rate Template ", psPayRateTempName, "Cannot get Pay Category for [" + psCode + "] rate code " + ex.Message);
            }
            return payCategoryModel;
        }

        /// <summary>
        /// A MANUAL rate code, matched case-insensitively by upper-casing, gets an external id
        /// encoded from the rate code, the employee and the RateEmp counter, so each manual line
        /// has its own id. Any other rate code is its own external id.
        /// </summary>
        private string GetRateCodeExternalIdInKeyPay(DataRow pdRow)
        {
            string sExtId = string.Empty;

            if (string.Compare(DataMethods.GetString(pdRow, "RateCode").ToUpper(), "MANUAL") == 0)
            {
                sExtId = Lanvitro.Common.ExternalIdHelper.EncodeId(DataMethods.GetString(pdRow, "RateCode"),
                DataMethods.GetInteger(pdRow, "Employee").ToString(), DataMethods.GetInteger(pdRow, "Counter").ToString(), "");
            }
            else
            {
                sExtId = DataMethods.GetString(pdRow, "RateCode");
            }
            return sExtId;

        }
        /// <summary>
        /// Linear search of the shared list by exact, case-sensitive external id. The first match
        /// wins, and 0 means not found, which every caller tests with &gt; 0.
        /// </summary>
        private int GetPayCategoryId(string psCode, IList<PayCategoryModel> pList)
        {
            int lPayCategoryId = 0;
            //Get Pay Category Using pay category external id
            foreach (PayCategoryModel pObjPayCategoryModel in pList)
            {
                if (string.Compare(psCode, pObjPayCategoryModel.externalId) == 0)
                {
                    lPayCategoryId = pObjPayCategoryModel.id;
                    break;
                }
            }
            return lPayCategoryId;

        }


    }
}
