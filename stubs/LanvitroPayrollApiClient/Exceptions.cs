// Stand-in for the payroll service client library's exceptions: what the service refuses.
using System;
using System.Net;

namespace LanvitroPayrollApiClient.Exceptions
{
    public class ApiClientHttpException : Exception
    {
        public ApiClientHttpException(HttpStatusCode statusCode, string responseContent)
            : base(string.Format("The payroll service answered {0} ({1}).", (int)statusCode, statusCode))
        {
            StatusCode = statusCode;
            ResponseContent = responseContent;
        }

        public HttpStatusCode StatusCode { get; }
        public string ResponseContent { get; }
    }
}
