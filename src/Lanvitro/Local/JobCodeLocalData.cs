using Lanvitro.Common;
using BeltaRa.JobData;
using Lanvitro.Transfer.Models;
using LanvitroPayrollApiClient.Enums;
using System;
using System.Collections.Generic;
using System.Data;

namespace Lanvitro.Local
{
    /// <summary>
    /// JobCodeLocalData class provides all access methods to local data Database for JobCode
    /// </summary>
    public class JobCodeLocalData : LocalBase
    {
        /// <summary>
        /// Database type
        /// </summary>
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Job;

        /// <summary>
        /// Constructor for Local Base
        /// </summary>
        /// <param name="psUserId">User Id</param>
        /// <param name="piCompanyNumber">Company Number</param>
        public JobCodeLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Job, psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Load JobCode table from local data base.
        /// </summary>
        /// <returns>List of Jobs</returns>
        private IList<Jobs> LoadJobList()
        {
            //Preparing list of Jobs ...
            IList<Jobs> oList = new List<Jobs>();

            //SQL Statement
            string csSQLStatement = "SELECT [Job_No], [SiteStreet], [SiteSuburb], [SiteState], [JobPostCode] FROM [Jobs] ORDER BY [Job_No]";

            //Fetch all rows from local data base into Data set ...
            DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csSQLStatement, true);
            // This reads the job database, not the payroll one; an invalid data set yields an
            // empty list.
            if (oDataHandler.IsValidDataSet())
            {
                // The query lists its columns by name, so only these five fields are filled.
                Jobs oJobCode = null;

                // Rows are ordered by job number.
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    //Preparing Instance ...
                    oJobCode = new Jobs();

                    //Read, Validate and Set Values ...
                    oJobCode.Job_No = DataMethods.GetString(oDataRow, "Job_No");
                    // Null parts are interpolated as empty text and tidied up below.
                    oJobCode.SiteStreet = DataMethods.GetString(oDataRow, "SiteStreet");
                    oJobCode.SiteSuburb = DataMethods.GetString(oDataRow, "SiteSuburb");
                    oJobCode.SiteState = DataMethods.GetString(oDataRow, "SiteState");
                    oJobCode.JobPostCode = DataMethods.GetString(oDataRow, "JobPostCode");

                    // One entry per job row.
                    oList.Add(oJobCode);
                }

            }
            // Closed on both paths; an exception in the loop skips it.
            oDataHandler.CloseDataHandler();

            // An empty list, never null.
            return oList;
        }

        /// <summary>
        /// Load LoadJobCodeList list from local data base.
        /// </summary>
        /// <returns>List of LoadJobCodeList</returns>
        public IList<JobCodeModel> LoadJobCodeList()
        {
            //Preparing list of Model's
            IList<JobCodeModel> oList = new List<JobCodeModel>();

            //Fetch all rows from local data base into Data set ...
            IList<Jobs> oJobCodeList = LoadJobList();

            // The loader never returns null, so this only skips an empty table.
            if (oJobCodeList != null && oJobCodeList.Count > 0)
            {
                JobCodeModel oJobCodeModel = null;
                string csDesc = null;
                // Set for every job, so a job with a blank state gets empty text, not the state of
                // the job before it.
                string csState = string.Empty;

                foreach (Jobs oJobCode in oJobCodeList)
                {
                    // For example, "1 Main St", null, "NSW", "2000" gives "1 Main St  NSW 2000"
                    // before the tidy-up.
                    csDesc = $"{oJobCode.SiteStreet} {oJobCode.SiteSuburb} {oJobCode.SiteState} {oJobCode.JobPostCode}";
                    // Trimming removes the spaces left by missing leading or trailing parts.
                    csDesc = csDesc.Trim();
                    //Remove doublicated space
                    while (csDesc.Contains("  ")) { csDesc = csDesc.Replace("  ", " "); }
                    // Only this job's own state is used.
                    csState = string.IsNullOrWhiteSpace(oJobCode.SiteState) ? string.Empty : oJobCode.SiteState;

                    oJobCodeModel = new JobCodeModel();
                    oJobCodeModel.ApiId = null;
                    // The job number is the local id, and ApiId stays null for the service to
                    // assign.
                    oJobCodeModel.LanvitroId = oJobCode.Job_No;
                    oJobCodeModel.Description = csDesc;
                    oJobCodeModel.State = csState;

                    // Order follows the job number sort from the query.
                    oList.Add(oJobCodeModel);
                }
            }

            // An empty list, never null.
            return oList;
        }
    }
}
