/*
 * Pulls an employee's leave allowances from the payroll API and mirrors them into the local job
 * database's PayLists and PaySetup tables. SaveEmployeeLeaveAllowancesToDBPayLists calls
 * GetEmployeeLeaveAllowancesList first and stops if that returns null. It then gathers every local
 * "EmpID;ItemID" key for the employee and updates or adds a PayLists row for each returned
 * allowance. Finally it deletes the local rows whose keys no returned allowance claimed. Every
 * DataHandler query here runs under the user and company number given to the second constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Windows.Forms;
using GaltaNor.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;

namespace Lanvitro.Api
{
    public class EmployeeLeaveAllowancesApiData : ApiBase
    {
        #region - Protected member variables
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Starts as OK and changes only to Unauthorized, when a list call is refused. A caller
        /// that gets null can read it to tell a refusal, which shows no dialog, from other
        /// failures, which do.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;
        #endregion

        #region - Public Properties

        public EmployeeLeaveAllowancesApiData(string psApiKey) : base(psApiKey)
        {
        }

        public EmployeeLeaveAllowancesApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }
        #endregion

        #region - Public Methods

        /// <summary>
        /// Returns the API list as is when it is non-null, and null in every other case. An
        /// Unauthorized response records the status and returns quietly. Other API errors (with
        /// their response body), other exceptions (with their message) and a null list fall through
        /// to an error dialog, whose text is empty for a null list.
        /// </summary>
        public IList<LeaveAllowanceModel> GetEmployeeLeaveAllowancesList(int piBusinessId, int piEmployeeId)
        {
            IList<LeaveAllowanceModel> leaveAllowanceList = new List<LeaveAllowanceModel>();
            string sErrorMessage = string.Empty;

            try
            {
                leaveAllowanceList = PayrollApi.Employee.LeaveAllowance.List(piBusinessId, piEmployeeId);

                if (leaveAllowanceList != null)
                {
                    return leaveAllowanceList;
                }
            }
            catch (ApiClientHttpException ex)
            {
                if (ex.StatusCode == HttpStatusCode.Unauthorized)
                {
                    this.mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return null;
                }

                sErrorMessage = ex.ResponseContent;
            }
            catch (Exception ex)
            {
                sErrorMessage = ex.Message;
            }
            // The dialog is modal and blocks this thread until the user dismisses it.
            MessageBox.Show(sErrorMessage.ToString(), @" Failed to load the Employee Leave Allowances List from KeyPay site",
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            return null;
        }

        public void SaveEmployeeLeaveAllowancesToDBPayLists(int piBusinessId, int piEmployeeId)
        {
            // get the current PayList
            const int kiTypeId = (int)PaySetupTypeIDEnum.Leave;
            IList<LeaveAllowanceModel> employeeLeaveAllowanceList = GetEmployeeLeaveAllowancesList(piBusinessId, piEmployeeId);

            // Stop before touching local data when the list could not be read (refused or failed),
            // so nothing is deleted just because of that.
            if (employeeLeaveAllowanceList == null)
            {
                return;
            }

            // Holds "EmpID;ItemID" keys for every local leave row of this employee. Keys still
            // here after the API loop are the ones deleted at the end. The Contains checks keep
            // each key once, even when it appears in both tables or in several rows.
            List<string> employeeLeaveAllowanceSetupList = new List<string>();
            string sql = "Select * From PayLists Where TypeID = " + kiTypeId.ToString() + " AND EmpID = " + piEmployeeId;
            DataHandler dh = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sql, true);
            if (dh.IsValidDataSet())
            {
                foreach (DataRow row in dh.DataRows)
                {
                    int iEmployeeId = DataMethods.GetInteger(row, "EmpID");
                    int iAllowanceId = DataMethods.GetInteger(row, "ItemID");

                    string allowanceIds = iEmployeeId + ";" + iAllowanceId;

                    if (!employeeLeaveAllowanceSetupList.Contains(allowanceIds))
                    {
                        employeeLeaveAllowanceSetupList.Add(allowanceIds);
                    }
                }
            }
            dh.CloseDataHandler();

            // Leave-provision rows in PaySetup feed the same key set, so an allowance stored only
            // there is still removed when the API no longer returns it.
            sql = "Select * From PaySetup Where TypeID = " +
                               ((int)PaySetupTypeIDEnum.LeaveProvision).ToString() +
                           " AND EmpID = " + piEmployeeId;
            dh = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sql, true);
            if (dh.IsValidDataSet())
            {
                foreach (DataRow row in dh.DataRows)
                {
                    int iEmployeeId = DataMethods.GetInteger(row, "EmpID");
                    int iAllowanceId = DataMethods.GetInteger(row, "ItemID");

                    string allowanceIds = iEmployeeId + ";" + iAllowanceId;

                    if (!employeeLeaveAllowanceSetupList.Contains(allowanceIds))
                    {
                        employeeLeaveAllowanceSetupList.Add(allowanceIds);
                    }
                }
            }
            dh.CloseDataHandler();


            // update or add employee leave allowance 
            if (employeeLeaveAllowanceList != null && employeeLeaveAllowanceList.Count > 0)
            {
                string sqlPayList = "Select * From PayLists Where TypeID = " + kiTypeId.ToString() + " AND EmpID = " + piEmployeeId.ToString();

                // Opened over all of the employee's leave PayLists rows and kept open through the
                // loop. It is used only to create and add rows for allowances not yet stored, and
                // it is closed once, after the loop.
                DataHandler dhLoop = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sqlPayList, true);

                foreach (LeaveAllowanceModel leaveAllow in employeeLeaveAllowanceList)
                {
                    int allowId;

                    // A category id that is not an integer is skipped entirely: no row is written
                    // and no key is removed for it.
                    if (int.TryParse(leaveAllow.LeaveCategoryId, out allowId))
                    {
                        // Claiming the key here keeps this allowance's local rows out of the
                        // deletion pass. The key is built the same way as above, so employee 12
                        // and category "5" give "12;5".
                        employeeLeaveAllowanceSetupList.Remove(piEmployeeId.ToString() + ";" + allowId);

                        DataRow payListRow = null;
                        Boolean bPayListExist = false;

                        string sqlPayListLoop = "Select * From PayLists Where TypeID = " + kiTypeId.ToString() + " AND EmpID = " + piEmployeeId.ToString() +
                                               " AND ItemID = " + allowId.ToString();
                        DataHandler dhPayListLoop = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sqlPayListLoop, true);

                        if (dhPayListLoop.IsValidDataSet())
                        {
                            payListRow = dhPayListLoop.FirstDataRow;
                            bPayListExist = true;
                        }
                        else
                        {
                            // The row is not found, so a new row comes from the shared handler.
                            payListRow = dhLoop.GetNewDataRow();
                        }
                        payListRow["Description"] = leaveAllow.LeaveCategoryName;
                        payListRow["EmpID"] = piEmployeeId;
                        payListRow["ItemID"] = allowId;
                        payListRow["TypeID"] = kiTypeId;

                        // Existing rows are saved through their own per-item handler, and new ones
                        // through the shared handler opened before the loop.
                        if (bPayListExist)
                        {
                            dhPayListLoop.UpdateDatabase();
                        }
                        else
                        {                            
                            dhLoop.AddDataRow(payListRow);
                        }                        
                        dhPayListLoop.CloseDataHandler();
                    }

                }
                dhLoop.CloseDataHandler();
            }

            // Example: local keys "12;3" and "12;5" with API categories "3" and "7" leave only
            // "12;5" here. Category 3 was updated, 7 was added, and 5 is now deleted from both
            // tables.
            for (int counter = 0; counter < employeeLeaveAllowanceSetupList.Count; counter ++)
            {
                string[] parts = employeeLeaveAllowanceSetupList[counter].Split(';');

                if (parts != null && parts.Length == 2)
                {
                    // remove from PayLists
                    sql = "Select * From PayLists Where TypeID = " + kiTypeId.ToString() +
                          " AND ItemID = " + parts[1] + " AND EmpID = " + parts[0];

                    DataHandler dhPayListLoop = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sql, true);
                    if (dhPayListLoop.IsValidDataSet())
                    {
                        DataRow row = dhPayListLoop.FirstDataRow;
                        // Only the first matching PayLists row is deleted, while the PaySetup step
                        // below deletes every matching row.
                        dhPayListLoop.DeleteDataRow(row);
                    }
                    dhPayListLoop.CloseDataHandler();

                    // remove from PaySetup
                    sql = "Select * From PaySetup Where TypeID = " + ((int)PaySetupTypeIDEnum.LeaveProvision).ToString() +
                          " AND ItemID = " + parts[1] + " AND EmpID = " + parts[0];

                    dhPayListLoop = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sql, true);
                    if (dhPayListLoop.IsValidDataSet())
                    {
                        dhPayListLoop.DeleteAllDataRows();
                    }
                    dhPayListLoop.CloseDataHandler();
                }
            }
        }

        #endregion

    }
}
