/*
 * Makes sure a business in the payroll API has a weekly, a fortnightly and a monthly pay schedule,
 * creating any that are missing and writing progress to the migration log. SavePayScheduleList
 * reads the existing schedules and marks a frequency as present only when a schedule has both that
 * frequency and a name equal to it. It then calls SavePayScheduleItem for each frequency that is
 * still missing. SavePayScheduleItem adds to a created or not-created counter held in instance
 * fields, and the summary message reads those counters after all the attempts.
 */
using BeltaRa;
using BeltaRa.Enums;
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class PaySchedulesApiData : ApiBase
    {       
        /// <summary>
        /// Created and failed counts are updated only by SavePayScheduleItem; their sum is reported
        /// as the total in the summary message.
        /// </summary>
        int miCreatedCount = 0;
        int miNotCreatedCount = 0;
        public PaySchedulesApiData(string psApiKey)
            : base(psApiKey)
        {
        }

        public PaySchedulesApiData(string psUserId, int piCompanyNumber)
            : base(psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// The API's list is returned as is, with no error handling, so any client exception
        /// reaches the caller.
        /// </summary>
        public IList<PayScheduleModel> GetPayScheduleList(int piBusinessId)
        {            
           return PayrollApi.PaySchedule.List( piBusinessId);
        }

        public void SavePayScheduleList(int piBusinessId)
        {
            bool blnWeeklyPayScheduleCreated = false;
            bool blnFortnightlyPayScheduleCreated = false;
            bool blnMonthlyPayScheduleCreated = false;
            string lsMessage = string.Empty;          
            IList<PayScheduleModel> lstPayScheduleModel = new List<PayScheduleModel>();
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Schedules", "Migration Started");

            // A schedule counts only if both Frequency and Name equal the enum member's text; for
            // example, Frequency "Weekly" with Name "Staff weekly" does not count, so a new
            // "Weekly" schedule is still created.
            foreach (PayScheduleModel payScheduleModel in PayrollApi.PaySchedule.List(piBusinessId))
            {
                if (payScheduleModel.Frequency == PayDaysPayGroupEnum.Weekly.ToString())
                {
                    if (payScheduleModel.Name == PayDaysPayGroupEnum.Weekly.ToString())
                    {
                        blnWeeklyPayScheduleCreated = true;
                        continue;
                    }
                }
             
                if (payScheduleModel.Frequency == PayDaysPayGroupEnum.Fortnightly.ToString())
                {
                    if (payScheduleModel.Name == PayDaysPayGroupEnum.Fortnightly.ToString())
                    {
                        blnFortnightlyPayScheduleCreated = true;
                        continue;
                    }
                }

                if (payScheduleModel.Frequency == PayDaysPayGroupEnum.Monthly.ToString())
                {
                    if (payScheduleModel.Name == PayDaysPayGroupEnum.Monthly.ToString())
                    {
                        blnMonthlyPayScheduleCreated = true;
                    }
                }
            }

            // Each missing frequency is attempted on its own, and SavePayScheduleItem catches its
            // own exceptions, so a failure for one frequency does not stop the others.
            if (!blnWeeklyPayScheduleCreated)
            {
                SavePayScheduleItem(piBusinessId, PayDaysPayGroupEnum.Weekly.ToString());               
            }

            if (!blnFortnightlyPayScheduleCreated )
            {
                SavePayScheduleItem(piBusinessId, PayDaysPayGroupEnum.Fortnightly.ToString());
            }
            if (!blnMonthlyPayScheduleCreated)
            {
            SavePayScheduleItem(piBusinessId, PayDaysPayGroupEnum.Monthly.ToString());
            }

            
            // Schedules that already existed are not counted. For example, if weekly exists,
            // fortnightly is created and monthly fails, the message reads total 2, created 1,
            // failed 1.
            lsMessage = string.Format("Total Pay Schedules = {0}. Successfully created = {1}. Failed to create = {2}", (miCreatedCount + miNotCreatedCount), miCreatedCount, miNotCreatedCount);
            MigrationLog.AddMigrationMessage(MessageSeverityEnum.Information, "Pay Schedules", "Migration Finished", lsMessage);
        }

        void SavePayScheduleItem (int piBusinessId, string strPayScheduleFrequency)
        {
            // The name is set to the frequency text, which is what SavePayScheduleList checks, so
            // a later run finds this schedule and does not create it again.
            PayScheduleModel payScheduleModel = new PayScheduleModel();
            payScheduleModel.AbaDetailsId = null;
            payScheduleModel.Frequency = strPayScheduleFrequency;
            payScheduleModel.Name = strPayScheduleFrequency;
            payScheduleModel.EmployeeSelectionStrategy = LanvitroPayrollApiClient.Enums.PayRunEmployeeSelectionStrategy.PayRunDefault;
            payScheduleModel.ExternalId = string.Empty;
            payScheduleModel.LastDatePaid = null;
            payScheduleModel.LastPayRun = null;
            payScheduleModel.Source = null;

            try
            {
                // The created count goes up only after Create returns; if Create throws, control
                // skips the increment and goes to one of the handlers below.
                PayrollApi.PaySchedule.Create(piBusinessId, payScheduleModel);
                miCreatedCount = miCreatedCount + 1;
            }
            catch (ApiClientHttpException ex)
            {
                // HTTP client failures log the response body returned by the API.
                miNotCreatedCount = miNotCreatedCount + 1;
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Schedules", strPayScheduleFrequency, "Not Created. " + ex.ResponseContent);
            }
            catch (Exception e)
            {
                // Any other exception logs its message; in both cases the failure is counted
                // before it is logged.
                miNotCreatedCount = miNotCreatedCount + 1;
                MigrationLog.AddMigrationMessage(MessageSeverityEnum.Error, "Pay Schedules", strPayScheduleFrequency, "Not Created. " + e.Message);
            }
        }
    }
}
