/*
 * Loads the timesheets, locations and work types of a business from the payroll API. Each method
 * follows the same steps: it returns the list on success. On failure it keeps the HTTP response
 * body or the exception message, shows it in an error message box and returns null. Callers must
 * check for null, and a failure blocks until the user closes the Windows Forms dialog.
 */
using BeltaRa;
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.DomainModels.V2.Business;
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class TimesheetsApiData : ApiBase
    {

        public TimesheetsApiData(string psApiKey)
            : base(psApiKey)
        {
        }

        public TimesheetsApiData(string psUserId, int piCompanyNumber)
            : base(psUserId, piCompanyNumber)
        {
        }

        public IList<TimesheetModel> TimesheetLineList(int piBusinessId)
        {
            string strMessage = string.Empty;
            try
            {
               return PayrollApi.Timesheet.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                strMessage = ex.ResponseContent;
            }
            catch (Exception e)
            {
                strMessage = e.Message;
            }
            MessageBox.Show( strMessage.ToString(), " Failed to load time sheet line list from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Null is returned only after the user has closed the dialog, and it tells the caller
            // that the load failed.
            return null;
        }
         public IList<LocationModel> LocationList(int piBusinessId)
        {
            string strMessage = string.Empty;
            try
            {
                return PayrollApi.Location.List(piBusinessId);
            }
            catch (ApiClientHttpException ex)
            {
                strMessage = ex.ResponseContent;
            }
            catch (Exception e)
            {
                strMessage = e.Message;
            }
            // The same steps as the timesheet load; only the caption differs.
            MessageBox.Show(strMessage.ToString(), " Failed to load locations from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

         public IList<WorkTypeModel> WorkTypeList(int piBusinessId)
         {
             string strMessage = string.Empty;
             try
             {
                 return PayrollApi.WorkType.List(piBusinessId);
             }
             catch (ApiClientHttpException ex)
             {
                 strMessage = ex.ResponseContent;
             }
             catch (Exception e)
             {
                 strMessage = e.Message;
             }
             // The same steps again: the message box, then null on failure.
             MessageBox.Show(strMessage.ToString(), " Failed to load work types from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
             return null;
         }
    }
}
