/*
 * Builds leave provision ledger transactions for one pay run. SyncPayRunLeaveProvisionsByPayRunID
 * reads the run's Counter and PaidDate from the PayRuns table. It then uses
 * PayRunLeaveProvisionsApiData to fetch leave accruals and earnings lines keyed by string, turn
 * them into provision and leave-taken amounts, and map each amount to a transaction against either
 * an expense or a provision GL account. Errors collect as text in Error, and the status label is
 * updated as each stage starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Lanvitro.Api;
using Lanvitro.Common;
using BeltaRa.JobData;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunLeaveProvisionsController : ControllerBase
    {
        /// <summary>
        /// Cleared at the start of each sync and passed by ref to the provision helper, so the
        /// helper's messages and this controller's own accumulate together.
        /// </summary>
        private string msError = string.Empty;

        public PayRunLeaveProvisionsController(string psUserId, int piCompanyNumber, int piBusinessId)
            : base(psUserId, piCompanyNumber, piBusinessId)
        {
        }

        public string Error
        {
            get => msError;
            set => msError = value;
        }

        /// <summary>
        /// Returns null when the pay run row is missing, when no transactions result, or when an
        /// exception is thrown; Error holds the reason in the first and last cases.
        /// </summary>
        public IList<Transactions> SyncPayRunLeaveProvisionsByPayRunID(int piPayRunId, ref Label plblStatus)
        {
            msError = string.Empty;

            IList<Transactions> lTransactions = null;

            string lBankFile = string.Empty;
            string lLogFile = string.Empty;
            TransBuilder lTB = new TransBuilder(msUserId, miCompanyNumber);

            //INCLUDE LEAVE ACCRUALS FOR SELECTED PAY RUN
            //Dictionary storage for all employee and all leave transaction for the payrun
            Dictionary<string, List<LeaveAccrualModel>>
                dictempLeaveAccrued = null;

            Dictionary<string, List<LeaveAccrualModel>>
                 dictEmployeeLeaveProvisions = null;

            Dictionary<string, List<EarningsLineModel>>
                 dictempEarningsLines = null;

            string messageInfo = string.Empty;
            int lPayRunCounter = 0;
            DateTime? lPayRunPaidDate = null;
            try
            {
                //First get relevant PayRun values from the Jobs database
                DataHandler lDH = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber,
                    "Select * From PayRuns " + "Where PayRunID = " + piPayRunId, true);

                // Unlike the earnings sync, a missing or duplicated pay run row ends the sync at
                // once. The handler is closed first because the return skips the later close.
                if (lDH.IsValidDataSet() && lDH.DataRowCount == 1)
                {
                    DataRow dr = lDH.FirstDataRow;
                    lPayRunCounter = DataMethods.GetInteger(dr, "Counter");
                    lPayRunPaidDate = DataMethods.GetNullableDate(dr, "PaidDate");
                }
                else
                {
                    msError += "PayRunId " + piPayRunId + "  missing in database. Resync.\n";
                    lDH.CloseDataHandler();
                    return null;
                }
                lDH.CloseDataHandler();

                //leave accrued
                PayRunLeaveProvisionsApiData lPayRunLeaveApiData = new PayRunLeaveProvisionsApiData(msUserId, miCompanyNumber);

                plblStatus.Text = "Retrieving Leave";
                dictempLeaveAccrued = lPayRunLeaveApiData.GetPayRunLeaveAccruedList(miBusinessId, piPayRunId);
                // Accruals are reshaped per employee only when some were returned; otherwise
                // dictEmployeeLeaveProvisions stays null.
                if (dictempLeaveAccrued != null && dictempLeaveAccrued.Count > 0)
                {
                    dictEmployeeLeaveProvisions = lPayRunLeaveApiData.GenerateEmployeeLeaveAccruedList(dictempLeaveAccrued);

                }

               // Earnings lines are fetched even when there are no accruals, since leave taken is
               // derived from them alone.
               dictempEarningsLines = lPayRunLeaveApiData.GetPayRunEarningsLinesList(miBusinessId, piPayRunId);
              

                //Calculate Provisions
                plblStatus.Text = "Calculating Leave";

                // Either source is enough to proceed; the provision helper then receives null for
                // whichever dictionary is absent.
                if ((dictEmployeeLeaveProvisions != null && dictEmployeeLeaveProvisions.Count > 0) ||
                    (dictempEarningsLines != null && dictempEarningsLines.Count > 0))
                {
                    List<PayRunPaySetupLeaveProvisionDataModel> lEmpLeaveAccrualsProvisionsListFromKeyPay = lPayRunLeaveApiData.GenerateEmployeeLeaveProvisionsList(ref msError, dictEmployeeLeaveProvisions, dictempEarningsLines);

                    // Leave-taken messages go to messageInfo, a local that is never copied into
                    // Error, so they do not reach the caller.
                    List<PayRunPaySetupLeaveProvisionDataModel> lEmpLeaveTakenProvisionsListFromKeyPay = lPayRunLeaveApiData.GenerateEmployeeLeaveTakensList(ref messageInfo, dictempEarningsLines);

                    if (lEmpLeaveTakenProvisionsListFromKeyPay != null && lEmpLeaveTakenProvisionsListFromKeyPay.Count > 0)
                    {
                        // Leave-taken rows are appended to the accrual rows so that one loop turns
                        // both into transactions.
                        lEmpLeaveAccrualsProvisionsListFromKeyPay.AddRange(lEmpLeaveTakenProvisionsListFromKeyPay);
                    }

                    if (lEmpLeaveAccrualsProvisionsListFromKeyPay != null && lEmpLeaveAccrualsProvisionsListFromKeyPay.Count > 0)
                    {
                        foreach (var payrunLeaveProvision in lEmpLeaveAccrualsProvisionsListFromKeyPay)
                        {
                            Transactions lTrans = lTB.GetNewTransaction();
                            lTrans.Amount = payrunLeaveProvision.Amount;
                            lTrans.Contact = "n/a";
                            lTrans.CostCentre = payrunLeaveProvision.CostCentre;
                            lTrans.JobNo = payrunLeaveProvision.JobNo;

                            // The flag picks the GL account: the expense account when set, the
                            // provision account otherwise. Each model therefore yields a single
                            // row against one of the two accounts.
                            if (payrunLeaveProvision.bIsLeaveExpGL)
                            {
                                lTrans.GLac = payrunLeaveProvision.LeaveExpGL;
                            }
                            else
                            {
                                lTrans.GLac = payrunLeaveProvision.LeaveProvGL;
                            }

                            lTrans.KeyPayPayRunID = piPayRunId;
                            // The reference uses the Leave type with the run's Counter, which
                            // separates these rows from the Pay-referenced earnings rows of the
                            // same run; no bank is set.
                            lTrans.Reference = TransRefTypeEnum.Leave + lPayRunCounter;
                            lTrans.TType = (int)TransTypeEnum.LeaveProvision;

                            //We want all Wages transaction to have the PAID date same as the PayRun so they will appear in the transaction tab of employees.
                            if (lPayRunPaidDate != null)
                            {
                                lTrans.Date = lPayRunPaidDate;
                                lTrans.Date3 = lPayRunPaidDate;
                                lTrans.DueDate = lPayRunPaidDate;
                            }
                            else
                            {
                                // As in the earnings sync, the row is kept without dates and the
                                // message repeats for each such row.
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
                // Rows built so far are dropped and null is returned, with the exception's source
                // and message appended to Error.
                msError += ex.Source + "\n" + ex.Message;
                return null;
            }
            return lTransactions;
        }
    }
}
