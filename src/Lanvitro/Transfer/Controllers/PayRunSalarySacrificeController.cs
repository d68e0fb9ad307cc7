/*
 * Turns the salary sacrifice and voluntary superannuation deductions of one pay run, fetched
 * through the payroll API, into "Super" accounting transactions. SyncSalSacMemVolContributions
 * resolves each deduction's fund name and tags it as salary sacrifice or voluntary.
 * VerifyDedSuperSettings then fills in each deduction's supplier, job, cost centre and GL from the
 * matching PaySetup row, and the deductions are summed into one transaction per posting
 * combination. SyncSalSacMemVolAdjustments totals the same deductions per employee, maps them to
 * wages settings and posts sign-reversed transactions. Both sync methods reset and then accumulate
 * text in msError, which callers read through Error after each call.
 */
using Lanvitro.Common;
using BeltaRa.JobData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeltaRa.Enums;
using Enums = GaltaNor.Enums;
using Lanvitro.Api;
using Lanvitro.DomainModels.V2.Employee;

namespace Lanvitro.Transfer.Controllers
{
    public class PayRunSalarySacrificeController : ControllerBase
    {
        /// <summary>
        /// Holds the accumulated error text shared by every method here. Each sync call clears it
        /// first, so errors from an earlier call are lost. A non-empty value after
        /// VerifyDedSuperSettings stops contribution transactions from being built.
        /// </summary>
        private string msError = string.Empty;
        public string Error { get { return msError; } set { msError = value; } }

        public PayRunSalarySacrificeController(string psUserId, int piCompanyNumber, int piBusinessId) : base(psUserId, piCompanyNumber, piBusinessId, -1) { }

