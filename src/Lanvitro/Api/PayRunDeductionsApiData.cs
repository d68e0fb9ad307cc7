/*
 * Turns the deductions of one pay run from the payroll API into pay setup records and wages
 * adjustments. GetCombinedAmountsDeductions must run first, because it fills three field
 * dictionaries: totals per deduction category, category names and totals per employee.
 * GenerateDeductionsTrnRecordList then merges the category totals into one record per supplier,
 * job, cost centre and GL combination. CreateEmpDeductionsWagesAdjustmentTransactionRecordList
 * turns the employee totals into sign-flipped wages entries. Both later methods return null when
 * there is nothing to report and append problems to the caller's error string.
 */
using LanvitroPayrollApiClient.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lanvitro.Common;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System.Data;
using GaltaNor.Enums;


namespace Lanvitro.Api
{
    public class PayRunDeductionsApiData : ApiBase
    {
        private string msUserId;
        private int miCompanyNumber;

        /// <summary>
        /// Running total per deduction category id across all employees of the pay run, rebuilt by
        /// each GetCombinedAmountsDeductions call.
        /// </summary>
        IDictionary<string, double> mDictionaryDedCategoryIdAmount;
        /// <summary>
        /// Category id to name, filled at the same moment a category first enters the amount
        /// dictionary.
        /// </summary>
        IDictionary<string, string> mDictionaryDedCategoryIdName;
        DataHandler mPaySetupDataHandler;
        private int miPayRunId;
        /// <summary>
        /// Total of non-super deductions per employee key of the API response.
        /// </summary>
        Dictionary<string, double> mDictionaryEmployeeTotalDedAmount;

        public PayRunDeductionsApiData(string psApiKey) : base(psApiKey)
        {

        }
        public PayRunDeductionsApiData(string psUserId, int piCompanyNumber) : base(psUserId, piCompanyNumber)
        {
            msUserId = psUserId;
            miCompanyNumber = piCompanyNumber;
        }
        /// <summary>
        /// On success the response is returned. On an exception, or on a null response with no
        /// exception, a message box shows the error text and null is returned; in the null case
        /// that text is empty.
        /// </summary>
        public DeductionsResponse GetPayRunDeductionsList(int piBusinessId, int piPayRunId)
        {
            DeductionsResponse payrunDeductionsResponse = new DeductionsResponse();
            string lError = string.Empty;
            try
            {
                payrunDeductionsResponse = PayrollApi.PayRun.Deductions.List(piBusinessId, piPayRunId);
                if (payrunDeductionsResponse != null)
                    return payrunDeductionsResponse;
            }
            catch (ApiClientHttpException ex)
            {
                lError = ex.ResponseContent;
            }
            catch (Exception ex)
            {
                lError = ex.Message;
            }

            MessageBox.Show(lError.ToString(), " Failed to load Pay Run Deductions from KeyPay site", System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Error);
            return null;
        }

