/*
 * Thin wrappers that create and delete a pay rate template for the controller's business through
 * PayRateTemplateApiData. Each call builds a fresh API object from the inherited user and company
 * values.
 */
using Lanvitro.Api;
using Lanvitro.Common;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRateTemplateController : ControllerBase
    {
        public PayRateTemplateController(string psUserId, int piCompanyNumber, int piBusinessId)
            : base(psUserId, piCompanyNumber, piBusinessId)
        {
        }


        public void CreatePayRateTemplate()
        {
            var objApiData = new PayRateTemplateApiData(UserId, CompanyNumber);
            objApiData.CreatePayRateTemplate(BusinessId, 0);
            
        }

     
        public void DeletePayRateTemplate()
        {
            var objApiData = new PayRateTemplateApiData(UserId, CompanyNumber);
            objApiData.DeletePayRateTemplate(BusinessId, 0);
        }

    }
}
