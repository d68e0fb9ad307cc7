using Lanvitro.Common;
using BeltaRa.PayData;
using Lanvitro.Transfer.Models;
using BeltaRa.Enums;
using LanvitroPayrollApiClient.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Lanvitro.Local
{
    /// <summary>
    /// DeductionEmpLocalData class provides all access methods to local data Database for DeductionEmp
    /// </summary>
    public class DeductionEmpLocalData : LocalBase
    {
        /// <summary>
        /// Database type
        /// </summary>
        private const DatabaseTypeEnum ceDatabaseType = DatabaseTypeEnum.Payroll;

        /// <summary>
        /// String for SQL for this class DeductionEmp
        /// </summary>
        private string msStrSQL = "SELECT * FROM DeductionEmp";

        /// <summary>
        /// Constructor for Local Base
        /// </summary>
        /// <param name="psUserId">User Id</param>
        /// <param name="piCompanyNumber">Company Number</param>
        public DeductionEmpLocalData(string psUserId, int piCompanyNumber)
            : base(DatabaseTypeEnum.Payroll, psUserId, piCompanyNumber)
        { }

        /// <summary>
        /// Gets the list of DeductionEmp in local data base.
        /// </summary>
        public IList<DeductionEmp> DeductionEmpList
        {
            // Every read of this property runs a fresh query, so keep a local copy of the result
            // if you need it more than once.
            get { return LoadDeductionEmpList(); }
        }

        /// <summary>
        /// Load DeductionEmp table from local data base.
        /// </summary>
        /// <returns>List of DeductionEmp</returns>
        private IList<DeductionEmp> LoadDeductionEmpList()
        {
            //Preparing list of DeductionEmp ...
            IList<DeductionEmp> oList = new List<DeductionEmp>();

            //Fetch all rows from local data base into Data set ...
            DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, msStrSQL, true);
            // An invalid data set yields an empty list rather than null, and the handler is still
            // closed below.
            if (oDataHandler.IsValidDataSet())
            {
                DeductionEmp oDeductionEmp = null;

                // Each row becomes a new instance, so no list entry shares state with another.
                foreach (DataRow oDataRow in oDataHandler.DataRows)
                {
                    //Preparing Instance ...
                    oDeductionEmp = new DeductionEmp();

                    //Read, Validate and Set Values ...
                    oDeductionEmp.Amount = DataMethods.GetDecimal(oDataRow, "Amount");
                    // Columns are read by name, so renaming a column in the table leaves the
                    // matching property at whatever the helper returns for an absent value.
                    oDeductionEmp.CostCentre = DataMethods.GetString(oDataRow, "CostCentre");
                    oDeductionEmp.Counter = DataMethods.GetInteger(oDataRow, "Counter");
                    oDeductionEmp.DedCode = DataMethods.GetString(oDataRow, "DedCode");
                    oDeductionEmp.DPercent = DataMethods.GetDouble(oDataRow, "DPercent");
                    oDeductionEmp.Employee = DataMethods.GetInteger(oDataRow, "Employee");
                    oDeductionEmp.GLac = DataMethods.GetDouble(oDataRow, "GLac");
                    oDeductionEmp.GroupCertType = DataMethods.GetString(oDataRow, "GroupCertType");
                    oDeductionEmp.IsTaxable = DataMethods.GetBoolean(oDataRow, "IsTaxable");
                    oDeductionEmp.JobNo = DataMethods.GetString(oDataRow, "JobNo");
                    oDeductionEmp.Name = DataMethods.GetString(oDataRow, "Name");
                    oDeductionEmp.OnHold = DataMethods.GetBoolean(oDataRow, "OnHold");
                    oDeductionEmp.Supplier = DataMethods.GetString(oDataRow, "Supplier");

                    oList.Add(oDeductionEmp);
                }

            }
            // Closed on both the valid and the invalid path; an exception thrown inside the loop
            // skips this close.
            oDataHandler.CloseDataHandler();

            return oList;
        }

        /// <summary>
        /// Load manual DeductionEmp rows from local data base as deduction categories.
        /// </summary>
        /// <returns>List of DeductionTypeModel</returns>
        public IList<DeductionTypeModel> LoadDeductionEmpManualCategoryList()
        {
            //Preparing list of deduction models ...
            IList<DeductionTypeModel> oList = new List<DeductionTypeModel>();

            //Fetch all rows from local data base into Deductions where DedCode = 'Manual' ...
            string sAllRowsSQL = this.msStrSQL;
            this.msStrSQL = "SELECT * FROM [DeductionEmp] WHERE [DedCode] = 'Manual' ";
            // This reuses the field query, so the SQL is put back afterwards for later calls on
            // this instance, including the DeductionEmpList property.
            IList<DeductionEmp> oDeductionEmpList = LoadDeductionEmpList();
            this.msStrSQL = sAllRowsSQL;

            // The loader never returns null, so this check only guards against an empty result.
            if (oDeductionEmpList != null && oDeductionEmpList.Count > 0)
            {
                DeductionTypeModel oDeductionModel = null;

                foreach (DeductionEmp oDeductionEmp in oDeductionEmpList)
                {
                    // A null Employee or Counter becomes an empty string, so two manual rows both
                    // missing these values get the same code.
                    string sEmployee, sCounter, sCode;
                    sEmployee = oDeductionEmp.Employee == null ? string.Empty : oDeductionEmp.Employee.Value.ToString();
                    sCounter = oDeductionEmp.Counter == null ? string.Empty : oDeductionEmp.Counter.Value.ToString();
                    // Manual deductions share one DedCode, so employee and counter go into the
                    // code to make each row distinct.
                    sCode = ExternalIdHelper.EncodeId(oDeductionEmp.DedCode, sEmployee, sCounter);

                    // Only F and G carry over as classifications; any other value, including null,
                    // maps to None.
                    oDeductionModel = new DeductionTypeModel()
                    {
                        ApiId = null,
                        LanvitroId = null,
                        Name = oDeductionEmp.Name,
                        GroupCertType = oDeductionEmp.GroupCertType == DeductionTypeGroupCertTypeEnum.F.ToString() ? DeductionCategoryPaymentSummaryClassificationEnum.F.ToString() : oDeductionEmp.GroupCertType == DeductionTypeGroupCertTypeEnum.G.ToString() ? DeductionCategoryPaymentSummaryClassificationEnum.G.ToString() : DeductionCategoryPaymentSummaryClassificationEnum.None.ToString(),
                        IsTaxable = oDeductionEmp.IsTaxable == null ? false : oDeductionEmp.IsTaxable.Value == true ? true : false,
                        Code = sCode,
                        IsSuperDeduction = false
                    };

                    // One category is produced for each manual row, not for each distinct name.
                    oList.Add(oDeductionModel);
                }
            }

            // An empty list, never null, when there are no manual rows.
            return oList;
        }

        /// <summary>
        /// Load recurring deductions of an employee from local data base.
        /// </summary>
        /// <returns>List of EmployeePayRunInclRecurringDeductionModel</returns>
        public IList<EmployeePayRunInclRecurringDeductionModel> LoadEmployeeRecurringDeductionList(int piEmpCounter)
        {
            //Preparing list of Employee Rec. Deduction Model ...
            IList<EmployeePayRunInclRecurringDeductionModel> oList = new List<EmployeePayRunInclRecurringDeductionModel>();

            //Fetch all rows from local data base into Data set ...
            const string csFormatString = "SELECT DeductionEmp.Counter as DedEmpCounter, Employee, DeductionEmp.OnHold as isOnHold, Dpercent, Amount, DeductionEmp.DedCode, DeductionEmp.Name, PayEmployee.PayGroup " +
                                           " FROM  DeductionEmp INNER JOIN PayEmployee ON PayEmployee.Counter = DeductionEmp.Employee " +
                                           " WHERE (PayGroup = 1 OR PayGroup = 2 OR PayGroup = 3) " +
                                           " AND DeductionEmp.Employee = {0}";
            //If valid format string ...
            string csSQLStatement = string.Format(csFormatString, piEmpCounter.ToString());
            // The formatted statement always holds text, so this branch always runs and the null
            // return below is not reached.
            if (!string.IsNullOrWhiteSpace(csSQLStatement))
            {
                // The employee counter is an int, so formatting it into the SQL cannot add quotes
                // or other clauses.
                DataHandler oDataHandler = new DataHandler(this.DatabaseType, this.UserId, this.CompanyNumber, csSQLStatement, false);
                EmployeePayRunInclRecurringDeductionModel oModel = null;

                try
                {
                    // Rows come only from employees in pay groups 1 to 3 because of the join filter.
                    foreach (DataRow oDataRow in oDataHandler.DataRows)
                    {
                        //Preparing Instance ...
                        oModel = new EmployeePayRunInclRecurringDeductionModel();
                        // Both ids stay null, leaving the service side to assign them.
                        oModel.ApiId = null;
                        oModel.LanvitroId = null;

                        //Read, Validate and Set Values ...
                        oModel.Amount = DataMethods.GetDouble(oDataRow, "Amount");
                        // ToUpper below throws if DedCode comes back null.
                        oModel.DedCode = DataMethods.GetString(oDataRow, "DedCode");
                        // For ordinary codes the code itself is the external id, so it must be unique
                        // per deduction type.
                        oModel.ExternalId = oModel.DedCode;

                        //DedEmpCounter need for special Code's Deductions like Manual DeductionEmp
                        if (string.Compare(oModel.DedCode.ToUpper(), "MANUAL") == 0)
                        {
                            // The deduction row counter tells apart several manual deductions held by
                            // the same employee.
                            int liDedEmpCounter = DataMethods.GetInteger(oDataRow, "DedEmpCounter");
                            // This encoding uses the same parts as the manual categories, so the
                            // recurring deduction can be matched back to its category.
                            oModel.ExternalId = ExternalIdHelper.EncodeId(oModel.DedCode, piEmpCounter.ToString(), liDedEmpCounter.ToString());
                        }

                        // The alias casing matches the SELECT list.
                        oModel.DPercent = DataMethods.GetDouble(oDataRow, "Dpercent");
                        oModel.IsOnHold = DataMethods.GetBoolean(oDataRow, "isOnHold");
                        oModel.Name = DataMethods.GetString(oDataRow, "Name");
                        // Taken from the argument rather than the row, which agrees because the query
                        // filters on it.
                        oModel.Employee = piEmpCounter;
                        oModel.IsSuperDeduction = false;
                        oModel.SuperPolicyRef = "";

                        // An employee outside the pay groups, or with no deductions, gives an empty
                        // list.
                        oList.Add(oModel);
                    }
                }
                finally
                {
                    oDataHandler.CloseDataHandler();
                }

                return oList;
            }

            // Only reached if the statement were blank, which the fixed format prevents.
            return null;
        }
    }
}
