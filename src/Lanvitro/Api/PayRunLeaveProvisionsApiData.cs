/*
 * Turns a pay run's leave accruals and earnings lines, fetched from the payroll API, into
 * job-costing rows totalled by job, cost centre and GL account. The two Get methods pull
 * per-employee dictionaries through PayRunApiData. On failure they show a message box and return
 * null, and a 401 is also recorded in HttpStatusKeyPayApi. GenerateEmployeeLeaveAccruedList merges
 * each employee's accruals per leave category. GenerateEmployeeLeaveProvisionsList prices accruals
 * with rates taken from earnings lines, while GenerateEmployeeLeaveTakensList picks leave-taken
 * earnings lines out by their notes. Both price paths check each PaySetup row, append problems to
 * the caller's error string, and hand priced rows to the two grouping methods, which emit expense
 * rows followed by provision rows.
 */
using LanvitroPayrollApiClient.DomainModels.V2.Employee;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using LanvitroPayrollApiClient.Exceptions;
using GaltaNor.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class PayRunLeaveProvisionsApiData : ApiBase
    {
        #region Variables

        /// <summary>
        /// User id and company number given to the second constructor; every PayRunApiData and
        /// DataHandler created here receives them, so the api-key constructor leaves them null and
        /// zero.
        /// </summary>
        private string msUserId;
        private int miCompanyNumber;
        /// <summary>
        /// Hold the business and pay run ids of the latest GetPayRunLeaveAccruedList call;
        /// GetPayRunEarningsLinesList does not update them.
        /// </summary>
        private int miBusinessId;
        private int miPayRunId;
        /// <summary>
        /// Starts as OK and is switched to Unauthorized by either Get method on a 401; nothing in
        /// this class sets it back, so after one 401 it stays Unauthorized for this instance.
        /// </summary>
        HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;


        #endregion

        #region Constructor

        /// <summary>
        /// Only passes the key to ApiBase; msUserId and miCompanyNumber keep their defaults, and
        /// those defaults are what the Get methods and database lookups then use.
        /// </summary>
        public PayRunLeaveProvisionsApiData(string psApiKey) : base(psApiKey)
        {
        }

        /// <summary>
        /// Lets a caller tell a 401, which returns null with no message box, apart from other
        /// failures, which also return null but show a box.
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        /// <summary>
        /// Stores the user and company so each later API client and database query is built for the
        /// same company.
        /// </summary>
        public PayRunLeaveProvisionsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Obtains a list of LeaveAccrualModel object from Keypay Api Client
        /// </summary>
        /// <returns>DictionaryList of List<LeaveAccrualModel></returns>
        public Dictionary<string, List<LeaveAccrualModel>> GetPayRunLeaveAccruedList(int piBusinessId, int piPayRunId)
        {
            miBusinessId = piBusinessId;
            miPayRunId = piPayRunId;

            // This empty dictionary is always replaced by the API result or left unused; the
            // method returns either the API result or null, never this instance.
            Dictionary<string, List<LeaveAccrualModel>> DictPayRunLeaveAccrued = new Dictionary<string,List<LeaveAccrualModel>>();
            string sApiMessage = string.Empty;
            try
            {
                PayRunApiData PayRunApiData = new PayRunApiData(msUserId, miCompanyNumber);
                // If LeaveAccrualResponse returns null, reading Leave throws a
                // NullReferenceException, which the general catch turns into a message box and a
                // null result.
                DictPayRunLeaveAccrued = PayRunApiData.LeaveAccrualResponse(piBusinessId, piPayRunId).Leave;

                
                // A response whose Leave is null raises no exception, so control falls through to
                // the message box with an empty message and the method returns null.
                if (DictPayRunLeaveAccrued != null)
                {
                    return DictPayRunLeaveAccrued ;
                }
                
            }
            catch (ApiClientHttpException e)
            {
                // A 401 returns null without a message box, leaving the caller to react to
                // HttpStatusKeyPayApi.
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return null;
                }
                else
                {
                    // For other HTTP errors the response body, not the exception message, becomes
                    // the message box text.
                    sApiMessage = e.ResponseContent;
                }
            }
            catch (Exception ex)
            {
                sApiMessage = ex.Message;
            }
            MessageBox.Show(sApiMessage.ToString(), " Failed to load Pay Run LeaveAccrued List from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }

        /// <summary>
        /// Obtains a list of EarningsLineModel object from Keypay Api Client
        /// </summary>
        /// <returns>DictionaryList of List<EarningsLineModel></returns>
        public Dictionary<string, List<EarningsLineModel>> GetPayRunEarningsLinesList(int piBusinessId, int piPayRunId)
        {
            Dictionary<string, List<EarningsLineModel>> DictPayRunEarningsLines = new Dictionary<string, List<EarningsLineModel>>();
            string sApiMessage = string.Empty;
            try
            {
                PayRunApiData PayRunApiData = new PayRunApiData(msUserId, miCompanyNumber);
                // Same pattern as the accrual call: a null response throws and is caught below,
                // and a null EarningsLines dictionary falls through.
                DictPayRunEarningsLines = PayRunApiData.EarningsLineResponse(piBusinessId, piPayRunId).EarningsLines;

                if (DictPayRunEarningsLines != null) 
                {
                    return DictPayRunEarningsLines;
                }

            }
            catch (ApiClientHttpException e)
            {
                sApiMessage = e.ResponseContent;
                // Cleared here and in the general catch so the null check below shows the box for
                // every failure path that reaches it.
                DictPayRunEarningsLines = null;

                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return DictPayRunEarningsLines;
                }
                else
                {
                    sApiMessage = e.ResponseContent;
                }
            }
            catch (Exception ex)
            {
                DictPayRunEarningsLines = null;
                sApiMessage = ex.Message;
            }

            // The non-null and 401 cases have already returned, so every path reaching this check
            // has a null dictionary and shows the box.
            if (DictPayRunEarningsLines == null)
            {
                MessageBox.Show(sApiMessage.ToString(), " Failed to load Pay Run Earnings Lines List from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return DictPayRunEarningsLines;
        }

        #region Leave Provisions

        /// <summary>
        /// Generate Employee Leave Accrued List, grouped by category.
        /// </summary>
        /// <returns>LeaveAccuedList by empoyee, and then by category; the Leave amount is the total amount for the category.</returns>
        public Dictionary<string, List<LeaveAccrualModel>> GenerateEmployeeLeaveAccruedList(Dictionary<string, List<LeaveAccrualModel>> objDictPayRunLeaveAccrued)
        {
            // Stays null when the input is null or empty, so callers get null rather than an empty
            // dictionary.
            Dictionary<string, List<LeaveAccrualModel>> objDictEmpLeaveAccruedList = null;

            if (objDictPayRunLeaveAccrued != null && objDictPayRunLeaveAccrued.Count > 0)
            {
                objDictEmpLeaveAccruedList = new Dictionary<string, List<LeaveAccrualModel>>();

                var empList = (from x in objDictPayRunLeaveAccrued.Keys
                               select x).ToList<string>();
                foreach (var empKey in empList)
                {
                    List<LeaveAccrualModel> empLeaveAccruedsList = objDictPayRunLeaveAccrued[empKey];
                    List<LeaveAccrualModel> empGroupedLeaveAccruedsList = new List<LeaveAccrualModel>();
                    // Groups keep the order in which each LeaveCategoryId first appears in the
                    // employee's list.
                    var empLeaveList = from s in empLeaveAccruedsList
                                       group s by s.LeaveCategoryId into grpLeaves
                                       select grpLeaves;
                    foreach (var grpLeaves in empLeaveList)
                        {
                            // The first accrual of each group is reused as the merged entry and
                            // its Amount is overwritten, so the caller's input objects are
                            // changed: amounts 2.5 and 1.5 for one category leave that first
                            // object at 4.0.
                            LeaveAccrualModel leave = grpLeaves.First<LeaveAccrualModel>();
                            leave.Amount = grpLeaves.Sum(s => s.Amount);
                            empGroupedLeaveAccruedsList.Add(leave);
                        }

                    // Every employee key is kept, so an employee with an empty accrual list maps
                    // to an empty list; a null list would make the LINQ grouping throw.
                    objDictEmpLeaveAccruedList.Add(empKey, empGroupedLeaveAccruedsList);
                }
            }
            return objDictEmpLeaveAccruedList;
        }

        /// <summary>
        /// Generates Leave Provisions DataModel Object for JobCosting. 
        /// </summary>
        /// <param name="sError">Accumulates the validation errors</param>
        /// <param name="DictPayRunEmpCombinedLeaveAccruedList">Employee List of Accrued Leaves</param>
        /// <param name="DictPayRunEmpCombinedEarningsLineList">EarningsLine List of Employee</param>
        /// <returns>Leave Provision List grouped by expense and provision GL accounts</returns>
        public List<PayRunPaySetupLeaveProvisionDataModel> GenerateEmployeeLeaveProvisionsList(ref string sError,
            Dictionary<string, List<LeaveAccrualModel>> DictPayRunEmpCombinedLeaveAccruedList, Dictionary<string, List<EarningsLineModel>> DictPayRunEmpCombinedEarningsLineList)
        {
            List<PayRunPaySetupLeaveProvisionDataModel> colResult = new List<PayRunPaySetupLeaveProvisionDataModel>();
            List<PayRunPaySetupLeaveProvisionDataModel> colGroupedResult = new List<PayRunPaySetupLeaveProvisionDataModel>();
            // If either dictionary is null or empty, no query runs and an empty list, not null, is
            // returned.
            if (DictPayRunEmpCombinedLeaveAccruedList != null && DictPayRunEmpCombinedLeaveAccruedList.Count > 0 && DictPayRunEmpCombinedEarningsLineList != null && DictPayRunEmpCombinedEarningsLineList.Count > 0)
            {
                int iTypeID = (int)PaySetupTypeIDEnum.LeaveProvision;

                foreach (var employeeLA in DictPayRunEmpCombinedLeaveAccruedList)
                {

                    string keypayEmpID = employeeLA.Key;
                    // Looked up once per employee; accruals of an employee with no earnings lines
                    // are still queried and validated but never priced.
                    bool bFoundEarningsLine = DictPayRunEmpCombinedEarningsLineList.ContainsKey(keypayEmpID);

                    List<LeaveAccrualModel> employeeLeaveList = employeeLA.Value;

                    if (employeeLeaveList != null && employeeLeaveList.Count > 0)
                    {

                        foreach (var leaveBalance in employeeLeaveList)
                        {
                            // Reads the employee's leave-provision PaySetup row for this leave
                            // category; ToSqlNumber writes NULL for a non-numeric id, and in
                            // standard SQL that comparison matches no row, so the accrual is
                            // skipped.
                            string sSQL = "Select JobNo, LeaveExpGL, LeaveProvGL, CostCentre, ItemID, LPRateID from PaySetup Where EmpID = " + ToSqlNumber(keypayEmpID) + " AND TypeID = " + iTypeID + " And ItemID = " + ToSqlNumber(leaveBalance.LeaveCategoryId);

                            DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);
                            // Only the first matching row is used; when there is none the accrual
                            // is dropped with no error, though the handler is still closed below.
                            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount >= 1)
                            {
                                DataRow dr = objDataHandler.FirstDataRow;
                                // LPRateID names the pay category whose earnings-line rate prices
                                // this leave.
                                int iLPRateID = DataMethods.GetInteger(dr, "LPRateID");

                                PayRunPaySetupLeaveProvisionDataModel objPaySetup = new PayRunPaySetupLeaveProvisionDataModel();
                                objPaySetup.JobNo = DataMethods.GetString(dr, "JobNo");
                                objPaySetup.CostCentre = DataMethods.GetString(dr, "CostCentre");
                                objPaySetup.LeaveExpGL = DataMethods.GetDouble(dr, "LeaveExpGL");
                                objPaySetup.LeaveProvGL = DataMethods.GetDouble(dr, "LeaveProvGL");
                                
                                int iItemID = DataMethods.GetInteger(dr, "ItemID");

                                //validate paysetup account
                                string GLvalidation = ValidateLeaveProvisionCategory(PaySetupTypeIDEnum.Leave, iItemID, msUserId, miCompanyNumber, objPaySetup.LeaveExpGL, objPaySetup.LeaveProvGL, objPaySetup.JobNo, objPaySetup.CostCentre);


                                if (string.IsNullOrEmpty(GLvalidation))
                                {
                                    if (bFoundEarningsLine)
                                    {
                                        // Collects the rates of this employee's earnings lines
                                        // whose PayCategoryId text equals the LPRateID, for
                                        // example "42" for LPRateID 42.
                                        List<double?> empEarningList = DictPayRunEmpCombinedEarningsLineList[keypayEmpID]
                                            .Where(x => x.PayCategoryId == iLPRateID.ToString()).Select(x => x.Rate).ToList();

                                        // An employee with no line in that pay category, or whose
                                        // first matching rate is null, contributes nothing and
                                        // adds no error.
                                        if (empEarningList.Count > 0)
                                        {
                                            if (empEarningList[0].HasValue)
                                            {
                                                // Accrued amount times the first matching rate, for
                                                // example 7.6 × 35.00 = 266.00; any later matching
                                                // lines are ignored.
                                                objPaySetup.Amount = leaveBalance.Amount * empEarningList[0].GetValueOrDefault();

                                                colResult.Add(objPaySetup);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Errors accumulate across every employee and category in the
                                    // caller's string, each ending with a newline from the
                                    // validator.
                                    sError = sError + GLvalidation;
                                }
                            }
                            objDataHandler.CloseDataHandler();
                        }
                    }
                }


                // Each priced row feeds both groupings, so its amount appears once on the expense
                // side and once on the provision side of the result.
                if (colResult != null && colResult.Count > 0)
                {
                    colGroupedResult = GetGroupedLeaveExpenseGLList(colResult);


                    List<PayRunPaySetupLeaveProvisionDataModel> colGroupedResultLeaveProvision = GetGroupedLeaveProvisionGLList(colResult);
                    if (colGroupedResultLeaveProvision != null && colGroupedResultLeaveProvision.Count > 0)
                    {
                        // Expense rows come first and provision rows follow; callers tell them
                        // apart by bIsLeaveExpGL.
                        colGroupedResult.AddRange(colGroupedResultLeaveProvision);
                    }
                }
            }
            return colGroupedResult;
        }

        public List<PayRunPaySetupLeaveProvisionDataModel> GetGroupedLeaveExpenseGLList(List<PayRunPaySetupLeaveProvisionDataModel>
            ResultLeaveProvisionsList, bool bLeaveTaken = false)
        {
            List<PayRunPaySetupLeaveProvisionDataModel> ResultLeaveExpensesList = null;

            // A null list throws here; an empty list returns null rather than an empty list.
            if (ResultLeaveProvisionsList.Count > 0)
            {
                ResultLeaveExpensesList = new List<PayRunPaySetupLeaveProvisionDataModel>();
                // Rows sharing job, cost centre and expense GL collapse into one, and groups are
                // sorted by JobNo; because OrderBy is stable, groups with the same JobNo keep
                // first-appearance order.
                var groups = from r in ResultLeaveProvisionsList
                             group r by new
                             {
                                 r.JobNo,
                                 r.CostCentre,
                                 r.LeaveExpGL
                             } into g
                             orderby g.Key.JobNo
                             select new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() };

                if (groups.Count() > 0)
                {
                    foreach (var grp in groups)
                    {
                        double dAmount = 0;
                        var v = new PayRunPaySetupLeaveProvisionDataModel();
                        for (int i = 0; i < grp.Elements.Count(); i++)
                        {
                            // Two rows for job J1, cost centre 10 and expense GL 6100 with amounts
                            // 266 and 134 give a single row of 400.
                            dAmount = dAmount + grp.Elements.ElementAt(i).Amount;
                        }
                        // The leave-taken path passes true so its totals are written as negatives,
                        // for example -400.
                        if (bLeaveTaken)
                        {
                            v.Amount = -dAmount;
                        }
                        else
                        {
                            v.Amount = dAmount;
                        }
                        // Only job, cost centre and expense GL are copied; LeaveProvGL keeps the
                        // model's default on expense rows.
                        v.CostCentre = grp.Elements.ElementAt(0).CostCentre;
                        v.JobNo = grp.Elements.ElementAt(0).JobNo;
                        v.LeaveExpGL = grp.Elements.ElementAt(0).LeaveExpGL;
                        // Marks the row as an expense-side entry so consumers post it to
                        // LeaveExpGL.
                        v.bIsLeaveExpGL = true;
                        ResultLeaveExpensesList.Add(v);
                    }
                }
            }
            return ResultLeaveExpensesList;
        }

        public List<PayRunPaySetupLeaveProvisionDataModel> GetGroupedLeaveProvisionGLList(List<PayRunPaySetupLeaveProvisionDataModel>
            ResultLeaveProvisionsList, bool bLeaveTaken = false)
        {
            List<PayRunPaySetupLeaveProvisionDataModel> ResultLeaveExpensesList = null;

            if (ResultLeaveProvisionsList.Count > 0)
            {
                ResultLeaveExpensesList = new List<PayRunPaySetupLeaveProvisionDataModel>();
                // Same as the expense grouping, except rows are keyed and totalled by LeaveProvGL,
                // so two rows sharing a provision GL but differing in expense GL merge here.
                var groups = from r in ResultLeaveProvisionsList
                             group r by new
                             {
                                 r.JobNo,
                                 r.CostCentre,
                                 r.LeaveProvGL
                             } into g
                             orderby g.Key.JobNo
                             select new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() };

                if (groups.Count() > 0)
                {
                    foreach (var grp in groups)
                    {
                        double dAmount = 0;
                        var v = new PayRunPaySetupLeaveProvisionDataModel();
                        for (int i = 0; i < grp.Elements.Count(); i++)
                        {
                            dAmount = dAmount + grp.Elements.ElementAt(i).Amount;
                        }
                        if (bLeaveTaken)
                        {
                            v.Amount = -dAmount;
                        }
                        else
                        {
                            v.Amount = dAmount;
                        }

                        v.CostCentre = grp.Elements.ElementAt(0).CostCentre;
                        v.JobNo = grp.Elements.ElementAt(0).JobNo;
                        v.LeaveProvGL = grp.Elements.ElementAt(0).LeaveProvGL;
                        // Marks the row as a provision-side entry; LeaveExpGL keeps the model's
                        // default.
                        v.bIsLeaveExpGL = false;
                        ResultLeaveExpensesList.Add(v);
                    }
                }
            }
            return ResultLeaveExpensesList;
        }

        public string ValidateLeaveProvisionCategory(PaySetupTypeIDEnum pTypeID, int piItemId, string psUserId, int piCompanyNumber,
            double pLeaveExpGL, double pLeaveProvGL, string pJob = "", string pCC = "", bool bLeaveTaken = false)
        {
            string sResult = string.Empty;

            // GL numbers below 1, including the default 0 for an unset column, count as missing.
            if (pLeaveExpGL < 1)
                sResult = sResult + " LeaveExpGL account ";
            // The leave-taken path passes true, so only the expense GL is required there and
            // pLeaveProvGL is ignored.
            if (pLeaveProvGL < 1 && !bLeaveTaken)
                sResult = sResult + " pLeaveProvGL account ";
            if (string.IsNullOrEmpty(pJob))
                sResult = sResult + " Job No ";
            if (string.IsNullOrEmpty(pCC))
                sResult = sResult + " Cost Centre ";

            // An empty string means valid. Otherwise, with expense GL 0 and a blank cost centre,
            // the result is the item description, " has missing fields : ", " LeaveExpGL account
            // Cost Centre " and a newline.
            if (!string.IsNullOrEmpty(sResult))
            {
                sResult = Lanvitro.Common.PayListsData.GetItemDescription(pTypeID, piItemId, psUserId, piCompanyNumber) + " has missing fields : " + sResult + "\n";
                 
            }
            return sResult;
        }
        #endregion

        /// <summary>
        /// Generate Employee Leave Takens List
        /// </summary>
        /// <returns>Leave Taken List grouped by expense and provision GL accounts; the amounts are negated.</returns>
        public List<PayRunPaySetupLeaveProvisionDataModel> GenerateEmployeeLeaveTakensList(ref string sError,
            Dictionary<string, List<EarningsLineModel>> DictPayRunEmpCombinedEarningsLineList)
        {
            List<PayRunPaySetupLeaveProvisionDataModel> colResult = new List<PayRunPaySetupLeaveProvisionDataModel>();
            List<PayRunPaySetupLeaveProvisionDataModel> colGroupedResult = new List<PayRunPaySetupLeaveProvisionDataModel>();

            if ( DictPayRunEmpCombinedEarningsLineList != null && DictPayRunEmpCombinedEarningsLineList.Count > 0)
            {
                // Leave taken is costed through the same leave-provision PaySetup rows as
                // accruals.
                int iTypeID = (int)PaySetupTypeIDEnum.LeaveProvision;

                foreach (var empListEarningsLine in DictPayRunEmpCombinedEarningsLineList)
                {
                    string keypayEmpID = empListEarningsLine.Key;
                    List<EarningsLineModel> objDictEmpEarningsLineList = empListEarningsLine.Value;

                    if (objDictEmpEarningsLineList != null && objDictEmpEarningsLineList.Count > 0)
                    {

                        foreach (var leaveTypeEmployee in objDictEmpEarningsLineList)
                        {
                            string sNotes = leaveTypeEmployee.Notes;

                            // Only earnings lines whose notes contain "Leave taken:" are treated
                            // as leave taken; every other line is skipped silently.
                            if (!string.IsNullOrWhiteSpace(sNotes) &&  sNotes.Contains("Leave taken:"))
                            {
                                string sLeaveName = string.Empty;
                                // -1 means no leave name could be read from the notes or no
                                // matching leave item exists, and such lines are skipped without
                                // an error.
                                int ilLeaveItemID = GetLeaveCategoryID(keypayEmpID, sNotes, ref sLeaveName);
                                if (ilLeaveItemID != -1)
                                {
                                    // Unlike the accrual path, the row must also have LPRateID
                                    // equal to this earnings line's pay category, so the same
                                    // leave taken under another pay category finds no row.
                                    string sSQL = "Select JobNo, LeaveExpGL, LeaveProvGL, CostCentre, LPRateID from PaySetup Where EmpID = " + ToSqlNumber(keypayEmpID) + " AND TypeID = " + iTypeID + " AND ItemID = " + ilLeaveItemID + " And LPRateID = " + ToSqlNumber(leaveTypeEmployee.PayCategoryId);

                                    DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);

                                    if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount >= 1)
                                    {
                                        DataRow dr = objDataHandler.FirstDataRow;
                                        int iLPRateID = DataMethods.GetInteger(dr, "LPRateID");

                                        PayRunPaySetupLeaveProvisionDataModel objPaySetup = new PayRunPaySetupLeaveProvisionDataModel();
                                        objPaySetup.JobNo = DataMethods.GetString(dr, "JobNo");
                                        objPaySetup.CostCentre = DataMethods.GetString(dr, "CostCentre");
                                        objPaySetup.LeaveExpGL = DataMethods.GetDouble(dr, "LeaveExpGL");
                                        objPaySetup.LeaveProvGL = DataMethods.GetDouble(dr, "LeaveProvGL");


                                        // The leave category is passed as the item ID, as on the
                                        // accrual path, so an error message names that category.
                                        string GLvalidation = ValidateLeaveProvisionCategory(PaySetupTypeIDEnum.Leave, ilLeaveItemID, msUserId, miCompanyNumber,
                                            objPaySetup.LeaveExpGL, 0, objPaySetup.JobNo, objPaySetup.CostCentre, true);

                                        if (string.IsNullOrEmpty(GLvalidation))
                                        {
                                            // Uses the line's Earnings value directly rather than
                                            // hours times a rate; the grouping below negates it,
                                            // so both expense and provision rows come out
                                            // negative.
                                            objPaySetup.Amount = leaveTypeEmployee.Earnings;
                                            colResult.Add(objPaySetup);
                                        }
                                        else
                                        {
                                            sError = sError + GLvalidation;
                                        }
                                    }
                                    objDataHandler.CloseDataHandler();
                                }
                            }
                        }
                    }
                }


                if (colResult != null && colResult.Count > 0)
                {
                    colGroupedResult = GetGroupedLeaveExpenseGLList(colResult, true);


                    List<PayRunPaySetupLeaveProvisionDataModel> colGroupedResultLeaveProvision = GetGroupedLeaveProvisionGLList(colResult, true);
                    if (colGroupedResultLeaveProvision != null && colGroupedResultLeaveProvision.Count > 0)
                    {
                        colGroupedResult.AddRange(colGroupedResultLeaveProvision);
                    }
                }
            }
            return colGroupedResult;
        }

        /// <summary>
        /// Returns the Payroll Item Description from the PayLists Table
        /// </summary>
        /// <param name="iTypeID"> Payroll TypeId</param>
        /// <param name="sEmpID">Employee Id</param>
        /// <param name="sItemID">Payroll ItemId</param>
        /// <returns>Item Description</returns>
        private string GetItemDescription(int iTypeID, string sEmpID, string sItemID)
        {
            string sDescription = string.Empty;
            // Both ids go through ToSqlNumber, so a non-numeric id gives NULL, and an empty
            // description is returned when no row matches.
            string sSQL = "SELECT Description, TypeID, EmpID, ItemID FROM PayLists WHERE TypeID = " + iTypeID.ToString() + " And EmpID = " + ToSqlNumber(sEmpID) + " AND ItemID = " + ToSqlNumber(sItemID);

            DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);
            if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount >= 1)
            {
                sDescription = DataMethods.GetString(objDataHandler.FirstDataRow, "Description");
            }
            objDataHandler.CloseDataHandler();

            return sDescription;
        }

        private int GetLeaveCategoryID(string sEmpID, string sNotes, ref string sLeaveName)
        {
            int iLeaveID = -1;

            // The leave name is everything after the first "hours ", so a note such as "Leave
            // taken: 7.6 hours Annual Leave" yields "Annual Leave"; any trailing text stays part
            // of the name.
            string sPhrase = "hours ";
            int iIndex = sNotes.IndexOf(sPhrase);
            if (iIndex != -1)
            {
                sLeaveName = sNotes.Substring(iIndex + sPhrase.Length);

                // A note ending right after "hours " leaves a blank name and returns -1 with no
                // query.
                if (!string.IsNullOrWhiteSpace(sLeaveName))
                {
                    int iTypeID = (int)PaySetupTypeIDEnum.Leave;
                    // Single quotes in the name are doubled so it fits inside the quoted literal,
                    // and the name must equal a Leave-type Description for this employee exactly.
                    string sSQL = "SELECT Description, TypeID, EmpID, ItemID FROM PayLists WHERE TypeID = " + iTypeID.ToString() + " And EmpID = " + ToSqlNumber(sEmpID) + " AND Description = '" + sLeaveName.Replace("'", "''") + "'";
                    DataHandler objDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, sSQL, false);
                    if (objDataHandler.IsValidDataSet() && objDataHandler.DataRowCount >= 1)
                    {
                        // Only the first matching PayLists row supplies the ItemID; sLeaveName is
                        // still set for the caller even when no row matches.
                        iLeaveID = DataMethods.GetInteger(objDataHandler.FirstDataRow, "ItemID");
                    }
                    objDataHandler.CloseDataHandler();
                }
            }
            return iLeaveID;
        }

        /// <summary>
        /// Returns the value as a numeric SQL literal, or NULL when it is not a whole number.
        /// </summary>
        private static string ToSqlNumber(string sValue)
        {
            long lValue;
            // Leading and trailing whitespace is accepted, so " 42 " becomes 42 and "00123"
            // becomes 123, while "12a", an empty string or null become NULL.
            return long.TryParse(sValue, out lValue) ? lValue.ToString() : "NULL";
        }

        #endregion
    }
}
