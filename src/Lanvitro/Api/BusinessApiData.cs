/*
 * Looks up a business name through the payroll API and records whether a call was rejected as
 * unauthorized.
 */
using LanvitroPayrollApiClient.Exceptions;
using System.Net;


namespace Lanvitro.Api
{
    public class BusinessApiData : ApiBase
    {
        /// <summary>
        /// Starts at OK and is only ever set to Unauthorized, never back, so a single 401 stays
        /// reported for the life of the object.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        public BusinessApiData(string psApiKey) : base(psApiKey)
        {

        }

        public BusinessApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {

        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        public string GetBusinessName(int piBusinessId)
        {
            try
            {
                return PayrollApi.Business.GetBusinessName(piBusinessId);
            }
            catch (ApiClientHttpException e)
            {
                // Any HTTP error gives an empty name; other exception types are not caught here.
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                }
                return string.Empty;
            }
        }
    }
}