        /// <summary>
        /// Sync salary sacrifice and voluntary memberships and contributions
        /// </summary>
        public IList<Transactions> SyncSalSacMemVolContributions(int pPayRunId, ref Label plblStatus)
        {
            // The result is null if the pay run is missing, an exception occurs, no deduction has
            // a fund name, or verification reports an error. Date errors found later are appended
            // to msError, but the list is still returned.
            msError = string.Empty;
            IList<Transactions> lobjTranList = null;
            int iCounter = 0;
            DateTime? payRunPaidDate = null;
            try
            {
                // The pay run must already exist in the job database. Its PaidDate becomes the
                // transaction date and its Counter becomes the reference suffix.
                DataHandler objData = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, "Select * From PayRuns Where PayRunID = " + pPayRunId, true);
                if (objData.IsValidDataSet())
                {
                    System.Data.DataRow dr = objData.FirstDataRow;
                    payRunPaidDate = DataMethods.GetNullableDate(dr, "PaidDate");
                    iCounter = DataMethods.GetInteger(dr, "Counter");
                    objData.CloseDataHandler();
                }
                else
                {
                    // Returns before any API call is made, so the caller only sees the resync
                    // message.
                    msError = " PayRun Id : " + pPayRunId.ToString() + " not in database. Resync ";
                    objData.CloseDataHandler();
                    return null;
                }

                PayRunApiData objPayRunData = new PayRunApiData(msUserId, miCompanyNumber);
                plblStatus.Text = "Retrieving Superannuation 1/4";
                // The category list is fetched once and searched for each deduction to decide its
                // super type.
                var lobjCatList = objPayRunData.DeductionsCategoryList(miBusinessId);
                var lobjDedResponse = objPayRunData.DeductionsList(miBusinessId, pPayRunId);
                // Holds one entry per deduction line that names a super fund. The posting fields
                // stay blank here and are filled in per fund by VerifyDedSuperSettings.
                IList<LanvitroPayrollApiClient.DomainModels.V2.PayRun.DeductionTransModel> lobjDedSuperList = new List<LanvitroPayrollApiClient.DomainModels.V2.PayRun.DeductionTransModel>();
                plblStatus.Text = "Calculating Superannuation 1/4";
                // Deductions is keyed by the employee id as a string, which is parsed below. Lines
                // with an empty PayToSuperFundName are skipped.
                foreach (var dedItem in lobjDedResponse.Deductions)
                {
                    for (int i = 0; i < dedItem.Value.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(dedItem.Value[i].PayToSuperFundName))
                        {
                            LanvitroPayrollApiClient.DomainModels.V2.PayRun.DeductionTransModel tmpDedTran = new LanvitroPayrollApiClient.DomainModels.V2.PayRun.DeductionTransModel();
                            // Yields the payroll name if PayLists already has it as a Super item.
                            // Otherwise it yields the DisplayName of a matching fund on the
                            // employee's super list, or the unchanged name if there is no match.
                            tmpDedTran.FundName = VerifySuperFundName(dedItem.Value[i]);

                            // When GetItemId still returns 0 for the name, the employee's fund is
                            // checked for a name change. The deduction is added under this name
                            // either way.
                            if(Common.PayListsData.GetItemId(Enums.PaySetupTypeIDEnum.Super, tmpDedTran.FundName, msUserId, miCompanyNumber) == 0)
                            {
                                int employeeId = 0;
                                // If the key does not parse, employeeId stays 0 and that value is
                                // passed on.
                                int.TryParse(dedItem.Key, out employeeId);
                                EmployeeDetailsController empController = new EmployeeDetailsController(msUserId, miCompanyNumber, miBusinessId);
                                empController.CheckEmployeeSuperFundNameChange(miBusinessId, employeeId, tmpDedTran.FundName);
                            }
                            tmpDedTran.Amount = dedItem.Value[i].Amount;
                            // These blanks are placeholders that VerifyDedSuperSettings overwrites
                            // for each fund group whose setup is found and valid.
                            tmpDedTran.Supplier = "";
                            tmpDedTran.JobNo = "";
                            tmpDedTran.CostCentre = "";
                            tmpDedTran.GL = 0;
                            int iDeductionCategoryId = 0;
                            // An unparsable id becomes 0. If no category matches, SuperType is not
                            // set and keeps the model's default, which then forms a group of its
                            // own in VerifyDedSuperSettings.
                            int.TryParse(dedItem.Value[i].DeductionCategoryId, out iDeductionCategoryId);
                            var deductionCategory = lobjCatList.Where(x => x.Id == iDeductionCategoryId).FirstOrDefault();
                            if (deductionCategory != null)
                            {
                                // A tax-exempt category means salary sacrifice; any other category
                                // means voluntary.
                                tmpDedTran.SuperType = deductionCategory.TaxExempt ? (int)Enums.PaySetupSuperTypeEnum.SalarySacrifice : (int)Enums.PaySetupSuperTypeEnum.Voluntary;
                            }
                            lobjDedSuperList.Add(tmpDedTran);
                        }
                    }

                }

