/*
 * Passes recurring tax adjustment requests for one employee straight to PayRunInclusionsApiData,
 * creating a new API object per call from the inherited user and company. The business and
 * employee ids come from the method arguments, not from the values given to the constructor.
 */
using System.Collections.Generic;
using Lanvitro.Api;
using Lanvitro.Common;
using Lanvitro.DomainModels.V2.Employee;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunInclusionsController : ControllerBase
    {

        public PayRunInclusionsController(string psUserId, int piCompanyNumber, int piBusinessId,
            int piEmployeeId = -1)
            : base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        {
            
        }
        public void PostCreateEmployeeTaxAdjustmentData(int businessId, int employeeId, EmployeeRecurringTaxAdjustmentModel model)
        {
            var objApiData = new PayRunInclusionsApiData(UserId,CompanyNumber);
            // The model is handed over as it is, with no checks at this layer.
            objApiData.MigrateEmployeeTaxAdjustment(businessId, employeeId, model);
        }

        public IList<EmployeeRecurringTaxAdjustmentModel> GetEmployeeRecurringTaxAdjustment(int businessId, int employeeId)
        {
            var objApiData = new PayRunInclusionsApiData(UserId, CompanyNumber);
            return objApiData.ListEmployeeTaxAdjustments(businessId, employeeId);
        }
    }
}
