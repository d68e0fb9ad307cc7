/*
 * Builds one leave allowance template per employee in the payroll API from employee leave records,
 * and also deletes templates or looks up a template's name for a business.
 * MigrateLeaveAllowanceTemplatesList first loads the business's leave categories into
 * mLoadLeaveCategoryList. It then groups the records by employee, uses GetALeaveCategory to turn
 * each leave code into a category entry on that employee's template, and calls Create once per
 * employee. A code matches only a category whose ExternalId equals it, which is how
 * MigrateLeaveTypeList in LeaveCategoryApiData fills that field. LoadLeaveAllowanceTemplatesList
 * backs both the bulk delete and the name lookup, and API errors per item are logged to
 * MigrationLog while the loops carry on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Enums;
using LanvitroPayrollApiClient.Exceptions;
using Lanvitro.Transfer.Models;

namespace Lanvitro.Api
{
    public class LeaveAllowanceTemplateApiData : ApiBase
    {
        /// <summary>
        /// Leave categories of the business, filled at the start of
        /// MigrateLeaveAllowanceTemplatesList and searched by GetALeaveCategory; it stays null
        /// until that load succeeds, so any lookup before then finds nothing.
        /// </summary>
        IList<LeaveCategoryModel> mLoadLeaveCategoryList;

        /// <summary>
        /// Business id of the latest migration call; -1 until MigrateLeaveAllowanceTemplatesList
        /// sets it, and used there for the leave category load.
        /// </summary>
        int miBusinessId = -1;
        public LeaveAllowanceTemplateApiData(string psApiKey)
            : base(psApiKey)
        { }
        public LeaveAllowanceTemplateApiData(string psUserId, int piCompanyNumber)
            : base(psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Returns the business's templates, or null when the API answers with an HTTP error, which
        /// is logged first; any other exception reaches the caller. Both callers here treat null
        /// and an empty list alike.
        /// </summary>
        public IList<LeaveAllowanceTemplateModel> LoadLeaveAllowanceTemplatesList(int piBusinessId)
        {
            try
            {
                return PayrollApi.LeaveAllowanceTemplate.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Templates ", "Get List", "Cannot get list of Leave Allowance Templates. " + ex.ResponseContent);
            }
            return null;
        }

        /// <summary>
        /// Deletes every template of the business with one API call each; a refused delete is
        /// logged and skipped, so i ends as the number actually deleted, e.g. 5 templates with 1
        /// refused gives a total of 4. If the list cannot be loaded nothing is deleted and the
        /// total logged is 0.
        /// </summary>
        public void DeleteGlobalLeaveAllowanceTemplates(int piBusinessId)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Leave Allowance Templates", "Started Deleting");
            int i = 0;
            var leaveAllowanceTemplates = LoadLeaveAllowanceTemplatesList(piBusinessId);
            if (leaveAllowanceTemplates != null && leaveAllowanceTemplates.Count > 0)
            {
                foreach (var leaveAllowanceTemplate in leaveAllowanceTemplates)
                {
                    try
                    {
                        PayrollApi.LeaveAllowanceTemplate.Delete(piBusinessId, leaveAllowanceTemplate.Id);
                        i++;
                        // The progress value is the running count of successful deletes, not the
                        // position in the list.
                        MigrationLog.ProgressInfo("Global Leave Allowance Templates", leaveAllowanceTemplate.Name, "", i.ToString());
                    }
                    catch (ApiClientHttpException ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Templates ", leaveAllowanceTemplate.ExternalId + " " + leaveAllowanceTemplate.Name, "Not Deleted" + ex.ResponseContent);
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Template ", leaveAllowanceTemplate.ExternalId + " " + leaveAllowanceTemplate.Name, "Not Deleted" + ex.Message);
                    }
                }
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Global Leave Allowance Template", "Finish Deleting . Total deleted  = " + i.ToString());
        }

        /// <summary>
        /// Linear search of the cached category list for the first entry whose ExternalId equals
        /// the code exactly, which for C# strings means an ordinal, case-sensitive match. On a
        /// match it replaces objLeaveCategory and returns true; otherwise the ref argument is left
        /// as passed in and it returns false, which is also the result for a null or empty cache.
        /// </summary>
        bool GetALeaveCategory(string sExternalId, ref LeaveCategoryModel objLeaveCategory)
        {
            if (mLoadLeaveCategoryList != null && mLoadLeaveCategoryList.Count > 0)
            {
                foreach (LeaveCategoryModel objLeaveDB in mLoadLeaveCategoryList)
                {
                    if (objLeaveDB.ExternalId == sExternalId)
                    {
                        objLeaveCategory = objLeaveDB;
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Builds and creates one template per employee from that employee's leave records. For
        /// employee 7 with codes AL, SL and an unknown XX, the template gets two category entries,
        /// XX is logged as not found, and one Create call is made. An employee whose records all
        /// have blank or unmatched codes gets no Create call, and i counts only templates the API
        /// accepted.
        /// </summary>
        public void MigrateLeaveAllowanceTemplatesList(int piBusinessId, IList<EmployeeLeaveModel> pEmpLeaveList)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Leave Allowance Templates", "Started Creating");
            int i = 0;
            miBusinessId = piBusinessId;
            if (pEmpLeaveList != null && pEmpLeaveList.Count > 0)
            {
                LeaveCategoryModel objLeaveCategory = null;
                LeaveAllowanceTemplateModel dbLeaveAllowanceTemplateModel = null;


                // Cleared first, so a failed load leaves no list from an earlier call.
                mLoadLeaveCategoryList = null;
                try
                {
                    // If this load fails the list stays null, so every later code lookup fails and
                    // no template is created, although each record is still logged.
                    mLoadLeaveCategoryList = PayrollApi.LeaveCategory.List(miBusinessId);
                }
                catch (ApiClientHttpException ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Template", "Cannot Load Leave Categories. Employees Leave Allowance Templates Will Not Be Created.", ex.ResponseContent);
                }
                catch (Exception ex)
                {
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Template", "Cannot Load Leave Categories. Employees Leave Allowance Templates Will Not Be Created.", ex.Message);
                }


                // GroupBy keeps employees in order of first appearance and each group's records in
                // input order, so the first record of a group with a leave code is the one that
                // starts the template.
                var groupByEmployee = pEmpLeaveList.GroupBy(x => x.Employee).Select(e => new { Employee = e.Key, pEmpLeaveList = e });

                foreach (var employeeGroup in groupByEmployee)
                {
                    int iEmployeeId = employeeGroup.Employee;
                    // bIsFirst stays true until a record with a leave code starts this employee's
                    // template; it is reset for each group so the shared
                    // dbLeaveAllowanceTemplateModel is rebuilt for every employee before anything
                    // is added to it.
                    bool bIsFirst = true;
                    bool bLeaveOnHoldExists = false; // leaves that are on hold
                    foreach (EmployeeLeaveModel pEmpLeave in employeeGroup.pEmpLeaveList)
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(pEmpLeave.LeaveCode))
                            {
                                if(pEmpLeave.IsOnHold)
                                {
                                    // Set even when the code then finds no category, so the
                                    // warning after Create can appear for a template that holds
                                    // only other categories.
                                    bLeaveOnHoldExists = true;
                                }
                                
                                if (bIsFirst)
                                {
                                    // The template's identity comes from the first usable record;
                                    // ExternalId is the employee number as text, which
                                    // GetEmployeeLeaveAllowancesTemplateName later matches
                                    // against.
                                    dbLeaveAllowanceTemplateModel = new LeaveAllowanceTemplateModel();
                                    dbLeaveAllowanceTemplateModel.Name = Lanvitro.Common.ExternalIdHelper.EncodeId("Leave Allowance", pEmpLeave.EmployeeName, pEmpLeave.Employee.ToString(), "");
                                    dbLeaveAllowanceTemplateModel.ExternalId = pEmpLeave.Employee.ToString();
                                    dbLeaveAllowanceTemplateModel.Source = "None";
                                    dbLeaveAllowanceTemplateModel.LeaveCategories = new List<LeaveAllowanceCategoryModel>();
                                    bIsFirst = false;
                                }

                                // Reset before each lookup; only a match replaces it with an entry
                                // from the cached list.
                                objLeaveCategory = new LeaveCategoryModel();
                                if (GetALeaveCategory(pEmpLeave.LeaveCode, ref objLeaveCategory))
                                {
                                    // Each entry points at the matched category and copies its
                                    // Units and UnitType, while the accrual rule fields are fixed
                                    // to no accrual, no cap and end-of-period carry-over with zero
                                    // amounts.
                                    LeaveAllowanceCategoryModel objLeaveAllowanceCategory = new LeaveAllowanceCategoryModel();
                                    objLeaveAllowanceCategory.LeaveCategoryId = objLeaveCategory.Id;
                                    objLeaveAllowanceCategory.CanApplyForLeave = true;
                                    objLeaveAllowanceCategory.LeaveAccrualRuleId = 0;
                                    objLeaveAllowanceCategory.LeaveAccrualRuleAccrualType = LeaveAccrualTypeEnum.DoesNotAccrue.ToString();
                                    objLeaveAllowanceCategory.LeaveAccrualRuleCapType = LeaveAccrualCapType.None.ToString();
                                    objLeaveAllowanceCategory.LeaveAccrualRuleUnitCap = 0;
                                    objLeaveAllowanceCategory.leaveAccrualRuleCarryOverBehaviour = LeaveAccrualCarryOverBehaviour.EndOfLeavePeriod.ToString();
                                    objLeaveAllowanceCategory.LeaveAccrualRuleCarryOverAmount = 0;
                                    objLeaveAllowanceCategory.UnitType = objLeaveCategory.UnitType;
                                    objLeaveAllowanceCategory.Units = objLeaveCategory.Units;
                                    objLeaveAllowanceCategory.LeaveAccrualRuleAccrueInAdvance = false;
                                    // The loading percent is copied only when CalcLoading is set
                                    // and EmpLeaveTaxscale is 2; every other record sends null.
                                    if (pEmpLeave.CalcLoading && pEmpLeave.EmpLeaveTaxscale == 2)
                                        objLeaveAllowanceCategory.LeaveLoading = pEmpLeave.EmpLeaveLoadingPercent;
                                    else
                                        objLeaveAllowanceCategory.LeaveLoading = null;
                                    dbLeaveAllowanceTemplateModel.LeaveCategories.Add(objLeaveAllowanceCategory);
                                }
                                else
                                {
                                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Template",
                                        pEmpLeave.LeaveCode, iEmployeeId, "Cannot find a valid Leave Category");
                                }

                            }
                            else
                            {
                                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Template",
                                        "LeaveEmp", "Leave code must not be empty");
                            }
                        }
                        catch (ApiClientHttpException Aex)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                                                        "Leave Allowance Template", "LeaveEmp", Aex.ResponseContent);
                        }
                        catch (Exception ex)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                                                        "Leave Allowance Template", "LeaveEmp", ex.Message);
                        }
                    }
                    // !bIsFirst proves the model was built for this employee rather than left over
                    // from the previous group; a template with no matched categories is not sent.
                    if (!bIsFirst && dbLeaveAllowanceTemplateModel.LeaveCategories.Count > 0)
                    {
                        string snotCreated = "Not Created due to the Error : ";
                        try
                        {
                            PayrollApi.LeaveAllowanceTemplate.Create(piBusinessId, dbLeaveAllowanceTemplateModel);
                            i++;
                            string sMessage = " Created Successfully.";
                            var messageSeverity = MessageSeverityEnum.Information;
                            // Creation succeeded, but an on-hold record for this employee turns
                            // the message into a warning that the on-hold state is not carried
                            // over.
                            if (bLeaveOnHoldExists)
                            {
                                sMessage += " ('OnHold' leaves are no longer 'OnHold')";
                                messageSeverity = MessageSeverityEnum.Warning;
                            }
                            MigrationLog.AddMigrationMessage(messageSeverity, "Leave Allowance Template", dbLeaveAllowanceTemplateModel.Name, iEmployeeId, sMessage);
                        }
                        catch (ApiClientHttpException Aex)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                                                        "Leave Allowance Template", dbLeaveAllowanceTemplateModel.Name, iEmployeeId,
                                                        snotCreated + Aex.ResponseContent);
                        }
                        catch (Exception ex)
                        {
                            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error,
                                                        "Leave Allowance Template", dbLeaveAllowanceTemplateModel.Name, iEmployeeId,
                                                        snotCreated + ex.Message);
                        }
                    }
                }
            }
            // Logged on every call, even for a null or empty list, with the count of templates
            // created.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information,
                            "Leave Allowance Templates", "Finished Creating", "Total count of Leave Allowance Templates created : " + i.ToString());
        }

        /// <summary>
        /// Returns the Name of the first template whose ExternalId equals psExternalId, or an empty
        /// string when none matches or the list cannot be loaded. The list is fetched from the API
        /// on every call, so calling it once per employee costs one request each time.
        /// </summary>
        public string GetEmployeeLeaveAllowancesTemplateName(string psExternalId, int piBusinessId)
        {
            string sReturn = string.Empty;
            var allowanceTemplates = LoadLeaveAllowanceTemplatesList(piBusinessId);
            if (allowanceTemplates != null && allowanceTemplates.Count > 0)
            {
                foreach (var leaveAllowanceTemplate in allowanceTemplates)
                {
                    try
                    {
                        if (leaveAllowanceTemplate.ExternalId == psExternalId)
                        {
                            sReturn = leaveAllowanceTemplate.Name;
                            return sReturn;
                        }
                    }
                    catch (ApiClientHttpException ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Employee Leave Allowances ", psExternalId, "Leave Allowance Template Not Found " + ex.ResponseContent);
                    }
                    catch (Exception ex)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Leave Allowance Template ", leaveAllowanceTemplate.ExternalId + " " + leaveAllowanceTemplate.Name, "Not Deleted" + ex.Message);
                    }
                }
            }
            return sReturn;
        }
    }
}
