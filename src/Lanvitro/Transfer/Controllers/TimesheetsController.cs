/*
 * Turns the timesheet-linked earnings lines of one payroll pay run into job-cost journal
 * transactions for the job database. SyncTimesheetByPayRunID drives a fixed pipeline. It fetches
 * the earnings lines and keeps those tied to a timesheet line, then passes them through
 * GenerateAndValidateTimesheetLines, GetJobs, GetCostCentres and GetAmounts, each of which narrows
 * the list or stamps location, job, cost centre, GL account and amount onto it.
 * GenerateWageRecoveryForEmployees then builds one recovery record per employee, and
 * GenerateTimesheetAndWagesRecoveryJournals turns lines and records into positive line
 * transactions and negative recovery credits. In validation mode no transactions are built and
 * problems are gathered in Level1Error and Level2Error; otherwise configuration problems go to
 * Error.
 */
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Net;

using Lanvitro.Api;
using Lanvitro.Common;
using BeltaRa.JobData;

using GaltaNor.Enums;

namespace Lanvitro.Transfer.Controllers
{
    /// <summary>
    /// Per-run state lives in fields, so an instance handles one sync at a time. Each call to
    /// SyncTimesheetByPayRunID resets the run identifiers and lists, but it does not reset the
    /// error text.
    /// </summary>
    public class TimesheetsController : ControllerBase
    {
        /// <summary>
        /// Timesheet API client shared by GenerateAndValidateTimesheetLines, GetJobs and
        /// GetCostCentres. Whichever of them runs first creates it, and later calls reuse it for
        /// the lifetime of this instance.
        /// </summary>
        private TimesheetsApiData mobjTSApi;

        /// <summary>
        /// Every step appends to these with += and a sync never clears them. msLevel1Error and
        /// msLevel2Error are only appended in validation mode, and msError only outside it.
        /// </summary>
        private string msError = string.Empty,
            msLevel1Error = string.Empty,
            msLevel2Error = string.Empty;

        /// <summary>
        /// Transactions built for the current run. It stays null until GenerateTransaction or
        /// CreateWageRecoveryEntry adds the first one, so a run that builds nothing returns null.
        /// </summary>
        private IList<Transactions> mTransList;
        /// <summary>
        /// Stamped onto Date, Date3 and DueDate of every transaction this instance builds.
        /// </summary>
        private DateTime mdtPaidDate;
        /// <summary>
        /// When true, failing lines are kept so later stages can still report on them, messages go
        /// to the level fields, and transaction creation is skipped.
        /// </summary>
        private bool mbIsValidationMode;
        /// <summary>
        /// Read from the PayOptions row. It decides whether an employee's lines are merged per
        /// timesheet line and how each line comment is worded.
        /// </summary>
        private bool mbConsolidateTimesheets;

        /// <summary>
        /// Starts as OK and is only ever changed here to Unauthorized, when the earnings lines
        /// request reports it.
        /// </summary>
        HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        /// <summary>
        /// Holds the lines that GetAmounts managed to price. GetAmounts appends to this list and
        /// returns it, and the wage recovery and journal steps then read it directly.
        /// </summary>
        private List<TimesheetLineItemModel> mTimeSheetLineItemSelectedList = new List<TimesheetLineItemModel>();

        /// <summary>
        /// Holds one record per employee whose recovery settings are complete.
        /// GenerateTimesheetAndWagesRecoveryJournals pairs these records with employee groups by
        /// position.
        /// </summary>
        private List<TimesheetPaySetupWageRecoveryDataModel> mTimesheetsEmpWageRecovList = new List<TimesheetPaySetupWageRecoveryDataModel>();

        /// <summary>
        /// Both stay -1 until a sync sets them. miPRCounter goes into every transaction's
        /// Reference, and miPayRunId goes into KeyPayPayRunID.
        /// </summary>
        int miPRCounter = -1, miPayRunId = -1;

        /// <summary>
        /// User and company are fixed per instance, and the business id selects the remote business
        /// for every API list call made here.
        /// </summary>
        public TimesheetsController(string psUserId, int piCompanyNumber, int piBusinessId) : base(psUserId, piCompanyNumber, piBusinessId, -1) { }

        /// <summary>
        /// Collects live-mode configuration problems and the text of caught exceptions. The setter
        /// is the only way to clear it between runs.
        /// </summary>
        public string Error
        {
            get
            {
                return msError;
            }
            set
            {
                msError = value;
            }
        }

        /// <summary>
        /// Collects per-timesheet data problems, such as a missing or invalid location or cost
        /// centre, and is only filled in validation mode.
        /// </summary>
        public string Level1Error
        {
            get
            {
                return msLevel1Error;
            }
            set
            {
                msLevel1Error = value;
            }
        }
        /// <summary>
        /// Collects configuration problems in validation mode: missing external IDs, GL accounts,
        /// charge-out rates and wage recovery settings. It also receives exception text when
        /// validation mode is on.
        /// </summary>
        public string Level2Error
        {
            get
            {
                return msLevel2Error;
            }
            set
            {
                msLevel2Error = value;
            }
        }

        /// <summary>
        /// Lets callers tell an authorisation failure apart from other null results, since both
        /// return null from SyncTimesheetByPayRunID.
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        /// <summary>
        /// Returns the run's transactions, or null in these cases: authorisation fails, no earnings
        /// line carries a timesheet line ID, validation mode is on, nothing was built, or an
        /// exception was caught.
        /// </summary>
        public IList<Transactions> SyncTimesheetByPayRunID(int iPRCounter, int piPayRunId, System.DateTime dtPaidDate, ref Label plblStatus, bool bIsPreValidation)
        {
            // These must be set before any private step runs, because GenerateTransaction and
            // CreateWageRecoveryEntry read them instead of taking parameters.
            miPRCounter = iPRCounter;
            miPayRunId = piPayRunId;
            mdtPaidDate = dtPaidDate;

            mbIsValidationMode = bIsPreValidation;
            // Defaults to off, so a missing or duplicated PayOptions row means no consolidation.
            mbConsolidateTimesheets = false;

            // Lines, recovery records and transactions start empty for each pay run.
            mTimeSheetLineItemSelectedList = new List<TimesheetLineItemModel>();
            mTimesheetsEmpWageRecovList = new List<TimesheetPaySetupWageRecoveryDataModel>();
            // Resetting to null keeps a run that builds nothing from returning the previous run's
            // transactions.
            mTransList = null;

            DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, "Select * From PayOptions", true);
            // Only a single PayOptions row is used. Zero rows or several rows leave consolidation
            // off.
            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRows.Count == 1)
            {
                DataRow dr = objDataHandler.FirstDataRow;
                mbConsolidateTimesheets = DataMethods.GetBoolean(dr, "ConsolidateTimesheets");
            }
            objDataHandler.CloseDataHandler();


            Dictionary<string, List<EarningsLineModel>> earningsLinesByEmployeeId = null;

            PayRunLeaveProvisionsApiData objPayRunLeaveProvisionsApi = new PayRunLeaveProvisionsApiData(msUserId, miCompanyNumber);