        public void GetCombinedAmountsDeductions(int piBusinessId, int piPayRunId)
        {
            miPayRunId = piPayRunId;
            DeductionsResponse payrunDeductionsResponse = GetPayRunDeductionsList(piBusinessId, piPayRunId);
            // A failed fetch gives null here, which the guard below treats like a pay run without
            // deductions.
            Dictionary<string, List<DeductionModel>> lDictionaryDeductions = payrunDeductionsResponse?.Deductions;
            // The totals start empty for each pay run, so one without deductions totals nothing.
            mDictionaryDedCategoryIdAmount = new Dictionary<string, double>();
            mDictionaryDedCategoryIdName = new Dictionary<string, string>();
            mDictionaryEmployeeTotalDedAmount = new Dictionary<string, double>();
            if (lDictionaryDeductions != null && lDictionaryDeductions.Count > 0)
            {
                double ldAmount = 0;
                double ldEmpTotal = 0;
                string sDedCatId = string.Empty;
                double ldExistingAmount = 0;
                // The response maps each employee key to that employee's deduction lines. Each
                // employee gets a total entry, which is 0 when all of its lines go to a super
                // fund.
                foreach (var item in lDictionaryDeductions.Keys.ToList())
                {
                    ldEmpTotal = 0;

                    // Lines are grouped per category, so several lines of one category for one
                    // employee add up first. Only the first line of a group is tested for
                    // SuperFund, and that test decides for the whole group. Example: employee A
                    // with category 7 lines of 10 and 5, and employee B with a category 7 line of
                    // 20, give a category total of 35, a total of 15 for A and 20 for B.
                    foreach (var categoryGroup in lDictionaryDeductions[item].GroupBy(s => s.DeductionCategoryId))
                    {
                        DeductionModel deductionModel = categoryGroup.First();
                        if (!deductionModel.PayTo.Equals("SuperFund", StringComparison.OrdinalIgnoreCase))
                        {
                            ldAmount = categoryGroup.Sum(s => s.Amount);
                            sDedCatId = categoryGroup.Key;
                            ldEmpTotal = ldEmpTotal + ldAmount;
                            if (mDictionaryDedCategoryIdAmount.ContainsKey(sDedCatId))
                            {
                                ldExistingAmount = mDictionaryDedCategoryIdAmount[sDedCatId];
                                ldExistingAmount = ldExistingAmount + ldAmount;
                                mDictionaryDedCategoryIdAmount[sDedCatId] = ldExistingAmount;
                            }
                            else
                            {
                                mDictionaryDedCategoryIdAmount.Add(sDedCatId, ldAmount);
                                mDictionaryDedCategoryIdName.Add(sDedCatId, deductionModel.DeductionCategoryName);
                            }

                        }
                    }
                    // Keys of the response dictionary are distinct, so Add cannot meet a duplicate
                    // here.
                    mDictionaryEmployeeTotalDedAmount.Add(item, ldEmpTotal);
                }
            }
        }
        /// <summary>
        /// Relies on the fields filled by GetCombinedAmountsDeductions and returns null without
        /// them. Each category is looked up in the job database's pay setup rows for the deduction
        /// type with EmpID 0, and its total is merged into the record for that setup combination.
        /// </summary>
        public List<PayRunPaySetupDataModel> GenerateDeductionsTrnRecordList(ref string sError)
        {
            string sItemName = string.Empty;
            List<PayRunPaySetupDataModel> plstPayRunPaySetupDataModel = null;
            if (mDictionaryDedCategoryIdAmount != null && mDictionaryDedCategoryIdAmount.Count > 0)
            {

                Dictionary<string, PayRunPaySetupDataModel> mDictionaryPaySetupIdTrnLst =
                 new Dictionary<string, PayRunPaySetupDataModel>();
                for (int iCtr = 0; iCtr < mDictionaryDedCategoryIdAmount.Count; iCtr++)
                {
                    PayRunPaySetupDataModel payRunPaySetupDataModel = new PayRunPaySetupDataModel();
                    payRunPaySetupDataModel.ItemId = mDictionaryDedCategoryIdAmount.ElementAt(iCtr).Key;
                    // The name is read by position, relying on both dictionaries having been
                    // filled with the same keys in the same order.
                    sItemName = mDictionaryDedCategoryIdName.ElementAt(iCtr).Value;
                    int liTypeId = (int)PaySetupTypeIDEnum.Deduction;
                    // A non-numeric category id becomes the SQL literal NULL. ItemID = NULL
                    // matches no row, so that category takes the missing-item path.
                    string lsItemId = int.TryParse(payRunPaySetupDataModel.ItemId, out int liItemId) ? liItemId.ToString() : "NULL";
                    string lsSqCmd = "Select Supplier, JobNo, CostCentre, GL, ItemID from PaySetup " +
                    "Where ItemID = " + lsItemId + " AND TypeID = " + liTypeId.ToString() + " And EmpID = 0 " +
                    "Group By Supplier , JobNo, CostCentre , GL, ItemID Order By Supplier";

                    mPaySetupDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, lsSqCmd, false);

                    // Exactly one setup row is required; no row, or several distinct combinations
                    // for the item, both lead to the missing-item message.
                    if (mPaySetupDataHandler.IsValidDataSet() && mPaySetupDataHandler.DataRowCount == 1)
                    {
                        DataRow PaySetupRow = mPaySetupDataHandler.FirstDataRow;
                        // The combined key is the four values joined with "|", so for example
                        // supplier "A1" with job "2" and "A" with "12" stay apart.
                        payRunPaySetupDataModel.CombinedPaySetupData = DataMethods.GetString(PaySetupRow, "Supplier") + "|" +
                            DataMethods.GetString(PaySetupRow, "JobNo") + "|" + DataMethods.GetString(PaySetupRow, "CostCentre") + "|" + DataMethods.GetDouble(PaySetupRow, "GL").ToString();
                        payRunPaySetupDataModel.CostCentre = DataMethods.GetString(PaySetupRow, "CostCentre");
                        payRunPaySetupDataModel.Supplier = DataMethods.GetString(PaySetupRow, "Supplier");
                        payRunPaySetupDataModel.JobNo = DataMethods.GetString(PaySetupRow, "JobNo");
                        payRunPaySetupDataModel.Gl = DataMethods.GetDouble(PaySetupRow, "Gl");

                        // Validation messages are appended to sError but do not stop the amount
                        // from being merged.
                        string lsResult =
                        Lanvitro.Common.PayRunSettingsValidator.ValidatePayCategory(PaySetupTypeIDEnum.Deduction,
                        DataMethods.GetInteger(PaySetupRow, "ItemID"), msUserId, miCompanyNumber,
                        payRunPaySetupDataModel.Gl, payRunPaySetupDataModel.Supplier, payRunPaySetupDataModel.JobNo,
                        payRunPaySetupDataModel.CostCentre);

                        if (!string.IsNullOrEmpty(lsResult))
                        {
                            sError = sError + lsResult;
                        }

                        if (mDictionaryDedCategoryIdAmount.TryGetValue(payRunPaySetupDataModel.ItemId, out double pdAmount))
                        {
                            // Categories sharing one combination merge into a single record.
                            // Example: categories 7 (35) and 9 (15) with the same supplier, job,
                            // cost centre and GL give one record of 50 whose ItemId stays 7.
                            if (mDictionaryPaySetupIdTrnLst.ContainsKey(payRunPaySetupDataModel.CombinedPaySetupData))
                            {
                                PayRunPaySetupDataModel payRunPaySetupDataModelExisting = new PayRunPaySetupDataModel();
                                if (mDictionaryPaySetupIdTrnLst.TryGetValue(payRunPaySetupDataModel.CombinedPaySetupData, out payRunPaySetupDataModelExisting))
                                {
                                    payRunPaySetupDataModelExisting.Amount = payRunPaySetupDataModelExisting.Amount + pdAmount;
                                }
                            }
                            else
                            {
                                payRunPaySetupDataModel.Amount = pdAmount;
                                mDictionaryPaySetupIdTrnLst.Add(payRunPaySetupDataModel.CombinedPaySetupData, payRunPaySetupDataModel);
                            }
                        }
                    }
                    else
                    {
                        sError = sError + "Item " + sItemName + "  missing in database.\n" +
                            "Please ensure that " + sItemName + " exists in your Lanvitro KeyPay Settings.\n";
                    }
                    // The shared handler field is closed on every pass, matched or not, before the
                    // next category reopens it.
                    mPaySetupDataHandler.CloseDataHandler();
                }

                // Returns null rather than an empty list when no category found a unique setup
                // row.
                if (mDictionaryPaySetupIdTrnLst != null && mDictionaryPaySetupIdTrnLst.Count > 0)
                {
                    plstPayRunPaySetupDataModel = new List<PayRunPaySetupDataModel>();
                    for (int iCtr = 0; iCtr < mDictionaryPaySetupIdTrnLst.Count; iCtr++)
                    {
                        PayRunPaySetupDataModel objPayRunPaySetupDataModel = mDictionaryPaySetupIdTrnLst.ElementAt(iCtr).Value;

                        plstPayRunPaySetupDataModel.Add(objPayRunPaySetupDataModel);
                    }
                }
            }
            return plstPayRunPaySetupDataModel;
        }
        /// <summary>
        /// Builds wages entries from the per-employee totals through PayRunEmployeeAmountList, then
        /// flips the sign of each amount. The result stays null when there are no totals or the
        /// list comes back empty.
        /// </summary>
        public List<PayRunPaySetupWagesDataModel> CreateEmpDeductionsWagesAdjustmentTransactionRecordList(ref string sError)
        {
            List<PayRunPaySetupWagesDataModel> plstPayRunPaySetupWagesDataModel = null;
            List<PayRunPaySetupWagesDataModel> plstPayRunPaySetupWagesDataModelGrouped = null;
            if (mDictionaryEmployeeTotalDedAmount != null && mDictionaryEmployeeTotalDedAmount.Count > 0)
            {
                PayRunEmployeeAmountList payRunEmployeeAmountList = new PayRunEmployeeAmountList(msUserId, miCompanyNumber);
                plstPayRunPaySetupWagesDataModel = payRunEmployeeAmountList.GetEmployeeAmountWagesCategoryList(mDictionaryEmployeeTotalDedAmount, ref sError);
                if (plstPayRunPaySetupWagesDataModel.Count > 0)
                {
                    plstPayRunPaySetupWagesDataModelGrouped = new List<PayRunPaySetupWagesDataModel>();
                    // A single entry skips grouping and is negated directly. Several entries first
                    // go through the wages category grouping, and each resulting entry is negated.
                    if (plstPayRunPaySetupWagesDataModel.Count == 1)
                    {
                        PayRunPaySetupWagesDataModel payRunPaySetupWagesDataModel = plstPayRunPaySetupWagesDataModel[0];
                        payRunPaySetupWagesDataModel.Amount = -payRunPaySetupWagesDataModel.Amount;
                        plstPayRunPaySetupWagesDataModelGrouped.Add(payRunPaySetupWagesDataModel);
                    }
                    else
                    {
                        plstPayRunPaySetupWagesDataModelGrouped = Lanvitro.Common.PayRunGroupByWagesCategory.GetGroupedListGroupByWagesCategory(plstPayRunPaySetupWagesDataModel);

                        for (int i = 0; i < plstPayRunPaySetupWagesDataModelGrouped.Count; i++)
                        {
                            PayRunPaySetupWagesDataModel payRunPaySetupWagesDataModel = plstPayRunPaySetupWagesDataModelGrouped[i];
                            payRunPaySetupWagesDataModel.Amount = -payRunPaySetupWagesDataModel.Amount;
                        }
                    }

                }
            }
            return plstPayRunPaySetupWagesDataModelGrouped;
        }

    }
}
