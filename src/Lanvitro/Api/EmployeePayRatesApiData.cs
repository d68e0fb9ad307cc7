/*
 * Pulls an employee's pay rates from the payroll service and mirrors them into the local Job
 * database's PayLists and PaySetup tables. GetEmployeePayRatesList fetches the rates, shows an
 * error box on failure and records a 401 in HttpStatusKeyPayApi. SaveEmployeePayRatesAndCategories
 * checks that status before touching any rows. It then finds the system leave-loading category and
 * upserts one PayLists row per rate category; for timesheet refreshes it also writes a PaySetup
 * row holding the Base64-encoded rate. Timesheet refreshes also collect existing row keys up front
 * and delete those the service no longer returns with a positive rate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Net;
using Lanvitro.Common;
using Lanvitro.Transfer.Models;
using GaltaNor.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.Exceptions;
using GaltaNor;

namespace Lanvitro.Api
{
    public class EmployeePayRatesApiData : ApiBase
    {
        /// <summary>
        /// Set only by the user/company constructor; with the API-key constructor they stay null
        /// and 0, and are still passed to every DataHandler the save opens.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Starts as OK and is only ever changed to Unauthorized, never reset, so once a call on
        /// this instance gets a 401 every later SaveEmployeePayRatesAndCategories on it returns
        /// before doing anything.
        /// </summary>
        private HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;

        public EmployeePayRatesApiData(string psApiKey) : base(psApiKey) { }

        public EmployeePayRatesApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        /// <summary>
        /// Returns the service's list, or null on any failure. A 401 returns null silently after
        /// recording the status; other HTTP errors show the response body, other exceptions show
        /// their message, and a null list from the service shows the box with an empty message.
        /// Both cases return null, so callers must read HttpStatusKeyPayApi to tell a 401 from
        /// other failures.
        /// </summary>
        public IList<EmployeePayRateModel> GetEmployeePayRatesList(int piBusinessId, int piEmployeeId)
        {
            IList<EmployeePayRateModel> lstPayRates = new List<EmployeePayRateModel>();
            string errorMessage = string.Empty;
            try
            {
                lstPayRates = PayrollApi.Employee.PayRates.List(piBusinessId, piEmployeeId);
                if (lstPayRates != null)
                {
                    return lstPayRates;
                }
            }
            catch (ApiClientHttpException ex)
            {
                if (ex.StatusCode == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return null;
                }
                errorMessage = ex.ResponseContent;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            MessageBox.Show(errorMessage.ToString(),
                " Failed to load the Employee Pay Rates List from KeyPay site",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return null;
        }

        /// <summary>
        /// Rows are keyed by EmpID and ItemID (the pay category id), with TypeID fixed to the rate
        /// setup type. A non-timesheet refresh only writes PayLists rows; PaySetup rates, the
        /// leave-loading rows and stale-row deletion happen only for EmployeeRefreshType.Timesheet.
        /// </summary>
        public void SaveEmployeePayRatesAndCategories(int piBusinessId, int piEmployeeId, EmployeeRefreshType enmEmpRefreshType)
        {
            IList<EmployeePayRateModel> lstPayRates = GetEmployeePayRatesList(piBusinessId, piEmployeeId);
            // A 401 stops the save here, but other fetch failures carry on with a null list, so
            // the leave-loading rows can still be written.
            if (mHttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
            {
                return;
            }
            int leaveLoadingId = 0;
            string leaveLoadingName = string.Empty;
            bool leaveLoadingIdFound = false;
            int i = 0;

            // Takes the first pay category that is both a system category and of type
            // LeaveLoading; the loop condition stops at that match. If none exists, leaveLoadingId
            // stays 0, which later skips the leave-loading block. This list call is outside any
            // try, so its failures reach the caller.
            for (IList<LanvitroPayrollApiClient.DomainModels.V2.Business.PayCategoryModel> lstAllPayCategories = PayrollApi.PayCategory.List(piBusinessId); !leaveLoadingIdFound && i < lstAllPayCategories.Count; i++)
            {
                LanvitroPayrollApiClient.DomainModels.V2.Business.PayCategoryModel itemOfPaycategory = lstAllPayCategories[i];
                if (itemOfPaycategory.payCategoryType.CompareTo("LeaveLoading") == 0 && itemOfPaycategory.isSystemPayCategory)
                {
                    leaveLoadingId = itemOfPaycategory.id;
                    leaveLoadingName = itemOfPaycategory.name;
                    leaveLoadingIdFound = true;
                }
            }

            // Holds "EmpID;ItemID" keys of the employee's current rate rows in PayLists and
            // PaySetup, each key once. Keys of categories written below are removed, so whatever
            // remains at the end is deleted. It stays null unless this is a timesheet refresh, and
            // every use of it is inside a timesheet branch.
            List<string> lstEmpPayCatId = null;
            int typeId = (int)PaySetupTypeIDEnum.Rate;
            string strSql = string.Empty;
            if (enmEmpRefreshType == EmployeeRefreshType.Timesheet)
            {
                lstEmpPayCatId = new List<string>();
                // Example: rows with ItemID 3 and 7 for employee 42 give the keys "42;3" and
                // "42;7"; the same key found again in PaySetup below is not added twice.
                strSql = "Select * From PayLists Where TypeID = " + typeId + " AND EmpID = " + piEmployeeId;
                DataHandler dhPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);
                if (dhPayLists.IsValidDataSet())
                {
                    foreach (DataRow dr in dhPayLists.DataRows)
                    {
                        int empId = DataMethods.GetInteger(dr, "EmpID");
                        int itemId = DataMethods.GetInteger(dr, "ItemID");
                        string empIdItemId = empId + ";" + itemId;
                        if (!lstEmpPayCatId.Contains(empIdItemId))
                        {
                            lstEmpPayCatId.Add(empIdItemId);
                        }
                    }
                }
                dhPayLists.CloseDataHandler();


                strSql = "Select * From PaySetup Where TypeID = " + typeId.ToString() + " AND EmpID = " + piEmployeeId;
                DataHandler dhPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);
                if (dhPaySetup.IsValidDataSet())
                {
                    foreach (DataRow dr in dhPaySetup.DataRows)
                    {
                        int empId = DataMethods.GetInteger(dr, "EmpID");
                        int itemId = DataMethods.GetInteger(dr, "ItemID");
                        string empIdItemId = empId + ";" + itemId;
                        if (!lstEmpPayCatId.Contains(empIdItemId))
                        {
                            lstEmpPayCatId.Add(empIdItemId);
                        }
                    }
                }
                dhPaySetup.CloseDataHandler();
            }

            // Runs when the service returned at least one rate or a leave-loading category exists;
            // with neither, the timesheet keys collected above are not deleted either.
            if ((lstPayRates != null && lstPayRates.Count > 0) || leaveLoadingId > 0)
            {
                PayRateEncryption encrypt = new PayRateEncryption();

                strSql = "Select * From PayLists Where TypeID = " + typeId + " AND EmpID = " + piEmployeeId;
                // dhPayListsNew and dhPaySetupNew only supply and receive new rows, while existing
                // rows are edited through per-category handlers. dhPaySetupNew stays null outside
                // timesheet refreshes.
                DataHandler dhPayListsNew = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);
                DataHandler dhPaySetupNew = null;
                if (enmEmpRefreshType == EmployeeRefreshType.Timesheet)
                {
                    strSql = "Select * From PaySetup Where TypeID = " + typeId.ToString() + " AND EmpID = " + piEmployeeId;
                    dhPaySetupNew = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);
                }

                // A null list from a failed fetch is iterated as empty, so only the leave-loading
                // block can write.
                foreach (EmployeePayRateModel payRateModel in lstPayRates ?? new List<EmployeePayRateModel>())
                {
                    if (payRateModel.payCategoryId > 0 && payRateModel.payCategoryId > 0)
                    {
                        DataRow drPayForCategory = null;
                        bool isPayRateAdded = false;
                        strSql = "Select * From PayLists Where TypeID = " + typeId + " AND EmpID = " + piEmployeeId + "AND ItemID = " + payRateModel.payCategoryId;
                        // Reuses the existing PayLists row for this category when one is found
                        // (isPayRateAdded); otherwise it starts a new row from dhPayListsNew. The
                        // fields below are set either way.
                        DataHandler dhPayCat = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);

                        if (dhPayCat.IsValidDataSet())
                        {
                            drPayForCategory = dhPayCat.FirstDataRow;
                            isPayRateAdded = true;
                        }
                        else
                        {
                            drPayForCategory = dhPayListsNew.GetNewDataRow();
                        }

                        drPayForCategory["Description"] = payRateModel.payCategoryName;
                        drPayForCategory["EmpID"] = piEmployeeId;
                        drPayForCategory["ItemID"] = payRateModel.payCategoryId;
                        drPayForCategory["TypeID"] = typeId;

                        if (enmEmpRefreshType == EmployeeRefreshType.Timesheet)
                        {
                            DataRow drEmpPaySetup = null;
                            bool isEmpPaySetup = false;

                            strSql = "Select * From PaySetup Where TypeID = " + typeId.ToString() + " AND EmpID = " + piEmployeeId + "AND ItemID = " + payRateModel.payCategoryId;
                            DataHandler dhEmpPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);

                            if (dhEmpPaySetup.IsValidDataSet())
                            {
                                drEmpPaySetup = dhEmpPaySetup.FirstDataRow;
                                isEmpPaySetup = true;
                            }
                            else
                            {
                                drEmpPaySetup = dhPaySetupNew.GetNewDataRow();
                                // Only new PaySetup rows get UseDefaultSettings false; existing
                                // rows keep their setting.
                                drEmpPaySetup["UseDefaultSettings"] = false;
                            }

                            drEmpPaySetup["EmpID"] = piEmployeeId;
                            drEmpPaySetup["ItemID"] = payRateModel.payCategoryId;
                            drEmpPaySetup["TypeID"] = typeId;

                            // The explicit rate wins, and calculatedRate is used only when rate is
                            // not positive. The rate's string form is Base64-encoded before
                            // storing, and PayRate and ChargeOut get the same value. For an
                            // existing row the stored text is compared first, so an unchanged rate
                            // leaves both columns as they are.
                            if (payRateModel.rate > 0)
                            {
                                string strPayRate = payRateModel.rate.ToString();
                                strPayRate = encrypt.Base64Encode(strPayRate);
                                string nPayRate = DataMethods.GetString(drEmpPaySetup, "PayRate");
                                if ((!isEmpPaySetup) || (isEmpPaySetup && strPayRate != nPayRate))
                                {
                                    drEmpPaySetup["ChargeOut"] = drEmpPaySetup["PayRate"] = strPayRate;
                                }
                                //Remove the employee and category id which has been inserted/updated, so later we might need to delete rows.
                                lstEmpPayCatId.Remove(piEmployeeId + ";" + payRateModel.payCategoryId);
                            }
                            else if (payRateModel.calculatedRate > 0)
                            {
                                string strPayRate = payRateModel.calculatedRate.ToString();
                                strPayRate = encrypt.Base64Encode(strPayRate);
                                string nPayRate = DataMethods.GetString(drEmpPaySetup, "PayRate");
                                if ((!isEmpPaySetup) || (isEmpPaySetup && strPayRate != nPayRate))
                                {
                                    drEmpPaySetup["ChargeOut"] = drEmpPaySetup["PayRate"] = strPayRate;
                                }
                                //Remove the employee and category id which has been inserted/updated, so later we might need to delete rows.
                                lstEmpPayCatId.Remove(piEmployeeId + ";" + payRateModel.payCategoryId);
                            }
                            else
                            {
                                // With neither rate positive the category is dropped: its existing
                                // PaySetup and PayLists rows are deleted and saved, and its key
                                // stays in lstEmpPayCatId.
                                if (isEmpPaySetup)
                                {
                                    dhEmpPaySetup.DeleteDataRow(drEmpPaySetup);
                                    dhEmpPaySetup.UpdateDatabase();
                                }
                                if (isPayRateAdded)
                                {
                                    dhPayCat.DeleteDataRow(drPayForCategory);
                                    dhPayCat.UpdateDatabase();
                                }
                                dhEmpPaySetup.CloseDataHandler();
                                dhPayCat.CloseDataHandler();
                                continue;
                            }

                            // Existing rows are saved through their own handler; new rows are
                            // handed to dhPaySetupNew.
                            if (isEmpPaySetup)
                            {
                                dhEmpPaySetup.UpdateDatabase();
                            }
                            else
                            {
                                dhPaySetupNew.AddDataRow(drEmpPaySetup);
                            }
                            dhEmpPaySetup.CloseDataHandler();

                        }

                        // In a timesheet refresh every row that gets here has a positive rate,
                        // because zero-rate categories continued above. Outside timesheets, a
                        // category with neither rate positive is neither saved nor deleted.
                        if (enmEmpRefreshType == EmployeeRefreshType.Timesheet || payRateModel.rate > 0 || payRateModel.calculatedRate > 0)
                        {
                            if (isPayRateAdded)
                            {
                                dhPayCat.UpdateDatabase();
                            }
                            else
                            {
                                dhPayListsNew.AddDataRow(drPayForCategory);
                            }
                        }
                        dhPayCat.CloseDataHandler();
                    }
                }

                // Leave loading gets a PayLists row named after the service category and a
                // PaySetup row whose rate is the encoded text of "0". Its key is removed from
                // lstEmpPayCatId and the delete queries exclude its ItemID, so the stale-row pass
                // never removes it.
                if (enmEmpRefreshType == EmployeeRefreshType.Timesheet && leaveLoadingId > 0)
                {
                    DataRow drPayForCategory = null;
                    bool isPayRateAdded = false;
                    strSql = "Select * From PayLists Where TypeID = " + typeId + " AND EmpID = " + piEmployeeId + "AND ItemID = " + leaveLoadingId;
                    DataHandler dhPayCat = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);

                    if (dhPayCat.IsValidDataSet())
                    {
                        drPayForCategory = dhPayCat.FirstDataRow;
                        isPayRateAdded = true;
                    }
                    else
                    {
                        drPayForCategory = dhPayListsNew.GetNewDataRow();
                    }

                    drPayForCategory["Description"] = leaveLoadingName;
                    drPayForCategory["EmpID"] = piEmployeeId;
                    drPayForCategory["ItemID"] = leaveLoadingId;
                    drPayForCategory["TypeID"] = typeId;

                    if (isPayRateAdded)
                    {
                        dhPayCat.UpdateDatabase();
                        dhPayCat.CloseDataHandler();
                    }
                    else
                    {
                        dhPayListsNew.AddDataRow(drPayForCategory);
                    }

                    DataRow drEmpPaySetup = null;
                    bool isEmpPaySetup = false;

                    strSql = "Select * From PaySetup Where TypeID = " + typeId.ToString() + " AND EmpID = " + piEmployeeId + "AND ItemID = " + leaveLoadingId;
                    DataHandler dhEmpPaySetup = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);

                    if (dhEmpPaySetup.IsValidDataSet())
                    {
                        drEmpPaySetup = dhEmpPaySetup.FirstDataRow;
                        isEmpPaySetup = true;
                    }
                    else
                    {
                        drEmpPaySetup = dhPaySetupNew.GetNewDataRow();
                        drEmpPaySetup["UseDefaultSettings"] = false;
                    }

                    drEmpPaySetup["EmpID"] = piEmployeeId;
                    drEmpPaySetup["ItemID"] = leaveLoadingId;
                    drEmpPaySetup["TypeID"] = typeId;

                    string strPayRateLeave = "0";
                    strPayRateLeave = encrypt.Base64Encode(strPayRateLeave);
                    string nPayRateLeave = DataMethods.GetString(drEmpPaySetup, "PayRate");
                    if ((!isEmpPaySetup) || (isEmpPaySetup && strPayRateLeave != nPayRateLeave))
                    {
                        drEmpPaySetup["ChargeOut"] = drEmpPaySetup["PayRate"] = strPayRateLeave;
                    }
                    //Remove the employee and category id which has been inserted/updated, so later we might need to delete rows.
                    lstEmpPayCatId.Remove(piEmployeeId + ";" + leaveLoadingId);

                    if (isEmpPaySetup)
                    {
                        dhEmpPaySetup.UpdateDatabase();
                        dhEmpPaySetup.CloseDataHandler();
                    }
                    else
                    {
                        dhPaySetupNew.AddDataRow(drEmpPaySetup);
                    }

                }

                // The shared new-row handlers are closed only after both the category loop and the
                // leave-loading block have added rows to them.
                dhPayListsNew.CloseDataHandler();
                if (enmEmpRefreshType == EmployeeRefreshType.Timesheet)
                {
                    dhPaySetupNew.CloseDataHandler();
                }

                // Without the service's rates (the load failed) nothing is known to be stale, so
                // nothing is deleted.
                if (enmEmpRefreshType == EmployeeRefreshType.Timesheet && lstPayRates != null)
                {
                    // Each remaining key is a category that existed locally but got no positive
                    // rate from the service this time. Example: the keys "42;3" and "42;7" with a
                    // positive rate for category 3 leave "42;7", so the rows for ItemID 7 are
                    // deleted.
                    for (int count = 0; count < lstEmpPayCatId.Count; count++)
                    {
                        string[] arrTValue = lstEmpPayCatId[count].Split(';');
                        if (arrTValue != null && arrTValue.Length == 2)
                        {
                            // Only the first matching PayLists row is deleted, while the PaySetup
                            // query below removes every matching row.
                            strSql = "Select * From PayLists Where TypeID = " + typeId + " AND ItemID = " + arrTValue[1] + " AND EmpID = " + arrTValue[0] + "AND ItemID <> " + leaveLoadingId;
                            DataHandler dhDelPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);
                            if (dhDelPayLists.IsValidDataSet())
                            {
                                DataRow drDelPayLists = dhDelPayLists.FirstDataRow;
                                dhDelPayLists.DeleteDataRow(drDelPayLists);
                            }
                            dhDelPayLists.CloseDataHandler();

                            strSql = "Select * From PaySetup Where TypeID = " + typeId.ToString() + " AND ItemID = " + arrTValue[1] + " AND EmpID = " + arrTValue[0] + "AND ItemID <> " + leaveLoadingId;
                            dhDelPayLists = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, true);
                            if (dhDelPayLists.IsValidDataSet())
                            {
                                dhDelPayLists.DeleteAllDataRows();
                            }
                            dhDelPayLists.CloseDataHandler();
                        }
                    }
                }
            }
        }
    }
}