            try
            {
                // The earnings lines come keyed by employee ID string. The key drives the name
                // lookup below, while each line's own EmployeeId goes into the model.
                earningsLinesByEmployeeId = objPayRunLeaveProvisionsApi.GetPayRunEarningsLinesList(miBusinessId, piPayRunId);
                // The status is checked after the call instead of through an exception. On
                // Unauthorized the run stops before any line is processed.
                if (objPayRunLeaveProvisionsApi.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return null;
                }

                List<TimesheetLineItemModel> timeSheetLineItemList = new List<TimesheetLineItemModel>();
                //Get timesheets from earnings lines
                foreach (KeyValuePair<string, List<EarningsLineModel>> item in earningsLinesByEmployeeId)
                {
                    // One PaySetup query per employee. An employee without a PaySetup employee row
                    // gets an empty name, which then shows blank in comments and messages.
                    string sEmployeeFullName = GetEmployeeFullName(item.Key);
                    foreach (EarningsLineModel earningsLineItem in item.Value)
                    {
                        // Only earnings lines linked to a timesheet line are costed; all other
                        // lines are skipped.
                        if (!string.IsNullOrWhiteSpace(earningsLineItem.TimesheetLineId))
                        {
                            TimesheetLineItemModel objTimesheetLineItem = new TimesheetLineItemModel(
                                earningsLineItem.EmployeeId, earningsLineItem.PayCategoryId, earningsLineItem.Units, earningsLineItem.TimesheetLineId, sEmployeeFullName);

                            // This starting comment is later prefixed or replaced in
                            // GenerateAndValidateTimesheetLines. For example, category "Ordinary"
                            // with note "Site A" starts as "Ordinary - Site A".
                            objTimesheetLineItem.Comments = earningsLineItem.PayCategoryName + " - " + earningsLineItem.Notes;

                            timeSheetLineItemList.Add(objTimesheetLineItem);
                        }
                    }
                }

                if (timeSheetLineItemList != null && timeSheetLineItemList.Count > 0)
                {
                    // Generate and validate timesheet lines
                    List<TimesheetLineItemModel> timeSheetLinesList = GenerateAndValidateTimesheetLines(timeSheetLineItemList);

                    // Validate Jobs/Locations
                    List<TimesheetLineItemModel> jobsList = GetJobs(timeSheetLinesList);

                    // Validate Cost Centers/WorkTypes
                    List<TimesheetLineItemModel> costCentersList = GetCostCentres(jobsList);

                    // Get Charge Out Rates for Amount Calc.
                    mTimeSheetLineItemSelectedList = GetAmounts(costCentersList);

                    // Create Transactions
                    if (mTimeSheetLineItemSelectedList != null && mTimeSheetLineItemSelectedList.Count > 0)
                    {
                        // Wage recovery must run before the journals.
                        // GenerateTimesheetAndWagesRecoveryJournals stops when
                        // mTimesheetsEmpWageRecovList is empty or its employee count differs from
                        // the line employee count.
                        GenerateWageRecoveryForEmployees();
                        // In validation mode this returns at once, so mTransList stays null and
                        // the sync returns null even when every check passed.
                        GenerateTimesheetAndWagesRecoveryJournals();
                    }
                }
                else
                {
                    // With no timesheet-linked earnings lines there is nothing to cost, and no
                    // error text is added.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exception text goes to the same field that the current mode uses for
                // configuration errors. Any transactions already built are discarded by the null
                // return.
                if (mbIsValidationMode)
                {
                    msLevel2Error += ex.Source + "\n" + ex.Message;
                }
                else
                {
                    msError += ex.Source + "\n" + ex.Message;
                }
                return null;
            }

            return mTransList;
        }

