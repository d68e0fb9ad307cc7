/*
 * Loads the local job list first, then sends the jobs to the payroll API one at a time through a
 * single JobCodeApiData. Each job's result is sorted into exactly one of three counters, based on
 * the returned boolean and the bAlreadyExists flag that the save call can set through ref. When
 * the loop ends, the counters and the list total are logged under the same category as the start
 * message.
 */
using Lanvitro.Api;
using Lanvitro.Local;
using Lanvitro.Transfer.Models;
using System.Collections.Generic;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Posts every local job to the payroll service as a location, business wide.
    /// </summary>
    public class JobCodeController : ControllerBase
    {
        public JobCodeController(string psUserId, int piCompanyNumber, int piBusinessId) :
            base(psUserId, piCompanyNumber, piBusinessId, -1)
        { }

        public void PostJobCodeData()
        {
            string sCategory = "Job to Location";
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, sCategory, "Migration Started");

            int iPosted = 0;
            int iExisting = 0;
            int iFailed = 0;
            IList<JobCodeModel> lstJobs = new JobCodeLocalData(UserId, CompanyNumber).LoadJobCodeList();
            JobCodeApiData objJobCodeApiData = new JobCodeApiData(UserId, CompanyNumber);
            foreach (JobCodeModel objJob in lstJobs)
            {
                // Reset for every job, because the save call reports through this ref flag; if the
                // call left it unset, a true from the previous job would count this job's failure
                // as already existing.
                bool bAlreadyExists = false;
                if (objJobCodeApiData.SaveJobCodeToKeyPayLocation(BusinessId, objJob, ref bAlreadyExists))
                {
                    iPosted++;
                }
                else if (bAlreadyExists)
                {
                    iExisting++;
                }
                else
                {
                    iFailed++;
                }
            }

            // Because every job adds to exactly one counter, the three counts sum to the total:
            // for example, 10 jobs could give 7 created, 2 already there and 1 failed.
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, sCategory, "Migration Finished",
                string.Format("Total Jobs = {0}. Successfully created = {1}. Already there = {2}. Failed to create = {3}", lstJobs.Count, iPosted, iExisting, iFailed));
        }
    }
}
