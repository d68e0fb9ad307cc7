/*
 * Migrates an employee's recurring deductions to the payroll service, tallying each outcome in
 * objAudit and logging failures to MigrationLog. SaveEmployeeRecurringDeductionsList loads the
 * business's deduction categories and the employee's non-self-managed super funds into fields. For
 * each input item it then looks up a category by name and external id and posts a percentage
 * deduction, an amount deduction, or both. SaveEmployeeRecurringADeduction fills the fields common
 * to both kinds and, for super deductions, claims a matching fund from the cached list so that one
 * fund is not reused.
 */
using System;
using System.Collections.Generic;
using Lanvitro.Common;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using LanvitroPayrollApiClient.Enums;
using GaltaNor;

namespace Lanvitro.Api
{
    public class EmployeeRecurringDeductionApiData : ApiBase
    {
        /// <summary>
        /// Reloaded on each save call; matched funds are removed from it, so it shrinks as super
        /// deductions claim them.
        /// </summary>
        private IList<Lanvitro.DomainModels.V2.Employee.SuperFundModel> mLoadEmployeeSuperFundList;
        private IList<LanvitroPayrollApiClient.DomainModels.V2.Business.DeductionCategoryModel> mLoadDeductionCategoryList;
        /// <summary>
        /// Must be set before SaveEmployeeRecurringDeductionsList runs with a non-empty list,
        /// because it updates these counters for every item.
        /// </summary>
        public MigrationTransactionAuditTrail objAudit { get; set; }

        private int miBusinessId = -1;
        private int miEmployeeId = -1;

        public EmployeeRecurringDeductionApiData(string psApiKey) : base(psApiKey) { }

        public EmployeeRecurringDeductionApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber) { }

