/*
 * Saves one employee's leave allowances for the business through EmployeeLeaveAllowancesApiData.
 * The employee is the EmployeeId given to the constructor. An Unauthorized reply from the API is
 * kept in mHttpStatusKeyPayApi, and callers read it through HttpStatusKeyPayApi.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using BeltaRa.PayData;
using System.Net;

namespace Lanvitro.Transfer.Controllers
{
    public class EmployeeLeaveAllowancesController :
    ControllerBase
    {
        /// <summary>
        /// KeyPay Http Status
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        #region "Constructors"

        public EmployeeLeaveAllowancesController(string psUserId, int piCompanyNumber, int piBusinessId, int piEmployeeId) :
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
        public void SyncEmployeeLeaveAllowances()
        {
            EmployeeLeaveAllowancesApiData obData = new EmployeeLeaveAllowancesApiData(msUserId, miCompanyNumber);
            obData.SaveEmployeeLeaveAllowancesToDBPayLists(BusinessId, EmployeeId);

            // Only Unauthorized is copied. Other statuses leave the initial OK in place, and
            // nothing resets the field once it is set.
            if (obData.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
            }
        }
        #endregion "Synchronizing Reference Data with KeyPay"
    }
}
