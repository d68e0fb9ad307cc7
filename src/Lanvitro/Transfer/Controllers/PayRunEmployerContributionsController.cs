/*
 * Turns one pay run's payslips and super adjustments into employer superannuation transactions.
 * SyncEmployerContributions reads the pay run's paid date and counter, sums each employee's super
 * contributions, matches each total to a super payment to find its fund, and adds
 * employer-contribution adjustments. VerifySuperAdjustmentSettings then looks up each fund and
 * super type in the settings tables and writes the supplier, job, cost centre and GL back onto
 * those same contribution objects. After that, SyncEmployerContributions groups the contributions
 * by those fields and builds one transaction per group. Problems are collected as text in the
 * shared error and warning fields, and any error blocks the transactions from being built.
 */
using System;
using System.Collections.Generic;
using Lanvitro.Common;
using BeltaRa;
using BeltaRa.JobData;
using BeltaRa.Enums;
using BeltaRa.Common;
using GaltaNor.Enums;
using Lanvitro.Api;
using LanvitroPayrollApiClient.DomainModels.V2.PayRun;
using System.Windows.Forms;
using LanvitroPayrollApiClient.DomainModels.V2.PaySlip;
using System.Linq;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunEmployerContributionsController : ControllerBase
    {

        #region Fields

        /// <summary>
        /// Holds the error text gathered by the last sync. It is cleared at the start of each
        /// SyncEmployerContributions call and appended to, never overwritten, so several problems
        /// can be reported at once.
        /// </summary>
        private string msError = string.Empty;
        /// <summary>
        /// Holds the warning text gathered by the last sync, such as a fund chosen by fallback. A
        /// warning does not stop transactions from being built.
        /// </summary>
        private string msWarning = string.Empty;

        #endregion Fields


        #region Constructors

        public PayRunEmployerContributionsController(string psUserId, int piCompanyNumber
            , int piBusinessId) : base(psUserId, piCompanyNumber, piBusinessId, -1)
        {
          
        }

        #endregion Constructors


        #region Properties

        /// <summary>
        /// Callers should read this after SyncEmployerContributions returns. A non-empty value can
        /// come with a null result, or with a returned list when only the paid date or due date
        /// failed.
        /// </summary>
        public string Error
        {
            get { return msError; }
            set { msError = value; }
        }

        public string Warning
        {
            get { return msWarning; }
            set { msWarning = value; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns null when the pay run row is missing, when an exception is thrown, or when no
        /// transaction was built. That last case covers no contributions and any error recorded
        /// before grouping. The label is only used to show progress text.
        /// </summary>
        public IList<Transactions> SyncEmployerContributions(int pPayRunId, ref Label plblStatus)
        {
            msError = string.Empty;
            msWarning = string.Empty;
            IList<Transactions> SyncedEmployeeContributionTransactions = null;
            int iCounter = 0;
            DateTime? dtPaidDate = null;
            try
            {
                DataHandler oDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber,
                    "Select * From PayRuns Where PayRunID = " + pPayRunId, true);
                if (oDataHandler.IsValidDataSet())
                {
                    var dr = oDataHandler.FirstDataRow;
                    dtPaidDate = dr.GetNullableDate("PaidDate");
                    // Each transaction built below uses this counter in its reference, so all
                    // transactions from one pay run share the same reference.
                    iCounter = dr.GetInteger("Counter");
                    oDataHandler.CloseDataHandler();
                }
                else
                {
                    msError = " PayRun Id : " + pPayRunId.ToString() + " not in database. Resync ";
                    oDataHandler.CloseDataHandler();
                    return null;
                }

                PayRunApiData payrunData = new PayRunApiData(msUserId, miCompanyNumber);
                plblStatus.Text = "Retrieving Superannuation 3/4";
                Dictionary<string, PaySlipModel> dictionaryPayslipList =
                    payrunData.PaySlipList(miBusinessId, pPayRunId);
                Dictionary<string, IList<PaySlipSuperPaymentModel>> dictionarySuperPayments =
                    new Dictionary<string, IList<PaySlipSuperPaymentModel>>();
                IList<SuperEmployerContributionsTransModel> SuperPaymentList =
                    new List<SuperEmployerContributionsTransModel>();
                    

                Dictionary<string, IList<PaySlipEarningsLineModel>> dictionaryEarnings =
                    new Dictionary<string, IList<PaySlipEarningsLineModel>>();
                plblStatus.Text = "Calculating Superannuation 3/4";
                // Splits each payslip into its super payments and earnings lines, keyed the same
                // way. The keys come from a dictionary, so Add cannot hit a duplicate.
                if (dictionaryPayslipList != null && dictionaryPayslipList.Count > 0)
                {
                    foreach (KeyValuePair<string, PaySlipModel> kvp in dictionaryPayslipList)
                    {                      
                        IList<PaySlipSuperPaymentModel> SuperPayment = kvp.Value.SuperPayments;
                        dictionarySuperPayments.Add(kvp.Key, SuperPayment);

                        IList<PaySlipEarningsLineModel> Earnings = kvp.Value.EarningsLines;
                        dictionaryEarnings.Add(kvp.Key, Earnings);                        
                    }
                }
                
                foreach (KeyValuePair<string, IList<PaySlipEarningsLineModel>> Earnings in dictionaryEarnings)
                {
                    // The employee's compulsory contribution is the sum of SuperContribution over
                    // all earnings lines. For example, lines of 100.50 and 49.50 give 150.00.
                    double EmployerSuperContribution = 0;

                    for (int i = 0; i < Earnings.Value.Count; i++)
                    {
                        EmployerSuperContribution +=
                            System.Convert.ToDouble(Earnings.Value[i].SuperContribution);
                    }

                    // Zero totals are skipped, but negative totals are kept and posted.
                    if (EmployerSuperContribution != 0)
                    {
                        SuperEmployerContributionsTransModel SupTrans = new SuperEmployerContributionsTransModel();
                        SupTrans.Amount = EmployerSuperContribution;
                        SupTrans.SuperType = (int)PaySetupSuperTypeEnum.Compulsory;
                        SupTrans.FundName = "";
                        SupTrans.Supplier = "";
                        SupTrans.JobNo = "";
                        SupTrans.CostCentre = "";
                        SupTrans.GL = 0;
                        IList<PaySlipSuperPaymentModel> SuperPayments;

                        // The contribution is added to the list only inside this branch. If an
                        // employee has no super payments, their contribution is dropped with no
                        // error or warning.
                        if (dictionarySuperPayments.TryGetValue(Earnings.Key, out SuperPayments) && SuperPayments.Count > 0) //Get Fund name from match in Payment
                        {
                            // Matches a payment to the summed contribution within 0.01 to absorb
                            // rounding. With a total of 150.00, a payment of 150.01 matches but
                            // 150.02 does not, and the first match wins.
                            var paymentPaySlipModel = SuperPayments
                            .Where(x => Math.Abs(x.Amount - SupTrans.Amount) <= 0.01)
                        .FirstOrDefault();

                            if (paymentPaySlipModel != null)
                            {
                                // A lookup result of 0 for the payment's fund name triggers the
                                // employee's fund name change check. If the key is not numeric,
                                // TryParse leaves the ID at 0.
                                if (Common.PayListsData.GetItemId(PaySetupTypeIDEnum.Super, paymentPaySlipModel.FundName, msUserId, miCompanyNumber) == 0)
                                {

                                    int employeeID = 0;
                                    int.TryParse(Earnings.Key, out employeeID);
                                    EmployeeDetailsController edc = new EmployeeDetailsController(msUserId, miCompanyNumber, miBusinessId);
                                    edc.CheckEmployeeSuperFundNameChange(miBusinessId, employeeID, paymentPaySlipModel.FundName);
                                }

                                SupTrans.FundName = paymentPaySlipModel.FundName;

                            }
                            else
                            {
                                // When no payment amount matches, the first payment's fund is
                                // used. An empty fund name becomes an error and stops all
                                // transactions, while a non-empty one only adds a warning.
                                SupTrans.FundName = SuperPayments[0].FundName;

                                PaySlipModel payslipModel = null;
                                string employeeName = string.Empty;
                                if (dictionaryPayslipList.TryGetValue(Earnings.Key, out payslipModel))
                                {
                                    employeeName = payslipModel.EmployeeName;
                                }

                                if (string.IsNullOrEmpty(SupTrans.FundName))
                                {
                                    msError = msError + "Employee: " + employeeName + ". Does not have Superfund set.";
                                }
                                else
                                {
                                    msWarning = msWarning + "Employee: " + employeeName + ". Cannot find compulsory employer contribution super fund. "
                                    + "Payment will be send to default super fund: " + SupTrans.FundName;
                                }
                            }

                            SuperPaymentList.Add(SupTrans);
                        }
                    }
                }
              
                
                
                // Adds employer-contribution adjustments as extra employer contributions. Each
                // non-zero adjustment becomes its own entry, separate from the employee's
                // compulsory total.
                var apiSuperAdjustmentsList = payrunData.SuperAdjustmentsList(miBusinessId, pPayRunId);
                    foreach (var singleEntry in apiSuperAdjustmentsList.SuperAdjustments)
                    {
                        var Key = singleEntry.Key;
                        var data = singleEntry.Value;
                        for (int i = 0; i < data.Count; i++)
                        {
                            // Only the "Employer Contribution" type is kept. Any other
                            // contribution type is skipped.
                            if (data[i].ContributionType != "Employer Contribution")
                            continue;

                            if (data[i].Amount != 0)
                            {
                                SuperEmployerContributionsTransModel SupTrans = new SuperEmployerContributionsTransModel();
                                SupTrans.Amount = data[i].Amount;
                                // The extra employer contribution type, unlike the compulsory
                                // one above. VerifySuperAdjustmentSettings looks up PaySetup by
                                // this value.
                                SupTrans.SuperType = (int)PaySetupSuperTypeEnum.ExtraEmployerContribution;
                                SupTrans.FundName = "";
                                SupTrans.Supplier = "";
                                SupTrans.JobNo = "";
                                SupTrans.CostCentre = "";
                                SupTrans.GL = 0;

                                IList<PaySlipSuperPaymentModel> SuperPayments;

                                // Unlike the compulsory path, there is no fallback here. If no
                                // payment is within 0.01 of the adjustment, FundName stays empty
                                // but the entry is still added.
                                if (dictionarySuperPayments.TryGetValue(Key, out SuperPayments)) //Get Fund name from match in Payment
                                {
                                    var paymentPaySlipModel = SuperPayments
                                    .Where(x => Math.Abs(x.Amount - SupTrans.Amount) <= 0.01)
                                    .FirstOrDefault();

                                    if (paymentPaySlipModel != null)
                                        SupTrans.FundName = paymentPaySlipModel.FundName;
                                }

                                SuperPaymentList.Add(SupTrans);
                            }
                        }
                    }

                // The list is never null at this point, so only the count matters. Every error
                // gathered so far, including missing fund names from above, stops transactions
                // from being built.
                if (SuperPaymentList != null && SuperPaymentList.Count > 0)
                {
                    // This must run before grouping because it fills in the Supplier, JobNo,
                    // CostCentre and GL that the grouping uses.
                    VerifySuperAdjustmentSettings(SuperPaymentList);
                    if(string.IsNullOrEmpty(msError))
                    {
                        TransBuilder oTransBuilder = new TransBuilder(msUserId, miCompanyNumber);
                        // Contributions that post to the same supplier, job, cost centre and GL
                        // are merged into one transaction. For example, a compulsory 150.00 and an
                        // extra 20.00 with identical settings give one transaction of 170.00. The
                        // query is deferred, so Count and ElementAt re-run it, which is consistent
                        // only because the list is not changed during the loop.
                        var grouped =
                            from r in SuperPaymentList
                            group r by new
                            {
                                r.Supplier,
                                r.JobNo,
                                r.CostCentre,
                                r.GL
                            }
                                                     into g
                            orderby g.Key.Supplier
                            select new
                            {
                                g.Key,
                                Count = g.Count(),
                                Elements = g.ToArray(),
                            };
                        int Count = grouped.Count();
                        for (int j = 0; j < Count; j++)
                        {
                            double Amount = 0;
                            string Contact = "";
                            string CostCentre = "";
                            double GLac = 0;
                            string JobNo = "";
                            Transactions SuperTrans;
                            DateTime? DueDate;

                            // Amounts are summed across the group. The other four fields are
                            // grouping keys, so every element holds the same values and the last
                            // one assigned is correct.
                            for (int i = 0; i < grouped.ElementAt(j).Elements.Count(); i++)
                            {
                                    GLac = grouped.ElementAt(j).Elements.ElementAt(i).GL;
                                    Contact = grouped.ElementAt(j).Elements.ElementAt(i).Supplier;
                                    JobNo = grouped.ElementAt(j).Elements.ElementAt(i).JobNo;
                                    CostCentre = grouped.ElementAt(j).Elements.ElementAt(i).CostCentre;
                                    Amount += grouped.ElementAt(j).Elements.ElementAt(i).Amount;
                            }

                            SuperTrans = oTransBuilder.GetNewTransaction();
                            // The due date depends only on the pay run, so every group gets the
                            // same due date.
                            PayRunDueDate oDueDate = new PayRunDueDate(msUserId, miCompanyNumber, pPayRunId);
                            DueDate = oDueDate.CalculateDueDate();
                            SuperTrans.Amount = Amount;
                            SuperTrans.Contact = Contact;
                            SuperTrans.CostCentre = CostCentre;
                            // A missing paid date or due date appends an error, but the
                            // transaction is still added and the list is still returned.
                            if (dtPaidDate.HasValue)
                            {
                                SuperTrans.Date = dtPaidDate;
                                SuperTrans.Date3 = dtPaidDate;
                            }
                            else
                            {
                                msError += " Error in PayRun PaidDate calculation.\n";
                            }

                            if (DueDate.HasValue)
                            {
                                SuperTrans.DueDate = DueDate;
                            }
                            else
                            {
                                msError += " Error in DueDate calculation.\n";
                            }
                            SuperTrans.GLac = GLac;
                            SuperTrans.JobNo = JobNo;
                            // The reference is the super reference type followed by the pay run
                            // counter.
                            SuperTrans.Reference = TransRefTypeEnum.Super + iCounter.ToString();
                            SuperTrans.TType = (int)TransTypeEnum.Super;
                            SuperTrans.KeyPayPayRunID = pPayRunId;
                            if (SyncedEmployeeContributionTransactions == null)
                            {
                                SyncedEmployeeContributionTransactions = new List<Transactions>();
                            }
                            SyncedEmployeeContributionTransactions.Add(SuperTrans);
                        }

                    }
                }

            }
            catch (Exception e)
            {
                // Keeps any messages already gathered and adds the exception's source and message.
                // Returning null discards any transactions built before the failure.
                msError = msError + e.Source + "\n" + e.Message;

                return null;
            }

            return SyncedEmployeeContributionTransactions;
        }

        /// <summary>
        /// Looks up the posting settings for each fund name and super type pair in two steps:
        /// PayLists by description under the super type ID, then PaySetup by the found type, item
        /// and super type. It copies those settings onto the caller's objects, because the group
        /// arrays hold the same references. Problems are appended to the error field instead of
        /// being thrown.
        /// </summary>
        private void VerifySuperAdjustmentSettings(IList<SuperEmployerContributionsTransModel> pSuperAdjustmentList)
        {
            var grouped =
                from r in pSuperAdjustmentList
                group r by new
                {
                    r.FundName,
                    r.SuperType
                }
                                         into g
                orderby g.Key.FundName
                select new
                {
                    g.Key,
                    Count = g.Count(),
                    Elements = g.ToArray(),
                };
            
            // The grouping is deferred and re-run by each ElementAt. It stays stable because the
            // loop changes only GL, Supplier, JobNo and CostCentre, never the FundName and
            // SuperType keys.
            int Count = grouped.Count();
            for (int j = 0; j < Count; j++)
            {
                int ItemID = 0;
                // The super type is the PayLists TypeID searched for super funds. Once a row is
                // found, TypeID is replaced by the value stored in that row.
                int TypeID = (int)PaySetupTypeIDEnum.Super;
                string FundName = grouped.ElementAt(j).Key.FundName;
                // Every element in a group shares the SuperType key, so the first element's value
                // stands for the whole group.
                int SuperType = grouped.ElementAt(j).Elements.ElementAt(0).SuperType;
                // This label is added to error messages so the compulsory and extra contribution
                // settings for the same fund can be told apart.
                string ItemType = " Type " + ((SuperType == (int)PaySetupSuperTypeEnum.Compulsory) ? "Compulsory" : "Extra Employer Contribution");
                // Single quotes in the fund name are doubled so that a name with an apostrophe
                // still forms a valid string literal.
                string strSQLString = "SELECT Counter, Description, TypeID, ItemID FROM PayLists WHERE Description = " + "'" + FundName.Replace("'", "''") + "' AND TypeID = " + TypeID;

                DataHandler oPayListsDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSQLString, false);

                if (oPayListsDataHandler.IsValidDataSet())
                {
                    var dr = oPayListsDataHandler.FirstDataRow;
                    ItemID = dr.GetInteger("ItemID");
                    TypeID = dr.GetInteger("TypeID");
                    // The PayLists handler is closed before the PaySetup query opens, and every
                    // branch below closes its own handler.
                    oPayListsDataHandler.CloseDataHandler();
                    strSQLString = "SELECT Counter, Supplier, JobNo, CostCentre, GL, ItemID FROM PaySetup "
                        + "WHERE TypeID = " + TypeID + " AND ItemID = " + ItemID + " AND SuperType = " + SuperType;

                    DataHandler oPaySetupDataHandler = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSQLString, false);
                    if (oPaySetupDataHandler.IsValidDataSet())
                    {
                        var drPaySetup = oPaySetupDataHandler.FirstDataRow;
                        double GL = drPaySetup.GetDouble("GL");
                        string CostCentre = drPaySetup.GetString("CostCentre");
                        string Supplier = drPaySetup.GetString("Supplier");
                        string JobNo = drPaySetup.GetString("JobNo");

                        oPaySetupDataHandler.CloseDataHandler();
                        // The settings are copied onto the contributions only when validation
                        // returns no message. Otherwise the message, labelled with the super type,
                        // goes into the error field and the group's fields keep their defaults.
                        var errorMsg = PayRunSettingsValidator.ValidatePayCategory(
                            PaySetupTypeIDEnum.Super,
                            ItemID,
                            msUserId,
                            miCompanyNumber,
                            GL,
                            Supplier,
                            JobNo,
                            CostCentre);
                        if (string.IsNullOrEmpty(errorMsg))
                        {
                            for (int i = 0; i < grouped.ElementAt(j).Elements.Count(); i++)
                            {
                                grouped.ElementAt(j).Elements.ElementAt(i).GL = GL;
                                grouped.ElementAt(j).Elements.ElementAt(i).Supplier = Supplier;
                                grouped.ElementAt(j).Elements.ElementAt(i).JobNo = JobNo;
                                grouped.ElementAt(j).Elements.ElementAt(i).CostCentre = CostCentre;
                            }
                        }
                        else
                            msError = msError + errorMsg + ItemType + "\n";
                    }
                    else
                    {
                        oPaySetupDataHandler.CloseDataHandler();
                        // The PayLists row was found but no PaySetup row exists for that item and
                        // super type, so the error names both the fund and the type.
                        msError = msError + "Item " + FundName + "-" + ItemType + "  missing in database.\nPlease "
                       + "ensure that " + FundName + "-" + ItemType + " exists in your Lanvitro KeyPay Settings.\n";
                    }
                }
                else
                {
                    oPayListsDataHandler.CloseDataHandler();
                    // No PayLists row has this fund description, so no PaySetup lookup is tried
                    // for this group.
                    msError = msError + "Super Item " + FundName + "  missing in database.\nPlease ensure that "
                        + FundName + " exists in your Lanvitro KeyPay Settings.\n";
                }
            }
        }
        #endregion Methods
    }
}