        /// <summary>
        /// Searches the cached categories in order for an exact match on both name and external id;
        /// the first match sets the ref id and returns true. With no list, an empty list or no
        /// match it returns false and leaves the ref value unchanged.
        /// </summary>
        private bool GetADeductionCategory(string sDedName, string sExternalId, ref int iKeyPayDeductionCategoryId)
        {
            if (mLoadDeductionCategoryList != null && mLoadDeductionCategoryList.Count > 0)
            {
                foreach (LanvitroPayrollApiClient.DomainModels.V2.Business.DeductionCategoryModel DeductionItem in mLoadDeductionCategoryList)
                {
                    if (DeductionItem.Name == sDedName && DeductionItem.ExternalId == sExternalId)
                    {
                        iKeyPayDeductionCategoryId = DeductionItem.Id;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts a fund whose name or product business name equals the deduction name, or whose
        /// member number equals the policy reference; the first such fund in list order wins. The
        /// match is removed from the cache so later deductions cannot claim it. Returning right
        /// after the removal keeps the foreach from continuing over the changed list.
        /// </summary>
        private bool GetKeyPaySuperFundId(string sDedName, string sSuperPolicyRef, ref int iKeyPaySuperFundId)
        {
            if (mLoadEmployeeSuperFundList != null && mLoadEmployeeSuperFundList.Count > 0)
            {
                foreach (Lanvitro.DomainModels.V2.Employee.SuperFundModel SuperFundItem in mLoadEmployeeSuperFundList)
                {
                    if (SuperFundItem.Name == sDedName || SuperFundItem.SuperProduct.BusinessName == sDedName ||
                        SuperFundItem.MemberNumber == sSuperPolicyRef)
                    {
                        iKeyPaySuperFundId = SuperFundItem.Id;
                        mLoadEmployeeSuperFundList.RemoveAt(mLoadEmployeeSuperFundList.IndexOf(SuperFundItem));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// fromDate is always the start of the current financial year; an on-hold deduction also
        /// gets that date as its expiry, otherwise it has none. Payment goes to the employee unless
        /// this is a super deduction and a fund is claimed, in which case it goes to that fund's
        /// account.
        /// </summary>
        private void SaveEmployeeRecurringADeduction(ref EmployeeRecurringDeductionModel objKeypayEmplDed, EmployeePayRunInclRecurringDeductionModel objEmpDedItem)
        {
            if (objEmpDedItem.IsOnHold)
                objKeypayEmplDed.expiryDate = CurrentFinancialYear.StartDate(); //First day of current financial year.
            else
                objKeypayEmplDed.expiryDate = null;
            objKeypayEmplDed.fromDate = CurrentFinancialYear.StartDate();  //First day of current financial year.
            objKeypayEmplDed.externalReferenceId = objEmpDedItem.DedCode;
            objKeypayEmplDed.paidTo = EmployeeRecurringDeductionPaidToEnum.ToEmployee.ToString();
            if (objEmpDedItem.IsSuperDeduction && mLoadEmployeeSuperFundList.Count > 0)
            {
                int iSuperFundId = 0;
                if (GetKeyPaySuperFundId(objEmpDedItem.Name, objEmpDedItem.SuperPolicyRef, ref iSuperFundId))
                {
                    objKeypayEmplDed.paidTo = EmployeeRecurringDeductionPaidToEnum.ToNonSelfManagedSuperFund.ToString();
                    objKeypayEmplDed.paidToAccountId = iSuperFundId;
                }
            }
            objKeypayEmplDed.totalAmountPaid = 0;
            objKeypayEmplDed.maximumAmountPaid = null;
            objKeypayEmplDed.notes = null;
            objKeypayEmplDed.carryForwardAmount = 0;
            objKeypayEmplDed.isActive = true;
            objKeypayEmplDed.name = objEmpDedItem.Name;
            objKeypayEmplDed.preservedEarnings = "Never";
            objKeypayEmplDed.preservedEarningsAmount = 0;
            objKeypayEmplDed.preservedEarningsAmountNotReachedAction = EmployeeRecurringDeductionAmountNotReachedEnum.FreezeDeduction.ToString();
        }

        public void SaveEmployeeRecurringDeductionsList(int piBusinessId, int piEmployeeID, IList<EmployeePayRunInclRecurringDeductionModel> pEmpRecurringDedList)
        {
            // A null or empty list returns without any service call or audit change.
            if (pEmpRecurringDedList != null && pEmpRecurringDedList.Count > 0)
            {
                int iKeyPayDeductionCategoryId = 0;
                miBusinessId = piBusinessId;
                miEmployeeId = piEmployeeID;
                mLoadDeductionCategoryList = PayrollApi.DeductionCategory.List(miBusinessId);
                mLoadEmployeeSuperFundList = PayrollApi.NonSelfManagedSuperFunds.List(miBusinessId, miEmployeeId);
                foreach (EmployeePayRunInclRecurringDeductionModel EmpDedItem in pEmpRecurringDedList)
                {
                    // Each item counts once here but can add zero, one or two to the success
                    // count, so the success and failure counts need not add up to this total.
                    objAudit.TotalTransactions++;
                    try
                    {
                        if (!String.IsNullOrWhiteSpace(EmpDedItem.DedCode))
                        {
                            miBusinessId = piBusinessId;
                            miEmployeeId = piEmployeeID;
                            //Check to see if there is deduction category, matching this employee recurring deductions.
                            if (GetADeductionCategory(EmpDedItem.Name, EmpDedItem.ExternalId, ref iKeyPayDeductionCategoryId))
                            {
                                // With no positive amount, the percentage must lie in (0, 100],
                                // otherwise the item is logged and skipped. With a positive
                                // amount, an out-of-range percentage is ignored rather than
                                // reported.
                                if (EmpDedItem.Amount <= 0)
                                {
                                    if (EmpDedItem.DPercent > 100 || EmpDedItem.DPercent <= 0)
                                    {
                                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "PayRun Inclusions-Deductions",
                                              EmpDedItem.DedCode, "Either deduction percentage or amount must have a valid value.");
                                        objAudit.UnSuccessfullyMigratedCount++;
                                        continue;
                                    }
                                }
                                // The two checks are independent: Amount 50 with DPercent 10
                                // creates a 10 percent deduction and a 50 amount deduction, each
                                // counted as a success. For a super deduction the second call
                                // searches the fund list after the first call's removal.
                                if (EmpDedItem.DPercent > 0 && EmpDedItem.DPercent <= 100)
                                {
                                    //Create Employee recurring deduction on Keypay for this recurring deduction entry, using % value defined.
                                    EmployeeRecurringDeductionModel objKeypayEmplDed = new EmployeeRecurringDeductionModel();

                                    objKeypayEmplDed.employeeId = piEmployeeID;
                                    objKeypayEmplDed.deductionCategoryId = iKeyPayDeductionCategoryId;
                                    objKeypayEmplDed.amount = EmpDedItem.DPercent;
                                    objKeypayEmplDed.deductionType = EmployeeRecurringDeductionTypeEnum.Percentage.ToString();
                                    SaveEmployeeRecurringADeduction(ref objKeypayEmplDed, EmpDedItem);
                                    PayrollApi.EmployeeRecurringDeduction.Create(piBusinessId, piEmployeeID, objKeypayEmplDed);
                                    objAudit.SuccessfullyMigratedCount++;
                                }
                                if (EmpDedItem.Amount > 0)
                                {
                                    //Create Employee recurring deduction on Keypay for this recurring deduction entry, using $ amount defined.
                                    EmployeeRecurringDeductionModel objKeypayEmplDed = new EmployeeRecurringDeductionModel();
                                    objKeypayEmplDed.employeeId = piEmployeeID;
                                    objKeypayEmplDed.deductionCategoryId = iKeyPayDeductionCategoryId;
                                    objKeypayEmplDed.amount = EmpDedItem.Amount;
                                    objKeypayEmplDed.deductionType = EmployeeRecurringDeductionTypeEnum.Amount.ToString();
                                    SaveEmployeeRecurringADeduction(ref objKeypayEmplDed, EmpDedItem);
                                    PayrollApi.EmployeeRecurringDeduction.Create(piBusinessId, piEmployeeID, objKeypayEmplDed);
                                    objAudit.SuccessfullyMigratedCount++;
                                }
                            }
                            else
                            {
                                objAudit.UnSuccessfullyMigratedCount++;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "PayRun Inclusions-Deductions", "DeductionEmp/SuperEmp",
                                    "Cannot find a valid Deduction Category");
                            }
                        }
                        else
                        {
                            // A blank DedCode is reported with the same missing-category message.
                            objAudit.UnSuccessfullyMigratedCount++;
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "PayRun Inclusions-Deductions", "DeductionEmp/SuperEmp",
                                "Cannot find a valid Deduction Category");
                        }
                    }
                    catch (ApiClientHttpException ex)
                    {
                        // Failures are caught per item so the loop goes on; if the percentage
                        // create succeeded before the amount create failed, the item counts once
                        // as a success and once as a failure.
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "PayRun Inclusions-Deductions", "DeductionEmp/SuperEmp", ex.ResponseContent);
                        objAudit.UnSuccessfullyMigratedCount++;
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "PayRun Inclusions-Deductions", "DeductionEmp/SuperEmp", ex.Message);
                        objAudit.UnSuccessfullyMigratedCount++;
                    }
                }
            }
        }
    }
}
