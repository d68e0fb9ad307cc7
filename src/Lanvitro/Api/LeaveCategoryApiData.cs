/*
 * Creates and deletes the payroll API's leave categories for a business. MigrateLeaveTypeList
 * turns each source leave type that has a name into a Standard category whose ExternalId is the
 * leave code, the key that LeaveAllowanceTemplateApiData uses to match employee leave records to
 * categories. Each type is sent with its own Create call, and failures are counted, logged and
 * skipped. A closing note and summary are written on every call. DeleteGlobalLeaveCategories loads
 * the business's categories and removes them one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvitro.Transfer.Models;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Enums;
using LanvitroPayrollApiClient.Exceptions;

namespace Lanvitro.Api
{

    public class LeaveCategoryApiData : ApiBase
    {

        /// <summary>
        /// Set by MigrateLeaveTypeList when the list has items; the API calls in this class take
        /// piBusinessId directly.
        /// </summary>
        int miBusinessId = -1;

        public LeaveCategoryApiData(string psApiKey)
            : base(psApiKey)
        { }

        public LeaveCategoryApiData(string psUserId, int piCompanyNumber)
            : base(psUserId, piCompanyNumber)
        { }


        /// <summary>
        /// Removes every leave category of the business. A failed list load, whether an HTTP error
        /// or any other exception, is logged and leaves the list null, so nothing is deleted and
        /// the total reported is 0. Each delete is tried on its own, so one refusal does not stop
        /// the rest, and i counts only successful deletes.
        /// </summary>
        public void DeleteGlobalLeaveCategories(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Leave Category", "Started Deleting");
            IList<LeaveCategoryModel> leaveCategories = null;
            int i = 0;
            try
            {
                leaveCategories = PayrollApi.LeaveCategory.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Category ", "Get List", "Cannot get list of Leave Categories. " + ex.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Category ", "Get List", "Cannot get list of Leave Categories. " + ex.Message);
            }
            if (leaveCategories != null && leaveCategories.Count > 0)
            {
                foreach (var leaveCategory in leaveCategories)
                {
                    try
                    {
                        PayrollApi.LeaveCategory.Delete(piBusinessId, leaveCategory.Id);
                        i++;
                        MigrationLog.ProgressInfo("Global Leave Category", leaveCategory.Name, "", i.ToString());
                    }
                    catch (ApiClientHttpException ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Category ", leaveCategory.ExternalId + " " + leaveCategory.Name, "Not Deleted" + ex.ResponseContent);
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Category ", leaveCategory.ExternalId + " " + leaveCategory.Name, "Not Deleted" + ex.Message);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Leave Category", "Finish Deleting . Total deleted  = " + i.ToString());
        }

        /// <summary>
        /// Creates one leave category per leave type and counts the outcomes. A blank name counts
        /// as a failure without an API call, and so does any exception, including a refused Create.
        /// For 10 types where 2 have no name and 1 is refused, the summary reads total 10,
        /// successful 7, failed 3. A null or empty list skips straight to the notes and a summary
        /// of zeros.
        /// </summary>
        public void MigrateLeaveTypeList(int piBusinessId, IList<LeaveTypeModel> pLeaveTypeList)
        {
            int iNoOfSuccess = 0;
            int iNoOfFailure = 0;
            string sMessage, sMessageMain;
            if (pLeaveTypeList != null && pLeaveTypeList.Count > 0)
            {
                miBusinessId = piBusinessId;
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Leave Type to Leave Category", "Migration Started");
                foreach (LeaveTypeModel pLeaveType in pLeaveTypeList)
                {
                    // Read before the try so that every log line for this type, including those in
                    // the catch blocks, can name the code.
                    string leaveCode = pLeaveType.LeaveCode;
                    try
                    {
                        LeaveCategoryModel dbLeaveCategoryModel = new LeaveCategoryModel();
                        if (!string.IsNullOrWhiteSpace(pLeaveType.LeaveName))
                        {
                            dbLeaveCategoryModel.Name = pLeaveType.LeaveName;
                            dbLeaveCategoryModel.ExternalId = pLeaveType.LeaveCode;
                            // HideFromPS drives both IsPrivate and, further down,
                            // HideAccrualsOnPayslip.
                            dbLeaveCategoryModel.IsPrivate = pLeaveType.HideFromPS;
                            dbLeaveCategoryModel.ExcludeFromTerminationPayout = false;
                            dbLeaveCategoryModel.AutomaticallyAccrues = true;
                            dbLeaveCategoryModel.DeductFromPrimaryPayCategory = false;
                            dbLeaveCategoryModel.IsBalanceUntracked = false;
                            // Zero accrual hours marks the category as untracked: it deducts from
                            // the primary pay category and is excluded from termination payout.
                            // Any non-zero value keeps all three flags false.
                            if (pLeaveType.AccrualHours == 0)
                            {
                                dbLeaveCategoryModel.DeductFromPrimaryPayCategory = true;
                                dbLeaveCategoryModel.IsBalanceUntracked = true;
                                dbLeaveCategoryModel.ExcludeFromTerminationPayout = true;
                            }
                            if(pLeaveType.HideFromPS)
                            {
                                dbLeaveCategoryModel.HideAccrualsOnPayslip = true;
                            }
                            else
                            {
                                dbLeaveCategoryModel.HideAccrualsOnPayslip = false;
                            }
                            dbLeaveCategoryModel.LeaveCategoryType = LeaveCategoryType.Standard;
                            // Units takes AccrualHours unchanged and UnitType takes the text of
                            // AccrualPerUnitType; the AccrualPer switch below only writes log
                            // messages and does not alter these values.
                            dbLeaveCategoryModel.Units=pLeaveType.AccrualHours;
                            dbLeaveCategoryModel.UnitType = pLeaveType.AccrualPerUnitType.ToString();
                            dbLeaveCategoryModel.UseDeductFromPayCategoryRate = false;
                            dbLeaveCategoryModel.LeaveLoading = 0;
                            // The rule object is assigned first; the braces that follow are a
                            // plain statement block that fills it field by field, always as a
                            // non-accruing, uncapped rule.
                            dbLeaveCategoryModel.leaveAccrualRule = new LeaveAccrualRule();
                            {
                                dbLeaveCategoryModel.leaveAccrualRule.AccrualType = LeaveAccrualTypeEnum.DoesNotAccrue.ToString();
                                dbLeaveCategoryModel.leaveAccrualRule.AccrueInAdvance = false;
                                dbLeaveCategoryModel.leaveAccrualRule.CapType = LeaveAccrualCapType.None.ToString();
                                dbLeaveCategoryModel.leaveAccrualRule.CarryOverAmount = 0;
                                dbLeaveCategoryModel.leaveAccrualRule.CarryOverBehaviour=LeaveAccrualCarryOverBehaviour.EndOfLeavePeriod.ToString();
                                dbLeaveCategoryModel.leaveAccrualRule.UnitCap = 0;
                            }
                            dbLeaveCategoryModel.Source = null;
                            PayrollApi.LeaveCategory.Create(piBusinessId, dbLeaveCategoryModel);
                            // Reached only after Create returns, so these messages appear only for
                            // categories that were created; Hour is logged as information, the
                            // other listed periods as warnings, and any unlisted value logs
                            // nothing.
                            switch (pLeaveType.AccrualPer)
                            {
                                case LeaveTypeAccrualPerEnum.Hour:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Leave Type", leaveCode, "Convert Accrual Per Hour to Per Hour");
                                    break;
                                case LeaveTypeAccrualPerEnum.Day:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave Type", leaveCode, "Convert Accrual Per Day to Accrual Hours based on " + 8 + " hours per day");
                                    break;
                                case LeaveTypeAccrualPerEnum.PayPeriod:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave Type", leaveCode, "One Leave Type (Per - Pay period) Migrated");
                                    break;
                                case LeaveTypeAccrualPerEnum.Week:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave Type", leaveCode, "Convert Accrual Per Week to Accrual Hours based on " + 8 + " hours per day and 5 days a week");
                                    break;
                                case LeaveTypeAccrualPerEnum.Fortnight:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave Type", leaveCode, "Convert Accrual Per Fortnight to Accrual Hours based on " + 8 + " hours per day and 10 days a fortnight");
                                    break;
                                case LeaveTypeAccrualPerEnum.Month:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave Type", leaveCode, "Convert Accrual Per Month to Accrual Hours based on " + 8 + " hours per day and 20 days a month");
                                    break;
                                case LeaveTypeAccrualPerEnum.Year:
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Warning, "Leave Type", leaveCode, "Convert Accrual Per Year to Accrual Hours based on " + 8 + " hours per day and 260 days a year");
                                    break;
                                default:
                                    break;
                            }
                            // Counted as a success only after Create has returned without
                            // throwing.
                            iNoOfSuccess += 1;
                        }
                        else
                        {
                            iNoOfFailure += 1;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Type",
                               leaveCode, "Leave category must have a name");
                        }
                    }
                    catch (ApiClientHttpException Aex)
                    {
                        iNoOfFailure += 1;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                                                        "Leave Type", leaveCode, Aex.ResponseContent);
                    }
                    catch (Exception ex)
                    {
                        iNoOfFailure += 1;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                                                        "Leave Type", leaveCode, ex.Message);
                    }
                    // Progress counts every type processed so far, whether it failed or not.
                    MigrationLog.ProgressInfo("Global Leave Category", leaveCode, "", (iNoOfSuccess + iNoOfFailure).ToString());
                }
            }
            // These notes are logged on every call, even when no types were given.
            sMessage = @"1) All Lanvitro Global Leave Types will migrate to Standard Leave Category Type on KeyPay side; " +
 " 2) Change from Standard to Long Service Leave Type on KeyPay Side where applicable must be done manually by user;" +
 " 3) Settings for Paid/Unpaid Leaves categories has to be checked";
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Leave Type", "", sMessage);
            // The total is the sum of the two counters, so it counts the types processed rather
            // than reading pLeaveTypeList.Count.
            sMessageMain = string.Format("Total Leave Categories = {0}. Successfully migrated = {1}. Failed to migrate = {2}",
                                        iNoOfSuccess + iNoOfFailure, iNoOfSuccess, iNoOfFailure);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Leave Type to Leave Category", "Migration Finished", sMessageMain);
        }


    }

}
