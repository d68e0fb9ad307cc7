/*
 * Reads and updates an employee's opening balances through the payroll API, and migrates deduction
 * opening-balance amounts from transfer rows into the balances record the API already holds.
 * SaveEmployeeOBDeductionsList loads that record through LoadEmployeeOpeningBalances. For each
 * nonzero row it fetches the deduction category of each existing deduction and compares external
 * id and name. On the first match it copies the amount and flags, then sends the whole record
 * back. Errors go to MigrationLog and set FailedToMigrate, which is cleared at the start of each
 * save; DeductionCombinedCode keeps growing across calls, since this class never clears it.
 */
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using System;
using System.Linq;
using System.Collections.Generic;


using LanvitroPayrollApiClient.Exceptions;
using LanvitroPayrollApiClient.DomainModels.V2;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using Lanvitro.Common;

namespace Lanvitro.Api
{
    public class EmployeeOpeningBalancesApiData : ApiBase
    {
        #region Member Variables
        /// <summary>
        /// External ids of saved deduction rows, joined as they are saved;
        /// LoadEmployeeOpeningBalances also passes it as the identifier when logging a load
        /// failure.
        /// </summary>
        protected string msDeductionCombinedCode;
        /// <summary>
        /// Cleared at the start of SaveEmployeeOBDeductionsList and set on any failure, so it stays
        /// true even when later rows in the same call succeed.
        /// </summary>
        protected bool mbFailedToMigrate;
        #endregion

        #region Constructors
        public EmployeeOpeningBalancesApiData(string psApiKey) : base(psApiKey)
        {
        }

        public EmployeeOpeningBalancesApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
        }
        #endregion 

        #region Properties
        public string DeductionCombinedCode
        {
            get { return msDeductionCombinedCode; }
            set { msDeductionCombinedCode = value; }
        }

        public bool FailedToMigrate
        {
            get { return mbFailedToMigrate; }
            set { mbFailedToMigrate = value; }
        }
        #endregion

        #region Query Methods 

