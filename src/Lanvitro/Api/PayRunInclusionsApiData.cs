/*
 * Passes an employee's recurring tax adjustments through to the payroll client that ApiBase
 * exposes as PayrollApi, creating them one at a time or listing them for a business and employee.
 */
using Lanvitro.DomainModels.V2.Employee;
using System.Collections.Generic;

namespace Lanvitro.Api
{
    public class PayRunInclusionsApiData : ApiBase
    {
        public PayRunInclusionsApiData(string psApiKey) : base(psApiKey) { }
        public PayRunInclusionsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber) { }
        /// <summary>
        /// Sends the model straight to CreateEmployeeTaxAdjustment and returns nothing.
        /// </summary>
        public void MigrateEmployeeTaxAdjustment(int businessId, int employeeId, EmployeeRecurringTaxAdjustmentModel model)
        {
            this.PayrollApi.PayRunInclusions.CreateEmployeeTaxAdjustment(businessId, employeeId, model);
        }

        /// <summary>
        /// Returns the payroll API's list unchanged, with no filtering here.
        /// </summary>
        public IList<EmployeeRecurringTaxAdjustmentModel> ListEmployeeTaxAdjustments(int businessId, int employeeId)
        {
            return this.PayrollApi.PayRunInclusions.ListEmployeeTaxAdjustments(businessId, employeeId);
        }
    }
}
