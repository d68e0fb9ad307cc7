/*
 * Posts portable long service leave to the payroll service for employees with an LSL fund. Each
 * public method loads its local data once, then hands an action to ForEachEmployee, which picks
 * the employees, finds each one's service record by its Counter, runs the action and totals the
 * results. The actions look up categories by rate code, so the categories must already be on the
 * service. A rate without a matching category is logged and skipped when creating, and no opening
 * balance is posted for an employee whose first PLSL rate has none.
 */
using BeltaRa.PayData;
using Lanvitro.Api;
using Lanvitro.Local;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Portable long service leave as employer liabilities of the employees with a LSL fund: each
    /// of the employee's PLSL rates becomes a recurring employer liability (pay run inclusion) in
    /// the category whose external id is the rate code, and the PLSL paid so far becomes its
    /// opening balance. The employee id is the employee's id on the payroll service, whose
    /// ExternalId is the local Counter; 0 means every such employee.
    /// </summary>
    public class EmployerRecurringLiabilityController : ControllerBase
    {
        private const string csCategory = "Pay Run Inclusion - Employer Liability";

        public EmployerRecurringLiabilityController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        /// <summary>
        /// When piEmployeeId is not 0, the service employee is fetched and matched to the local
        /// employee whose Counter text equals its ExternalId. For example, service id 501 with
        /// ExternalId "12" selects Counter 12. If no employee is found, the list is empty.
        /// </summary>
        private IList<PayEmployee> LoadLSLEmployees(int piEmployeeId)
        {
            EmployeeModel objApiEmp = piEmployeeId == 0 ? null : new EmployeeDetailsApiData(UserId, CompanyNumber).LoadEmployeeFromKeyPayEmployeeID(BusinessId, piEmployeeId);
            return new PayEmployeeLocalData(UserId, CompanyNumber).LoadPayEmployeeList()
                .Where(e => e.HasLSLFund == true && (piEmployeeId == 0 || (objApiEmp != null && e.Counter.ToString() == objApiEmp.ExternalId))).ToList();
        }

        /// <summary>
        /// Runs the action for each LSL employee found on the service, logging and counting the
        /// ones that fail, and logs the totals.
        /// </summary>
        private void ForEachEmployee(string psProcess, int piEmployeeId, Func<EmployerRecurringLiabilityApiData, PayEmployee, EmployeeModel, int> pAction)
        {
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, psProcess + " Started");
            EmployerRecurringLiabilityApiData objApiData = new EmployerRecurringLiabilityApiData(UserId, CompanyNumber);
            int iDone = 0;
            int iFailed = 0;
            foreach (PayEmployee objEmp in LoadLSLEmployees(piEmployeeId))
            {
                try
                {
                    // The service lookup runs inside the try, so a lookup that fails with an HTTP
                    // error counts as a failed employee.
                    iDone += pAction(objApiData, objEmp, objApiData.GetEmployeeByExternalId(BusinessId, objEmp.Counter.ToString()));
                }
                catch (ApiClientHttpException ex)
                {
                    iFailed++;
                    MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, "", objEmp.Counter.GetValueOrDefault(), psProcess + " failed. " + ex.ResponseContent);
                }
            }
            // Successes add up whatever each action returns, such as liabilities created or
            // deleted, while failures count employees. The two totals can therefore be in
            // different units.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, psProcess + " Finished",
                string.Format("Successfully processed = {0}. Failed = {1}", iDone, iFailed));
        }

        public void PostEmployerRecurringLiability(int piEmployeeId)
        {
            // Only PLSL employee rates are kept, and each employee's rates are picked out inside
            // the action by matching Employee to the employee's Counter.
            IList<RateEmp> lstRates = new RateEmpLocalData(UserId, CompanyNumber).RateEmpList.Where(r => r.IsPLSL == true).ToList();
            ForEachEmployee("Create", piEmployeeId, (objApiData, objEmp, objApiEmp) =>
            {
                int iCreated = 0;
                // The category list is read again for each employee.
                IList<EmployerLiabilityCategoryModel> lstCategories = objApiData.GetEmployerLiabilityCategoryList(BusinessId);
                foreach (RateEmp objRate in lstRates.Where(r => r.Employee == objEmp.Counter))
                {
                    EmployerLiabilityCategoryModel objCategory = lstCategories.FirstOrDefault(c => c.ExternalId == objRate.RateCode);
                    if (objCategory == null)
                    {
                        MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, csCategory, objRate.RateCode, objEmp.Counter.GetValueOrDefault(), "No employer liability category for this rate.");
                        continue;
                    }
                    // The amount is a fixed amount starting from the current financial year's 1
                    // July. A day in March, for example, gives 1 July of the year before. The
                    // reference encodes the rate code, the employee Counter and the rate Counter,
                    // as in "R1|12|3". A null rate Counter gives empty text, which EncodeId drops,
                    // giving "R1|12".
                    EmployerRecurringLiabilityModel objLiability = new EmployerRecurringLiabilityModel
                    {
                        employeeId = objApiEmp.Id,
                        employerLiabilityCategoryId = objCategory.Id,
                        employerLiabilityCategoryName = objCategory.Name,
                        liabilityType = "Fixed",
                        amount = (double)objRate.Amount.GetValueOrDefault(),
                        fromDate = Lanvitro.Common.CurrentFinancialYear.StartDate(),
                        externalReferenceId = Lanvitro.Common.ExternalIdHelper.EncodeId(objRate.RateCode, objEmp.Counter.ToString(), objRate.Counter.ToString()),
                        isActive = true
                    };
                    // Only saves that report true are counted as created.
                    if (objApiData.SaveEmployerRecurringLiability(BusinessId, objApiEmp.Id, objLiability))
                    {
                        iCreated++;
                    }
                }
                return iCreated;
            });
        }

        public void PostEmployerRecurringLiabilityOpeningBalances(int piEmployeeId)
        {
            IList<PaidSummary> lstPaid = new PaidSummaryLocalData(UserId, CompanyNumber).PaidSummaryList;
            IList<RateEmp> lstRates = new RateEmpLocalData(UserId, CompanyNumber).RateEmpList.Where(r => r.IsPLSL == true).ToList();
            ForEachEmployee("Portable LSL Opening Balances", piEmployeeId, (objApiData, objEmp, objApiEmp) =>
            {
                // Only the employee's first PLSL rate decides the category the balance goes to.
                RateEmp objRate = lstRates.FirstOrDefault(r => r.Employee == objEmp.Counter);
                EmployerLiabilityCategoryModel objCategory = objRate == null ? null
                    : objApiData.GetEmployerLiabilityCategoryList(BusinessId).FirstOrDefault(c => c.ExternalId == objRate.RateCode);
                // The balance is the sum of PortableLSL over all of the employee's paid summary
                // rows, with nulls taken as 0. For example, 100.50 and 49.50 give 150.
                decimal dAmount = lstPaid.Where(p => p.Employee == objEmp.Counter).Sum(p => p.PortableLSL.GetValueOrDefault());
                // With no category or a zero sum, nothing is posted and the employee adds 0 to the
                // total.
                if (objCategory == null || dAmount == 0)
                {
                    return 0;
                }
                objApiData.SaveEmployerLiabilityOpeningBalance(BusinessId, objApiEmp.Id, objCategory, (double)dAmount);
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, csCategory, objCategory.Name, objEmp.Counter.GetValueOrDefault(), "Portable LSL Amount Updated");
                return 1;
            });
        }

        public void DeleteEmployerRecurringLiability(int piEmployeeId)
        {
            ForEachEmployee("Delete", piEmployeeId, (objApiData, objEmp, objApiEmp) =>
            {
                int iDeleted = 0;
                // Every recurring employer liability the service holds for the employee is
                // deleted. The first failed delete throws out of the loop, and that whole employee
                // is then counted as failed.
                foreach (EmployerRecurringLiabilityModel objLiability in objApiData.GetEmployerRecurringLiabilityList(BusinessId, objApiEmp.Id))
                {
                    objApiData.DeleteEmployerRecurringLiability(BusinessId, objApiEmp.Id, objLiability.id);
                    iDeleted++;
                }
                return iDeleted;
            });
        }
    }
}