        /// <summary>
        /// Returns the API's record, or null after logging when any exception is thrown; callers
        /// must treat null as a failed load. The employee id and error text are joined with no
        /// separator in the log message.
        /// </summary>
        public OpeningBalancesModel LoadEmployeeOpeningBalances(int piBusinessId, int piEmployeeID)
        {
            // This instance is never returned: it is replaced by the API result or dropped when
            // null is returned.
            OpeningBalancesModel model = new OpeningBalancesModel();
            try
            {
                model = this.PayrollApi.Employee.OpeningBalances.Get(piBusinessId, piEmployeeID);
                return model;
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, " Load Employee's Opening Balances ", this.msDeductionCombinedCode, piEmployeeID.ToString() + ex.ResponseContent);
            }
            catch (Exception ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, " Load Employee's Opening Balances ", this.msDeductionCombinedCode, piEmployeeID.ToString() + ex.Message);
            }
            return null;
        }
        #endregion

        #region External Services

        #region EmployeeOpeningBalances
        /// <summary>
        /// Update /business/{businessId}/employee/{employeeId}/openingbalances
        /// </summary>
        public void SaveEmployeeOpeningBalances(int piBusinessId, int piEmployeeID, OpeningBalancesModel model)
        {
            // No exception handling here, so API errors reach the caller, unlike the load and
            // deduction methods.
            this.PayrollApi.Employee.OpeningBalances.Update(piBusinessId, piEmployeeID, model);
        }

        #endregion

        #endregion

        #region Deduction Opening Balances
        public EmployeeModel LoadEmployeeFromLanvitroEmpCounter(int piBusinessId, string psEmployeeExternalId)
        {
            // Any API exception reaches the caller unlogged.
            return this.PayrollApi.Employee.GetByExternalId(piBusinessId, psEmployeeExternalId);
          }

        /// <summary>
        /// The counter is used only to identify the employee in log messages. A null or empty list
        /// does nothing beyond clearing the failure flag.
        /// </summary>
        public void SaveEmployeeOBDeductionsList(int piBusinessId, int piEmployeeID, int piEmpLanvitroCounter, IList<Lanvitro.Transfer.Models.EmployeeOBDeductionsModel> pEmpOBDedList)
        {
            this.mbFailedToMigrate = false;

            if (pEmpOBDedList != null && pEmpOBDedList.Count > 0)
            {
                OpeningBalancesModel existingOBmodel = LoadEmployeeOpeningBalances(piBusinessId, piEmployeeID);

                // The load method has already logged the cause, so only the flag is set here.
                if (existingOBmodel == null)
                {
                    this.mbFailedToMigrate = true;
                    return; //Failed to load employee ob properly
                }

                // If the record has no deductions, no row can match. Nothing is saved or logged,
                // and the flag stays false.
                if (existingOBmodel != null && existingOBmodel.Deductions != null && existingOBmodel.Deductions.Count() > 0)
                {
                    foreach (var empOBdedrow in pEmpOBDedList)
                    {
                        // Set only by this row's match, so a row that matches nothing is not saved
                        // or added to the combined code.
                        bool bSavemigratedAmtsToapi = false;
                        // Rows with no amount, or an amount of zero, are skipped without a log
                        // entry.
                        if (empOBdedrow.Amount.HasValue)
                        {
                            if (empOBdedrow.Amount != 0)
                            {
                                string lsCurrentExternalId = empOBdedrow.ExternalId;

                                {
                                    if (!string.IsNullOrWhiteSpace(lsCurrentExternalId))
                                    {
                                        // Runs one category lookup per existing deduction until a
                                        // match is found. With 3 rows and 5 deductions, up to 15
                                        // API calls are made.
                                        foreach (var obDedmodelrow in existingOBmodel.Deductions)
                                        {
                                            // A failure for one deduction is logged and the loop
                                            // moves on to the next deduction, so one row can add
                                            // several log entries.
                                            try
                                            {
                                                // Deductions with no positive category id are
                                                // skipped, because they have nothing to look up.
                                                if (obDedmodelrow.DeductionCategoryId > 0)
                                                {
                                                    DeductionCategoryModel DedCatModel = this.PayrollApi.DeductionCategory.Get(piBusinessId, (int)obDedmodelrow.DeductionCategoryId);
                                                    if (DedCatModel != null)
                                                    {
                                                        bool bMigrate = false;

                                                        // When both ids contain "Manual", only the parts
                                                        // returned by ExternalIdHelper.Code and Parm1 must
                                                        // agree, so the rest of the id may differ. Otherwise
                                                        // the whole external id must match exactly. The name
                                                        // must match in both cases. A null category
                                                        // ExternalId throws here, and the catch below logs
                                                        // it.
                                                        if (lsCurrentExternalId.Contains("Manual") && DedCatModel.ExternalId.Contains("Manual"))
                                                        {
                                                            if (ExternalIdHelper.Code(lsCurrentExternalId) == ExternalIdHelper.Code(DedCatModel.ExternalId) &&
                                                                ExternalIdHelper.Parm1(lsCurrentExternalId) == ExternalIdHelper.Parm1(DedCatModel.ExternalId) &&
                                                                DedCatModel.Name == empOBdedrow.Name)
                                                            {
                                                                bMigrate = true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (DedCatModel.ExternalId == lsCurrentExternalId && DedCatModel.Name == empOBdedrow.Name)
                                                            {
                                                                bMigrate = true;
                                                            }
                                                        }

                                                        if (bMigrate)
                                                        {
                                                            // Amount was already checked to be nonzero, so the
                                                            // row's value is copied.
                                                            obDedmodelrow.Amount = empOBdedrow.Amount.HasValue ? (double)empOBdedrow.Amount : 0;
                                                            obDedmodelrow.IsRESC = empOBdedrow.IsRESC;
                                                            obDedmodelrow.IsMemberVoluntary = empOBdedrow.IsMemberVoluntary;

                                                            bSavemigratedAmtsToapi = true;
                                                            // Stops at the first matching deduction, so a second
                                                            // deduction with the same category data keeps its
                                                            // old values.
                                                            break; //go out the loop
                                                        }
                                                    }
                                                }
                                            }
                                            catch (ApiClientHttpException ex)
                                            {
                                                this.mbFailedToMigrate = true;
                                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Opening Balances - Deductions", empOBdedrow.ExternalId, piEmpLanvitroCounter, ex.ResponseContent);
                                            }
                                            catch (Exception ex)
                                            {
                                                this.mbFailedToMigrate = true;
                                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Opening Balances - Deductions", empOBdedrow.ExternalId, piEmpLanvitroCounter, ex.Message);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached only for a nonzero amount with a blank external
                                        // id.
                                        this.mbFailedToMigrate = true;
                                        // The external id is blank here, so DedCode identifies the
                                        // row in the log.
                                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Opening Balances - Deductions", empOBdedrow.DedCode, " Deductions Balance not migrated. External ID is invalid or missing. Match in Lanvitro Payroll source database cannot be found.");
                                        // Skips the save step, because nothing was matched for
                                        // this row.
                                        continue;
                                    }
                                }
                            }
                        }
                        if (bSavemigratedAmtsToapi)
                        {
                            try
                            {
                                // Sends the whole record, including values applied by earlier rows
                                // in this call, so each match costs one update call.
                                this.PayrollApi.Employee.OpeningBalances.Update(piBusinessId, piEmployeeID, existingOBmodel);
                                // Runs only after the update succeeds. Starting empty, saving "A"
                                // then "B" gives " A" and then " A | B": the first id gets a
                                // leading space, and later ids get " | ".
                                msDeductionCombinedCode = msDeductionCombinedCode + (string.IsNullOrWhiteSpace(msDeductionCombinedCode) ? " " : " | ") + empOBdedrow.ExternalId;
                            }
                            catch (ApiClientHttpException ex)
                            {
                                // A failed update leaves the applied values in the in-memory
                                // record, so the next successful update for a later row sends them
                                // too.
                                this.mbFailedToMigrate = true;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Opening Balances - Deductions", empOBdedrow.ExternalId, piEmpLanvitroCounter, ex.ResponseContent);
                            }
                            catch (Exception ex)
                            {
                                this.mbFailedToMigrate = true;
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Opening Balances - Deductions", empOBdedrow.ExternalId, piEmpLanvitroCounter, ex.Message);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
