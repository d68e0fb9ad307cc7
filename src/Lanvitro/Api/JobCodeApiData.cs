using Lanvitro.Local;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Lanvitro.Api
{
    /// <summary>
    /// Posts local jobs to the payroll service as locations; the job number is the location's
    /// external id, so a job already posted is not posted again.
    /// </summary>
    public class JobCodeApiData : ApiBase
    {
        private string msUserId;
        private int miCompanyNumber;
        private IList<LocationModel> mLocationList;

        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        public JobCodeApiData(string psApiKey) : base(psApiKey)
        {
        }

        public JobCodeApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        /// <summary>
        /// The local job with this number, or null when there is none.
        /// </summary>
        public JobCodeModel GetJobLocation(string sJobNo)
        {
            if (string.IsNullOrWhiteSpace(sJobNo))
            {
                return null;
            }
            return new JobCodeLocalData(msUserId, miCompanyNumber).LoadJobCodeList().FirstOrDefault(j => j.LanvitroId == sJobNo);
        }

        /// <summary>
        /// Returns true when the location was created; false with bAlreadyExists set when the
        /// business already has it, and false otherwise when the service refused it.
        /// </summary>
        public bool SaveJobCodeToKeyPayLocation(int piBusinessId, JobCodeModel pJobCode, ref bool bAlreadyExists)
        {
            bAlreadyExists = false;
            string sMessage;
            try
            {
                if (mLocationList == null)
                {
                    mLocationList = PayrollApi.Location.List(piBusinessId);
                }
                if (mLocationList.Any(l => l.ExternalId == pJobCode.LanvitroId))
                {
                    bAlreadyExists = true;
                    return false;
                }

                LocationModel objLocation = new LocationModel();
                objLocation.Name = pJobCode.LanvitroId;
                objLocation.ExternalId = pJobCode.LanvitroId;
                objLocation.FullyQualifiedName = string.IsNullOrWhiteSpace(pJobCode.Description) ? pJobCode.LanvitroId : pJobCode.LanvitroId + " " + pJobCode.Description;
                objLocation = PayrollApi.Location.Create(piBusinessId, objLocation);
                pJobCode.ApiId = objLocation.Id;
                mLocationList.Add(objLocation);
                return true;
            }
            catch (ApiClientHttpException ex)
            {
                if (ex.StatusCode == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                }
                sMessage = ex.ResponseContent;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Job to Location", pJobCode.LanvitroId, "Not Created. " + sMessage);
            return false;
        }
    }
}
