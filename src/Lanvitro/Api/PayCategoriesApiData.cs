/*
 * Copies pay rate types from the local payroll database into pay categories on a remote payroll
 * API, and can also remove a business's non-system pay categories. MigrateGlobalPayCategories
 * reads every rate type through RateTypeLocalData and maps each one with GetGlobalPayCategory. It
 * sends the result through ExecutePayrollApiPayCategoryCreate, then adds two fixed categories.
 * MigrateEmployeeManualPayCategories queries the per-employee 'Manual' rate rows with SQL and
 * builds one category per row with an encoded external id. Both migrate methods reset and share
 * the two counter fields, and both need the user id and company number set by the two-argument
 * constructor. API and mapping failures are written to MigrationLog instead of being rethrown, so
 * a run always continues to its finish message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Lanvitro.Common;
using Lanvitro.Local;
using BeltaRa.PayData;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Enums;
using LanvitroPayrollApiClient.Exceptions;

namespace Lanvitro.Api
{
    /// <summary>
    /// Holds the connection context, and the per-run tallies that the migrate methods report in
    /// their finish messages.
    /// </summary>
    public class PayCategoriesApiData : ApiBase
    {
        /// <summary>
        /// Set only by the two-argument constructor, and passed on to RateTypeLocalData and
        /// DataHandler to pick the source database.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Counts rows that produced no category or failed to create; reset to zero at the start of
        /// each migrate method.
        /// </summary>
        private int miNotMigratedCount;
        private int miMigratedCount;

        /// <summary>
        /// Sets only the API key, so msUserId stays null and miCompanyNumber stays 0, and neither
        /// migrate method has a source company to read from.
        /// </summary>
        public PayCategoriesApiData(string psApiKey) : base(psApiKey)
        {

        }

        public PayCategoriesApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            this.msUserId = psUserId;
            this.miCompanyNumber = piCompanyNumber;
        }

        /// <summary>
        /// Fetches all pay categories of the business and deletes each one in turn, except those
        /// flagged as system categories, logging progress per deletion.
        /// </summary>
        public void DeleteGlobalPayCategories(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Pay Category", "Started Deleting");
            IList<PayCategoryModel> liPayCategories = null;
            int iCountDeleted = 0;
            try
            {
                // If the list call fails, liPayCategories stays null, the loop below is skipped,
                // and the finish message reports zero deleted.
                liPayCategories = PayrollApi.PayCategory.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Category ", "Get List", "Cannot get list of Pay Categories. " + ex.ResponseContent);
            }

            if (liPayCategories != null && liPayCategories.Count > 0)
            {
                foreach (var objPayCategory in liPayCategories)
                {
                    try
                    {
                        // System pay categories belong to the API side and are left in place; they
                        // do not count toward the deleted total.
                        if (objPayCategory.isSystemPayCategory == true)
                            continue;
                        PayrollApi.PayCategory.Delete(piBusinessId, objPayCategory.id);
                        // Incremented only after Delete returns, so a category whose deletion
                        // throws is logged but not counted.
                        iCountDeleted++;
                        MigrationLog.ProgressInfo("Pay Category", objPayCategory.name, "", iCountDeleted.ToString());
                    }
                    catch (ApiClientHttpException axApiClientHttpEx)
                    {
                        // Each failure is caught per item, so one failed deletion does not stop
                        // the remaining categories from being processed.
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Category ", objPayCategory.externalId + " " + objPayCategory.name, "Not Deleted" + axApiClientHttpEx.ResponseContent);
                    }
                    catch (Exception axApiClientEx)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Category ", objPayCategory.externalId + " " + objPayCategory.name, "Not Deleted" + axApiClientEx.Message);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Pay Category", "Finish Deleting . Total deleted  = " + iCountDeleted.ToString());

        }

        /// <summary>
        /// Maps every local rate type to a global pay category and creates it, then creates the
        /// fixed default-rate and bonus categories that the mapping never produces.
        /// </summary>
        public void MigrateGlobalPayCategories(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Pay Rate Type to Pay Category", "Migration Started");
            miNotMigratedCount = 0;
            miMigratedCount = 0;
            RateTypeLocalData objLocalRateTypes = new RateTypeLocalData(msUserId, miCompanyNumber);
            // Iterates over a new list built from RateTypeList rather than enumerating the
            // property directly.
            List<RateType> liRateType = new List<RateType>(objLocalRateTypes.RateTypeList);
            foreach (RateType objRateType in liRateType)
            {
                PayCategoryModel objKeyPay = GetGlobalPayCategory(objRateType);


                // A null model is passed through unchanged; ExecutePayrollApiPayCategoryCreate
                // then does nothing, and the row is counted as not migrated below.
                ExecutePayrollApiPayCategoryCreate(piBusinessId, objKeyPay);
                // The counts depend only on whether a model was built; a create that fails inside
                // ExecutePayrollApiPayCategoryCreate is logged there but still counts as migrated
                // here.
                if (objKeyPay == null)
                {
                    miNotMigratedCount++;

                }
                else
                {
                    miMigratedCount++;
                }
                // Falls back to the RateCode for the progress label when no model was built, so
                // skipped rows still show up in progress output.
                MigrationLog.ProgressInfo("Global Pay Category", objKeyPay != null ? objKeyPay.name : objRateType.RateCode, "", (miNotMigratedCount + miMigratedCount).ToString());
            }

            // The two fixed categories are created after the loop and are left out of the migrated
            // and failed counts.
            ExecutePayrollApiPayCategoryCreate(piBusinessId, GetGlobalPayCategoryLanvitroDefaultRate());
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Added to Pay Category", "Lanvitro Default Rate (Safety Trap)");

            ExecutePayrollApiPayCategoryCreate(piBusinessId, GetGlobalPayCategoryBonusAndCommissions());
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Added to Pay Category", "Bonus and Commission");


            // Example: 10 rate types, of which one has no code and one is SPECIAL, give Total =
            // 10, Successfully migrated = 8, Failed to migrate = 2.
            string msg = string.Format("Total Pay Categories = {0}. Successfully migrated = {1}. Failed to migrate = {2}", (miMigratedCount + miNotMigratedCount), miMigratedCount, miNotMigratedCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Pay Rate Type to Pay Category", "Migration Finished", msg);

        }

        /// <summary>
        /// Sends one category to the API; a null model is silently skipped, and any exception is
        /// logged under the category's external id and name instead of propagating.
        /// </summary>
        private void ExecutePayrollApiPayCategoryCreate(int piBusinessId, PayCategoryModel pObjKeyPay)
        {
            if (pObjKeyPay != null)
            {
                // Built before the call so that both catch blocks can label the log entry the same
                // way.
                string strExternalIdAndName = pObjKeyPay.externalId + " " + pObjKeyPay.name;
                try
                {
                    PayrollApi.PayCategory.Create(piBusinessId, pObjKeyPay);
                }
                catch (ApiClientHttpException ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Category ", strExternalIdAndName, "Not migrated. " + ex.ResponseContent);

                }
                catch (Exception ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Category ", strExternalIdAndName, "Not migrated. " + ex.Message);

                }
            }
        }

        /// <summary>
        /// Fixed hourly category with externalId "LanvitroRate". It accrues leave and has a default
        /// super rate of 9.5.
        /// </summary>
        private PayCategoryModel GetGlobalPayCategoryLanvitroDefaultRate()
        {
            return new PayCategoryModel
            {
                externalId = "LanvitroRate",
                name = "Lanvitro Default Rate",
                RateUnit = RateUnit.Hours.ToString(),
                numberOfDecimalPlaces = 4,
                parentId = null,
                source = LanvitroPayrollApiClient.Enums.PayCategorySource.None.ToString(),
                isSystemPayCategory = false,
                superExpenseMappingCode = null,
                superLiabilityMappingCode = null,
                generalLedgerMappingCode = null,
                isPayrollTaxExempt = false,
                isTaxExempt = false,
                accruesLeave = true,
                rateLoadingPercent = 0,
                penaltyLoadingPercent = 0,
                defaultSuperRate = 9.5,
                paymentSummaryClassification = PayCategoryPaymentSummaryClassification.None.ToString()
            }
            ;
        }

        /// <summary>
        /// Fixed category with externalId "LanvitroSpecial", standing in for the SPECIAL rate code
        /// that the per-rate-type loop skips. It has no leave accrual and no super.
        /// </summary>
        private PayCategoryModel GetGlobalPayCategoryBonusAndCommissions()
        {
            return new PayCategoryModel
            {
                externalId = "LanvitroSpecial",
                name = "Bonus and Commissions (Special)",
                RateUnit = RateUnit.Fixed.ToString(),
                numberOfDecimalPlaces = 4,
                parentId = null,
                source = LanvitroPayrollApiClient.Enums.PayCategorySource.None.ToString(),
                isSystemPayCategory = false,
                superExpenseMappingCode = null,
                superLiabilityMappingCode = null,
                generalLedgerMappingCode = null,
                isPayrollTaxExempt = false,
                isTaxExempt = false,
                accruesLeave = false,
                rateLoadingPercent = 0,
                penaltyLoadingPercent = 0,
                defaultSuperRate = 0,
                paymentSummaryClassification = PayCategoryPaymentSummaryClassification.None.ToString()
            }
            ;
        }
        /// <summary>
        /// Returns null when the rate code is empty, when it is MANUAL or SPECIAL in any letter
        /// case, when the name is blank, or when mapping throws; each case is logged.
        /// </summary>
        private PayCategoryModel GetGlobalPayCategory(RateType objRateType)
        {
            if (string.IsNullOrEmpty(objRateType.RateCode))
            {
                // With no rate code to identify the row, the log uses the rate type's Counter
                // instead.
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Global Pay Rate Type", objRateType.Counter.ToString(), "Not migrated.  No Rate Code in source Database");
                return null;
            }
            // MANUAL rates are created per employee by MigrateEmployeeManualPayCategories, and
            // SPECIAL is covered by the fixed bonus category, so neither gets a global category.
            if (string.Compare(objRateType.RateCode.ToUpper(), "MANUAL") == 0 || string.Compare(objRateType.RateCode.ToUpper(), "SPECIAL") == 0)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Pay Rate Type", objRateType.RateCode, "Not migrated. " + objRateType.RateCode.ToUpper() + " not needed in Global Pay Categories");
                return null;
            }
            PayCategoryModel objKeyPay = new PayCategoryModel();
            try
            {
                if (!string.IsNullOrWhiteSpace(objRateType.RateName))
                {
                    // The raw rate code becomes the external id, so two rate types with the same
                    // code would both be sent with the same id.
                    objKeyPay.externalId = objRateType.RateCode;
                    objKeyPay.name = objRateType.RateName;
                    objKeyPay.RateUnit = objRateType.IsHourly ? RateUnit.Hours.ToString() : RateUnit.Fixed.ToString();
                    objKeyPay.numberOfDecimalPlaces = 4;
                    objKeyPay.parentId = null;
                    objKeyPay.source = LanvitroPayrollApiClient.Enums.PayCategorySource.None.ToString();
                    objKeyPay.isSystemPayCategory = false;
                    objKeyPay.superExpenseMappingCode = null;
                    objKeyPay.superLiabilityMappingCode = null;
                    objKeyPay.generalLedgerMappingCode = null;
                    objKeyPay.isPayrollTaxExempt = false;
                    // Tax exemption is the inverse of IsTaxable: a taxable rate type gives
                    // isTaxExempt = false.
                    objKeyPay.isTaxExempt = (objRateType.IsTaxable) ? false : true;
                    // Leave accrues only for hourly rates that are not allowances. For example, an
                    // hourly allowance gives false, a plain hourly rate gives true, and any fixed
                    // rate gives false.
                    objKeyPay.accruesLeave = (objRateType.IsHourly && !objRateType.Allowance);
                    objKeyPay.rateLoadingPercent = 0;
                    objKeyPay.penaltyLoadingPercent = 0;
                    // Super-bearing rate types get the same 9.5 default super rate that the fixed
                    // default-rate category uses; all others get 0.
                    objKeyPay.defaultSuperRate = objRateType.IsSuper ? 9.5 : 0;
                    // Allowances are classified as amounts counted as income tax; everything else
                    // has no payment summary classification.
                    objKeyPay.paymentSummaryClassification = objRateType.Allowance ? PayCategoryPaymentSummaryClassification.AmountsCountedAsIncomeTax.ToString() : PayCategoryPaymentSummaryClassification.None.ToString();
                }
                else
                {
                    objKeyPay = null;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Global Pay Rate Type", objRateType.RateCode, "Pay category must have a name");
                }
            }
            catch (Exception e)
            {
                objKeyPay = null;
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Global Pay Rate Type", objRateType.RateCode, "Not migrated. " + objRateType.RateCode.ToUpper() + " " + e.Message);
            }

            return objKeyPay;

        }

        /// <summary>
        /// Creates one pay category for each employee-level Manual rate row; with
        /// piEmployeeLanvitroId of zero or less it covers every employee in the selected pay
        /// groups.
        /// </summary>
        public void MigrateEmployeeManualPayCategories(int piBusinessId, int piEmployeeLanvitroId = 0)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee Manual Pay Rate Type to Pay Category", "Migration Started");
            miNotMigratedCount = 0;
            miMigratedCount = 0;
            RateTypeLocalData objLocalRateTypes = new RateTypeLocalData(msUserId, miCompanyNumber);

            string strSelectFields = " Allowance, Amount, ChargeOut, RateEmp.Counter, Employee, Hours,  IsAllocLeave, IsHourly, IsLeave, IsLeaveLoad, IsPLSL, IsSuper,  IsTaxable, RateEmp.OnHold as isOnHold, RateCode, RateName, TotalAmount ";
            // Only employees in pay groups 1, 2 or 3 with a rate code of 'Manual' are selected,
            // joined to PayEmployee through RateEmp.Employee.
            string strSQL = "SELECT " + strSelectFields + " FROM  RateEmp INNER JOIN PayEmployee ON PayEmployee.Counter = RateEmp.Employee WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3) AND RateCode = 'Manual'";
            if (piEmployeeLanvitroId > 0)
            {
                // The employee filter is an integer appended to the SQL text, so the extra
                // condition only narrows the same query.
                strSQL = strSQL + " AND  Employee = " + piEmployeeLanvitroId.ToString();
            }
            DataHandler dHandlerManual = new DataHandler(DatabaseTypeEnum.Payroll, this.msUserId, this.miCompanyNumber, strSQL, false);
            // When the data set is not valid, no rows are processed, and the finish message still
            // reports zero totals.
            if (dHandlerManual.IsValidDataSet())
            {
                foreach (DataRow dRow in dHandlerManual.DataRows)
                {
                    PayCategoryModel objKeyPay = GetManualPayCategory(dRow);
                    if (objKeyPay != null)
                    {
                        try
                        {
                            PayrollApi.PayCategory.Create(piBusinessId, objKeyPay);

                            // Counted only after Create returns, so each failure path below
                            // increments the not-migrated count instead.
                            miMigratedCount++;
                        }
                        catch (ApiClientHttpException ex)
                        {
                            miNotMigratedCount++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Manual Pay Category ", objKeyPay.externalId + " " + objKeyPay.name, "Not migrated. " + ex.ResponseContent);

                        }
                        catch (Exception ex)
                        {
                            miNotMigratedCount++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Category ", objKeyPay.externalId + " " + objKeyPay.name, "Not migrated. " + ex.Message);

                        }
                        // Progress is reported only for rows that produced a model, whether or not
                        // the create succeeded.
                        MigrationLog.ProgressInfo("Manual Pay Category", objKeyPay.name, "", (miMigratedCount + miNotMigratedCount).ToString());
                    }
                    else
                    {
                        // Rows with no name or a mapping error were already logged by
                        // GetManualPayCategory and are only counted here.
                        miNotMigratedCount++;
                    }
                }
            }
            // Closed after the loop and also on the invalid-data-set path, before the summary is
            // logged.
            dHandlerManual.CloseDataHandler();
            string msg = string.Format("Total Pay Categories = {0}. Successfully migrated = {1}. Failed to migrate = {2}", (miMigratedCount + miNotMigratedCount), miMigratedCount, miNotMigratedCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Employee Manual Pay Rate Type to Pay Category", "Migration Finished", msg);
        }

        /// <summary>
        /// Maps one RateEmp row to a category using the same flag rules as GetGlobalPayCategory,
        /// but with an external id tied to the employee and the row.
        /// </summary>
        private PayCategoryModel GetManualPayCategory(DataRow pdRow)
        {

                string rateCode = DataMethods.GetString(pdRow, "RateCode");
                string rateName = DataMethods.GetString(pdRow, "RateName");
                int iEmployeeLanvitroId = DataMethods.GetInteger(pdRow, "Employee");

                PayCategoryModel objKeyPay = new PayCategoryModel();
                try
                {
                    if (!string.IsNullOrWhiteSpace(rateName))
                    {

                        // Encoding the rate code with the employee id and the row's Counter gives
                        // each employee's Manual rate its own external id, although every row
                        // shares the code 'Manual'.
                        objKeyPay.externalId = ExternalIdHelper.EncodeId(rateCode, iEmployeeLanvitroId.ToString(),
                            DataMethods.GetInteger(pdRow, "Counter").ToString(), "");
                        objKeyPay.name = rateName;
                        objKeyPay.numberOfDecimalPlaces = 4;
                        objKeyPay.parentId = null;
                        objKeyPay.source = LanvitroPayrollApiClient.Enums.PayCategorySource.None.ToString();
                        objKeyPay.isSystemPayCategory = false;
                        objKeyPay.superExpenseMappingCode = null;
                        objKeyPay.superLiabilityMappingCode = null;
                        objKeyPay.generalLedgerMappingCode = null;
                        objKeyPay.isPayrollTaxExempt = false;
                        objKeyPay.isTaxExempt = (DataMethods.GetBoolean(pdRow, "IsTaxable")) ? false : true;
                        // Hourly rows become hour-based categories; all others use a fixed unit.
                        objKeyPay.RateUnit = DataMethods.GetBoolean(pdRow, "IsHourly")? RateUnit.Hours.ToString(): RateUnit.Fixed.ToString();
                        objKeyPay.accruesLeave = (DataMethods.GetBoolean(pdRow, "IsHourly") && !DataMethods.GetBoolean(pdRow, "Allowance"));
                        objKeyPay.rateLoadingPercent = 0;
                        objKeyPay.penaltyLoadingPercent = 0;
                        objKeyPay.defaultSuperRate = DataMethods.GetBoolean(pdRow, "IsSuper") ? 9.5 : 0;
                        objKeyPay.paymentSummaryClassification = DataMethods.GetBoolean(pdRow, "Allowance") ? PayCategoryPaymentSummaryClassification.AmountsCountedAsIncomeTax.ToString() : PayCategoryPaymentSummaryClassification.None.ToString();

                    }
                    else
                    {
                        objKeyPay = null;
                        // rateCode is overwritten with the encoded id, so the log entry identifies
                        // the exact employee row rather than just 'Manual'.
                        rateCode = ExternalIdHelper.EncodeId(rateCode, iEmployeeLanvitroId.ToString(),
                            DataMethods.GetInteger(pdRow, "Counter").ToString(), "");
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Global Pay Rate Type", rateCode, "Pay category must have a name");
                    }
                }
                catch (Exception e)
                {
                    objKeyPay = null;
                    // When the failure happens while the model is being filled, rateCode still
                    // holds the raw code, so the log shows 'Manual' rather than the encoded id.
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Global Pay Rate Type", rateCode, "Not migrated. " + rateCode + " " + e.Message);
                }

                return objKeyPay;


        }
    }
}
