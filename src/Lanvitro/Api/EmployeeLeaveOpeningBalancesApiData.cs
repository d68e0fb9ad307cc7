/*
 * Writes an employee's leave opening balances to the payroll API by merging locally migrated leave
 * amounts into the balances already stored remotely. SaveEmployeeOBLeaveBalancesList fetches the
 * employee's opening balances and the business's leave categories, then calls
 * UpdateEmployeeALeaveBalance for each local item. That method maps each leave code to a category
 * id through GetALeaveCategory and the loaded list. A single Update sends the merged model when at
 * least one item matched, and failures go to the migration log and set FailedToMigrate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using Lanvitro.Transfer.Models;

namespace Lanvitro.Api
{
    public class EmployeeLeaveOpeningBalancesApiData : ApiBase
    {
        #region - Protected member variables
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Filled by SaveEmployeeOBLeaveBalancesList before any item is processed.
        /// GetALeaveCategory only reads it, so lookups made before that load find nothing.
        /// </summary>
        private IList<LeaveCategoryModel> mLoadLeaveCategoryList;
        private const string sKeyPayCategory = "Employee Opening Balances - Leave Balances";
        /// <summary>
        /// Collects each matched leave code for log messages. Nothing in this class clears it, so
        /// it keeps growing across calls until a caller resets it through LeaveCombinedCode.
        /// </summary>
        protected string msLeaveCombinedCode;
        /// <summary>
        /// Only ever set to true in this class. Callers reset it through FailedToMigrate when they
        /// need a per-employee result.
        /// </summary>
        protected bool mbFailedToMigrate;
        #endregion

        #region - Public Methods

        public EmployeeLeaveOpeningBalancesApiData(string psApiKey) : base(psApiKey)
        {
        }

        public EmployeeLeaveOpeningBalancesApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public string LeaveCombinedCode { get => msLeaveCombinedCode; set => msLeaveCombinedCode = value; }
        public bool FailedToMigrate { get => mbFailedToMigrate; set => mbFailedToMigrate = value; }
        #endregion

        #region - Protected Methods

        /// <summary>
        /// Get Employee Leave Category Id from KeyPay.
        /// </summary>
        private bool GetALeaveCategory(string sLeaveCode, ref int iKeyPayLeaveCategoryId)
        {
            // Scans the loaded categories for the first whose ExternalId equals the leave code
            // exactly, case included. On no match or an empty list it returns false and leaves the
            // ref value unchanged.
            if (mLoadLeaveCategoryList != null && mLoadLeaveCategoryList.Count > 0)
            {
                foreach (LeaveCategoryModel category in mLoadLeaveCategoryList)
                {
                    if (category.ExternalId == sLeaveCode)
                    {
                        iKeyPayLeaveCategoryId = category.Id;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the code maps to a category and a remote balance entry has the
        /// same Name as the item's LeaveCategoryName. Only the first such entry gets the category
        /// id and amount. A mapped code with no balance of that name returns false without a log
        /// entry, while an empty or unmapped code is logged.
        /// </summary>
        private bool UpdateEmployeeALeaveBalance(ref OpeningBalancesModel objOB, EmployeeOBLeaveBalancesModel objEmpLeaveItem)
        {
            // Null arguments fail without logging, but the caller still counts the item as failed.
            if (objEmpLeaveItem == null || objOB == null)
                return false;

            int iEmpNo = 0;
            // A missing employee number is logged as 0.
            if (objEmpLeaveItem.Employee.HasValue) iEmpNo = objEmpLeaveItem.Employee.Value;

            if (!string.IsNullOrWhiteSpace(objEmpLeaveItem.LeaveCode))
            {
                int iKeyPayLeaveCategoryId = 0;
                if (GetALeaveCategory(objEmpLeaveItem.LeaveCode, ref iKeyPayLeaveCategoryId))
                {
                    foreach (OpeningBalancesLeaveBalanceModel leaveCategory in objOB.LeaveBalances)
                    {
                        if (leaveCategory.Name == objEmpLeaveItem.LeaveCategoryName)
                        {
                            leaveCategory.LeaveCategoryId = iKeyPayLeaveCategoryId;
                            leaveCategory.Amount = objEmpLeaveItem.AccruedAmount;
                            leaveCategory.Name = objEmpLeaveItem.LeaveCategoryName;

                            // The first code gets a leading space and later ones get " | ", so
                            // appending "AL" then "SL" to an empty value gives " AL | SL".
                            msLeaveCombinedCode = msLeaveCombinedCode + (string.IsNullOrWhiteSpace(msLeaveCombinedCode) ? " " : " | ") + objEmpLeaveItem.LeaveCode;
                            return true;
                        }
                    }
                }
                else
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, objEmpLeaveItem.LeaveCode, iEmpNo, "No Matching Leave Category.");
                }
            }
            else
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, "", iEmpNo, "Leave Code must not be empty");
            }
            return false;
        }
        #endregion

        #region - Public Methods

        /// <summary>
        /// Employee Leave Balances (Opening Balance).
        /// </summary>
        public void SaveEmployeeOBLeaveBalancesList(int piBusinessId, int piEmployeeID, IList<EmployeeOBLeaveBalancesModel> pEmpLeaveList)
        {
            // A null or empty item list does nothing: no API calls, no log entry, and
            // FailedToMigrate is untouched.
            if (pEmpLeaveList != null && pEmpLeaveList.Count > 0)
            {
                int iEmpNo = 0;
                OpeningBalancesModel objOB = new OpeningBalancesModel();

                try
                {
                    // If Get throws, objOB keeps the model constructed above, and the check below
                    // decides whether processing continues. If Get returns null, processing ends
                    // with no log entry and no failure flag.
                    objOB = PayrollApi.Employee.OpeningBalances.Get(piBusinessId, piEmployeeID);
                }


                catch (ApiClientHttpException ex)
                {
                    mbFailedToMigrate = true;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, msLeaveCombinedCode, piEmployeeID.ToString() + ex.ResponseContent);
                }


                catch (Exception ex)
                {
                    mbFailedToMigrate = true;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, msLeaveCombinedCode, piEmployeeID.ToString() + ex.Message);
                }

                if (objOB != null && objOB.LeaveBalances != null && objOB.LeaveBalances.Count() > 0)
                {
                    bool bIsValid = false;
                    try
                    {
                        mLoadLeaveCategoryList = PayrollApi.LeaveCategory.List(piBusinessId);

                        if (mLoadLeaveCategoryList != null && mLoadLeaveCategoryList.Count > 0)
                        {
                            // Example: three items of which two match give a single Update
                            // carrying both amounts. FailedToMigrate is set for the third, and the
                            // success message uses the last matched item's employee number.
                            bIsValid = false;
                            // Employee Leave Balances (Opening Balance) loop
                            foreach (EmployeeOBLeaveBalancesModel objEmpLeaveItem in pEmpLeaveList)
                            {
                                if (UpdateEmployeeALeaveBalance(ref objOB, objEmpLeaveItem))
                                {
                                    iEmpNo = objEmpLeaveItem.Employee.HasValue ? objEmpLeaveItem.Employee.Value : 0;
                                    bIsValid = true;
                                }
                                else
                                    mbFailedToMigrate = true;
                            }
                        }
                        else
                        {
                            mbFailedToMigrate = true;
                            // iEmpNo is still 0 here, because no item has been processed yet.
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, msLeaveCombinedCode, iEmpNo, "No Leave Category.");
                        }
                        

                        // Nothing is sent unless at least one item matched, so a run where every
                        // code fails leaves the remote balances unchanged.
                        if (bIsValid)
                        {
                            PayrollApi.Employee.OpeningBalances.Update(piBusinessId, piEmployeeID, objOB);
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, sKeyPayCategory, msLeaveCombinedCode, iEmpNo, "Leave Amount Updated");
                        }
                    }

                    catch (ApiClientHttpException ex)
                    {
                        mbFailedToMigrate = true;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, msLeaveCombinedCode, iEmpNo, ex.ResponseContent);
                    }

                    catch (Exception ex)
                    {
                        mbFailedToMigrate = true;
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, sKeyPayCategory, msLeaveCombinedCode, iEmpNo, ex.Message);
                    }
                }
            }
        }

        #endregion
    }
}
