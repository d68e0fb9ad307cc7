/*
 * Reads SuperEmp rows, which link employees to super funds, from the payroll database and returns
 * them in three shapes: plain SuperEmp objects, deduction categories for manual super, and one
 * employee's recurring super deductions. The first two share the msStrSQL field. LoadSuperEmpList
 * runs whatever query that field holds, and the category method swaps in a filtered query, calls
 * the loader, then puts the full-table query back. The recurring-deduction method builds its own
 * join query and leaves the field alone. Both derived methods build the same external id for
 * manual rows, so a recurring deduction refers to the category made from the same SuperEmp row.
 */
using System.Collections.Generic;
using System.Data;
using Lanvitro.Transfer.Models;
using Lanvitro.Common;

using BeltaRa.PayData;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.Enums;


namespace Lanvitro.Local
{
    public class SuperEmpLocalData : LocalBase
    {
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// This field is not readonly because the category method replaces it for one load. Any new
        /// code that changes it must put it back before returning.
        /// </summary>
        private string msStrSQL = "SELECT * FROM SuperEmp";

        public SuperEmpLocalData(string psUserId, int piCompanyNumber) : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        {
        }

        /// <summary>
        /// Super Emp List 
        /// </summary>
        public IList<SuperEmp> SuperEmpList
        {
           // Uses the query msStrSQL holds, which is the whole table between calls.
           get { return LoadSuperEmpList(); }
        }

        private IList<SuperEmp> LoadSuperEmpList()
        {
            IList<SuperEmp> lstFund = new List<SuperEmp>();

            // The query text comes from the field; a call that changes it puts it back.
            var loDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, msStrSQL, true);

            // When the data set is invalid, the list comes back empty and the handler is still
            // closed.
            if (loDataHandler.IsValidDataSet())
            {
                SuperEmp objFund;
                foreach (DataRow row in loDataHandler.DataRows)
                {
                    objFund = new SuperEmp();
                    objFund.Amount = DataMethods.GetDecimal(row, "Amount");
                    objFund.BpayBillerCode = DataMethods.GetString(row, "BpayBillerCode");
                    objFund.CostCentre = DataMethods.GetString(row, "CostCentre");
                    objFund.Counter = DataMethods.GetInteger(row, "Counter");
                    objFund.Employee = DataMethods.GetInteger(row, "Employee");
                    objFund.FundABN = DataMethods.GetString(row, "FundABN");
                    objFund.FundAccountName = DataMethods.GetString(row, "FundAccountName");
                    objFund.FundAccountNum = DataMethods.GetString(row, "FundAccountNum");
                    objFund.FundBSBNum = DataMethods.GetString(row, "FundBSBNum");
                    objFund.FundESAAlias = DataMethods.GetString(row, "FundESAAlias");
                    objFund.FundID = DataMethods.GetString(row, "FundID");
                    objFund.FundName = DataMethods.GetString(row, "FundName");
                    objFund.GLac = DataMethods.GetDouble(row, "GLac");
                    objFund.HideFromPS = DataMethods.GetBoolean(row, "HideFromPS");
                    objFund.IsSMSF = DataMethods.GetBoolean(row, "IsSMSF");
                    objFund.JobNo = DataMethods.GetString(row, "JobNo");
                    objFund.OnHold = DataMethods.GetBoolean(row, "OnHold");
                    objFund.PaymentMethod = DataMethods.GetString(row, "PaymentMethod");
                    objFund.PolicyNo = DataMethods.GetString(row, "PolicyNo");
                    objFund.PolicyRef = DataMethods.GetString(row, "PolicyRef");
                    objFund.ReferenceNum = DataMethods.GetString(row, "ReferenceNum");
                    objFund.ReportableRESC = DataMethods.GetBoolean(row, "ReportableRESC");
                    objFund.SalarySacrifice = DataMethods.GetBoolean(row, "SalarySacrifice");
                    objFund.Spercent = DataMethods.GetDouble(row, "Spercent");
                    objFund.SuperCode = DataMethods.GetString(row, "SuperCode");
                    // SuperMethod is read as an integer because the category method compares it
                    // with SuperTypeSuperMethodEnum values cast to int.
                    objFund.SuperMethod = DataMethods.GetInteger(row, "SuperMethod");
                    objFund.SuperMode = DataMethods.GetInteger(row, "SuperMode");
                    objFund.SuperName = DataMethods.GetString(row, "SuperName");
                    objFund.Supplier = DataMethods.GetString(row, "Supplier");
                    objFund.ThisAmount = DataMethods.GetDecimal(row, "ThisAmount");
                    objFund.Voluntary = DataMethods.GetBoolean(row, "Voluntary");
                    lstFund.Add(objFund);
                }
            }

            loDataHandler.CloseDataHandler();

            return lstFund;
        }


