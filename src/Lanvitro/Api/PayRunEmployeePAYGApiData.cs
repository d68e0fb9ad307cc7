/*
 * Turns each employee's withholding total from a pay run into tax-category rows, or into
 * wages-category adjustment rows with negated amounts. Both methods add PaygWithholdingAmount,
 * SfssAmount and HelpAmount per employee, key the sum by employee id and pass the map to
 * Common.PayRunEmployeeAmountList built from the stored user id and company number.
 * GetPayRunEmpPAYGList asks it for tax-category rows and groups any that come back.
 * GetPayRunEmpPAYGAdjustmentList sets UseTaxGL, asks for wages-category rows and flips the sign of
 * every amount it returns.
 */
using System.Collections.Generic;
using LanvitroPayrollApiClient;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System.Windows.Forms;

namespace Lanvitro.Api
{
    public class PayRunEmployeePAYGApiData : ApiBase
    {
        #region Variables
        string msUserId;
        int miCompanyNumber;
        #endregion

        #region "Constructor"
        /// <summary>
        /// Leaves msUserId and miCompanyNumber unset, so both methods pass null and 0 to
        /// Common.PayRunEmployeeAmountList on an instance made this way.
        /// </summary>
        public PayRunEmployeePAYGApiData(string psApiKey) : base(psApiKey) { }

        public PayRunEmployeePAYGApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }
        #endregion

        #region "EMPLOYEE PAYG ------- [PayRunPaySetupTaxDataModel] "
        /// <summary>
        /// Returns null when the totals list is null or empty, or when no tax rows come back;
        /// sError is filled by the category lookup.
        /// </summary>
        public List<PayRunPaySetupTaxDataModel> GetPayRunEmpPAYGList(List<PayRunTotalDetailsModel> objPayRunTotalsList, ref string sError)
        {
            Dictionary<string, double> objEmpDictionary = null;
            List<PayRunPaySetupTaxDataModel> apiPayRunPaySetupTax = null;
            double totalWithholdings;

            if (objPayRunTotalsList != null && objPayRunTotalsList.Count > 0)
            {
                objEmpDictionary = new Dictionary<string, double>();

                foreach (PayRunTotalDetailsModel Emptotals in objPayRunTotalsList)
                {
                    // Example: PaygWithholdingAmount 300, SfssAmount 20 and HelpAmount 45 give 365
                    // for that employee.
                    totalWithholdings = Emptotals.PaygWithholdingAmount + Emptotals.SfssAmount + Emptotals.HelpAmount;
                    // Add throws ArgumentException on a repeated EmployeeId, and it is not caught
                    // here.
                    objEmpDictionary.Add(Emptotals.EmployeeId.ToString(), totalWithholdings);
                }

                if (objEmpDictionary != null && objEmpDictionary.Count > 0)
                {
                    Common.PayRunEmployeeAmountList objPayRunEmployeeAmountList = new Common.PayRunEmployeeAmountList(msUserId, miCompanyNumber);
                    List<PayRunPaySetupTaxDataModel> objPayRunPaySetupTax = objPayRunEmployeeAmountList.GetEmployeeAmountTaxCategoryList(objEmpDictionary, ref sError);

                    if (objPayRunPaySetupTax.Count > 0)
                    {
                        // Unlike the earnings methods, even a single row goes through grouping.
                        apiPayRunPaySetupTax = Common.PayRunGroupByTaxCategory.GetGroupedListGroupByTaxCategory(objPayRunPaySetupTax);
                    }
                }
            }

            return apiPayRunPaySetupTax;
        }
        #endregion

        #region "Adjustment of PAYG  ------- [PayRunPaySetupWagesDataModel] "
        /// <summary>
        /// Uses the same withholding sums as GetPayRunEmpPAYGList but returns wages-category rows
        /// with negated amounts, so a 365 withholding becomes -365. Returns null on an empty or
        /// null list, or when no rows come back.
        /// </summary>
        public List<PayRunPaySetupWagesDataModel> GetPayRunEmpPAYGAdjustmentList(List<PayRunTotalDetailsModel> objPayRunTotalsList, ref string sError)
        {
            Dictionary<string, double> objEmpDictionary = null;
            List<PayRunPaySetupWagesDataModel> apiPayRunPaySetupWages = null;
            double totalWithholdings;

            if (objPayRunTotalsList != null && objPayRunTotalsList.Count > 0)
            {
                objEmpDictionary = new Dictionary<string, double>();

                foreach (PayRunTotalDetailsModel Emptotals in objPayRunTotalsList)
                {
                    totalWithholdings = Emptotals.PaygWithholdingAmount + Emptotals.SfssAmount + Emptotals.HelpAmount;
                    objEmpDictionary.Add(Emptotals.EmployeeId.ToString(), totalWithholdings);
                }

                if (objEmpDictionary != null && objEmpDictionary.Count > 0)
                {
                    Common.PayRunEmployeeAmountList objPayRunEmployeeAmountList = new Common.PayRunEmployeeAmountList(msUserId, miCompanyNumber);
                    List<PayRunPaySetupWagesDataModel> objPayRunPaySetupWages = new List<PayRunPaySetupWagesDataModel>();
                    // Set on this instance before the lookup runs, so the lookup sees it; the
                    // earnings methods never set it.
                    objPayRunEmployeeAmountList.UseTaxGL = true;
                    objPayRunPaySetupWages = objPayRunEmployeeAmountList.GetEmployeeAmountWagesCategoryList(objEmpDictionary, ref sError);

                    if (objPayRunPaySetupWages.Count > 0)
                    {
                        apiPayRunPaySetupWages = new List<PayRunPaySetupWagesDataModel>();

                        if (objPayRunPaySetupWages.Count == 1)
                        {
                            PayRunPaySetupWagesDataModel objPayRunPaySetupWagesCat = objPayRunPaySetupWages[0];
                            // Negates in place, so the row object the lookup returned is itself
                            // changed.
                            objPayRunPaySetupWagesCat.Amount = (-objPayRunPaySetupWagesCat.Amount);
                            apiPayRunPaySetupWages.Add(objPayRunPaySetupWagesCat);
                        }
                        else
                        {
                            // Grouping happens before negation, so each grouped total is negated
                            // once. Example: rows of 300 and 65 in one category group to 365 and
                            // then become -365.
                            apiPayRunPaySetupWages = Common.PayRunGroupByWagesCategory.GetGroupedListGroupByWagesCategory(objPayRunPaySetupWages);

                            // We need to change the Amount to negative too for adjustement
                            for (int i=0; i< apiPayRunPaySetupWages.Count; i++)
                            {
                                PayRunPaySetupWagesDataModel objPayRunPaySetupWagesCat = apiPayRunPaySetupWages[i];
                                objPayRunPaySetupWagesCat.Amount = (-objPayRunPaySetupWagesCat.Amount);
                            }
                                
                        }
                    }
                }
            }

            return apiPayRunPaySetupWages;
        }
        #endregion
    }
}