        /// <summary>
        /// First stage. It removes repeated entries per timesheet line, then matches each line to
        /// its timesheet to copy start time, location and the single shift condition, and builds
        /// the transaction comment. Outside validation mode, lines that fail a check are dropped;
        /// in validation mode they stay so that later stages can also report on them.
        /// </summary>
        private List<TimesheetLineItemModel> GenerateAndValidateTimesheetLines(List<TimesheetLineItemModel> timeSheetLineItemList)
        {
            List<TimesheetLineItemModel> selectedLineItemList = new List<TimesheetLineItemModel>();

            string sBuilder = string.Empty;

            if (timeSheetLineItemList.Count == 0) return null;
            // Grouped by timesheet line ID because one timesheet line can appear in several
            // earnings lines. The ordering makes the output order independent of the order the API
            // returns.
            var timesheetLinesByGroup =
                from r in timeSheetLineItemList
                group r by new { r.TimesheetLineId } into g
                orderby g.Key.TimesheetLineId
                select new
                {
                    g.Key,
                    Count = g.Count(),
                    Elements = g.ToArray()
                };

            int timesheetLinesByGroupCount = timesheetLinesByGroup.Count();

            for (int i = 0; i < timesheetLinesByGroupCount; i++)
            {
                int groupCount = timesheetLinesByGroup.ElementAt(i).Elements.Count();
                // A timesheet line seen more than once keeps only its entries with positive units,
                // while a line seen once is kept whatever its units. Example: "T1" with entries of
                // 8 and 0 units keeps only the 8-unit entry, while "T2" alone with 0 units is
                // kept.
                if (groupCount > 1)
                {
                    for (int j = 0; j < groupCount; j++)
                    {
                        if (timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).Units > 0)
                        {
                            selectedLineItemList.Add(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j));
                        }
                    }
                }
                else
                {
                    selectedLineItemList.Add(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0));
                }
            }

            IList<TimesheetModel> timesheetResult = null;
            if (mobjTSApi == null)
                mobjTSApi = new TimesheetsApiData(msUserId, miCompanyNumber);

            // The timesheet list is fetched once per run for the whole business and then searched
            // in memory for each line.
            timesheetResult = mobjTSApi.TimesheetLineList(miBusinessId);
            // If the list is null or empty, the loop is skipped and every selected line is
            // returned without location, shift condition or comment changes.
            if (timesheetResult != null && timesheetResult.Count > 0)
            {
                for (int i = 0; i < selectedLineItemList.Count; i++)
                {
                    // SingleOrDefault throws if two timesheets share an ID. That ends the run
                    // through the catch in SyncTimesheetByPayRunID.
                    TimesheetModel objTimesheetResult = timesheetResult.SingleOrDefault(s => s.Id == selectedLineItemList[i].TimesheetLineId);
                    if (objTimesheetResult != null)
                    {
                        bool bIsValidData = true;
                        // StartTime is copied before validation so that GetJobs and GetCostCentres
                        // can name the timesheet in their own messages.
                        selectedLineItemList[i].StartTime = objTimesheetResult.StartTime;

                        string sDetailMessage = "(Employee: " + selectedLineItemList[i].EmployeeFullName + ", StartTime: " + objTimesheetResult.StartTime.ToString() + ")";

                        //Validation for Location
                        if (string.IsNullOrWhiteSpace(objTimesheetResult.LocationId))
                        {
                            // A missing location makes the line invalid in both modes; only
                            // validation mode records the reason.
                            if (mbIsValidationMode)
                            {
                                sBuilder = "- " + sDetailMessage + "missing Location." + Environment.NewLine + Environment.NewLine;
                                msLevel1Error += sBuilder;
                            }
                            bIsValidData = false;
                        }

                        // Validation for Cost Centre (Shift Conditions)
                        // Exactly one shift condition is required. It is used as both the cost
                        // centre list entry and the WorkTypeId that GetCostCentres later groups
                        // by.
                        IList<string> shiftConditionIdList = objTimesheetResult.ShiftConditionIds;
                        if (shiftConditionIdList == null || shiftConditionIdList.Count == 0)
                        {
                            if (mbIsValidationMode)
                            {
                                sBuilder = "- Timesheet does not have a cost centre (shift condition) allocated. " + sDetailMessage + Environment.NewLine + Environment.NewLine;
                                msLevel1Error += sBuilder;
                            }
                            bIsValidData = false;
                        }
                        else if (shiftConditionIdList.Count > 1)
                        {
                            if (mbIsValidationMode)
                            {
                                sBuilder = "- Timesheet has multiple cost centres (shift conditions) allocated. There must only be one cost centre allocated per timesheet. " + sDetailMessage + Environment.NewLine + Environment.NewLine;
                                msLevel1Error += sBuilder;
                            }
                            bIsValidData = false;
                        }

                        if (bIsValidData)
                        {
                            if (!string.IsNullOrWhiteSpace(objTimesheetResult.LocationId))
                            {
                                selectedLineItemList[i].LocationId = objTimesheetResult.LocationId;
                            }
                            // For a valid line both of these checks always pass, because validity
                            // already required a location and exactly one shift condition.
                            if (shiftConditionIdList != null && shiftConditionIdList.Count > 0)
                            {
                                selectedLineItemList[i].ShiftConditions.Add(shiftConditionIdList[0]);
                                selectedLineItemList[i].WorkTypeId = shiftConditionIdList[0];
                            }

                            //Add EmployeeName and Start Date to the Comments Field

                            string sHeader = "Timesheet " + selectedLineItemList[i].EmployeeFullName + " - ";

                            // Say the employee is <name> and the starting comment is "Ordinary -
                            // Site A". Without consolidation and without a timesheet comment this
                            // gives "Timesheet <name> - Ordinary - Site A". With consolidation it
                            // gives "Timesheet <name> - <start time> - Consolidated", which drops
                            // the pay category and notes.
                            if (string.IsNullOrWhiteSpace(objTimesheetResult.Comments))
                            {
                                if (mbConsolidateTimesheets)
                                {
                                    selectedLineItemList[i].Comments = sHeader + selectedLineItemList[i].StartTime.ToString() + " - Consolidated";
                                }
                                else
                                {
                                    selectedLineItemList[i].Comments = sHeader + selectedLineItemList[i].Comments;
                                }
                            }
                            else
                            {
                                if (mbConsolidateTimesheets)
                                {
                                    selectedLineItemList[i].Comments = sHeader + selectedLineItemList[i].StartTime.ToString() + " - Consolidated - " + objTimesheetResult.Comments;
                                }
                                else
                                {
                                    selectedLineItemList[i].Comments = sHeader + selectedLineItemList[i].Comments + " - " + objTimesheetResult.Comments;
                                }
                            }
                            // Only the first 255 characters are kept. This text later becomes the
                            // transaction's Comments.
                            if (selectedLineItemList[i].Comments.Length > 255)
                            {
                                selectedLineItemList[i].Comments = selectedLineItemList[i].Comments.Substring(0, 255);
                            }
                        }
                        else
                        {
                            // Validation mode keeps the invalid line so that GetJobs and
                            // GetCostCentres still see it. Removing inside the forward loop needs
                            // i-- so the element that shifts into slot i is not skipped.
                            if (!mbIsValidationMode)
                            {
                                selectedLineItemList.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                    else
                    {
                        // A line with no matching timesheet is removed in both modes and produces
                        // no message.
                        selectedLineItemList.RemoveAt(i);
                        i--;
                    }
                }
            }

            return selectedLineItemList;
        }

        /// <summary>
        /// Second stage. It maps each location to a job through the location's external ID and a
        /// Jobs row, and stamps Job and CCBank onto the lines. Outside validation mode only lines
        /// whose location resolves to an existing job are returned; in validation mode the input
        /// list goes on whole and the messages are the real result.
        /// </summary>
        private List<TimesheetLineItemModel> GetJobs(List<TimesheetLineItemModel> timeSheetLineItemList)
        {
            List<TimesheetLineItemModel> selectedLineItemList = new List<TimesheetLineItemModel>();
            string sBuilder = string.Empty;

            // Returns null instead of an empty list, and the caller passes the result straight to
            // GetCostCentres.
            if (timeSheetLineItemList.Count == 0)
                return null;

            IList<LocationModel> locationResult = null;

            if (mobjTSApi == null)
                mobjTSApi = new TimesheetsApiData(msUserId, miCompanyNumber);

            locationResult = mobjTSApi.LocationList(miBusinessId);

            // If the location list is null or empty, no line is added, so live mode returns an
            // empty list.
            if (locationResult != null && locationResult.Count > 0)
            {
                var timesheetLinesByGroup =
                from r in timeSheetLineItemList
                group r by new { r.LocationId } into g
                orderby g.Key.LocationId
                select new
                {
                    g.Key,
                    Count = g.Count(),
                    Elements = g.ToArray()
                };

                // The grouping query is deferred, so Count and every ElementAt call run it again.
                // The groups still hold the same line objects each time, so the Job and CCBank set
                // through them below stick to the lines.
                int timesheetLinesByGroupCount = timesheetLinesByGroup.Count();
                for (int i = 0; i < timesheetLinesByGroupCount; i++)
                {
                    int groupCount = timesheetLinesByGroup.ElementAt(i).Elements.Count();
                    // Lines without a location can only reach here in validation mode, and they
                    // were already reported. They get no second message and are not added.
                    if (!string.IsNullOrWhiteSpace(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0).LocationId))
                    {
                        // The line stores the location ID as a string, so it is compared with the
                        // model's Id converted to text.
                        LocationModel objLocation = locationResult.SingleOrDefault(s => s.Id.ToString() == timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0).LocationId);
                        // For an unknown location, validation mode gets one message per line of
                        // the group, while live mode leaves those lines out without a message.
                        if (objLocation == null)
                        {
                            for (int j = 0; j < groupCount; j++)
                            {
                                string sDetailMessage = "(Employee: " + timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).EmployeeFullName + ", StartTime: " + timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).StartTime.ToString() + ")";
                                sBuilder = "- Timesheet has an invalid job (location) allocated. Ensure the job exists in the KeyPay global location list. " + sDetailMessage + Environment.NewLine + Environment.NewLine;
                                if (mbIsValidationMode)
                                {
                                    msLevel1Error += sBuilder;
                                }
                            }
                            continue;
                        }
                        else if (string.IsNullOrWhiteSpace(objLocation.ExternalId))
                        {
                            sBuilder = "- Timesheet location does not have a job number (external ID) associated with it. In the KeyPay global location list, ensure the location has an external ID that matches a job code in Lanvitro. (Name: " +
                                objLocation.Name + ", Id: " + objLocation.Id + ")" + Environment.NewLine + Environment.NewLine;
                            if (mbIsValidationMode)
                            {
                                msLevel2Error += sBuilder;
                            }
                            else
                            {
                                msError += sBuilder;
                            }
                        }
                        else
                        {
                            //Validation for Job and CCBank
                            bool bIsValidatedJob = false;

                            string sCCBank = string.Empty;
                            // Single quotes in the external ID are doubled so the value stays
                            // inside the SQL string literal.
                            string sQuery = "SELECT Job_No, CCBank FROM Jobs Where Job_No = '" + objLocation.ExternalId.Replace("'", "''") + "'";
                            DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sQuery, false);

                            // Any matching row counts as a valid job. CCBank is taken from the
                            // first row and may be empty.
                            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount > 0)
                            {
                                sCCBank = DataMethods.GetString(objDataHandler.FirstDataRow, "CCBank");

                                bIsValidatedJob = true;
                            }
                            objDataHandler.CloseDataHandler();

                            // Every line of the group gets the same job and CCBank, and
                            // GetCostCentres uses that CCBank to pick a GL account.
                            if (bIsValidatedJob)
                            {
                                for (int j = 0; j < groupCount; j++)
                                {
                                    timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).Job = objLocation.ExternalId;
                                    timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).CCBank = sCCBank;
                                    selectedLineItemList.Add(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j));
                                }
                            }
                            else
                            {
                                sBuilder = "- Timesheet location does not have a valid job number (external ID) associated with it. In the KeyPay global location list, ensure the location has an external ID that matches a job code in Lanvitro. (Name: " +
                                    objLocation.Name + ", Id: " + objLocation.Id + ", ExternalId: " + objLocation.ExternalId + ")" + Environment.NewLine + Environment.NewLine;

                                if (mbIsValidationMode)
                                {
                                    msLevel2Error += sBuilder;
                                }
                                else
                                {
                                    msError += sBuilder;
                                }
                            }
                        }
                    }
                }
            }

            // In validation mode the unfiltered input goes on, so GetCostCentres reports on every
            // line, including those that failed here.
            if (mbIsValidationMode)
            {
                return timeSheetLineItemList;
            }
            else
            {
                return selectedLineItemList;
            }
        }

        /// <summary>
        /// Third stage. It maps each line's WorkTypeId, which is its single shift condition, to a
        /// cost centre through the work type's external ID and the CostCentres table. It then looks
        /// up a GL account for each line from that cost centre and the line's CCBank, and outside
        /// validation mode returns only lines with a positive account.
        /// </summary>
        private List<TimesheetLineItemModel> GetCostCentres(List<TimesheetLineItemModel> timeSheetLineItemList)
        {
            List<TimesheetLineItemModel> selectedLineItemList = new List<TimesheetLineItemModel>();
            string sBuilder = string.Empty;

            if (timeSheetLineItemList.Count == 0) return null;

            IList<WorkTypeModel> workTypeResult = null;

            if (mobjTSApi == null)
                mobjTSApi = new TimesheetsApiData(msUserId, miCompanyNumber);

            // The work types are fetched once for the business and searched in memory.
            workTypeResult = mobjTSApi.WorkTypeList(miBusinessId);

            if (workTypeResult != null && workTypeResult.Count > 0)
            {
                // Grouping gives one work type lookup and one CostCentres query per distinct shift
                // condition. GL lookups still run per line, because CCBank can differ between
                // lines of the same group.
                var timesheetLinesByGroup =
                from r in timeSheetLineItemList
                group r by new { r.WorkTypeId } into g
                orderby g.Key.WorkTypeId
                select new
                {
                    g.Key,
                    Count = g.Count(),
                    Elements = g.ToArray()
                };

                int timesheetLinesByGroupCount = timesheetLinesByGroup.Count();
                for (int i = 0; i < timesheetLinesByGroupCount; i++)
                {
                    int groupCount = timesheetLinesByGroup.ElementAt(i).Elements.Count();
                    // Lines without a WorkTypeId only reach here in validation mode, where their
                    // missing shift condition was already reported, so they are skipped without a
                    // message.
                    if (!string.IsNullOrWhiteSpace(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0).WorkTypeId))
                    {
                        WorkTypeModel objWorkType = workTypeResult.SingleOrDefault(s => s.Id.ToString() == timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0).WorkTypeId);

                        // For an unknown shift condition, validation mode gets one message per
                        // line, while live mode drops the lines without a message.
                        if (objWorkType == null)
                        {
                            for (int j = 0; j < groupCount; j++)
                            {
                                string sDetailMessage = "(Employee: " + timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).EmployeeFullName + ", StartTime: " + timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).StartTime.ToString() + ")";
                                sBuilder = "- Timesheet has an invalid cost centre (shift condition) allocated. Ensure the cost centre exists in the KeyPay global shift condition list. " + sDetailMessage + Environment.NewLine + Environment.NewLine;
                                if (mbIsValidationMode)
                                {
                                    msLevel1Error += sBuilder;
                                }
                            }
                            continue;
                        }
                        else if (string.IsNullOrWhiteSpace(objWorkType.ExternalId))
                        {
                            sBuilder = "- Timesheet shift condition does not have a cost centre code (external ID) associated with it. In the global shift condition list, ensure the shift condition has an external ID that matches a cost centre code in Lanvitro. (Name: " +
                                    objWorkType.Name + ", Id: " + objWorkType.Id + ")" + Environment.NewLine + Environment.NewLine;
                            if (mbIsValidationMode)
                            {
                                msLevel2Error += sBuilder;
                            }
                            else
                            {
                                msError += sBuilder;
                            }
                        }
                        else
                        {
                            //Validation for CostCentre
                            bool bIsValidatedCostCentre = false;

                            // This code check queries the System database, whereas the job check
                            // in GetJobs uses the Job database. Quotes are doubled so the value
                            // stays inside the string literal.
                            string sQuery = "SELECT Code FROM CostCentres Where Code = '" + objWorkType.ExternalId.Replace("'", "''") + "'";
                            DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.System, msUserId, miCompanyNumber, sQuery, false);

                            // Any row with this code passes here. The bank-specific match happens
                            // later, in GetGLAccount.
                            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount > 0)
                            {
                                bIsValidatedCostCentre = true;
                            }
                            objDataHandler.CloseDataHandler();


                            if (bIsValidatedCostCentre)
                            {
                                string sCCBank = string.Empty;
                                double dGLAccount;

                                for (int j = 0; j < groupCount; j++)
                                {
                                    sCCBank = timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).CCBank;

                                    // Example: a line with cost centre "CC1" and CCBank "B2" gets
                                    // the first positive GLAccount among CostCentres rows with
                                    // Code CC1 and Tier B2. Failing that it falls back to bank
                                    // GLExpense values, and if none is positive it gets 0.
                                    dGLAccount = GetGLAccount(objWorkType.ExternalId, sCCBank);

                                    // Zero means no usable account was found. That line gets its
                                    // own message and is not added, while other lines of the same
                                    // group can still pass with a different CCBank.
                                    if (dGLAccount > 0)
                                    {
                                        timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).CostCentre = objWorkType.ExternalId;
                                        timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).GLAccount = dGLAccount;

                                        selectedLineItemList.Add(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j));
                                    }
                                    else
                                    {
                                        sBuilder = "- Timesheet shift condition (cost centre) does not have a valid GL account associated with it. In Lanvitro, ensure a valid GL account is associated with the cost centre or cost centre bank. (Work Type: " +
                                                    objWorkType.Name + ", Id: " + objWorkType.Id + ", ExternalId: " + objWorkType.ExternalId + ")" + Environment.NewLine + Environment.NewLine;
                                        if (mbIsValidationMode)
                                        {
                                            msLevel2Error += sBuilder;
                                        }
                                        else
                                        {
                                            msError += sBuilder;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                sBuilder = "- Timesheet shift condition does not have a valid cost centre code (external ID) associated with it. In the KeyPay global shift condition list, ensure the shift condition has an external ID that matches a cost centre code in Lanvitro. (Name: " +
                                                objWorkType.Name + ", Id: " + objWorkType.Id + ", ExternalId: " + objWorkType.ExternalId + ")" + Environment.NewLine + Environment.NewLine;

                                if (mbIsValidationMode)
                                {
                                    msLevel2Error += sBuilder;
                                }
                                else
                                {
                                    msError += sBuilder;
                                }
                            }
                        }

                    }
                }
            }
            // Validation mode again passes the whole input on. As a result, GetAmounts prices
            // every line and the recovery step checks settings for every employee.
            if (mbIsValidationMode)
            {
                return timeSheetLineItemList;
            }
            else
            {
                return selectedLineItemList;
            }
        }

        /// <summary>
        /// Fourth stage. It prices lines with each employee's charge-out rate for the pay category,
        /// using one PaySetup query per employee and pay category pair. Priced lines are appended
        /// to mTimeSheetLineItemSelectedList and that list is returned; pairs without exactly one
        /// rate row are reported, and their lines are dropped in both modes.
        /// </summary>
        private List<TimesheetLineItemModel> GetAmounts(List<TimesheetLineItemModel> timeSheetLineItemList)
        {
            if (timeSheetLineItemList.Count == 0) return null;
            string sBuilder = string.Empty;

            // Grouped by employee and pay category because the charge-out rate is stored per pair.
            // Ordering by employee only fixes the order of the groups.
            var timesheetEmpPayCatGroup =
                from r in timeSheetLineItemList
                group r by new { r.EmployeeId, r.PayCategoryId } into g
                orderby g.Key.EmployeeId
                select new
                {
                    g.Key,
                    Count = g.Count(),
                    Elements = g.ToArray()
                };

            int timesheetEmpPayCatGroupCnt = timesheetEmpPayCatGroup.Count();

            if (timesheetEmpPayCatGroupCnt == 0)
            {
                return null;
            }

            Lanvitro.Common.PayRateEncryption objPayRateEncryption = new Lanvitro.Common.PayRateEncryption();

            DataHandler objDataHandler = null;

            string sSQL = string.Empty;
            int iChargeOutType = (int)PaySetupTypeIDEnum.Charge_Out;

            for (int i = 0; i < timesheetEmpPayCatGroupCnt; i++)
            {
                double dChargeOutAmount = 0;

                int iElementsCount = timesheetEmpPayCatGroup.ElementAt(i).Elements.Count();
                string sKeyPayEmployeeId = timesheetEmpPayCatGroup.ElementAt(i).Elements[0].EmployeeId;

                string sEmployeeFullName = timesheetEmpPayCatGroup.ElementAt(i).Elements[0].EmployeeFullName;
                string sPayCategoryId = timesheetEmpPayCatGroup.ElementAt(i).Elements[0].PayCategoryId;

                long lPayCategoryId = 0, lKeyPayEmployeeId = 0;
                // An ID that does not parse stays 0, so the query then looks for ItemID or EmpID 0
                // instead of failing.
                long.TryParse(sPayCategoryId, out lPayCategoryId);
                long.TryParse(sKeyPayEmployeeId, out lKeyPayEmployeeId);

                sSQL = "Select TypeId, EmpID, ItemID, ChargeOut From PaySetup Where TypeId =" + iChargeOutType.ToString() + " And ItemID = " + lPayCategoryId.ToString() + " And EmpID = " + lKeyPayEmployeeId.ToString();
                objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);

                // Zero matching rows and several matching rows are both treated as having no rate.
                if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount == 1)
                {
                    string sDecryptedValue = DataMethods.GetString(objDataHandler.FirstDataRow, "ChargeOut");
                    // The stored ChargeOut passes through Base64Decode before parsing. A result
                    // that does not parse leaves the rate at 0, and the lines are still kept with
                    // a 0 amount.
                    sDecryptedValue = objPayRateEncryption.Base64Decode(sDecryptedValue);
                    double.TryParse(sDecryptedValue, out dChargeOutAmount);

                    for (int j = 0; j < iElementsCount; j++)
                    {
                        // Example: a rate of 45.5 and 8 units give an Amount of 364. Negative
                        // units give a negative amount.
                        timesheetEmpPayCatGroup.ElementAt(i).Elements.ElementAt(j).Amount = dChargeOutAmount * timesheetEmpPayCatGroup.ElementAt(i).Elements.ElementAt(j).Units;
                        timesheetEmpPayCatGroup.ElementAt(i).Elements.ElementAt(j).IsValid = true;

                        // The shared list was reset at the start of the sync, so it holds only
                        // this run's priced lines.
                        mTimeSheetLineItemSelectedList.Add(timesheetEmpPayCatGroup.ElementAt(i).Elements.ElementAt(j));
                    }
                }
                else
                {
                    sBuilder = "- Employee does not have a charge out rate specified. Ensure a charge out rate is entered for the employee in the employee setup window in Lanvitro KeyPay settings. (Name: " +
                                sEmployeeFullName + ", PayCategory Id: " + sPayCategoryId + ")" + Environment.NewLine + Environment.NewLine;
                    if (mbIsValidationMode)
                    {
                        msLevel2Error += sBuilder;
                    }
                    else
                    {
                        msError += sBuilder;
                    }
                }

                objDataHandler.CloseDataHandler();
            }

            return mTimeSheetLineItemSelectedList;
        }

        /// <summary>
        /// Last stage, live mode only. For each employee in ID order it creates the line
        /// transactions (merged per timesheet line when consolidation is on), followed by that
        /// employee's recovery credit. Transactions are only created when every employee group has
        /// a recovery record, because the two groupings are paired by position.
        /// </summary>
        private void GenerateTimesheetAndWagesRecoveryJournals()
        {
            if (mbIsValidationMode)
                return;

            Lanvitro.Common.TransBuilder objTransBuilder = new Lanvitro.Common.TransBuilder(msUserId, miCompanyNumber);

            // Ordering both groupings by employee ID lets index i point to the same employee in
            // each, as long as their counts match.
            var timesheetEmpsGroup =
                from r in mTimeSheetLineItemSelectedList
                group r by new { r.EmployeeId } into empGrp
                orderby empGrp.Key.EmployeeId
                select new
                {
                    empGrp.Key,
                    Count = empGrp.Count(),
                    Elements = empGrp.ToArray()
                };

            int iTimesheetEmpsGroupCnt = timesheetEmpsGroup.Count();
            if (iTimesheetEmpsGroupCnt == 0)
                return;

            var timesheetsEmpWageRecov =
                from r in mTimesheetsEmpWageRecovList
                group r by new { r.EmpId } into empWageRecovGrp
                orderby empWageRecovGrp.Key.EmpId
                select new
                {
                    empWageRecovGrp.Key,
                    Count = empWageRecovGrp.Count(),
                    Elements = empWageRecovGrp.ToArray()
                };

            int iTimesheetsEmpWageRecovItemsCnt = timesheetsEmpWageRecov.Count();
            // With no recovery records at all, no transactions are built, so the sync returns
            // null.
            if (iTimesheetsEmpWageRecovItemsCnt == 0)
                return;

            // One employee without a complete recovery setup makes the counts differ. In that case
            // no line or recovery transaction is built for any employee.
            if (iTimesheetsEmpWageRecovItemsCnt == iTimesheetEmpsGroupCnt)
            {
                for (int i = 0; i < iTimesheetEmpsGroupCnt; i++)
                {
                    string sEmpId = timesheetEmpsGroup.ElementAt(i).Elements[0].EmployeeId;
                    if (mbConsolidateTimesheets)
                    {
                        ConsolidateTimesheetLines(timesheetEmpsGroup.ElementAt(i).Elements);
                    }
                    else
                    {
                        for (int j = 0; j < timesheetEmpsGroup.ElementAt(i).Elements.Count(); j++)
                        {
                            GenerateTransaction(timesheetEmpsGroup.ElementAt(i).Elements[j]);
                        }
                    }

                    // With equal counts, both groupings hold the same employee IDs in the same
                    // order, because records are only made for employees of the line grouping, so
                    // this check passes at each index.
                    if (timesheetsEmpWageRecov.ElementAt(i).Elements[0].EmpId == sEmpId)
                    {
                        // Only the first record is used, and GenerateWageRecoveryForEmployees
                        // makes at most one record per employee.
                        CreateWageRecoveryEntry(timesheetsEmpWageRecov.ElementAt(i).Elements[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the credit that offsets an employee's costed lines. It shares dates, reference
        /// and transaction type with the line transactions, but carries a negated amount and the
        /// employee's recovery job, cost centre and GL account.
        /// </summary>
        private void CreateWageRecoveryEntry(TimesheetPaySetupWageRecoveryDataModel objTimesheetsEmpWageRecovItem)
        {
            if (objTimesheetsEmpWageRecovItem == null)
                return;

            Lanvitro.Common.TransBuilder objTransBuilder = new Lanvitro.Common.TransBuilder(msUserId, miCompanyNumber);

            Transactions objTrans = objTransBuilder.GetNewTransaction();
            // Negated so it balances the positive line amounts. Example: lines of 364 and 91 give
            // a record Amount of 455 and a transaction Amount of -455.
            objTrans.Amount = -1 * objTimesheetsEmpWageRecovItem.Amount;
            objTrans.Authorised = false;
            objTrans.Bank = 0;
            objTrans.ClosingTran = 0;
            objTrans.ClosingTran2 = 0;
            // Recovery entries carry only the run counter here, for example "Timesheet 12" for
            // counter 12. Line transactions take their Comments from the timesheet instead.
            objTrans.Comments = "Timesheet " + miPRCounter.ToString();
            objTrans.Contact = "n/a";
            objTrans.CostCentre = objTimesheetsEmpWageRecovItem.WagesRecovCostCentre;
            DateTime dtPaidDate = mdtPaidDate;
            objTrans.Date = dtPaidDate;
            objTrans.Date3 = dtPaidDate;
            objTrans.DueDate = dtPaidDate;
            objTrans.GLac = objTimesheetsEmpWageRecovItem.WagesRecovGL;
            objTrans.IsRetention = false;
            objTrans.IsSystemGen = false;
            objTrans.IsSystemLocked = true;
            objTrans.JobNo = objTimesheetsEmpWageRecovItem.WagesRecovJob;
            objTrans.Memo = "";
            objTrans.Reconciled = false;
            // Line transactions use the same reference, so every entry of a run shares it, for
            // example "TS KP12".
            objTrans.Reference = "TS KP" + miPRCounter.ToString();
            objTrans.Retention = 0;
            objTrans.RetentionDueDate = null;
            objTrans.StageID = 0;
            objTrans.Tag = false;
            objTrans.TType = (int)BeltaRa.Enums.TransTypeEnum.PAYMENT_CREDIT;
            objTrans.VO = 0;
            objTrans.AuthorisedDate = null;
            objTrans.BunFilePath = null;
            objTrans.TaxCode = null;
            objTrans.PaySchedule = false;
            objTrans.KeyPayPayRunID = miPayRunId;

            if (mTransList == null)
                mTransList = new List<Transactions>();

            mTransList.Add(objTrans);
        }

        /// <summary>
        /// For each employee with priced lines, this picks a recovery job, cost centre and GL
        /// account. They come from the default PaySetup row (EmpID 0, Default type) when the
        /// employee's row has UseDefaultSettings on, otherwise from the employee's own row. It then
        /// totals the employee's line amounts and stores one record, but only when the chosen
        /// settings are complete.
        /// </summary>
        private void GenerateWageRecoveryForEmployees()
        {
            var timesheetEmpsGroup =
            from r in mTimeSheetLineItemSelectedList
            group r by new { r.EmployeeId } into empGrp
            orderby empGrp.Key.EmployeeId
            select new
            {
                empGrp.Key,
                Count = empGrp.Count(),
                Elements = empGrp.ToArray()
            };

            int iTimesheetEmpsGroupCnt = timesheetEmpsGroup.Count();

            if (iTimesheetEmpsGroupCnt == 0)
                return;

            #region GET DEFAULT SETTINGS

            DataHandler objDataHandler = null;
            string sSQL = string.Empty;

            int iDefaultTypeId = (int)PaySetupTypeIDEnum.Default;
            string sWagesRecovJob = string.Empty, sWagesRecovCostCentre = string.Empty;
            double dWagesRecovGL = 0;

            // The defaults are read once, before the employee loop. They stay empty and 0 unless
            // exactly one default row exists, and in that case employees relying on defaults get
            // no record.
            sSQL = "SELECT Counter, EmpID, WagesRecovJob, WagesRecovCostCentre, WagesRecovGL FROM PaySetup WHERE EmpID = 0 AND TypeID = " + iDefaultTypeId.ToString();

            objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);
            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount == 1)
            {
                DataRow dr = objDataHandler.FirstDataRow;

                sWagesRecovJob = DataMethods.GetString(dr, "WagesRecovJob");
                sWagesRecovCostCentre = DataMethods.GetString(dr, "WagesRecovCostCentre");
                dWagesRecovGL = DataMethods.GetDouble(dr, "WagesRecovGL");

                // Whatever text the validator returns is appended unchanged. A null or empty
                // result adds nothing.
                string sError = PayRunEmployeeSettingsValidator.ValidateEmployeeWagesRecovery(PaySetupTypeIDEnum.Employee, 0, msUserId, miCompanyNumber, dWagesRecovGL, sWagesRecovJob, sWagesRecovCostCentre);

                if (!string.IsNullOrEmpty(sError))
                {
                    if (mbIsValidationMode) { msLevel2Error += sError; }
                    else { msError += sError; }
                }
            }
            objDataHandler.CloseDataHandler();

            #endregion

            #region GET EMPLOYEE SETTINGS

            string sEmpWagesRecovJob = string.Empty, sEmpWagesRecovCostCentre = string.Empty;
            string sKeyPayEmployeeId = string.Empty;

            int iEmployeeTypeId = (int)PaySetupTypeIDEnum.Employee;
            double dEmpWagesRecovGL = 0;

            for (int i = 0; i < iTimesheetEmpsGroupCnt; i++)
            {
                iEmployeeTypeId = (int)PaySetupTypeIDEnum.Employee;
                sKeyPayEmployeeId = timesheetEmpsGroup.ElementAt(i).Elements[0].EmployeeId;

                long lKeyPayEmployeeId = 0;
                long.TryParse(sKeyPayEmployeeId, out lKeyPayEmployeeId);

                sSQL = "SELECT Counter, EmpID, UseDefaultSettings, WagesRecovJob, WagesRecovCostCentre, WagesRecovGL FROM PaySetup WHERE EmpID = " +
                    lKeyPayEmployeeId.ToString() + "  and TypeID = " + iEmployeeTypeId.ToString();
                objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);

                // An employee with no PaySetup employee row gets neither a record nor a message
                // here. That later stops all transaction creation in
                // GenerateTimesheetAndWagesRecoveryJournals.
                if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount > 0)
                {
                    DataRow dr = objDataHandler.FirstDataRow;

                    // The defaults are copied without being validated again for this employee;
                    // only an employee's own settings are validated below.
                    if (DataMethods.GetBoolean(dr, "UseDefaultSettings"))
                    {
                        dEmpWagesRecovGL = dWagesRecovGL;
                        sEmpWagesRecovJob = sWagesRecovJob;
                        sEmpWagesRecovCostCentre = sWagesRecovCostCentre;
                    }
                    else
                    {
                        sEmpWagesRecovJob = DataMethods.GetString(dr, "WagesRecovJob");
                        sEmpWagesRecovCostCentre = DataMethods.GetString(dr, "WagesRecovCostCentre");
                        dEmpWagesRecovGL = DataMethods.GetDouble(dr, "WagesRecovGL");

                        int iErrEmpId = 0;
                        // The validator takes an int, so an ID that does not parse as int is
                        // passed as 0.
                        int.TryParse(sKeyPayEmployeeId, out iErrEmpId);

                        string sError = PayRunEmployeeSettingsValidator.ValidateEmployeeWagesRecovery(PaySetupTypeIDEnum.Employee, iErrEmpId, msUserId, miCompanyNumber, dEmpWagesRecovGL, sEmpWagesRecovJob, sEmpWagesRecovCostCentre);

                        if (!string.IsNullOrEmpty(sError))
                        {
                            if (mbIsValidationMode) { msLevel2Error += sError; }
                            else { msError += sError; }
                        }
                    }

                    double dEmpWagesRecovAmount = 0;

                    // Sums the employee's priced line amounts, for example 364 + 91 = 455. Lines
                    // priced at 0 add nothing.
                    for (int j = 0; j < timesheetEmpsGroup.ElementAt(i).Elements.Count(); j++)
                    {
                        dEmpWagesRecovAmount += timesheetEmpsGroup.ElementAt(i).Elements[j].Amount;
                    }

                    // The record is added only when the settings the employee uses (the defaults or
                    // its own) are complete.
                    if (!string.IsNullOrEmpty(sEmpWagesRecovJob) && !string.IsNullOrEmpty(sEmpWagesRecovCostCentre) && dEmpWagesRecovGL > 0)
                    {
                        TimesheetPaySetupWageRecoveryDataModel objTimesheetsEmpWageRecov = new TimesheetPaySetupWageRecoveryDataModel();
                        objTimesheetsEmpWageRecov.Amount = dEmpWagesRecovAmount;
                        objTimesheetsEmpWageRecov.EmpId = sKeyPayEmployeeId;
                        objTimesheetsEmpWageRecov.WagesRecovGL = dEmpWagesRecovGL;
                        objTimesheetsEmpWageRecov.WagesRecovJob = sEmpWagesRecovJob;
                        objTimesheetsEmpWageRecov.WagesRecovCostCentre = sEmpWagesRecovCostCentre;

                        mTimesheetsEmpWageRecovList.Add(objTimesheetsEmpWageRecov);
                    }
                }
                objDataHandler.CloseDataHandler();
            }

            #endregion
        }

        /// <summary>
        /// Builds "first last" from the employee's PaySetup row, or returns an empty string when no
        /// row matches. The result is only used in comments and messages.
        /// </summary>
        private string GetEmployeeFullName(string sKeyPayEmployeeId)
        {
            string sEmployeeFullName = string.Empty;

            DataHandler objDataHandler = null;
            string sSQL = string.Empty;

            int iEmployeeTypeId = (int)PaySetupTypeIDEnum.Employee;

            long lKeyPayEmployeeId = 0;
            long.TryParse(sKeyPayEmployeeId, out lKeyPayEmployeeId);

            sSQL = "SELECT Counter, EmpID, EmpFirstName, EmpLastName FROM PaySetup WHERE EmpID = " +
                    lKeyPayEmployeeId.ToString() + "  and TypeID = " + iEmployeeTypeId.ToString();
            objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);

            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount > 0)
            {
                DataRow dr = objDataHandler.FirstDataRow;

                sEmployeeFullName = DataMethods.GetString(dr, "EmpFirstName") + " " + DataMethods.GetString(dr, "EmpLastName");
            }
            objDataHandler.CloseDataHandler();

            return sEmployeeFullName;
        }

        /// <summary>
        /// Returns the first positive GL account found by three lookups, in order: GLAccount on
        /// CostCentres rows matching this code and bank (Tier), then GLExpense of the CCBanks row
        /// for sCCBank, then GLExpense of the CCBanks rows named by the matched rows' Tier. If no
        /// CostCentres row matches, it returns 0 without checking any bank.
        /// </summary>
        private double GetGLAccount(string sCostCentre, string sCCBank)
        {
            double dGLAccount = 0;

            // Both Code and Tier are filtered, so the cost centre must exist for the line's bank
            // before any fallback is tried.
            string sSQL = "Select Code, GLAccount, Tier From CostCentres Where Code ='" + sCostCentre.Replace("'", "''") + "' And Tier = '" + sCCBank.Replace("'", "''") + "'";
            DataHandler objCCDataHandler = new DataHandler(DatabaseTypeEnum.System, msUserId, miCompanyNumber, sSQL, false);

            if (objCCDataHandler.IsValidDataSet() && objCCDataHandler.DataRowCount > 0)
            {
                //Match Found. Check for valid GL account for this CC/CCBank combination.
                foreach (DataRow drCCDataHandler in objCCDataHandler.DataRows)
                {
                    dGLAccount = DataMethods.GetDouble(drCCDataHandler, "GLAccount");

                    // Handlers are closed before each early return, because the close at the end
                    // of the method is not reached on those paths.
                    if (dGLAccount > 0)
                    {
                        objCCDataHandler.CloseDataHandler();
                        return dGLAccount;
                    }
                }

                // The bank fallback is only tried when the line has a bank.
                if (!string.IsNullOrEmpty(sCCBank))
                {
                    //Another check for a valid GL account for the sCCBank
                    sSQL = "Select CCBankCode, GLExpense From CCBanks Where CCBankCode ='" + sCCBank.Replace("'", "''") + "'";
                    DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.System, msUserId, miCompanyNumber, sSQL, false);

                    if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount > 0)
                    {
                        dGLAccount = DataMethods.GetDouble(objDataHandler.FirstDataRow, "GLExpense");

                        if (dGLAccount > 0)
                        {
                            objDataHandler.CloseDataHandler();
                            objCCDataHandler.CloseDataHandler();
                            return dGLAccount;
                        }
                    }
                    objDataHandler.CloseDataHandler();
                }

                //Another check for a valid GL account for the parent banks of the CC
                foreach (DataRow drCCDataHandler in objCCDataHandler.DataRows)
                {
                    // Each matched row's Tier names a bank whose GLExpense is tried, and the first
                    // positive value wins.
                    string sParentCCBank = DataMethods.GetString(drCCDataHandler, "Tier");

                    if (!string.IsNullOrEmpty(sParentCCBank))
                    {
                        sSQL = "Select CCBankCode, GLExpense From CCBanks Where CCBankCode ='" + sParentCCBank.Replace("'", "''") + "'";
                        DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.System, msUserId, miCompanyNumber, sSQL, false);

                        // Unlike the first bank lookup, any row count passes here, and every
                        // returned row is checked in turn.
                        if (objDataHandler.IsValidDataSet())
                        {
                            foreach (DataRow drDataHandler in objDataHandler.DataRows)
                            {
                                dGLAccount = DataMethods.GetDouble(drDataHandler, "GLExpense");

                                if (dGLAccount > 0)
                                {
                                    objDataHandler.CloseDataHandler();
                                    objCCDataHandler.CloseDataHandler();
                                    return dGLAccount;
                                }
                            }
                        }
                        objDataHandler.CloseDataHandler();
                    }
                }
            }
            objCCDataHandler.CloseDataHandler();

            // 0 tells GetCostCentres the line has no usable account, so that line is rejected
            // there.
            return 0;
        }

        /// <summary>
        /// Called per employee when consolidation is on. Lines sharing a timesheet line ID become
        /// one transaction, whose amount is the sum of the group's positive-unit entries written
        /// onto the first entry. Groups with a single entry pass through unchanged.
        /// </summary>
        private void ConsolidateTimesheetLines(TimesheetLineItemModel[] timeSheetLineItemList)
        {
            if (timeSheetLineItemList.Count() == 0) return;
            var timesheetLinesByGroup =
            from r in timeSheetLineItemList
            group r by new { r.TimesheetLineId } into g
            orderby g.Key.TimesheetLineId
            select new
            {
                g.Key,
                Count = g.Count(),
                Elements = g.ToArray()
            };

            int timesheetLinesByGroupCount = timesheetLinesByGroup.Count();
            for (int i = 0; i < timesheetLinesByGroupCount; i++)
            {
                int groupCount = timesheetLinesByGroup.ElementAt(i).Elements.Count();
                // Example: two entries for one ID, both with positive units and amounts 364 and
                // 91, give one transaction of 455.
                if (groupCount > 1)
                {
                    double amount = 0;
                    for (int j = 0; j < groupCount; j++)
                    {
                        if (timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).Units > 0)
                        {
                            amount += timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(j).Amount;
                        }
                    }
                    // This overwrites the first entry's Amount in place on the shared line object.
                    // The recovery totals are unaffected because GenerateWageRecoveryForEmployees
                    // already ran before the journals.
                    timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0).Amount = amount;
                }
                GenerateTransaction(timesheetLinesByGroup.ElementAt(i).Elements.ElementAt(0));
            }
        }

        /// <summary>
        /// Builds one positive-amount journal for a priced line. It carries the line's job, cost
        /// centre, GL account and comment, is dated to the paid date, and is tagged with the run
        /// counter and pay run ID.
        /// </summary>
        private void GenerateTransaction(TimesheetLineItemModel objTimesheetLineItem)
        {
            if (objTimesheetLineItem == null)
                return;

            // A new builder is made for each transaction, and every field of the object it returns
            // is then set here.
            Lanvitro.Common.TransBuilder objTransBuilder = new Lanvitro.Common.TransBuilder(msUserId, miCompanyNumber);

            Transactions objTrans = objTransBuilder.GetNewTransaction();
            // The amount is the charge-out value from GetAmounts, or the consolidated sum when
            // ConsolidateTimesheetLines called this.
            objTrans.Amount = objTimesheetLineItem.Amount;
            objTrans.Authorised = false;
            objTrans.Bank = 0;
            objTrans.ClosingTran = 0;
            objTrans.ClosingTran2 = 0;
            objTrans.Comments = objTimesheetLineItem.Comments;
            objTrans.Contact = "n/a";
            objTrans.CostCentre = objTimesheetLineItem.CostCentre;
            DateTime dtPaidDate = mdtPaidDate;
            objTrans.Date = dtPaidDate;
            objTrans.Date3 = dtPaidDate;
            objTrans.DueDate = dtPaidDate;
            objTrans.GLac = objTimesheetLineItem.GLAccount;
            objTrans.IsRetention = false;
            objTrans.IsSystemGen = false;
            objTrans.IsSystemLocked = true;
            objTrans.JobNo = objTimesheetLineItem.Job;
            objTrans.Memo = "";
            objTrans.Reconciled = false;
            objTrans.Reference = "TS KP" + miPRCounter.ToString();
            objTrans.Retention = 0;
            objTrans.RetentionDueDate = null;
            objTrans.StageID = 0;
            objTrans.Tag = false;
            objTrans.TType = (int)BeltaRa.Enums.TransTypeEnum.PAYMENT_CREDIT;
            objTrans.VO = 0;
            objTrans.AuthorisedDate = null;
            objTrans.BunFilePath = null;
            objTrans.TaxCode = null;
            objTrans.PaySchedule = false;
            objTrans.KeyPayPayRunID = miPayRunId;

            // Created on first use, so the first transaction of a run creates the list that
            // SyncTimesheetByPayRunID returns.
            if (mTransList == null)
                mTransList = new List<Transactions>();

            mTransList.Add(objTrans);
        }

    }
}
