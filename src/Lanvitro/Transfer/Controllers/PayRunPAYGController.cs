/*
 * Builds payroll-liability transactions for one pay run's PAYG tax. It first reads the pay run's
 * Counter and PaidDate from the job database. It then fetches per-employee totals through
 * PayRunEmployeeEarningsApiData and hands them to PayRunEmployeePAYGApiData, which returns tax
 * records and adjustment records. Each record becomes a Transactions from a single TransBuilder,
 * stamped with the pay run ID, a reference built from the counter, and the paid date. Problems are
 * gathered as newline-terminated text in msError, exposed through Error, instead of being thrown,
 * while the caller's status label shows progress.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanvitro.Api;
using Lanvitro.Common;
using BeltaRa.JobData;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunPAYGController : ControllerBase
    {
        /// <summary>
        /// Collects messages for one sync call. It is cleared at the start of
        /// SyncPayRunPAYGByPayRunID and passed by ref to the API data layer so that layer can
        /// append its own errors.
        /// </summary>
        private string msError = string.Empty;

        /// <summary>
        /// Passes user, company and business IDs to ControllerBase, which supplies the msUserId,
        /// miCompanyNumber and miBusinessId fields used below.
        /// </summary>
        public PayRunPAYGController(string psUserId, int piCompanyNumber, int piBusinessId) : base(psUserId, piCompanyNumber, piBusinessId, -1)
        {
        }

        public string Error
        {
            get { return msError; }
            set { msError = value; }
        }

        /// <summary>
        /// Returns null when no records are produced or any exception occurs. Otherwise the list
        /// holds the tax transactions first, then the adjustment transactions. Check Error
        /// afterwards, because a non-null list can still come with messages, such as a missing
        /// PaidDate.
        /// </summary>
        public IList<Transactions> SyncPayRunPAYGByPayRunID(int piPayRunId, ref Label plblStatus)
        {
            msError = string.Empty;
            IList<Transactions> loTransaction = null;
            var loTransBuilder = new TransBuilder(msUserId, miCompanyNumber);
            int liCount = 0;
            DateTime? ldPaidDate = null;
            try
            {
                var loDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, "Select * From PayRuns Where PayRunID = " + piPayRunId, true);
                // Exactly one row is required. With zero or duplicate rows, liCount stays 0 and
                // ldPaidDate stays null, yet processing continues, so every record built later
                // adds a PaidDate message.
                if (loDataHandler.IsValidDataSet() &&  loDataHandler.DataRowCount == 1)
                {
                    var loDt = loDataHandler.FirstDataRow;
                    liCount = DataMethods.GetInteger(loDt, "Counter");
                    ldPaidDate = DataMethods.GetNullableDate(loDt, "PaidDate");
                }
                else
                {
                    msError += "PayRunId " + piPayRunId + "  missing in database. Resync.\n";
                }
                loDataHandler.CloseDataHandler();

                var loPayRunEmployeeEarningsApiData = new PayRunEmployeeEarningsApiData(msUserId, miCompanyNumber);
                var payRunTotalModel = new List<PayRunTotalDetailsModel>();
                plblStatus.Text = "Retrieving Tax";
                // Replaces the empty list created above with the API result.
                payRunTotalModel = loPayRunEmployeeEarningsApiData.GetPayRunTotalsDetailList(miBusinessId, piPayRunId);
                plblStatus.Text = "Calculating Tax";
                // With null or empty totals, no PAYG lookup is made and the method returns null.
                if (payRunTotalModel != null && payRunTotalModel.Count > 0)
                {
                    var loPayRunEmployeePAYGApiData = new PayRunEmployeePAYGApiData(msUserId, miCompanyNumber);

                    // msError goes by ref so errors from the API layer accumulate in the same text
                    // as this method's own.
                    var payReportTaxDataModel = loPayRunEmployeePAYGApiData.GetPayRunEmpPAYGList(payRunTotalModel, ref msError);
                    if (payReportTaxDataModel != null && payReportTaxDataModel.Count > 0)
                    {
                        foreach (var taxRecord in payReportTaxDataModel)
                        {
                            var loNewTransaction = loTransBuilder.GetNewTransaction();
                            loNewTransaction.Amount = taxRecord.Amount;
                            loNewTransaction.Contact = taxRecord.TaxSupplier;
                            loNewTransaction.CostCentre = taxRecord.TaxCostCentre;
                            loNewTransaction.JobNo = taxRecord.TaxJob;
                            loNewTransaction.GLac = taxRecord.TaxGl;
                            loNewTransaction.KeyPayPayRunID = piPayRunId;
                            // Enum-plus-string concatenation uses the enum's name, so a counter of
                            // 42 gives the reference "Tax42".
                            loNewTransaction.Reference = TransRefTypeEnum.Tax + liCount.ToString();
                            loNewTransaction.TType = (int)TransTypeEnum.PayrollLiability;
                            if (ldPaidDate != null)
                            {
                                loNewTransaction.Date = ldPaidDate;
                                loNewTransaction.Date3 = ldPaidDate;
                                loNewTransaction.DueDate = ldPaidDate;
                            }
                            else
                            {
                                // The transaction is still added with its dates unset, and this
                                // message repeats once per record.
                                msError += " Error in PayRun PaidDate calculation.\n";
                            }
                            // The list is created lazily, so the method returns null rather than
                            // an empty list when neither source yields a record.
                            if (loTransaction == null)
                            {
                                loTransaction = new List<Transactions>();
                            }
                            loTransaction.Add(loNewTransaction);
                        }
                    }

                    var payReportWagesDataModel = loPayRunEmployeePAYGApiData.GetPayRunEmpPAYGAdjustmentList(payRunTotalModel, ref msError);
                    if (payReportWagesDataModel != null && payReportWagesDataModel.Count > 0)
                    {
                        foreach (var adjustPayslipRecord in payReportWagesDataModel)
                        {
                            var loNewTransaction = loTransBuilder.GetNewTransaction();
                            loNewTransaction.Amount = adjustPayslipRecord.Amount;
                            loNewTransaction.Contact = adjustPayslipRecord.WagesSupplier;
                            loNewTransaction.CostCentre = adjustPayslipRecord.WagesCostCentre;
                            loNewTransaction.JobNo = adjustPayslipRecord.WagesJob;
                            loNewTransaction.GLac = adjustPayslipRecord.WagesGl;
                            loNewTransaction.KeyPayPayRunID = piPayRunId;
                            // Only adjustment transactions set ClosingTran to -1; tax transactions
                            // keep whatever GetNewTransaction assigned.
                            loNewTransaction.ClosingTran = -1;
                            // Uses the same reference as the tax records, so both kinds of
                            // transaction for this pay run share one reference.
                            loNewTransaction.Reference = TransRefTypeEnum.Tax + liCount.ToString(); 
                            loNewTransaction.TType = (int)TransTypeEnum.PayrollLiability;
                            if (ldPaidDate != null)
                            {
                                loNewTransaction.Date = ldPaidDate;
                                loNewTransaction.Date3 = ldPaidDate;
                                loNewTransaction.DueDate = ldPaidDate;
                            }
                            else
                            {
                                msError += " Error in PayRun PaidDate calculation.\n";
                            }
                            if (loTransaction == null)
                            {
                                loTransaction = new List<Transactions>();
                            }
                            loTransaction.Add(loNewTransaction);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Appends the exception source and message to the collected errors, and any partly
                // built list is discarded by returning null.
                msError = msError + ex.Source + "\n" + ex.Message;
                return null;
            }
            return loTransaction;
        }
    }

}
