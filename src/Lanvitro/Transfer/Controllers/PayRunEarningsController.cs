/*
 * Turns one pay run's totals into ledger transactions for the job database.
 * SyncPayRunEarningsByPayRunID first reads the run's Counter and PaidDate from the PayRuns table
 * and the bank number from PayOptions. It then asks PayRunEmployeeEarningsApiData for the run's
 * total details and derives two lists from them: net wage rows, which post against the bank, and
 * gross employer rows, which post to a GL account as payroll liabilities. Problems accumulate as
 * text in Error rather than stopping the run, and an unauthorized API response is reported through
 * HttpStatusKeyPayApi.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Windows.Forms;
using Lanvitro.Api;
using Lanvitro.Common;
using Lanvitro.DomainModels.V2.Employee;
using BeltaRa.JobData;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunEarningsController : ControllerBase
    {
        /// <summary>
        /// Accumulates newline-separated messages during a sync. It is cleared at the start of each
        /// SyncPayRunEarningsByPayRunID call and is also passed by ref to the API helpers, so they
        /// can append their own messages.
        /// </summary>
        private string msError = string.Empty;
        private string msWarning = string.Empty;

        //--Wages-----------------------------
        HttpStatusCode mHttpStatusKeyPayApi = HttpStatusCode.OK;
        public PayRunEarningsController(string psUserId, int piCompanyNumber, int piBusinessId)
            : base(psUserId, piCompanyNumber, piBusinessId)
        {
        }

        public string Error
        {
            get => msError;
            set => msError = value;
        }

        public string Warning
        {
            get => msWarning;
            set => msWarning = value;
        }

        /// <summary>
        /// Set to Unauthorized only when the totals request is rejected. Callers check it after a
        /// null result to tell a credentials problem apart from other failures.
        /// </summary>
        public HttpStatusCode HttpStatusKeyPayApi
        {
            get => mHttpStatusKeyPayApi;
        }

        /// <summary>
        /// Returns null when no rows were produced, when the API rejects the credentials, or when
        /// an exception is thrown, so callers should consult Error and HttpStatusKeyPayApi rather
        /// than the null alone. The label is updated in place to show progress.
        /// </summary>
        public IList<Transactions> SyncPayRunEarningsByPayRunID(int piPayRunId, ref Label plblStatus)
        {
            msError = string.Empty;

            IList<Transactions> lTransactions = null;

            int lPayRunCounter = 0;
            DateTime? lPayRunPaidDate = null;
            string lBankFile = string.Empty;
            string lLogFile = string.Empty;
            int lBankNumber = 0;
            TransBuilder lTB = new TransBuilder(msUserId, miCompanyNumber);
            string messageInfo = string.Empty;

            try
            {
                //First get relevant Pay Run values from the Jobs database
                DataHandler lDH = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber,
                    "Select * From PayRuns " + "Where PayRunID = " + piPayRunId, true);

                // Exactly one row is required. With zero or several rows the counter stays 0 and
                // the paid date stays null, and processing carries on with only an error appended.
                if (lDH.IsValidDataSet() && lDH.DataRowCount == 1)
                {
                    DataRow dr = lDH.FirstDataRow;
                    lPayRunCounter = DataMethods.GetInteger(dr, "Counter");
                    DateTime? dtPEndDate = DataMethods.GetNullableDate(dr, "EndDate");
                    lPayRunPaidDate = DataMethods.GetNullableDate(dr, "PaidDate");
                }
                else
                {
                    msError += "PayRunId " + piPayRunId + "  missing in database. Resync.\n";
                }
                lDH.CloseDataHandler();

                PayRunEmployeeEarningsApiData lPayRunEarningApiData = new PayRunEmployeeEarningsApiData(msUserId, miCompanyNumber);
                var lKeypayWsSettingData = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber,
                                   "Select * From PayOptions", true);
                // PayOptions must hold a single row; otherwise the bank number stays 0 and every
                // net wage row is written against bank 0.
                if (lKeypayWsSettingData.IsValidDataSet() && lKeypayWsSettingData.DataRows.Count == 1)
                {
                    lBankNumber = DataMethods.GetInteger(lKeypayWsSettingData.FirstDataRow, "BankNumber");
                }
                else
                {
                    msError += "Bank Number " + lBankNumber + "  missing in database.\n" +
                               "Please ensure the bank number " + lBankNumber + " exists in your Lanvitro KeyPay Settings.\n";
                }
                lKeypayWsSettingData.CloseDataHandler();

                List<PayRunTotalDetailsModel> PayRunTotalDetailList = new List<PayRunTotalDetailsModel>();

                plblStatus.Text = "Retrieving Earnings";

                PayRunTotalDetailList = lPayRunEarningApiData.GetPayRunTotalsDetailList(miBusinessId, piPayRunId);

                // Only an Unauthorized status stops the sync here; any other status falls through
                // to the null and empty checks below.
                if (lPayRunEarningApiData.HttpStatusKeyPayApi == HttpStatusCode.Unauthorized)
                {
                    mHttpStatusKeyPayApi = HttpStatusCode.Unauthorized;
                    return null;
                }
                plblStatus.Text = "Calculating Earnings";

                if (PayRunTotalDetailList != null && PayRunTotalDetailList.Count > 0)
                {

                    //NET wages data
                    List<PayRunPaySetupWagesDataModel> lEmpNetEarningsListFromKeyPay = lPayRunEarningApiData.GetPayRunEmpNetEarningList(PayRunTotalDetailList, ref msError);

                    // The net and gross lists are both derived from the same total details fetched
                    // above, and the helpers append their own messages to msError through the ref
                    // argument.
                    if (lEmpNetEarningsListFromKeyPay != null && lEmpNetEarningsListFromKeyPay.Count > 0)
                    {
                        foreach (var payrunEarning in lEmpNetEarningsListFromKeyPay)
                        {
                            Transactions lTrans = lTB.GetNewTransaction();
                            lTrans.Amount = payrunEarning.Amount;
                            lTrans.Contact = payrunEarning.WagesSupplier;
                            lTrans.CostCentre = payrunEarning.WagesCostCentre;
                            lTrans.JobNo = payrunEarning.WagesJob;
                            // Only net wage rows carry the bank number; the gross rows below leave
                            // Bank unset.
                            lTrans.Bank = lBankNumber;
                            lTrans.KeyPayPayRunID = piPayRunId;
                            // Every row from this run shares a reference built from the Pay type
                            // and the run's Counter, which ties the transactions back to the pay
                            // run.
                            lTrans.Reference = TransRefTypeEnum.Pay + lPayRunCounter;
                            lTrans.TType = (int)TransTypeEnum.Wages;

                            //We want all Wages transaction to have the PAID date same as the PayRun so they will appear in the transaction tab of employees.
                            if (lPayRunPaidDate != null)
                            {
                                lTrans.Date = lPayRunPaidDate;
                                lTrans.Date3 = lPayRunPaidDate;
                                lTrans.DueDate = lPayRunPaidDate;

                            }
                            else
                            {
                                // The row is still added without dates, and this message is
                                // appended once per affected row, so a missing PaidDate repeats it
                                // for every transaction.
                                msError += " Error in PayRun PaidDate calculation.\n";
                            }
                            // The list is created lazily, so a run with no net or gross rows
                            // returns null rather than an empty list.
                            if (lTransactions == null)
                            {
                                lTransactions = new List<Transactions>();
                            }
                            lTransactions.Add(lTrans);
                        }
                    }
                    //EMPLOYEER taxe data
                    // Unlike net wages, these rows carry a GL account and no bank, and are marked
                    // with ClosingTran -1.
                    List<PayRunPaySetupWagesDataModel> lEmpGrossEarningsListFromKeyPay = lPayRunEarningApiData.GetPayRunEmpGrossEarningList(PayRunTotalDetailList, ref msError);

                    if (lEmpGrossEarningsListFromKeyPay != null && lEmpGrossEarningsListFromKeyPay.Count > 0)
                    {
                        foreach (var emprTaxEarning in lEmpGrossEarningsListFromKeyPay)
                        {
                            Transactions lTrans = lTB.GetNewTransaction();
                            lTrans.Amount = emprTaxEarning.Amount;
                            lTrans.Contact = emprTaxEarning.WagesSupplier;
                            lTrans.CostCentre = emprTaxEarning.WagesCostCentre;
                            lTrans.JobNo = emprTaxEarning.WagesJob;
                            lTrans.GLac = emprTaxEarning.WagesGl;
                            lTrans.ClosingTran = -1;
                            lTrans.KeyPayPayRunID = piPayRunId;
                            lTrans.Reference = TransRefTypeEnum.Pay + lPayRunCounter;
                            // Gross rows are typed as payroll liabilities, whereas the net rows
                            // above are typed as wages.
                            lTrans.TType = (int)TransTypeEnum.PayrollLiability;

                            //We want all Wages transaction to have the PAID date same as the PayRun so they will appear in the transaction tab of employees.
                            if (lPayRunPaidDate != null)
                            {
                                lTrans.Date = lPayRunPaidDate;
                                lTrans.Date3 = lPayRunPaidDate;
                                lTrans.DueDate = lPayRunPaidDate;

                            }
                            else
                            {
                                msError += " Error in PayRun PaidDate calculation.\n";
                            }

                            if (lTransactions == null)
                            {
                                lTransactions = new List<Transactions>();
                            }
                            lTransactions.Add(lTrans);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any partial list is discarded, and the exception's source and message are
                // appended after whatever errors had already accumulated.
                msError += ex.Source + "\n" + ex.Message;
                return null;
            }
            return lTransactions;
        }
    }
}
