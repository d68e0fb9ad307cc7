/*
 * Creates, deletes and syncs employer liability categories for one business, building a new
 * EmployerLiabilityCategoryApiData for each call. Create and delete report nothing back. The sync
 * checks the API status afterwards and copies an Unauthorized reply into mHttpStatusKeyPayApi,
 * which callers read through HttpStatusKeyPayApi. The employee id given to the base is fixed at
 * -1, because every call works through BusinessId only.
 */
using Lanvitro.Api;
using System.Net;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployerLiabilityCategoryController : ControllerBase
    {
        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        #region "Constructors"

        public EmployerLiabilityCategoryController(string psUserId, int piCompanyNumber, int piBusinessId) :
                   base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        #endregion Constructors

        #region "Properties"

        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi => mHttpStatusKeyPayApi;

        #endregion Properties

        #region "External Calls"
        /// <summary>
        /// Employer Liability Categories Migration Payroll to DBPay API Database
        /// </summary>
        public void CreateEmployerLiabilityCategory()
        {
            EmployerLiabilityCategoryApiData objAuditCategory = new EmployerLiabilityCategoryApiData(UserId, CompanyNumber);
            objAuditCategory.CreateEmployerLiabilityCategory(BusinessId);
        }

        public void DeleteEmployerLiabilityCategory()
        {
            EmployerLiabilityCategoryApiData objAuditCategory = new EmployerLiabilityCategoryApiData(UserId, CompanyNumber);
            objAuditCategory.DeleteEmployerLiabilityCategory(BusinessId);
        }

        #endregion

        #region "Synchronizing Reference Data with KeyPay"

        public void SyncEmployerLiabilityCategory()
        {
            EmployerLiabilityCategoryApiData objEmployerLiabilityCategory = new EmployerLiabilityCategoryApiData(msUserId, miCompanyNumber);
            objEmployerLiabilityCategory.SaveEmployerLiabilityCategoriesToDBPayListsPaySetup(BusinessId);

            // Only Unauthorized is recorded. Any other status leaves the field as it was, so once
            // it is set it stays Unauthorized for this controller's lifetime.
            if (objEmployerLiabilityCategory.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
            }
        }

        #endregion "Synchronizing Reference Data with KeyPay"
    }
}
