/*
 * Builds payroll-liability transactions for one pay run from the pay run's stored deductions and
 * wages adjustments. It first reads the run's counter and paid date from the PayRuns table, then
 * has a PayRunDeductionsApiData instance fetch the run's deductions, then turns two generated
 * lists into Transactions records. Problems are gathered as text in Error rather than thrown, so
 * callers should check it after each call.
 */
using Lanvitro.Api;
using Lanvitro.Common;
using BeltaRa.JobData;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunDeductionsController : ControllerBase
    {
        private string msError = string.Empty; // Combined error messages.
        /// <summary>
        /// The business id given here is read back through BusinessId when the deductions are
        /// fetched.
        /// </summary>
        public PayRunDeductionsController(string psUserId, int piCompanyNumber, int piBusinessId) : base(psUserId, piCompanyNumber, piBusinessId, -1) { }

        /// <summary>
        /// Allow access to the message after execution.
        /// </summary>
        public string Error { get { return this.msError; } set { this.msError = value; } }

        /// <summary>
        /// Auto resync supporting KeyPayPayRunID records accuracy. 
        /// </summary>
        /// <param name="piPayRunId"></param>
        /// <param name="plblStatus"></param>
        /// <returns></returns>
        public IList<Transactions> SyncPayRunDeductionsByPayRunID(int piPayRunId, ref Label plblStatus)
        {
            // Cleared on entry, so Error only ever holds messages from the latest sync.
            msError = string.Empty;
            // Stays null until the first record is added, so a run with nothing to post returns
            // null, just as an exception does; use Error to tell these apart.
            IList<Transactions> tranList = null;
            Transactions trans;
            int iCounter = 0;
            DateTime? dtPaidDate = null;
            TransBuilder tBuilder = new TransBuilder(msUserId, miCompanyNumber);

            try
            {
                // Retrieve valid data and keypay connection.
                DataHandler hPayRun = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, "Select * From PayRuns Where PayRunID = " + piPayRunId, true);
                // Exactly one matching row is required. With zero or duplicate rows the counter
                // stays 0 and the paid date stays null, and the sync still carries on.
                if (hPayRun.IsValidDataSet() && hPayRun.DataRowCount == 1)
                {
                    DataRow drPayRun = hPayRun.FirstDataRow;
                    iCounter = DataMethods.GetInteger(drPayRun, "Counter");
                    dtPaidDate = DataMethods.GetNullableDate(drPayRun, "PaidDate");
                }
                else
                {
                    msError += "PayRunId " + piPayRunId + "  missing in database. Resync.\n";
                }

                hPayRun.CloseDataHandler();

                PayRunDeductionsApiData aData = new PayRunDeductionsApiData(msUserId, miCompanyNumber);

                // Retrieve data from KeyPay and store.
                plblStatus.Text = "Retrieving Deductions";
                // Must run before the two list builders below, which both read from this same
                // aData instance.
                aData.GetCombinedAmountsDeductions(BusinessId, piPayRunId);

                // Generate the deduction transaction records.
                plblStatus.Text = "Calculating Deductions";
                // msError is passed by ref, so the builder's messages are added to the ones
                // collected here.
                List<PayRunPaySetupDataModel> tranDataModel = aData.GenerateDeductionsTrnRecordList(ref msError);

                // Deductions summarised during sync
                if (tranDataModel != null && tranDataModel.Count > 0)
                {
                    foreach (var tran in tranDataModel)
                    {
                        trans = tBuilder.GetNewTransaction();
                        trans.Amount = tran.Amount;
                        trans.Contact = tran.Supplier;
                        trans.CostCentre = tran.CostCentre;
                        trans.JobNo = tran.JobNo;
                        trans.GLac = tran.Gl;
                        trans.KeyPayPayRunID = piPayRunId;
                        // Concatenating the enum uses its member name, so a Counter of 42 gives
                        // "Deduction42". Every record from this run shares that reference.
                        trans.Reference = TransRefTypeEnum.Deduction + iCounter.ToString();
                        trans.TType = (int)TransTypeEnum.PayrollLiability;

                        // With no paid date the record is still added, just without dates, and the
                        // message is appended once per record.
                        if (dtPaidDate != null)
                        {
                            trans.Date = dtPaidDate;
                            trans.Date3 = dtPaidDate;
                            trans.DueDate = dtPaidDate;
                        }
                        else
                        {
                            msError += " Error in PayRun PaidDate calculation.\n";
                        }

                        if (tranList == null)
                        {
                            tranList = new List<Transactions>();
                        }

                        tranList.Add(trans);
                    }
                }

                #region Superannuation Wages Adjustments

                // Built the same way as the deductions above, but it takes the wages supplier,
                // cost centre, job and GL fields from each model.
                List<PayRunPaySetupWagesDataModel> tranWagesAdjDataModel = aData.CreateEmpDeductionsWagesAdjustmentTransactionRecordList(ref msError);

                // Wages Adjustment Summarised
                if (tranWagesAdjDataModel != null && tranWagesAdjDataModel.Count > 0)
                {
                    foreach (var tran in tranWagesAdjDataModel)
                    {
                        trans = tBuilder.GetNewTransaction();
                        trans.Amount = tran.Amount;
                        trans.Contact = tran.WagesSupplier;
                        trans.CostCentre = tran.WagesCostCentre;
                        trans.JobNo = tran.WagesJob;
                        trans.GLac = tran.WagesGl;
                        trans.KeyPayPayRunID = piPayRunId;
                        // Only wages-adjustment records set ClosingTran to -1, which marks them
                        // apart from the deduction records in the same list.
                        trans.ClosingTran = -1;
                        trans.Reference = TransRefTypeEnum.Deduction + iCounter.ToString();
                        trans.TType = (int)TransTypeEnum.PayrollLiability;

                        if (dtPaidDate != null)
                        {
                            trans.Date = dtPaidDate;
                            trans.Date3 = dtPaidDate;
                            trans.DueDate = dtPaidDate;
                        }
                        else
                        {
                            msError += " Error in PayRun PaidDate calculation.\n";
                        }

                        if (tranList == null)
                        {
                            tranList = new List<Transactions>();
                        }

                        tranList.Add(trans);
                    }
                }

                #endregion /Superannuation Wages Adjustments
            }
            catch (Exception ex)
            {
                // Any records built before the failure are dropped. The caller gets null, and
                // Error holds the exception's source and message after any earlier messages.
                msError += ex.Source + "\n" + ex.Message;
                return null;
            }

            return tranList;
        }
    }
}