                if (lobjDedSuperList != null && lobjDedSuperList.Count > 0)
                {
                    // Mutates the entries of lobjDedSuperList in place, because the grouped arrays
                    // hold references to the same model objects.
                    VerifyDedSuperSettings(lobjDedSuperList);
                    if (string.IsNullOrEmpty(msError))
                    {
                        TransBuilder lobjTran = new TransBuilder(msUserId, miCompanyNumber);
                        // Produces one transaction per distinct Supplier/JobNo/CostCentre/GL
                        // combination, so funds that share a setup are merged. For example, fund A
                        // lines of 100 and 50 plus a fund B line of 30 with the same four fields
                        // give one transaction of 180.
                        var lobjDedGroups = lobjDedSuperList.GroupBy(r => new { r.Supplier, r.JobNo, r.CostCentre, r.GL }).OrderBy(g => g.Key.Supplier)
                            .Select(g => new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() });

                        // lobjDedGroups is a deferred LINQ query, so each Count() and ElementAt()
                        // runs the grouping again. The results stay the same because the list is
                        // not changed inside this loop.
                        for (int cgroup = 0; cgroup < lobjDedGroups.Count(); cgroup++)
                        {
                            double dblAmount = 0;
                            string strContact = "";
                            string strCostCentre = "";
                            double dblGL = 0;
                            string strJobNo = "";

                            // Every element in a group shares the key fields, so the last values
                            // assigned equal the group key. Only Amount is accumulated.
                            for (int i = 0; i < lobjDedGroups.ElementAt(cgroup).Elements.Count(); i++)
                            {
                                dblGL = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).GL;
                                strContact = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).Supplier;
                                strJobNo = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).JobNo;
                                strCostCentre = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).CostCentre;
                                dblAmount = dblAmount + lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).Amount;
                            }

                            Transactions objTran = lobjTran.GetNewTransaction();
                            // The due date depends only on the pay run, so each group gets the
                            // same value.
                            PayRunDueDate dueDate = new PayRunDueDate(msUserId, miCompanyNumber, pPayRunId);
                            DateTime? dtDueDate = dueDate.CalculateDueDate();

                            objTran.Amount = dblAmount;
                            objTran.Contact = strContact;
                            objTran.CostCentre = strCostCentre;
                            // A missing paid date only appends an error; the transaction is still
                            // added with no Date.
                            if (payRunPaidDate != null)
                            {
                                objTran.Date = payRunPaidDate;
                                objTran.Date3 = payRunPaidDate;
                            }
                            else
                                msError += " Error in PayRun PaidDate calculation.\n";

                            if (dtDueDate != null)
                            {
                                objTran.DueDate = dtDueDate;
                            }
                            else
                                msError += " Error in DueDate calculation.\n";

                            objTran.GLac = dblGL;
                            objTran.JobNo = strJobNo;
                            // The enum's name is followed by the pay run counter, so a Counter of
                            // 57 gives "Super57". Every transaction from one run shares this
                            // reference.
                            objTran.Reference = TransRefTypeEnum.Super + iCounter.ToString();
                            objTran.TType = (int)TransTypeEnum.Super; // is Owed
                            objTran.KeyPayPayRunID = pPayRunId;

                            if (lobjTranList == null)
                                lobjTranList = new List<Transactions>();
                            lobjTranList.Add(objTran);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Appends the exception source and message to any earlier errors. Returning null
                // discards transactions already built.
                msError = msError + ex.Source + "\n" + ex.Message;
                return null;
            }

            return lobjTranList;
        }

        /// <summary>
        /// Groups deductions by fund name and super type, then looks up the fund's PayLists ItemID
        /// and the PaySetup row for that item and super type. After validation it copies the GL,
        /// supplier, job and cost centre onto every deduction in the group. A failing group appends
        /// to msError and leaves its fields blank, while later groups are still processed.
        /// </summary>
        private void VerifyDedSuperSettings(IList<LanvitroPayrollApiClient.DomainModels.V2.PayRun.DeductionTransModel> pDedSuperList)
        {
            var lobjDedFundGroups = pDedSuperList.GroupBy(r => new { r.FundName, r.SuperType }).OrderBy(g => g.Key.FundName)
                            .Select(g => new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() });
            for (int fgroup = 0; fgroup < lobjDedFundGroups.Count(); fgroup++)
            {
                int iItemId = 0;
                int iTypeId = (int)Enums.PaySetupTypeIDEnum.Super;
                string strFund = lobjDedFundGroups.ElementAt(fgroup).Key.FundName;
                // All elements share the grouped SuperType, so the first element's value is the
                // key's value.
                int iSuperType = lobjDedFundGroups.ElementAt(fgroup).Elements.ElementAt(0).SuperType;
                // This label is used only in error messages. Any value other than salary
                // sacrifice, including an unset default, is shown as Voluntary.
                string strSuper = " Type " + (iSuperType == (int)Enums.PaySetupSuperTypeEnum.SalarySacrifice ? "Salary Sacrifice" : "Voluntary");
                // Single quotes are doubled so fund names containing apostrophes still match
                // inside the SQL literal.
                string strSql = "SELECT Counter, Description, TypeID, ItemID FROM PayLists WHERE Description = '" + strFund.Replace("'", "''") + "' AND TypeID = " + iTypeId.ToString();
                DataHandler objData = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, false);
                if (objData.IsValidDataSet())
                {
                    System.Data.DataRow dr = objData.FirstDataRow;
                    iItemId = DataMethods.GetInteger(dr, "ItemID");
                    // The row was filtered on this TypeID, so re-reading it yields the same Super
                    // type value.
                    iTypeId = DataMethods.GetInteger(dr, "TypeID");
                    objData.CloseDataHandler();
                    // The setup is chosen per item and super type, so one fund can post
                    // differently for salary sacrifice and voluntary contributions.
                    strSql = "SELECT Counter, Supplier, JobNo, CostCentre, GL, ItemID FROM PaySetup WHERE TypeID = " + iTypeId.ToString() + " AND ItemID = " + iItemId.ToString()
                        + " AND SuperType = " + iSuperType.ToString();
                    DataHandler objPaySetupData = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, false);

                    if (objPaySetupData.IsValidDataSet())
                    {
                        System.Data.DataRow drPaySetup = objPaySetupData.FirstDataRow;

                        double dblGL = DataMethods.GetDouble(drPaySetup, "GL");
                        string strCostCentre = DataMethods.GetString(drPaySetup, "CostCentre");
                        string strSupplier = DataMethods.GetString(drPaySetup, "Supplier");
                        string strJobNo = DataMethods.GetString(drPaySetup, "JobNo");
                        objPaySetupData.CloseDataHandler();

                        // An empty result means the fetched posting values passed validation for
                        // this Super item.
                        string err = PayRunSettingsValidator.ValidatePayCategory(Enums.PaySetupTypeIDEnum.Super, iItemId, msUserId, miCompanyNumber, dblGL, strSupplier, strJobNo, strCostCentre);
                        if (string.IsNullOrEmpty(err))
                        {
                            for (int i = 0; i < lobjDedFundGroups.ElementAt(fgroup).Elements.Count(); i++)
                            {
                                lobjDedFundGroups.ElementAt(fgroup).Elements.ElementAt(i).GL = dblGL;
                                lobjDedFundGroups.ElementAt(fgroup).Elements.ElementAt(i).Supplier = strSupplier;
                                lobjDedFundGroups.ElementAt(fgroup).Elements.ElementAt(i).JobNo = strJobNo;
                                lobjDedFundGroups.ElementAt(fgroup).Elements.ElementAt(i).CostCentre = strCostCentre;
                            }
                        }
                        else
                        {
                            // The validator's message is prefixed with the type label so the user
                            // can tell which pairing failed.
                            msError = msError + strSuper + "  " + err + "\n";
                        }
                    }
                    else
                    {
                        // Both failure branches close their handler before recording which setup
                        // is missing.
                        objPaySetupData.CloseDataHandler();
                        msError = msError + "Item " + strFund + "-" + strSuper
                                 + " missing in database. \nPlease ensure that " + strFund + "-" + strSuper + " exists in your Lanvitro KeyPay Settings.\n";
                    }
                }
                else
                {
                    // The fund name has no Super row in PayLists, so the PaySetup lookup is
                    // skipped for this group.
                    objData.CloseDataHandler();
                    msError = msError + "Super Item " + strFund
                        + "  missing in database.\nPlease ensure that " + strFund + " exists in your Lanvitro KeyPay Settings.\n";
                }
            }
        }
       
        /// <summary>
        /// Sync salary sacrifice and voluntary contribution adjustments
        /// </summary>
        public IList<Transactions> SyncSalSacMemVolAdjustments(int pPayRunId, ref Label plblStatus)
        {
            // The same pay run lookup and null-return rules as the contribution sync apply here.
            msError = string.Empty;
            IList<Transactions> lobjTranList = null;
            int iCounter = 0;
            DateTime? payRunPaidDate = null;
            try
            {
                DataHandler objData = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, "Select * From PayRuns Where PayRunID = " + pPayRunId, true);
                if (objData.IsValidDataSet())
                {
                    System.Data.DataRow dr = objData.FirstDataRow;
                    payRunPaidDate = DataMethods.GetNullableDate(dr, "PaidDate");
                    iCounter = DataMethods.GetInteger(dr, "Counter");
                    objData.CloseDataHandler();
                }
                else
                {
                    msError = " PayRun Id : " + pPayRunId.ToString() + " not in database. Resync ";
                    objData.CloseDataHandler();
                    return null;
                }

                PayRunApiData objPayRunData = new PayRunApiData(msUserId, miCompanyNumber);
                plblStatus.Text = "Retrieving Superannuation 2/4";
                // No categories are fetched, so every fund-named deduction counts regardless of
                // whether it is salary sacrifice or voluntary.
                var lobjDedResponse = objPayRunData.DeductionsList(miBusinessId, pPayRunId);

                plblStatus.Text = "Calculating Superannuation 2/4";
                // Totals the fund-named deduction amounts per employee id string. For example,
                // lines of 100 and 40 for employee "12" become "12" → 140.
                Dictionary<string, double> lobjEmployeeAmountGroup = null;
                IList<LanvitroPayrollApiClient.DomainModels.V2.PayRun.PayRunPaySetupWagesDataModel> lobjPaySetupWagesList = null;
                foreach (var dedItem in lobjDedResponse.Deductions)
                {
                    string employeeId = dedItem.Key;
                    int iEmpId = 0;
                    int.TryParse(employeeId, out iEmpId);
                    for (int i = 0; i < dedItem.Value.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(dedItem.Value[i].PayToSuperFundName))
                        {
                            double dAmount = dedItem.Value[i].Amount;

                            if (lobjEmployeeAmountGroup == null)
                                lobjEmployeeAmountGroup = new Dictionary<string, double>();

                            double dTotal = 0;
                            if (lobjEmployeeAmountGroup.TryGetValue(employeeId, out dTotal))
                            {
                                lobjEmployeeAmountGroup[employeeId] = dTotal + dAmount;
                            }
                            else
                            {
                                lobjEmployeeAmountGroup.Add(employeeId, dAmount);
                            }
                        }
                    }
                }
                string error = string.Empty;
                if (lobjEmployeeAmountGroup != null && lobjEmployeeAmountGroup.Count > 0)
                {
                    PayRunEmployeeAmountList objEmployeeAmountList = new PayRunEmployeeAmountList(msUserId, miCompanyNumber);
                    // Maps the employee totals to wages setup rows. Its error text replaces
                    // msError rather than being appended to it.
                    lobjPaySetupWagesList = objEmployeeAmountList.GetEmployeeAmountWagesCategoryList(lobjEmployeeAmountGroup, ref error);
                    msError = error;
                }
                // Transactions are built only when the mapping produced rows and reported no
                // error.
                if (string.IsNullOrEmpty(msError) && lobjPaySetupWagesList != null && lobjPaySetupWagesList.Count > 0)
                {
                    TransBuilder lobjTran = new TransBuilder(msUserId, miCompanyNumber);
                    // Groups and sums the rows by wages supplier, job, cost centre and GL in the
                    // same way as the contribution grouping.
                    var lobjDedGroups = lobjPaySetupWagesList.GroupBy(r => new { r.WagesSupplier, r.WagesJob, r.WagesCostCentre, r.WagesGl }).OrderBy(g => g.Key.WagesSupplier)
                        .Select(g => new { Key = g.Key, Count = g.Count(), Elements = g.ToArray() });

                    for (int cgroup = 0; cgroup < lobjDedGroups.Count(); cgroup++)
                    {
                        double dAmount = 0;
                        string sWagesSupplier = "";
                        string sWagesCCentre = "";
                        double dWagesGl = 0;
                        string sWagesJob = "";

                        for (int i = 0; i < lobjDedGroups.ElementAt(cgroup).Elements.Count(); i++)
                        {
                            dWagesGl = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).WagesGl;
                            sWagesSupplier = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).WagesSupplier;
                            sWagesJob = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).WagesJob;
                            sWagesCCentre = lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).WagesCostCentre;
                            dAmount = dAmount + lobjDedGroups.ElementAt(cgroup).Elements.ElementAt(i).Amount;
                        }

                        Transactions objTran = lobjTran.GetNewTransaction();
                        PayRunDueDate dueDate = new PayRunDueDate(msUserId, miCompanyNumber, pPayRunId);

                        // The amount is sign-reversed relative to the summed total, so a group
                        // totalling 140 is posted as -140.
                        objTran.Amount = dAmount * -1;
                        objTran.Contact = sWagesSupplier;
                        objTran.CostCentre = sWagesCCentre;
                        if (payRunPaidDate != null)
                        {
                            objTran.Date = payRunPaidDate;
                            objTran.Date3 = payRunPaidDate;
                            // Unlike the contribution transactions, DueDate is the pay run's paid
                            // date rather than a calculated due date.
                            objTran.DueDate = payRunPaidDate;
                        }
                        else
                            msError += " Error in PayRun PaidDate calculation.\n";

                        objTran.GLac = dWagesGl;
                        objTran.JobNo = sWagesJob;
                        objTran.Reference = TransRefTypeEnum.Super + iCounter.ToString();
                        // Only these adjustment transactions set ClosingTran, to -1; the
                        // contribution transactions leave it unset.
                        objTran.ClosingTran = -1;
                        objTran.TType = (int)TransTypeEnum.Super; // is Owed
                        objTran.KeyPayPayRunID = pPayRunId;

                        if (lobjTranList == null)
                            lobjTranList = new List<Transactions>();
                        lobjTranList.Add(objTran);
                    }
                }
            }
            catch (Exception ex)
            {
                msError = msError + ex.Source + "\n" + ex.Message;
                return null;
            }

            return lobjTranList;
        }

        /// <summary>
        /// Returns the payroll fund name unchanged when PayLists holds it as a Super description.
        /// Otherwise it looks for an employee fund whose ProductName equals it exactly and returns
        /// that fund's DisplayName, falling back to the original name if none matches.
        /// </summary>
        private string VerifySuperFundName(LanvitroPayrollApiClient.DomainModels.V2.PayRun.DeductionModel pobjDed)
        {
            string strFundName = pobjDed.PayToSuperFundName;

            Boolean found = false;
            int TypeId = (int)Enums.PaySetupTypeIDEnum.Super;
            string strSql = "SELECT Counter, Description, TypeID, ItemID FROM PayLists WHERE Description = '" + strFundName.Replace("'", "''") + "' AND TypeID = " + TypeId.ToString();
            DataHandler objData = new DataHandler(DatabaseTypeEnum.Job, msUserId, miCompanyNumber, strSql, false);
            if (objData.IsValidDataSet())
            {
                found = true;
            }
            // The handler is closed whether or not a row was found.
            objData.CloseDataHandler();

            if (!found)
            {
                EmployeeDetailsController empController = new EmployeeDetailsController(msUserId, miCompanyNumber, miBusinessId);
                int employeeId = 0;
                // An unparsable EmployeeId leaves employeeId at 0 for the super list lookup.
                int.TryParse(pobjDed.EmployeeId, out employeeId);
                IList<SuperFundModel> lobjSuperList = empController.GetEmployeeSuperList(miBusinessId, employeeId);
                foreach (SuperFundModel item in lobjSuperList)
                {
                    // The match is exact and case-sensitive, and the first match wins.
                    if (item.SuperProduct.ProductName == strFundName)
                    {
                        strFundName = item.SuperProduct.DisplayName;
                        found = true;
                        break;
                    }
                }
            }

            return strFundName;
        }
    }
}
