/*
 * Wraps the payroll service calls for one business's employer liabilities.
 * SaveEmployerRecurringLiability reads the employee's current recurring liabilities before it
 * creates one, so a liability whose external reference is already there is skipped rather than
 * added twice. SaveEmployerLiabilityOpeningBalance reads the whole opening balances record,
 * changes or adds one category line, and sends the whole record back. No exceptions are caught
 * here, so service failures reach the caller.
 */
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Lanvitro.Api
{
    /// <summary>
    /// An employee's recurring employer liabilities (pay run inclusions) and the employer
    /// liability part of the employee's opening balances on the payroll service.
    /// </summary>
    public class EmployerRecurringLiabilityApiData : ApiBase
    {
        public EmployerRecurringLiabilityApiData(string psApiKey) : base(psApiKey)
        {
        }

        public EmployerRecurringLiabilityApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
        }

        public IList<EmployerLiabilityCategoryModel> GetEmployerLiabilityCategoryList(int piBusinessId)
        {
            return PayrollApi.EmployerLiabilityCategory.List(piBusinessId);
        }

        public EmployeeModel GetEmployeeByExternalId(int piBusinessId, string psExternalId)
        {
            return PayrollApi.Employee.GetByExternalId(piBusinessId, psExternalId);
        }

        public IList<EmployerRecurringLiabilityModel> GetEmployerRecurringLiabilityList(int piBusinessId, int piEmployeeId)
        {
            return PayrollApi.EmployerRecurringLiability.List(piBusinessId, piEmployeeId);
        }

        /// <summary>
        /// Creates the liability unless the employee already has one with the same external
        /// reference; returns false for one already there.
        /// </summary>
        public bool SaveEmployerRecurringLiability(int piBusinessId, int piEmployeeId, EmployerRecurringLiabilityModel pLiability)
        {
            // The list is fetched again on every save, so saving many liabilities costs one list
            // call each. The match uses externalReferenceId alone.
            if (GetEmployerRecurringLiabilityList(piBusinessId, piEmployeeId).Any(l => l.externalReferenceId == pLiability.externalReferenceId))
            {
                return false;
            }
            // The service's result from Create is not used; callers learn only that a create was
            // sent.
            PayrollApi.EmployerRecurringLiability.Create(piBusinessId, piEmployeeId, pLiability);
            return true;
        }

        public void DeleteEmployerRecurringLiability(int piBusinessId, int piEmployeeId, int piLiabilityId)
        {
            PayrollApi.EmployerRecurringLiability.Delete(piBusinessId, piEmployeeId, piLiabilityId);
        }

        /// <summary>
        /// Sets the opening balance of one employer liability category, keeping the employee's
        /// other opening balances.
        /// </summary>
        public void SaveEmployerLiabilityOpeningBalance(int piBusinessId, int piEmployeeId, EmployerLiabilityCategoryModel pCategory, double pdAmount)
        {
            // The record is fetched and sent back whole, so balances not touched here keep the
            // values the service returned.
            OpeningBalancesModel objOpening = PayrollApi.Employee.OpeningBalances.Get(piBusinessId, piEmployeeId);
            if (objOpening.EmployerLiabilities == null)
            {
                objOpening.EmployerLiabilities = new List<OpeningBalancesEmployerLiabilityModel>();
            }
            // The line is matched by category id, and only the first matching line is changed. For
            // example, a record with no line for category 7 gets a new line with id 7.
            OpeningBalancesEmployerLiabilityModel objLine = objOpening.EmployerLiabilities.FirstOrDefault(l => l.EmployerLiabilityCategoryId == pCategory.Id);
            if (objLine == null)
            {
                objLine = new OpeningBalancesEmployerLiabilityModel { EmployerLiabilityCategoryId = pCategory.Id };
                objOpening.EmployerLiabilities.Add(objLine);
            }
            // The name is copied from the category even onto an existing line, so it follows the
            // category's current name.
            objLine.Name = pCategory.Name;
            objLine.Amount = pdAmount;
            PayrollApi.Employee.OpeningBalances.Update(piBusinessId, piEmployeeId, objOpening);
        }
    }
}
