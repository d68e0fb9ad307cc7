/*
 * Syncs pay rates and pay categories through EmployeePayRatesApiData for the business and the
 * employee given to the constructor, passing the caller's EmployeeRefreshType straight through. An
 * Unauthorized reply is kept in mHttpStatusKeyPayApi and exposed through HttpStatusKeyPayApi.
 */
using Lanvitro.Api;
using System.Net;
using GaltaNor.Enums;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeePayRatesController : 
    ControllerBase
    //
    // This is Employee Rate and Category
    //
    {
        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;
        #region "Constructors"

        public EmployeePayRatesController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId) :
                    base(psUserId, piCompanyNumber, piBusinessId, piEmployeeId)
        { }

        #endregion Constructors

        #region "Properties"
        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi => mHttpStatusKeyPayApi;
        #endregion Properties

        #region "Synchronizing Reference Data with KeyPay"
        public void SyncEmployeePayRatesAndCategories(EmployeeRefreshType enmEmpRefreshType)
        {
            EmployeePayRatesApiData obData = new EmployeePayRatesApiData(msUserId, miCompanyNumber);
            obData.SaveEmployeePayRatesAndCategories(BusinessId, EmployeeId, enmEmpRefreshType);

            // Only Unauthorized is recorded. Other statuses leave the field unchanged, and nothing
            // resets it once it is set.
            if (obData.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
            }
        }
        #endregion "Synchronizing Reference Data with KeyPay"
    }
}
