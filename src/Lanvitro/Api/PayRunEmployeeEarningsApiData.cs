/*
 * Fetches a pay run's per-employee totals through the payroll API client and turns each employee's
 * net or gross earnings into wages-category rows. GetPayRunTotalsDetailList runs first, and its
 * list feeds GetPayRunEmpNetEarningList or GetPayRunEmpGrossEarningList. Each of those keys one
 * amount by employee id and passes the map to Common.PayRunEmployeeAmountList, built from the
 * stored user id and company number. When more than one row comes back,
 * Common.PayRunGroupByWagesCategory groups them. An unauthorized API response is kept in
 * HttpStatusKeyPayApi and is not shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System.Net;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class PayRunEmployeeEarningsApiData : ApiBase
    {
        #region Variables
        string msUserId;
        int miCompanyNumber;
        /// <summary>
        /// Starts as OK and is set only by GetPayRunTotalsDetailList, to Unauthorized; nothing here
        /// sets it back, so callers read it after that call.
        /// </summary>
        System.Net.HttpStatusCode mHttpStatusKeyPayApi = System.Net.HttpStatusCode.OK;
        #endregion

        #region "Constructor"
        /// <summary>
        /// Leaves msUserId and miCompanyNumber unset, so an instance made this way passes null and
        /// 0 to Common.PayRunEmployeeAmountList.
        /// </summary>
        public PayRunEmployeeEarningsApiData(string psApiKey) : base(psApiKey) { }

        public System.Net.HttpStatusCode HttpStatusKeyPayApi
        {
            get { return mHttpStatusKeyPayApi; }
        }

        /// <summary>
        /// Keeps the user id and company number because both earnings methods pass them on to
        /// Common.PayRunEmployeeAmountList.
        /// </summary>
        public PayRunEmployeeEarningsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }
        #endregion

        #region "GetPayRunTotalsDetailList"
        /// <summary>
        /// Returns PayRunTotals from the pay run details, or an empty list when the call fails. On
        /// a 401 the failure is silent and only HttpStatusKeyPayApi shows it; any other failure
        /// shows an error box with the response content or the exception message.
        /// </summary>
        public List<PayRunTotalDetailsModel> GetPayRunTotalsDetailList(int piBusinessId, int piPayRunId)
        {
            string sErrMsg = string.Empty;
            PayRunDetailsModel objApiPayRunDetails = null;
            // A failed call returns this empty list rather than null.
            List<PayRunTotalDetailsModel> apiPayRunTotalDetails = new List<PayRunTotalDetailsModel>();
            try
            {
                objApiPayRunDetails = PayrollApi.PayRun.Details.Get(piBusinessId, piPayRunId);
                apiPayRunTotalDetails = objApiPayRunDetails.PayRunTotals;
            }
            catch (LanvitroPayrollApiClient.Exceptions.ApiClientHttpException exApi)
            {
                objApiPayRunDetails = null;
                if (exApi.StatusCode.Equals(HttpStatusCode.Unauthorized))
                {
                    mHttpStatusKeyPayApi = System.Net.HttpStatusCode.Unauthorized;
                    // Returns before the message box, so an unauthorized call shows nothing to the
                    // user.
                    return apiPayRunTotalDetails;

                }
                else
                    sErrMsg = exApi.ResponseContent;
            }
            catch (Exception err)
            {
                sErrMsg = err.Message;
                objApiPayRunDetails = null;
            }

            // objApiPayRunDetails stays non-null only when Get and the PayRunTotals read both
            // succeeded, so this fires for the failure paths that did not return early.
            if (objApiPayRunDetails == null)
            {
                MessageBox.Show(sErrMsg.ToString(), " Failed to load Pay Run Totals of Details from KeyPay site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return apiPayRunTotalDetails;
        }

        #endregion

        #region "EMPLOYEE [GROSS] and [NET]"
        /// <summary>
        /// Returns null when the totals list is null or empty, or when the lookup gives no rows;
        /// sError is filled by that lookup. Example: employees 7 and 9 with net 1200.5 and 980 give
        /// {"7": 1200.5, "9": 980}. One returned row is used as is; two or more are grouped by
        /// wages category.
        /// </summary>
        public List<PayRunPaySetupWagesDataModel> GetPayRunEmpNetEarningList(List<PayRunTotalDetailsModel> objPayRunTotalsList, ref string sError)
        {
            Dictionary<string, double> objEmpDictionary = null;
            List<PayRunPaySetupWagesDataModel> apiPayRunPaySetupWages = null;
            if (objPayRunTotalsList != null && objPayRunTotalsList.Count > 0)
            {
                if (objEmpDictionary == null)
                    objEmpDictionary = new Dictionary<string, double>();

                foreach (PayRunTotalDetailsModel Emptotals in objPayRunTotalsList)
                {
                    // Dictionary.Add throws ArgumentException if two totals carry the same
                    // EmployeeId, and nothing in this method catches it.
                    objEmpDictionary.Add(Emptotals.EmployeeId.ToString(), Emptotals.NetEarnings);
                }

                if (objEmpDictionary != null && objEmpDictionary.Count > 0)
                {
                    Common.PayRunEmployeeAmountList objPayRunEmployeeAmountList = new Common.PayRunEmployeeAmountList(msUserId, miCompanyNumber);
                    List<PayRunPaySetupWagesDataModel> objPayRunPaySetupWages = objPayRunEmployeeAmountList.GetEmployeeAmountWagesCategoryList(objEmpDictionary, ref sError);

                    if (objPayRunPaySetupWages.Count > 0)
                    {
                        apiPayRunPaySetupWages = new List<PayRunPaySetupWagesDataModel>();

                        // A single row needs no grouping, so it is copied straight into the
                        // result.
                        if (objPayRunPaySetupWages.Count == 1)
                        {
                            apiPayRunPaySetupWages.Add(objPayRunPaySetupWages[0]);
                        }
                        else
                        {
                            apiPayRunPaySetupWages = Common.PayRunGroupByWagesCategory.GetGroupedListGroupByWagesCategory(objPayRunPaySetupWages);
                        }
                    }
                }
            }

            return apiPayRunPaySetupWages;
        }
        #endregion

        #region "EMPLOYEE [GROSS] and [NET]"
        /// <summary>
        /// Same flow and null returns as GetPayRunEmpNetEarningList, but keyed on GrossEarnings, so
        /// an employee with gross 1500 maps to 1500 under their id.
        /// </summary>
        public List<PayRunPaySetupWagesDataModel> GetPayRunEmpGrossEarningList(List<PayRunTotalDetailsModel> objPayRunTotalsList, ref string sError)
        {
            Dictionary<string, double> objEmpDictionary = null;
            List<PayRunPaySetupWagesDataModel> apiPayRunPaySetupWages = null;

            if (objPayRunTotalsList != null && objPayRunTotalsList.Count > 0)
            {
                objEmpDictionary = new Dictionary<string, double>();

                foreach (PayRunTotalDetailsModel Emptotals in objPayRunTotalsList)
                {
                    // As in the net method, a repeated EmployeeId makes Add throw.
                    objEmpDictionary.Add(Emptotals.EmployeeId.ToString(), Emptotals.GrossEarnings);
                }

                if (objEmpDictionary != null && objEmpDictionary.Count > 0)
                {
                    Common.PayRunEmployeeAmountList objPayRunEmployeeAmountList = new Common.PayRunEmployeeAmountList(msUserId, miCompanyNumber);
                    List<PayRunPaySetupWagesDataModel> objPayRunPaySetupWages = objPayRunEmployeeAmountList.GetEmployeeAmountWagesCategoryList(objEmpDictionary, ref sError);

                    if (objPayRunPaySetupWages.Count > 0)
                    {
                        apiPayRunPaySetupWages = new List<PayRunPaySetupWagesDataModel>();

                        if (objPayRunPaySetupWages.Count == 1)
                        {
                            apiPayRunPaySetupWages.Add(objPayRunPaySetupWages[0]);
                        }
                        else
                        {
                            apiPayRunPaySetupWages = Common.PayRunGroupByWagesCategory.GetGroupedListGroupByWagesCategory(objPayRunPaySetupWages);
                        }
                    }
                }
            }

            return apiPayRunPaySetupWages;
        }
        #endregion
    }
}