        /// <summary>
        /// Builds one deduction category for each manual SuperEmp row whose method is salary
        /// sacrifice or member voluntary. Example: a row with SuperCode 'Manual', Employee 12 and
        /// Counter 3 gets a Code of EncodeId('Manual', "12", "3") followed by 'S'.
        /// </summary>
        public IList<DeductionTypeModel> LoadSuperEmpManualDeductionCategoryList()
        {
            IList<DeductionTypeModel> lstDed = new List<DeductionTypeModel>();
            // Changes the shared query for this load only; it is put back so later loads see the
            // whole table.
            string lsAllRowsSQL = msStrSQL;
            // The SQL picks rows whose SuperCode is 'Manual' and that have one of two SuperMethod
            // values. The enum test in the loop then keeps only salary sacrifice and member
            // voluntary rows.
            msStrSQL = "SELECT * FROM [SuperEmp] WHERE [SuperCode] = 'Manual' AND ([SuperMethod] = 1 OR [SuperMethod] = 2 ) ";
            

            IList<SuperEmp> lstSuper = LoadSuperEmpList();
            msStrSQL = lsAllRowsSQL;
            // LoadSuperEmpList never returns null, so only the count matters here; zero rows give
            // an empty result.
            if (lstSuper != null && lstSuper.Count > 0)
            {
                DeductionTypeModel objDedFlatValue;

                foreach (var objFund in lstSuper)
                {
                    if (objFund.SuperMethod != (int)SuperTypeSuperMethodEnum.SalarySacrificeSuper && objFund.SuperMethod != (int)SuperTypeSuperMethodEnum.MemberVoluntarySuperContribution)
                    {
                        // skip not tax related superfund(s)
                        continue;
                    }

                    // A missing Employee or Counter becomes an empty string in the encoded id
                    // instead of throwing.
                    var lsEmployeeCnt = objFund.Employee == null ? string.Empty : objFund.Employee.Value.ToString();
                    var lsSuperEmpCnt = objFund.Counter == null ? string.Empty : objFund.Counter.Value.ToString();

                    var lsFundCode = ( ExternalIdHelper.EncodeId(objFund.SuperCode, lsEmployeeCnt, lsSuperEmpCnt) ) + "S";

                    // IsTaxable is false for salary sacrifice rows and true for member voluntary
                    // rows, the only two kinds that pass the check above. Every category is marked
                    // as a super deduction with payment summary class E.
                    objDedFlatValue = new DeductionTypeModel
                    {
                        IsTaxable = (objFund.SuperMethod == (int)SuperTypeSuperMethodEnum.SalarySacrificeSuper ? false : (objFund.SuperMethod == (int)SuperTypeSuperMethodEnum.MemberVoluntarySuperContribution ? true : (bool?)null)).GetValueOrDefault(),
                        Name = objFund.SuperName,
                        GroupCertType = DeductionCategoryPaymentSummaryClassificationEnum.E.ToString(),
                        Code = lsFundCode,
                        IsSuperDeduction = true
                    };

                    lstDed.Add(objDedFlatValue);
                }
            }
            return lstDed;
        }


        /// <summary>
        /// Returns the super deductions of one employee. The query joins PayEmployee so that only
        /// rows in the listed pay groups and super methods appear. Manual rows get the same encoded
        /// id as the categories above, and all other rows use the SuperCode itself as ExternalId.
        /// </summary>
        public IList<EmployeePayRunInclRecurringDeductionModel> LoadEmployeeRecurringSuperDeductionList(int piEmpCounter)
        {
            IList<EmployeePayRunInclRecurringDeductionModel>
                lstEmployeeDed = new List<EmployeePayRunInclRecurringDeductionModel>();

            string lsSql =
                string.Format("SELECT SuperEmp.Counter as SupEmpCounter, Employee, SuperEmp.OnHold as isOnHold, Spercent, Amount, SuperEmp.SuperCode, SuperEmp.SuperName, SuperEmp.PolicyRef, PayEmployee.PayGroup "+
                " FROM  SuperEmp INNER JOIN PayEmployee ON PayEmployee.Counter = SuperEmp.Employee "+
                " WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3) " + 
                " AND (SuperMethod = 1 OR SuperMethod = 2) AND " + 
                " SuperEmp.Employee = {0}", piEmpCounter.ToString());


            if (!string.IsNullOrWhiteSpace(lsSql))
            {
                // Unlike the table loaders, this method does not call IsValidDataSet before going
                // through DataRows. The finally closes the handler even when mapping a row throws.
                var loDataHandler = new DataHandler(DatabaseType, UserId, CompanyNumber, lsSql, false);
                EmployeePayRunInclRecurringDeductionModel objDed;
                try
                {
                    foreach (DataRow row in loDataHandler.DataRows)
                    {
                        objDed = new EmployeePayRunInclRecurringDeductionModel();
                        objDed.ApiId = null;
                        objDed.LanvitroId = null;
                        objDed.Amount = DataMethods.GetDouble(row, "Amount");
                        objDed.DedCode = DataMethods.GetString(row, "SuperCode");
                        objDed.ExternalId = objDed.DedCode;

                        // The code is upper-cased before the comparison, so 'manual' and 'Manual'
                        // both match. Example: employee 12 with SuperEmp counter 3 gets
                        // EncodeId(code, "12", "3") + 'S'.
                        if (string.Compare(objDed.DedCode.ToUpper(), "MANUAL") == 0)
                        {
                            var lnSupEmpCounter = DataMethods.GetInteger(row, "SupEmpCounter");
                            objDed.ExternalId = (ExternalIdHelper.EncodeId(objDed.DedCode, (piEmpCounter).ToString(),
                                                                           lnSupEmpCounter.ToString())) + "S";
                        }
                        objDed.DPercent = DataMethods.GetDouble(row, "Spercent");
                        objDed.IsOnHold = DataMethods.GetBoolean(row, "isOnHold");
                        objDed.Name = DataMethods.GetString(row, "SuperName");
                        // Employee is taken from the argument, which equals SuperEmp.Employee
                        // because of the WHERE clause.
                        objDed.Employee = piEmpCounter;
                        objDed.IsSuperDeduction = true;
                        objDed.SuperPolicyRef = DataMethods.GetString(row, "PolicyRef");
                        lstEmployeeDed.Add(objDed);
                    }
                }
                finally
                {
                    loDataHandler.CloseDataHandler();
                }
                return lstEmployeeDed;
            }
            return null;
        }
    }
}
